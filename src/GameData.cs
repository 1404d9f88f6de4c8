/*
 * Holds one session's values in flat fields with pass-through properties. These cover the current
 * and previous scene ints, key settings as ints, three volume levels, a resolution int, day and
 * hour, video flags, story progress flags and a language string. The reset methods each restore
 * only their own group of fields, so calling ResetGameData leaves settings as they were, and
 * ResetVideo leaves progress as it was.
 */
using UnityEngine;

[System.Serializable]
public class GameData
{
    [SerializeField] private int scene;
    [SerializeField] private int fromScene;
    [SerializeField] private int moveUpKeycode;
    [SerializeField] private int moveDownKeycode;
    [SerializeField] private int moveLeftKeycode;
    [SerializeField] private int moveRightKeycode;
    [SerializeField] private int interactKeycode;
    [SerializeField] private int masterVolume;
    [SerializeField] private int musicVolume;
    [SerializeField] private int sfxVolume;
    [SerializeField] private int resolution;
    /// <summary>
    /// Day and hour have no initializer, so a new instance starts them at 0 until ResetGameData
    /// sets both to 1.
    /// </summary>
    [SerializeField] private int day;
    [SerializeField] private int hour;
    [SerializeField] private bool vSync;
    [SerializeField] private bool fullscreen;
    [SerializeField] private bool wakeUp;
    [SerializeField] private bool demoCanEnd;
    [SerializeField] private bool talkedClarisse;
    [SerializeField] private bool talkedLisa;
    [SerializeField] private bool talkedRoberto;
    /// <summary>
    /// Neither reset method touches language, so it keeps whatever value it had, including null on
    /// a new instance.
    /// </summary>
    [SerializeField] private string language;

    #region Getters/Setters
    public int Scene { get { return scene; } set { scene = value; } }
    public int FromScene { get { return fromScene; } set { fromScene = value; } }
    public int MoveUpKeycode { get { return moveUpKeycode; } set { moveUpKeycode = value; } }
    public int MoveDownKeycode { get { return moveDownKeycode; } set { moveDownKeycode = value; } }
    public int MoveLeftKeycode { get { return moveLeftKeycode; } set { moveLeftKeycode = value; } }
    public int MoveRightKeycode { get { return moveRightKeycode; } set { moveRightKeycode = value; } }
    public int InteractKeycode { get { return interactKeycode; } set { interactKeycode = value; } }
    public int MasterVolume { get { return masterVolume; } set { masterVolume = value; } }
    public int MusicVolume { get { return musicVolume; } set { musicVolume = value; } }
    public int SfxVolume { get { return sfxVolume; } set { sfxVolume = value; } }
    public int Resolution { get { return resolution; } set { resolution = value; } }
    public int Day { get { return day; } set { day = value; } }
    public int Hour { get { return hour; } set { hour = value; } }
    public bool VSync { get { return vSync; } set { vSync = value; } }
    public bool Fullscreen { get { return fullscreen; } set { fullscreen = value; } }
    public bool WakeUp { get { return wakeUp; } set { wakeUp = value; } }
    public bool DemoCanEnd { get { return demoCanEnd; } set { demoCanEnd = value; } }
    public bool TalkedClarisse { get { return talkedClarisse; } set { talkedClarisse = value; } }
    public bool TalkedLisa { get { return talkedLisa; } set { talkedLisa = value; } }
    public bool TalkedRoberto { get { return talkedRoberto; } set { talkedRoberto = value; } }
    public string Language { get { return language; } set { language = value; } }
    #endregion

    /// <summary>
    /// Sets progress back to a fixed start. After a call, scene is 3, fromScene is 0, day and hour
    /// are 1, wakeUp is true and all three talked flags are false. Key, volume, resolution, video
    /// and language fields are not changed.
    /// </summary>
    public void ResetGameData()
    {
        // GameData
        scene = 3;
        fromScene = 0;
        day = 1;
        hour = 1;
        // WakeUp is the only progress flag that resets to true; the talked flags below reset to
        // false.
        wakeUp = true;
        talkedClarisse = false;
        talkedLisa = false;
        talkedRoberto = false;
    }

    public void ResetControls()
    {

    }

    /// <summary>
    /// Only the two video flags are restored, both to true. The resolution field keeps its current
    /// value.
    /// </summary>
    public void ResetVideo()
    {
        fullscreen = true;
        vSync = true;
    }
}
