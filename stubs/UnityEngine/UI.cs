// Stand-in for Unity's UI, EventSystem and TextMesh Pro components: the values the scripts set, shown
// by State() as the screen would show them.
using System;

namespace UnityEngine.UI
{
    /// <summary>
    /// Unlike Unity's Slider, this is a plain field: setting it neither clamps to a range nor fires
    /// onValueChanged.
    /// </summary>
    public class Slider : Component
    {
        public float value;

        public override string State() => $"Slider {value:0.##}";
    }

    public class Image : Component
    {
        public Color color = new Color(1, 1, 1);

        public override string State() => $"Image {color}";
    }

    public class Button : Component
    {
        public bool interactable = true;

        public override string State() => $"Button interactable {interactable}";
    }

    public class Toggle : Component
    {
        /// <summary>
        /// Unlike Unity's Toggle, setting isOn fires no onValueChanged here.
        /// </summary>
        public bool isOn;

        public override string State() => $"Toggle {(isOn ? "on" : "off")}";
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; private set; }

        GameObject selected;

        void Awake() => current = this;

        public void SetSelectedGameObject(GameObject selected) => this.selected = selected;

        public override string State() => selected == null ? "" : $"selected {selected.name}";
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Component
    {
        public string text = "";
        public int maxVisibleCharacters = 99999;

        public override string State() => $"\"{text.Substring(0, Math.Min(text.Length, Math.Max(0, maxVisibleCharacters)))}\"";
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    /// <summary>What TMP's input field calls for each character typed.</summary>
    public abstract class TMP_InputValidator
    {
        public abstract char Validate(ref string text, ref int pos, char ch);
    }
}
