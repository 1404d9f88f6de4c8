/*
 * Holds the state and scene references for dialogue. These are an Ink text asset, an Ink runtime
 * Story, the dialogue box and continue icon, six audio objects, choice objects with their
 * TextMeshPro labels, a portrait Animator, and the flags and typing speed that pace the text.
 * Every property except DialogueAsset both reads and writes its field directly.
 */
using Ink.Runtime;
using TMPro;
using UnityEngine;

[System.Serializable]
public class DialogueSystem
{
    [SerializeField] private TextAsset dialogueAsset;
    /// <summary>
    /// Story is the Ink runtime object. Unlike the text asset, it can be replaced at run time
    /// through its setter.
    /// </summary>
    [SerializeField] private Story story;
    [SerializeField] private GameObject dialogueBox;
    [SerializeField] private GameObject continueIcon;
    [SerializeField] private GameObject audioMindy;
    [SerializeField] private GameObject audioAny;
    [SerializeField] private GameObject audioClarisse;
    [SerializeField] private GameObject audioLisa;
    [SerializeField] private GameObject audioRoberto;
    [SerializeField] private GameObject audioVictor;
    /// <summary>
    /// Nothing here keeps choices and choicesText the same length, or keeps index i of one matched
    /// to index i of the other.
    /// </summary>
    [SerializeField] private GameObject[] choices;
    [SerializeField] private Animator portrait;
    /// <summary>
    /// Holds a Coroutine handle, which stays null until a caller assigns one through the property.
    /// </summary>
    [SerializeField] private Coroutine displayLineCoroutine;
    [SerializeField] private TextMeshProUGUI characterText;
    [SerializeField] private TextMeshProUGUI messageText;
    [SerializeField] private TextMeshProUGUI[] choicesText;
    [SerializeField] private int testDialogue;
    [SerializeField] private bool dialogueIsPlaying;
    [SerializeField] private bool canContinueToNextLine;
    /// <summary>
    /// The 0.04f initializer only sets the default for a new instance. A value saved on the scene
    /// or prefab replaces it when Unity deserializes the object.
    /// </summary>
    [SerializeField] private float typingSpeed = 0.04f;
    [SerializeField] private string language;

    #region Getters/Setters
    /// <summary>
    /// This property has no setter, so the text asset can only come from the serialized field, for
    /// example as set in the Inspector.
    /// </summary>
    public TextAsset DialogueAsset { get { return dialogueAsset; } }
    public Story Story { get { return story; } set { story = value; } }
    public GameObject DialogueBox { get { return dialogueBox; } set { dialogueBox = value; } }
    public GameObject ContinueIcon { get { return continueIcon; } set { continueIcon = value; } }
    public GameObject AudioMindy { get { return audioMindy; } set { audioMindy = value; } }
    public GameObject AudioAny { get { return audioAny; } set { audioAny = value; } }
    public GameObject AudioClarisse { get { return audioClarisse; } set { audioClarisse = value; } }
    public GameObject AudioLisa { get { return audioLisa; } set { audioLisa = value; } }
    public GameObject AudioRoberto { get { return audioRoberto; } set { audioRoberto = value; } }
    public GameObject AudioVictor { get { return audioVictor; } set { audioVictor = value; } }
    public GameObject[] Choices { get { return choices; } set { choices = value; } }
    public Animator Portrait { get { return portrait; } set { portrait = value; } }
    public Coroutine DisplayLineCoroutine { get { return displayLineCoroutine; } set { displayLineCoroutine = value; } }
    public TextMeshProUGUI CharacterText { get { return characterText; } set { characterText = value; } }
    public TextMeshProUGUI MessageText { get { return messageText; } set { messageText = value; } }
    public TextMeshProUGUI[] ChoicesText { get { return choicesText; } set { choicesText = value; } }
    public int TestDialogue { get { return testDialogue; } set { testDialogue = value; } }
    public bool DialogueIsPlaying { get { return dialogueIsPlaying; } set { dialogueIsPlaying = value; } }
    public bool CanContinueToNextLine { get { return canContinueToNextLine; } set { canContinueToNextLine = value; } }
    public float TypingSpeed { get { return typingSpeed; } set { typingSpeed = value; } }
    public string Language { get { return language; } set { language = value; } }
    #endregion
}
