// Stand-in for Unity's Input System: actions read their control on the device, a table of control
// values by binding path that the host writes.
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    public class InputAction
    {
        readonly string binding;
        bool enabled;

        public InputAction(string name, string binding)
        {
            this.binding = binding;
        }

        public void Enable() => enabled = true;
        public void Disable() => enabled = false;

        public TValue ReadValue<TValue>() where TValue : struct =>
            enabled && InputDevice.values.TryGetValue(binding, out var value) ? (TValue)value : default;

        /// <summary>True in the frame its control was pressed, while enabled.</summary>
        public bool triggered => enabled && InputDevice.pressed.TryGetValue(binding, out int frame) && frame == Engine.frame;

        public struct CallbackContext
        {
            public CallbackContext(bool performed)
            {
                this.performed = performed;
                canceled = !performed;
            }

            public bool performed { get; }
            public bool canceled { get; }
        }
    }

    public static class InputDevice
    {
        internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        internal static readonly Dictionary<string, int> pressed = new Dictionary<string, int>();

        public static void Set(string binding, object value) => values[binding] = value;

        /// <summary>The control is pressed in the next frame.</summary>
        public static void Press(string binding) => pressed[binding] = Engine.frame + 1;
    }
}
