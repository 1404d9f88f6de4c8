using UnityEngine.InputSystem;

/// <summary>
/// The project's input actions: Unity generates this class from the input actions asset; here it
/// is in its plainest form, with the maps and actions the scripts use.
/// </summary>
public class InputActions
{
    public PlayerActions Player { get; } = new PlayerActions();
    public UIActions UI { get; } = new UIActions();

    public class PlayerActions
    {
        public InputAction Move { get; } = new InputAction("Move", "<Gamepad>/leftStick");
        public InputAction Interact { get; } = new InputAction("Interact", "<Keyboard>/e");

        public void Enable()
        {
            Move.Enable();
            Interact.Enable();
        }

        public void Disable()
        {
            Move.Disable();
            Interact.Disable();
        }
    }

    /// <summary>
    /// The UI map: its actions are read by Unity's UI input module, not by the scripts.
    /// </summary>
    public class UIActions
    {
        public void Enable()
        {
        }

        public void Disable()
        {
        }
    }
}
