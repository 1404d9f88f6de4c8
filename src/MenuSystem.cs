/*
 * Holds the values the menus edit, next to the UI that edits them. The values are scene, key ints
 * including a submit key, three volumes, a resolution int and two video flags. The UI consists of
 * resolution buttons and label, fullscreen and vSync toggles, a background CanvasGroup, and five
 * menu panel objects. It also holds a list of width and height entries. Every property reads or
 * writes its field directly, so keeping values and controls in step is left to callers.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class MenuSystem
{
    [SerializeField] private int scene;
    [SerializeField] private int moveUpKeycode;
    [SerializeField] private int moveDownKeycode;
    [SerializeField] private int moveLeftKeycode;
    [SerializeField] private int moveRightKeycode;
    [SerializeField] private int interactKeycode;
    /// <summary>
    /// GameData has no counterpart to this submit key field.
    /// </summary>
    [SerializeField] private int submitKeycode;
    [SerializeField] private int masterVolume;
    [SerializeField] private int musicVolume;
    [SerializeField] private int sfxVolume;
    /// <summary>
    /// Nothing here keeps resolution within the list's range. If it is used as an index into
    /// resolutions, the valid values run from 0 to Count - 1, and any index is invalid while the
    /// list is empty.
    /// </summary>
    [SerializeField] private int resolution;
    [SerializeField] private bool vSync;
    [SerializeField] private bool fullscreen;
    [SerializeField] private Button decreaseResolutionButton;
    [SerializeField] private Button increaseResolutionButton;
    /// <summary>
    /// The toggles and the vSync and fullscreen bools are separate fields. Nothing in this class
    /// copies isOn into the bools or the bools into isOn.
    /// </summary>
    [SerializeField] private Toggle fullscreenToggle;
    [SerializeField] private Toggle vSyncToggle;
    [SerializeField] private CanvasGroup background;
    [SerializeField] private TMP_Text resolutionLabel;
    [SerializeField] private GameObject mainMenu;
    [SerializeField] private GameObject newGameMenu;
    [SerializeField] private GameObject optionsMenu;
    [SerializeField] private GameObject creditsMenu;
    [SerializeField] private GameObject quitMenu;
    /// <summary>
    /// Starts as an empty list, not null, so Count is 0 on a new instance. Entries set in the
    /// Inspector replace it, and the setter below can replace it with any list, null included.
    /// </summary>
    [SerializeField] private List<Resolutions> resolutions = new List<Resolutions>();

    #region Getters/Setters
    public int Scene { get { return scene; } set { scene = value; } }
    public int MoveUpKeycode { get { return moveUpKeycode; } set { moveUpKeycode = value; } }
    public int MoveDownKeycode { get { return moveDownKeycode; } set { moveDownKeycode = value; } }
    public int MoveLeftKeycode { get { return moveLeftKeycode; } set { moveLeftKeycode = value; } }
    public int MoveRightKeycode { get { return moveRightKeycode; } set { moveRightKeycode = value; } }
    public int InteractKeycode { get { return interactKeycode; } set { interactKeycode = value; } }
    public int SubmitKeycode { get { return submitKeycode; } set { submitKeycode = value; } }
    public int MasterVolume { get { return masterVolume; } set { masterVolume = value; } }
    public int MusicVolume { get { return musicVolume; } set { musicVolume = value; } }
    public int SfxVolume { get { return sfxVolume; } set { sfxVolume = value; } }
    public int Resolution { get { return resolution; } set { resolution = value; } }
    public bool VSync { get { return vSync; } set { vSync = value; } }
    public bool Fullscreen { get { return fullscreen; } set { fullscreen = value; } }
    public Button DecreaseResolutionButton { get { return decreaseResolutionButton; } set { decreaseResolutionButton = value; } }
    public Button IncreaseResolutionButton { get { return increaseResolutionButton; } set { increaseResolutionButton = value; } }
    public CanvasGroup Background { get { return background; } set { background = value; } }
    public Toggle FullscreenToggle { get { return fullscreenToggle; } set { fullscreenToggle = value; } }
    public Toggle VSyncToggle { get { return vSyncToggle; } set { vSyncToggle = value; } }
    public TMP_Text ResolutionLabel { get { return resolutionLabel; } set { resolutionLabel = value; } }
    public GameObject MainMenu { get { return mainMenu; } set { mainMenu = value; } }
    public GameObject NewGameMenu { get { return newGameMenu; } set { newGameMenu = value; } }
    public GameObject OptionsMenu { get { return optionsMenu; } set { optionsMenu = value; } }
    public GameObject CreditsMenu { get { return creditsMenu; } set { creditsMenu = value; } }
    public GameObject QuitMenu { get { return quitMenu; } set { quitMenu = value; } }
    /// <summary>
    /// The property has the same name as the Resolutions type. List&lt;Resolutions&gt; still
    /// resolves to the type, because only type members are considered where a type name is
    /// expected.
    /// </summary>
    public List<Resolutions> Resolutions { get { return resolutions; } set { resolutions = value; } }
    #endregion
}
