/*
 * Groups the state a cutscene needs: three flags, a panel Animator, three scene objects and an
 * FMOD Studio music event. Each property reads or writes its field directly, with no checks.
 */
using FMOD.Studio;
using UnityEngine;

[System.Serializable]
public class Cutscenes
{
    [SerializeField] private bool waitForInput;
    [SerializeField] private bool wakeUpCutscene;
    [SerializeField] private bool demoEndCutscene;
    [SerializeField] private Animator panel;
    [SerializeField] private GameObject wakeUp;
    [SerializeField] private GameObject demoEnd;
    [SerializeField] private GameObject train;
    /// <summary>
    /// EventInstance is an FMOD Studio struct that wraps a handle, so the Music property hands out
    /// copies. Every copy refers to the same underlying event.
    /// </summary>
    [SerializeField] private EventInstance music;

    #region Getters/Setters
    public bool WaitForInput { get { return waitForInput; } set { waitForInput = value; } }
    public bool WakeUpCutscene { get { return wakeUpCutscene; } set { wakeUpCutscene = value; } }
    public bool DemoEndCutscene { get { return demoEndCutscene; } set { demoEndCutscene = value; } }
    public Animator Panel { get { return panel; } set { panel = value; } }
    public GameObject WakeUp { get { return wakeUp; } set { wakeUp = value; } }
    public GameObject DemoEnd { get { return demoEnd; } set { demoEnd = value; } }
    public GameObject Train { get { return train; } set { train = value; } }
    public EventInstance Music { get { return music; } set { music = value; } }
    #endregion
}
