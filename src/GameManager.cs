/*
 * Drives a scene-based adventure from one MonoBehaviour. It keeps a GameData object in a binary
 * save file, turns buffered input flags into scene changes, cutscenes or Ink dialogue, and runs
 * the menu and option screens. Each frame UpdateInput reads movement, consumes the interact flag
 * and runs the first matching action, in a fixed priority from door triggers down to advancing
 * dialogue. Scene changes go through CallScene and LoadScene, which record FromScene and Scene and
 * save, so that in the new scene Start reloads the file and CheckSceneAtStart and PlayerByScene
 * set up input, music and spawn point. Dialogue copies GameData fields into Ink variables when a
 * knot starts and copies them back when it ends.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using Ink.Runtime;
using TMPro;
using FMODUnity;
using FMOD.Studio;

/// <summary>
/// Class GameManager responsible for the whole game
/// </summary>
public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Progress and options for the whole game; Start replaces it with the loaded file when one can
    /// be read, and it is written on quit, on every LoadScene, on new game, on demo end and on
    /// return to the menu.
    /// </summary>
    [SerializeField]
    GameData gameData = new GameData();
    /// <summary>
    /// Set once the end-of-demo sequence has begun, so CheckStageChange does not start it again
    /// while the music keeps reporting STOPPED on later frames.
    /// </summary>
    bool demoEndStarted;

    /// <summary>
    /// Set in Awake by the first GameManager to wake and read through GetInstance.
    /// </summary>
    [SerializeField]
    public static GameManager instance;
    [SerializeField]
    private SaveLoadSystem saveLoadSystem;
    [SerializeField]
    private InputSystem inputSystem;
    [SerializeField]
    private SceneSystem sceneSystem;
    [SerializeField]
    private Cutscenes cutscenes;
    [SerializeField]
    private MenuSystem menuSystem;
    [SerializeField]
    private PlayerSystem playerSystem;
    [SerializeField]
    private DialogueSystem dialogueSystem;


    /// <summary>
    /// Method to access instance
    /// </summary>
    /// <returns>instance</returns>
    public static GameManager GetInstance()
    {
        // Returns null if no GameManager has run Awake yet.
        return instance;
    }


    /// <summary>
    /// Method that singleton, file path and first game action input
    /// </summary>
    void Awake()
    {
        // The first instance to wake is kept and any later one destroys its GameObject; Destroy
        // takes effect at the end of the frame, so the lines after this block still run for that
        // duplicate.
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
        // Every SaveGame, LoadGame and FileExistence call uses this path, so it must be set before
        // Start loads the save.
        saveLoadSystem.FilePath = Application.persistentDataPath + "/game.data";
        // Created here in Awake, before Start, because CheckSceneAtStart enables and disables the
        // Player and UI maps of this object.
        InputSystem.InputActions = new InputActions();
    }

    #region GameManagement

    /// <summary>
    /// Start Method that load game data, set scene at start
    /// </summary>
    void Start()
    {
        // LoadGame returns null when the file is missing or unreadable, and in that case the
        // existing gameData with its serialized defaults is kept.
        gameData = LoadGame() ?? gameData;
        Debug.Log("Scene: " + SceneManager.GetActiveScene().buildIndex.ToString());
        // Runs after the load because it reads gameData.WakeUp and gameData.FromScene, and
        // StartDialogue then caches the choice labels used by later dialogue.
        CheckSceneAtStart();
        StartDialogue();
    }


    /// <summary>
    /// Update Method
    /// </summary>
    void Update()
    {
        // UpdateInput consumes the interact flag, so at most one action runs per press;
        // CheckStageChange then polls the music state for the demo ending.
        UpdateInput();
        CheckForInput();
        CheckStageChange();
    }


    /// <summary>
    /// FixedUpdate Method
    /// </summary>
    void FixedUpdate()
    {

    }


    /// <summary>
    /// Destroy Method
    /// </summary>
    void OnDestroy()
    {
        // The music handle is only valid in scenes where CheckSceneAtStart created an event;
        // stopping and releasing it keeps the event from outliving this object.
        if (cutscenes.Music.isValid())
        {            
            cutscenes.Music.stop(STOP_MODE.IMMEDIATE);
            cutscenes.Music.release();
        }
        inputSystem.InputActions.Player.Disable();
        inputSystem.InputActions.UI.Disable();
    }


    /// <summary>
    /// Save Method 
    /// </summary>
    void OnApplicationQuit()
    {
        // Writes whatever is in memory at quit, including option changes applied with ApplyOptions
        // but not yet saved.
        SaveGame(gameData);
        Debug.Log("Saved data");
    }


    /// <summary>
    /// Save Method that create file, convert and close it
    /// </summary>
    /// <param name="gameData"></param>
    public void SaveGame(GameData gameData)
    {
        // FileMode.Create creates the file or truncates an existing one, so each save replaces the
        // whole previous save.
        FileStream file = new FileStream(saveLoadSystem.FilePath, FileMode.Create);        
        BinaryFormatter bf = new BinaryFormatter();
        bf.Serialize(file, gameData);
        file.Close();
    }


    /// <summary>
    /// Save Method that find, convert and close file
    /// </summary>
    /// <returns></returns>
    public GameData LoadGame()
    {
        // A missing file logs an error and returns null, which Start treats as "keep current
        // data".
        if (File.Exists(saveLoadSystem.FilePath))
        {
            FileStream file = new FileStream(saveLoadSystem.FilePath, FileMode.Open);            
            BinaryFormatter bf = new BinaryFormatter();
            GameData gameData = null;
            try
            {
                // The as cast yields null if the stream holds some other type, and a
                // SerializationException is caught and also leaves null; other exceptions are not
                // caught here.
                gameData = bf.Deserialize(file) as GameData;
            }
            catch (SerializationException)
            {
                Debug.LogError("Save file could not be read in " + saveLoadSystem.FilePath);
            }
            // Logged even when deserialization failed, right after the error above.
            Debug.Log("Save file found in " + saveLoadSystem.FilePath);
            file.Close();

            return gameData;
        }
        Debug.LogError("Save file not found in " + saveLoadSystem.FilePath);
        return null;
    }


    /// <summary>
    /// Method to validate file
    /// </summary>
    /// <returns>true if exist; false if doesn't exist</returns>
    public bool FileExistence()
    {
        // Checks existence only, not whether the file can be read; StartGame uses it to decide
        // whether to ask before overwriting a save.
        if (File.Exists(saveLoadSystem.FilePath))
        {
            return true;
        }
        return false; 
    }
    #endregion

    #region Input / Move / Buttons

    /// <summary>
    /// InputSystem Accessors
    /// </summary>
    public InputSystem InputSystem
    {
        get { return inputSystem; }
        set { inputSystem = value; }
    }


    /// <summary>
    /// Method to read player value input
    /// </summary>
    void UpdateInput()
    {
        // Movement is polled from the action every frame rather than taken from a callback.
        InputSystem.Move = InputSystem.InputActions.Player.Move.ReadValue<Vector2>();
        // GetInteract clears the flag as it reads it, so one press runs only the first true branch
        // below; for example, if ToRoom and DialogueAny are both true, only the scene change to
        // index 3 happens.
        if (GetInteract())
        {
            if (playerSystem.PlayerManager.ToRoom)
            {
                // The numbers are build indices; CallScene fades out, blocks input and loads after
                // two seconds.
                StartCoroutine(CallScene(3));
            } 
            else if (playerSystem.PlayerManager.ToKitchen)
            {
                StartCoroutine(CallScene(4));
            }
            else if (playerSystem.PlayerManager.ToCorridor)
            {
                StartCoroutine(CallScene(5));
            }
            else if (playerSystem.PlayerManager.ToElevator)
            {
                StartCoroutine(CallScene(6));
            }
            else if (playerSystem.PlayerManager.ToStreet)
            {
                StartCoroutine(CallScene(7));
            }
            else if (playerSystem.PlayerManager.ToStation)
            {
                StartCoroutine(CallScene(8));
            }
            else if (playerSystem.PlayerManager.ToTrain)
            {
                StartCoroutine(CallScene(9));
            }

            else if (playerSystem.PlayerManager.DemoEnd)
            {
                CallCutsceneDemoEnd();
            }

            else if (playerSystem.PlayerManager.DialogueAny && !dialogueSystem.DialogueIsPlaying)
            {
                StartCoroutine(StartNewDialogue("Any"));
            }
            else if (playerSystem.PlayerManager.DialogueBathroom && !dialogueSystem.DialogueIsPlaying)
            {
                StartCoroutine(StartNewDialogue("Bathroom"));
            }
            else if (playerSystem.PlayerManager.DialogueClarisse && !dialogueSystem.DialogueIsPlaying)
            {
                StartCoroutine(StartNewDialogue("Clarisse"));
            }
            else if (playerSystem.PlayerManager.DialogueLisa && !dialogueSystem.DialogueIsPlaying)
            {
                StartCoroutine(StartNewDialogue("Lisa"));
            }
            else if (playerSystem.PlayerManager.DialogueRoberto && !dialogueSystem.DialogueIsPlaying)
            {
                StartCoroutine(StartNewDialogue("Roberto"));
            }
            else if (playerSystem.PlayerManager.DialogueVictor && !dialogueSystem.DialogueIsPlaying)
            {
                StartCoroutine(StartNewDialogue("Victor"));
            }

            else if (cutscenes.WakeUpCutscene && cutscenes.WaitForInput )
            {
                CallCutsceneWakeUp();
            }
            else if (cutscenes.DemoEndCutscene && cutscenes.WaitForInput)
            {
                EndDemo();
            }

            else if (dialogueSystem.DialogueIsPlaying && dialogueSystem.CanContinueToNextLine && dialogueSystem.Story.currentChoices.Count == 0)
            {
                ContinueDialogue();
            }

            else
            {
                Debug.Log("Nothing to interact");
            }
        }
    }

    /// <summary>
    /// Method use in PlayerInput
    /// </summary>
    public void Move(InputAction.CallbackContext context)
    {

    }
    /// <summary>
    /// Method use in PlayerInput
    /// </summary>
    public void Run(InputAction.CallbackContext context)
    {
        // Only performed and canceled change the flag; the started phase is ignored.
        if (context.performed)
        {
            InputSystem.RunPressed = true;
        }
        else if (context.canceled)
        {
            InputSystem.RunPressed = false;
        }
    }
    /// <summary>
    /// Method use in PlayerInput
    /// </summary>
    public void Interact(InputAction.CallbackContext context)
    {
        // The flag stays true until either the canceled phase or GetInteract clears it.
        if (context.performed)
        {
            InputSystem.InteractPressed = true;
        }
        else if (context.canceled)
        {
            InputSystem.InteractPressed = false;
        }
    }
    /// <summary>
    /// Method use in PlayerInput
    /// </summary>
    public void Submit(InputAction.CallbackContext context)
    {
        if (context.performed)
        {
            InputSystem.SubmitPressed = true;
        }
        else if (context.canceled)
        {
            InputSystem.SubmitPressed = false;
        }
    }


    /// <summary>
    /// Method to get value from player move
    /// </summary>
    /// <returns>inputSystem.Move</returns>
    public Vector2 GetMoveDirection()
    {
        return InputSystem.Move;
    }
    /// <summary>
    /// Method to get value from player run
    /// </summary>
    /// <returns>run</returns>
    public bool GetRun()
    {
        // Read-and-clear: a run key held down reports true once per performed callback, then false
        // until the next one.
        bool run = InputSystem.RunPressed;
        InputSystem.RunPressed = false;
        return run;
    }
    /// <summary>
    /// Method to get value from player interact
    /// </summary>
    /// <returns>interact</returns>
    public bool GetInteract()
    {
        bool interact = InputSystem.InteractPressed;
        InputSystem.InteractPressed = false;
        return interact;
    }
    /// <summary>
    /// Method to get value from player submit
    /// </summary>
    /// <returns>submit</returns>
    public bool GetSubmit()
    {
        bool submit = InputSystem.SubmitPressed;
        InputSystem.SubmitPressed = false;
        return submit;
    }

    #endregion

    #region SceneSystem

    /// <summary>
    /// SceneSystem Accessors
    /// </summary>
    public SceneSystem SceneSystem
    {
        get { return sceneSystem; }
        set { sceneSystem = value; }
    }


    /// <summary>
    /// Method to make animation for scene change and load next scene
    /// </summary>
    /// <param name="scene"></param>
    /// <returns></returns>
    public IEnumerator CallScene(int scene)
    {
        // Disabling both maps blocks further input during the two-second fade; in the new scene
        // CheckSceneAtStart enables the maps that scene needs.
        cutscenes.Panel.Play("FadeIn");
        inputSystem.InputActions.Player.Disable();
        inputSystem.InputActions.UI.Disable();

        yield return new WaitForSeconds(2);
        LoadScene(scene);
    }


    /// <summary>
    /// Method to load current scene and convert data save
    /// </summary>
    /// <param name="scene"></param>
    private void LoadScene(int scene)
    {
        // FromScene is taken before the load so PlayerByScene can choose a spawn point; for
        // example, going from 4 to 5 stores FromScene 4 and Scene 5, and in scene 5 the player
        // spawns at the position for that pair.
        gameData.FromScene = SceneManager.GetActiveScene().buildIndex;
        // SceneManager.LoadScene finishes on a later frame, so the lines below still run in the
        // old scene and the save already holds the new Scene.
        SceneManager.LoadScene(scene);
        Debug.Log($"from scene: {gameData.FromScene}, actual scene: {scene}");        
        gameData.Scene = scene;
        SaveGame(gameData);
    }


    /// <summary>
    /// Method to apply input action and animations when start game and if playerdata is in wake up animation
    /// </summary>
    private void CheckSceneAtStart()
    {
        // Index 2 gets the menu setup: UI map only, menu music, the resolution label and the VSync
        // toggle.
        if (SceneManager.GetActiveScene().buildIndex == 2)
        {
            inputSystem.InputActions.Player.Disable();
            inputSystem.InputActions.UI.Enable();
            cutscenes.Music = RuntimeManager.CreateInstance("event:/Musica/menu_mud");
            cutscenes.Music.start();
            UpdateOptions();
            StartVSync();
        }
        else if (SceneManager.GetActiveScene().buildIndex == 3 && gameData.WakeUp)
        {
            gameData.WakeUp = false;
            inputSystem.InputActions.Player.Disable();
            inputSystem.InputActions.UI.Disable();
            cutscenes.Music = RuntimeManager.CreateInstance("event:/Musica/despertador_mud");
            cutscenes.Music.start();
            cutscenes.Panel.Play("WakeUp");
            cutscenes.WakeUpCutscene = true;
            cutscenes.WaitForInput = true;
            playerSystem.PlayerManager.PlayerCanMove = false;
        }
        else if (SceneManager.GetActiveScene().buildIndex == 9)
        {
            inputSystem.InputActions.Player.Enable();
            inputSystem.InputActions.UI.Disable();
            cutscenes.Music = RuntimeManager.CreateInstance("event:/Musica/Trem2");
            cutscenes.Music.start();
            cutscenes.Panel.Play("FadeOut");
            PlayerByScene();
        }

        else if (SceneManager.GetActiveScene().buildIndex > 2)
        {
            cutscenes.Panel.Play("FadeOut");
            PlayerByScene();
            inputSystem.InputActions.UI.Disable();
            inputSystem.InputActions.Player.Enable();            
        }
    }


    /// <summary>
    /// Method to set playerdata position and animation according to scene where its load
    /// </summary>
    void PlayerByScene()
    {
        // Each (current scene, FromScene) pair below sets a world position and the animator's Idle
        // value; a pair that matches nothing leaves the player where the scene placed it.
        Scene currentScene = SceneManager.GetActiveScene();

        if (currentScene.buildIndex == 3 && gameData.WakeUp)
        {
            playerSystem.Player.transform.position = new Vector2(2332.5f, 907.5f);
            playerSystem.Player.GetComponent<Animator>().SetFloat("Idle", 2);
        }
        // This else-if chain stands apart from the check above, so at most one of its branches
        // runs after it.
        if (currentScene.buildIndex == 3 && gameData.FromScene == 4)
        {
            playerSystem.Player.transform.position = new Vector2(2835f, 150f);
            playerSystem.Player.GetComponent<Animator>().SetFloat("Idle", 0);
        }
        else if (currentScene.buildIndex == 4 && gameData.FromScene == 3)
        {
            playerSystem.Player.transform.position = new Vector2(2625f, 1140f);
            playerSystem.Player.GetComponent<Animator>().SetFloat("Idle", 2);
            // The room door is marked interactable when the player arrives from scene 3 and not
            // when arriving from scene 5; the kitchen door below follows the same rule for 4 and
            // 7.
            sceneSystem.ToRoomObject.GetComponent<Animator>().SetBool("Interactable", true);
        }
        else if (currentScene.buildIndex == 4 && gameData.FromScene == 5)
        {
            playerSystem.Player.transform.position = new Vector2(2625f, 335);
            playerSystem.Player.GetComponent<Animator>().SetFloat("Idle", 0);
            sceneSystem.ToRoomObject.GetComponent<Animator>().SetBool("Interactable", false);
        }
        else if (currentScene.buildIndex == 5 && gameData.FromScene == 4)
        {
            playerSystem.Player.transform.position = new Vector2(1154f, 742.25f);
            playerSystem.Player.GetComponent<Animator>().SetFloat("Idle", 2);
            sceneSystem.ToKitchenObject.GetComponent<Animator>().SetBool("Interactable", true);
        }
        else if (currentScene.buildIndex == 5 && gameData.FromScene == 7)
        {
            playerSystem.Player.transform.position = new Vector2(2100f, 1120f);
            playerSystem.Player.GetComponent<Animator>().SetFloat("Idle", 2);
            sceneSystem.ToKitchenObject.GetComponent<Animator>().SetBool("Interactable", false);
        }
        else if (currentScene.buildIndex == 7 && gameData.FromScene == 5)
        {
            playerSystem.Player.transform.position = new Vector2(4575f, 1155f);
            playerSystem.Player.GetComponent<Animator>().SetFloat("Idle", 2);
        }
        else if (currentScene.buildIndex == 7 && gameData.FromScene == 8)
        {
            playerSystem.Player.transform.position = new Vector2(-9451f, 1155f);
            playerSystem.Player.GetComponent<Animator>().SetFloat("Idle", 2);
        }
        else if (currentScene.buildIndex == 8 && gameData.FromScene == 7)
        {
            playerSystem.Player.transform.position = new Vector2(147f, 1175f);
            playerSystem.Player.GetComponent<Animator>().SetFloat("Idle", 2);
        }
        else if (currentScene.buildIndex == 9 && gameData.FromScene == 8)
        {
            playerSystem.Player.transform.position = new Vector2(565f, 585f);
            playerSystem.Player.GetComponent<Animator>().SetFloat("Idle", 2);
        }
    }
    #endregion

    #region CutsceneSystem

    /// <summary>
    /// Method to back to menu if player tap escape
    /// </summary>
    public void BackToMenu()
    {
        // Returns straight to index 2 with no fade and without recording FromScene.
        SaveGame(gameData);
        SceneManager.LoadScene(2);
    }


    /// <summary>
    /// Method to check stage music and set in game parameters
    /// </summary>
    public void CheckStageChange()
    {
        // Polled every frame; only when the current music event has stopped and the demo-end
        // cutscene is flagged does it start the white panel, the end coroutine and the one-shot
        // sound, once.
        if (cutscenes.Music.isValid())
        {
            cutscenes.Music.getPlaybackState(out PLAYBACK_STATE state);
            {
                if(state == PLAYBACK_STATE.STOPPED)
                {
                    if (!demoEndStarted)
                    {
                        Debug.Log("Stage changed");
                        if (cutscenes.DemoEndCutscene)
                        {
                            cutscenes.Panel.Play("White");
                            StartCoroutine(CutsceneDemoEnd());                            
                            RuntimeManager.PlayOneShot("event:/Musica/Trem3");
                            demoEndStarted = true;
                        }
                    }                   
                }
            }
        }
    }

    #endregion

    #region CutsceneStart
    /// <summary>
    /// Method to call cutscene for game start
    /// </summary>
    /// <returns></returns>
    public IEnumerator CutsceneStartGame()
    {
        // Sets the Stage parameter on the running menu music, then fades for three seconds before
        // LoadScene(3), which records FromScene 2.
        cutscenes.Music.setParameterByName("Stage", 1);
        cutscenes.Panel.Play("FadeIn");        

        yield return new WaitForSeconds(3f);
        LoadScene(3);
    }
    #endregion

    #region CutsceneWakeup
    /// <summary>
    /// Method to start the wake up coroutine
    /// </summary>
    public void CallCutsceneWakeUp()
    {
        StartCoroutine(CutsceneWakeUp());
    }


    /// <summary>
    /// Method to set game action input and animation for end cutscene wakeup
    /// </summary>
    /// <returns></returns>
    public IEnumerator CutsceneWakeUp()
    {        
        // Both flags are cleared first, so a second interact press during this coroutine no longer
        // matches the wake-up branch in UpdateInput.
        cutscenes.WakeUpCutscene = false;
        cutscenes.WaitForInput = false;
        cutscenes.Music.setParameterByName("Stage", 1);
        cutscenes.Panel.Play("FadeOut");
        cutscenes.WakeUp.SetActive(true);
        playerSystem.Player.SetActive(false);
        // Waiting one frame lets the animator enter the new state, so the length read next is that
        // of the clip just started and not of the one before it.
        yield return null;
        yield return new WaitForSeconds(cutscenes.Panel.GetCurrentAnimatorStateInfo(0).length);
        cutscenes.WakeUp.GetComponent<Animator>().Play("WakeUp");
        yield return null;
        // Same one-frame wait as above, so the wake-up clip's own length is read.
        yield return new WaitForSeconds(cutscenes.WakeUp.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);
        playerSystem.Player.SetActive(true);
        playerSystem.Player.GetComponent<Animator>().SetFloat("Idle", 1);
        playerSystem.PlayerManager.PlayerCanMove = true;
        cutscenes.WakeUp.SetActive(false);
        // Both maps were disabled by CheckSceneAtStart for the wake-up; the Player map comes back
        // only after the clip has finished.
        inputSystem.InputActions.UI.Disable();
        inputSystem.InputActions.Player.Enable();
    }
    #endregion

    #region CutsceneDemoEnd
    /// <summary>
    /// Method to set game action input and call train door animation for end cutscene demo
    /// </summary>
    public void CallCutsceneDemoEnd()
    {
        // After this, CheckStageChange waits for the music to report STOPPED before the end
        // sequence plays; the trigger object is hidden and the player frozen meanwhile.
        cutscenes.DemoEndCutscene = true;
        cutscenes.Train.GetComponent<Animator>().Play("CloseTrain");
        playerSystem.PlayerManager.DemoEndObject.SetActive(false);
        playerSystem.PlayerManager.PlayerCanMove = false;
        cutscenes.Music.setParameterByName("Stage", 1);
    }


    /// <summary>
    /// Method to play cutscene animation and call cutscene end canvas
    /// </summary>
    /// <returns></returns>
    public IEnumerator CutsceneDemoEnd()
    {
        cutscenes.Train.GetComponent<Animator>().Play("CutsceneDemoEnd");
        // A fixed sixty-second wait, not tied to the clip length; DemoEndCutscene is still true,
        // so setting WaitForInput lets the next interact press reach EndDemo.
        yield return new WaitForSeconds(60);
        cutscenes.DemoEnd.SetActive(true);
        cutscenes.WaitForInput = true;
    }


    /// <summary>
    /// Method to reset save data from game and go back menu
    /// </summary>
    public void EndDemo()
    {
        // The flags are cleared so the end branch cannot fire again; the reset data is saved here
        // and BackToMenu saves the same data again.
        cutscenes.WaitForInput = false;
        cutscenes.DemoEndCutscene = false;
        gameData.ResetGameData();
        SaveGame(gameData);
        BackToMenu();
    }
    #endregion

    #region MenuScene
    /// <summary>
    /// Method to back to the main menu
    /// </summary>
    public void MainMenu()
    {
        // The main menu uses full background opacity, while the submenus opened below use 0.5.
        menuSystem.Background.alpha = 1;
        menuSystem.MainMenu.SetActive(true);
        menuSystem.NewGameMenu.SetActive(false);
        menuSystem.OptionsMenu.SetActive(false);
        menuSystem.CreditsMenu.SetActive(false);
        menuSystem.QuitMenu.SetActive(false);
    }


    /// <summary>
    /// Method to check if save data exist to make and new game or cancel the new game, in case save data doesnt exist it call new game method 
    /// </summary>
    public void StartGame()
    {
        // With an existing save the player is asked first on the new-game menu; without one the
        // game starts at once.
        if (FileExistence())
        {
            menuSystem.Background.alpha = 0.5f;
            menuSystem.MainMenu.SetActive(false);
            menuSystem.NewGameMenu.SetActive(true);
        }
        else
        {
            NewGame();
        }
    }

    /// <summary>
    /// Method to reset save data and start cutscene game corutine
    /// </summary>
    public void NewGame()
    {
        // The save is overwritten with reset data before the intro cutscene starts.
        gameData.ResetGameData();
        Debug.Log("Reset data");
        SaveGame(gameData);
        StartCoroutine(CutsceneStartGame());
    }


    /// <summary>
    /// Method to load the position of save data
    /// </summary>
    public void ContinueGame()
    {
        Debug.Log($"Load data {gameData.Scene}");
        // Uses the gameData loaded in Start; LoadScene records the menu index 2 as FromScene, so
        // for a saved Scene of 7 no spawn pair matches and the player keeps the scene's own
        // position.
        LoadScene(gameData.Scene);
    }


    /// <summary>
    /// Method to call options menu
    /// </summary>
    public void OptionsMenu()
    {
        menuSystem.Background.alpha = 0.5f;
        menuSystem.MainMenu.SetActive(false);        
        menuSystem.OptionsMenu.SetActive(true);
    }
    /// <summary>
    /// Method to start with VSync status
    /// </summary>
    private void StartVSync()
    {
        // Any nonzero vSyncCount shows the toggle as on, and that state is copied into
        // gameData.VSync.
        if (QualitySettings.vSyncCount == 0)
        {
            menuSystem.VSyncToggle.isOn = false;
        }
        else
        {
            menuSystem.VSyncToggle.isOn = true;
        }
        gameData.VSync = menuSystem.VSyncToggle.isOn;
    }


    /// <summary>
    /// Method to render resolution, fullscreen, VSync, and save data options
    /// </summary>
    public void ApplyOptions()
    {
        // The toggle maps to vSyncCount 1 or 0; gameData.Resolution must index an entry of
        // Resolutions.
        if (menuSystem.VSyncToggle.isOn)
        {
            QualitySettings.vSyncCount = 1;
        }
        else
        {
            QualitySettings.vSyncCount = 0;
        }
        Screen.SetResolution(menuSystem.Resolutions[gameData.Resolution].width, menuSystem.Resolutions[gameData.Resolution].height, menuSystem.FullscreenToggle.isOn);

        // Copies menu values into gameData but does not save; they reach the file on the next
        // SaveGame, such as a scene change, return to menu or quit.
        gameData.MoveUpKeycode = menuSystem.MoveUpKeycode;
        gameData.MoveDownKeycode = menuSystem.MoveDownKeycode;
        gameData.MoveLeftKeycode = menuSystem.MoveLeftKeycode;
        gameData.MoveRightKeycode = menuSystem.MoveRightKeycode;
        gameData.InteractKeycode = menuSystem.InteractKeycode;
        gameData.MasterVolume = menuSystem.MasterVolume;
        gameData.MusicVolume = menuSystem.MusicVolume;
        gameData.SfxVolume = menuSystem.SfxVolume;
        gameData.VSync = menuSystem.VSync;
        gameData.Fullscreen = menuSystem.Fullscreen;
    }


    /// <summary>
    /// Method to change back the options
    /// </summary>
    public void RevertOptions()
    {       
        // Copies the values in gameData back into the menu and refreshes the label, which reads
        // gameData.Resolution rather than menuSystem.Resolution.
        menuSystem.MoveUpKeycode = gameData.MoveUpKeycode;
        menuSystem.MoveDownKeycode = gameData.MoveDownKeycode;
        menuSystem.MoveLeftKeycode = gameData.MoveLeftKeycode;
        menuSystem.MoveRightKeycode = gameData.MoveRightKeycode;
        menuSystem.InteractKeycode = gameData.InteractKeycode;
        menuSystem.MasterVolume = gameData.MasterVolume;
        menuSystem.MusicVolume = gameData.MusicVolume;
        menuSystem.SfxVolume = gameData.SfxVolume;
        menuSystem.Resolution = gameData.Resolution;
        menuSystem.VSync = gameData.VSync;
        menuSystem.Fullscreen = gameData.Fullscreen;
        UpdateOptions();
    }


    /// <summary>
    /// Method to change and apply options back from to save data
    /// </summary>
    public void DefaultOptions()
    {
        // Same copy as RevertOptions, then FindResolution sets gameData.Resolution to match the
        // actual screen size.
        menuSystem.MoveUpKeycode = gameData.MoveUpKeycode;
        menuSystem.MoveDownKeycode = gameData.MoveDownKeycode;
        menuSystem.MoveLeftKeycode = gameData.MoveLeftKeycode;
        menuSystem.MoveRightKeycode = gameData.MoveRightKeycode;
        menuSystem.InteractKeycode = gameData.InteractKeycode;
        menuSystem.MasterVolume = gameData.MasterVolume;
        menuSystem.MusicVolume = gameData.MusicVolume;
        menuSystem.SfxVolume = gameData.SfxVolume;
        menuSystem.Resolution = gameData.Resolution;
        menuSystem.VSync = gameData.VSync;
        menuSystem.Fullscreen = gameData.Fullscreen;
        FindResolution();
    }

    void CheckForInput()
    {
    }


    /// <summary>
    /// Method to get resolution
    /// </summary>
    public void FindResolution()
    {
        // Scans Resolutions for the current screen size; the loop does not stop at a match, so
        // with duplicate entries the last matching index wins and the end buttons are set for it.
        bool bFound = false;
        for (int i = 0; i < menuSystem.Resolutions.Count; i++)
        {
            if (Screen.width == menuSystem.Resolutions[i].width && Screen.height == menuSystem.Resolutions[i].height)
            {
                bFound = true;                
                gameData.Resolution = i;
                UpdateOptions();
                if (gameData.Resolution == 0)
                {
                    menuSystem.DecreaseResolutionButton.interactable = false;
                }
                if (gameData.Resolution == menuSystem.Resolutions.Count - 1)
                {
                    menuSystem.IncreaseResolutionButton.interactable = false;
                }
            }
        }

        // When no entry matches, the current size is appended as the last entry so the index stays
        // valid; for example, with three entries and an unlisted size, it becomes index 3.
        if (!bFound)
        {
            Resolutions r = new Resolutions();
            r.width = Screen.width;
            r.height = Screen.height;
            menuSystem.Resolutions.Add(r);
            gameData.Resolution = menuSystem.Resolutions.Count - 1;
            UpdateOptions();
        }
    }


    /// <summary>
    /// Method to update to resolution and get data from save
    /// </summary>
    public void UpdateOptions()
    {
        // Throws if gameData.Resolution lies outside the Resolutions list.
        menuSystem.ResolutionLabel.text = $"{menuSystem.Resolutions[gameData.Resolution].width} x {menuSystem.Resolutions[gameData.Resolution].height}";
    }


    /// <summary>
    /// Method to select the previous resolution
    /// </summary>
    public void DecreaseResolution()
    {
        // Steps back one entry and clamps at 0; for example, from 1 to 0 the decrease button is
        // disabled and the increase button is enabled again.
        gameData.Resolution--;

        if (gameData.Resolution < 0)
        {
            gameData.Resolution = 0;
        }
        if (gameData.Resolution < menuSystem.Resolutions.Count)
        {
            menuSystem.IncreaseResolutionButton.interactable = true;
        }
        if (gameData.Resolution == 0)
        {
            menuSystem.DecreaseResolutionButton.interactable = false;
        }

        UpdateOptions();
    }


    /// <summary>
    /// Method to select the next resolution
    /// </summary>
    public void IncreaseResolution()
    {
        // Steps forward one entry and clamps at the last index; for example, with four entries,
        // from 2 to 3 the increase button is disabled and the decrease button enabled.
        gameData.Resolution++;

        if (gameData.Resolution > menuSystem.Resolutions.Count - 1)
        {
            gameData.Resolution = menuSystem.Resolutions.Count - 1;
        }
        if (gameData.Resolution > 0)
        {
            menuSystem.DecreaseResolutionButton.interactable = true;
        }
        if (gameData.Resolution == menuSystem.Resolutions.Count - 1)
        {
            menuSystem.IncreaseResolutionButton.interactable = false;
        }

        UpdateOptions();
    }


    /// <summary>
    /// Method to call credits menu
    /// </summary>
    public void CreditsMenu()
    {
        menuSystem.Background.alpha = 0.5f;
        menuSystem.MainMenu.SetActive(false);
        menuSystem.CreditsMenu.SetActive(true);
    }


    /// <summary>
    /// Method to call quit game menu
    /// </summary>
    public void QuitMenu()
    {
        menuSystem.Background.alpha = 0.5f;
        menuSystem.MainMenu.SetActive(false);
        menuSystem.QuitMenu.SetActive(true);
    }


    /// <summary>
    /// Method to quit game
    /// </summary>
    public void QuitGame()
    {
        // Application.Quit has no effect in the editor, where only the log line shows.
        Application.Quit();
        Debug.Log("Quit");
    }
    #endregion

    #region Dialogues
    /// <summary>
    /// Dialogue Accessors
    /// </summary>
    public DialogueSystem DialogueSystem
    {
        get { return dialogueSystem; }
        set { dialogueSystem = value; }
    }


    /// <summary>
    /// Method to start dialogue system and set the choices text
    /// </summary>
    public void StartDialogue()
    {
        // Builds ChoicesText in the same order as Choices, so DisplayChoices can use one index for
        // a button and its label.
        dialogueSystem.DialogueIsPlaying = false;
        dialogueSystem.ChoicesText = new TextMeshProUGUI[dialogueSystem.Choices.Length];
        int index = 0;
        foreach (GameObject choice in dialogueSystem.Choices)
        {
            dialogueSystem.ChoicesText[index] = choice.GetComponentInChildren<TextMeshProUGUI>();
            index++;
        }
    }


    /// <summary>
    /// Method to start a new dialogue
    /// </summary>
    /// <param name="dialogue"></param>
    /// <returns></returns>
    public IEnumerator StartNewDialogue(string dialogue)
    {
        // If a dialogue is already playing, setup is skipped but the line is still advanced at the
        // end.
        if (!dialogueSystem.DialogueIsPlaying)
        {
            dialogueSystem.DialogueIsPlaying = true;
            // A new Story is built from the asset each time, so Ink state starts fresh and lasting
            // values come only from gameData below.
            dialogueSystem.Story = new Story(dialogueSystem.DialogueAsset.text);
            playerSystem.PlayerManager.PlayerCanMove = false;

            // The wait gives the dialogue box time to open before the first line is typed.
            dialogueSystem.DialogueBox.GetComponent<Animator>().SetTrigger("StartDialogue");
            yield return new WaitForSeconds(1.1f);
            // The knot path is Language, a dot, then the trigger name; a Language value L and the
            // trigger "Any" give "L.Any".
            dialogueSystem.Story.ChoosePathString(dialogueSystem.Language + "." + dialogue);
            // These variable names must match globals declared in the Ink script; EndDialogue
            // reads the same names back.
            dialogueSystem.Story.variablesState["scene"] = gameData.Scene;            
            dialogueSystem.Story.variablesState["day"] = gameData.Day;
            dialogueSystem.Story.variablesState["hour"] = gameData.Hour;
            dialogueSystem.Story.variablesState["talkedClarisse"] = gameData.TalkedClarisse;
            dialogueSystem.Story.variablesState["talkedLisa"] = gameData.TalkedLisa;
            dialogueSystem.Story.variablesState["talkedRoberto"] = gameData.TalkedRoberto;
        }

        DebugVariables();
        ContinueDialogue();
    }


    /// <summary>
    /// Method to continue dialogue
    /// </summary>
    public void ContinueDialogue()
    {
        // Stopping the previous typing coroutine keeps two coroutines from writing the same text
        // field.
        if (dialogueSystem.Story.canContinue)
        {
            if (dialogueSystem.DisplayLineCoroutine != null)
            {
                StopCoroutine(dialogueSystem.DisplayLineCoroutine);
            }

            string line = dialogueSystem.Story.Continue();
            // An empty line with nothing after it closes the dialogue instead of showing an empty
            // box.
            if (line.Equals("") && !dialogueSystem.Story.canContinue)
            {
                StartCoroutine(EndDialogue());
            }
            else
            {
                // Tags are handled before typing starts, so the name, voice and portrait change
                // with the line.
                HandleTags(dialogueSystem.Story.currentTags);
                dialogueSystem.DisplayLineCoroutine = StartCoroutine(DisplayLine(line));
            }            
        }
        else
        {            
            // The story cannot continue here, so the dialogue closes.
            StartCoroutine(EndDialogue());            
        }
    }

    /// <summary>
    /// Method to display the story line in dialogue and skip dialogue in typing with input action interact
    /// </summary>
    /// <param name="line"></param>
    /// <returns></returns>
    private IEnumerator DisplayLine(string line)
    {
        // The whole line is assigned at once and revealed through maxVisibleCharacters, so the
        // text layout does not shift while typing.
        dialogueSystem.MessageText.text = line;
        dialogueSystem.MessageText.maxVisibleCharacters = 0;
        HideChoices();
        dialogueSystem.CanContinueToNextLine = false;
        dialogueSystem.ContinueIcon.SetActive(false);

        // Characters from '<' to '>' are passed over without counting or waiting, since
        // TextMeshPro does not show them; "<b>Hi</b>" takes two reveals and two waits.
        bool isAddingRichTextTag = false;
        foreach (char letter in line.ToCharArray())
        {

            // The press that brought this line is still triggered in its first frame: only a later one skips.
            if (inputSystem.InputActions.Player.Interact.triggered && dialogueSystem.MessageText.maxVisibleCharacters > 0)
            {
                // line.Length counts tag characters too, so it is at least the visible count and
                // shows the whole line.
                dialogueSystem.MessageText.maxVisibleCharacters = line.Length;
                break;
            }            

            if(letter == '<' || isAddingRichTextTag)
            {
                isAddingRichTextTag = true;
                if (letter == '>')
                {
                    isAddingRichTextTag = false;
                }
            }
            else
            {
                dialogueSystem.MessageText.maxVisibleCharacters++;                
                yield return new WaitForSeconds(dialogueSystem.TypingSpeed);
            }
        }
        // Once the line is done, choices appear, continuing is allowed and every voice object is
        // switched off to stop the typing sound.
        DisplayChoices();        
        dialogueSystem.CanContinueToNextLine = true;
        dialogueSystem.ContinueIcon.SetActive(true);
        // Each voice object is optional here and checked for null, unlike in HandleTags.
        if (dialogueSystem.AudioMindy != null)
        {
            dialogueSystem.AudioMindy.SetActive(false);
        }
        if (dialogueSystem.AudioAny != null)
        {
            dialogueSystem.AudioAny.SetActive(false);
        }
        if (dialogueSystem.AudioClarisse != null)
        {
            dialogueSystem.AudioClarisse.SetActive(false);
        }
        if (dialogueSystem.AudioLisa != null)
        {
            dialogueSystem.AudioLisa.SetActive(false);
        }
        if (dialogueSystem.AudioRoberto != null)
        {
            dialogueSystem.AudioRoberto.SetActive(false);
        }
        if (dialogueSystem.AudioVictor != null)
        {
            dialogueSystem.AudioVictor.SetActive(false);
        }

    }


    /// <summary>
    /// Method to interpret a dialogue from tags on ink
    /// </summary>
    /// <param name="currentTags"></param>
    void HandleTags(List<string> currentTags)
    {
        // Each tag must have the form key: value; a tag with any other number of colons is logged
        // and skipped.
        foreach (string tag in currentTags)
        {
            string[] splitTag = tag.Split(':');
            if (splitTag.Length != 2)
            {
                Debug.LogError("Tag could not be appropriately parsed: " + tag);
                continue;
            }

            string tagKey = splitTag[0].Trim();
            string tagValue = splitTag[1].Trim();

            switch (tagKey)
            {
                case "known":
                    // "known: X" shows the name "X:", while "unknown: X" shows "???" but still
                    // uses X's voice and portrait below.
                    dialogueSystem.CharacterText.text = tagValue + ":";
                    break;
                case "unknown":
                    dialogueSystem.CharacterText.text = "???";
                    break;
                default:
                    Debug.LogWarning("Known tag not found: " + tagKey);
                    break;
            }

            // The value switch runs whatever the key was, including an unrecognised key, and its
            // voice objects are not null-checked.
            switch (tagValue)
            {
                case "Mindy":
                    dialogueSystem.AudioMindy.SetActive(true);
                    break;
                case "Any":
                    dialogueSystem.AudioAny.SetActive(true);
                    break;
                case "Clarisse":
                    dialogueSystem.AudioClarisse.SetActive(true);
                    break;
                case "Lisa":
                    dialogueSystem.AudioLisa.SetActive(true);
                    break;
                case "Roberto":
                    dialogueSystem.AudioRoberto.SetActive(true);
                    break;
                case "Victor":
                    dialogueSystem.AudioVictor.SetActive(true);
                    break;
                default:
                    Debug.LogWarning("Tag not found: " + tagValue);
                    break;
            }
            // Plays the animator state named "portrait" plus the tag value.
            dialogueSystem.Portrait.Play("portrait"+tagValue);
        }
    }


    /// <summary>
    /// Method to display the current dialogue choices
    /// </summary>
    void DisplayChoices()
    {
        List<Choice> currentChoices = dialogueSystem.Story.currentChoices;

        // Choices beyond the number of buttons are logged here and left out by the loop below.
        if (currentChoices.Count > dialogueSystem.Choices.Length)
        {
            Debug.LogError("More choices were given than the UI can support. Number of choices given: " + currentChoices.Count);
        }

        int index = 0;
        foreach (Choice choice in currentChoices)
        {
            if (index == dialogueSystem.Choices.Length)
            {
                break;
            }
            dialogueSystem.Choices[index].SetActive(true);
            dialogueSystem.ChoicesText[index].text = choice.text;
            index++;
        }

        // Buttons past the last choice are hidden, so stale choices from an earlier line do not
        // stay on screen.
        for (int i = index; i < dialogueSystem.Choices.Length; i++)
        {
            dialogueSystem.Choices[i].SetActive(false);
        }

        StartCoroutine(SelectFirstChoice());
    }


    /// <summary>
    /// Method to play select animation to dialogue choices
    /// </summary>
    /// <returns></returns>
    private IEnumerator SelectFirstChoice()
    {
        // Clearing first and setting after the end of the frame gives the first button a fresh
        // selection even if it was already selected; it is targeted even when no choices are
        // shown.
        EventSystem.current.SetSelectedGameObject(null);
        yield return new WaitForEndOfFrame();
        EventSystem.current.SetSelectedGameObject(dialogueSystem.Choices[0]);
    }


    /// <summary>
    /// Method to select dialogue choices
    /// </summary>
    /// <param name="choiceIndex"></param>
    public void MakeChoice(int choiceIndex)
    {
        // Clicks are ignored while a line is still typing; choiceIndex is the Ink choice index,
        // which matches the button order set in DisplayChoices.
        if (dialogueSystem.CanContinueToNextLine)
        {
            dialogueSystem.Story.ChooseChoiceIndex(choiceIndex);
            ContinueDialogue();
        }
    }


    /// <summary>
    /// Method to hide choices not in use
    /// </summary>
    private void HideChoices()
    {
        foreach (GameObject choiceButton in dialogueSystem.Choices)
        {
            choiceButton.SetActive(false);
        }
    }


    /// <summary>
    /// Method to log all the ink variables
    /// </summary>
    void DebugVariables()
    {
        // Logs each Ink variable next to its gameData field, so values copied at the start of the
        // dialogue can be compared.
        Debug.Log("Scene of Ink: " + dialogueSystem.Story.variablesState["scene"]);
        Debug.Log("Scene of game data: " + gameData.Scene);

        Debug.Log("Day of Ink: " + dialogueSystem.Story.variablesState["day"]);
        Debug.Log("Day of game data: " + gameData.Day);

        Debug.Log("Hour of Ink: " + dialogueSystem.Story.variablesState["hour"]);
        Debug.Log("Hour of game data: " + gameData.Hour);

        Debug.Log("Talked with Clarisse of Ink: " + dialogueSystem.Story.variablesState["talkedClarisse"]);
        Debug.Log("Talked with Clarisse of game data: " + gameData.TalkedClarisse);

        Debug.Log("Talked with Lisa of Ink: " + dialogueSystem.Story.variablesState["talkedLisa"]);
        Debug.Log("Talked with Lisa of game data: " + gameData.TalkedLisa);

        Debug.Log("Talked with Roberto of Ink: " + dialogueSystem.Story.variablesState["talkedRoberto"]);
        Debug.Log("Talked with Roberto of game data: " + gameData.TalkedRoberto);
    }


    /// <summary>
    /// Method to save ink variables on game data and if dialogue ends
    /// </summary>
    /// <returns></returns>
    private IEnumerator EndDialogue()
    {
        // The Ink values are copied back at once, and the casts need the Ink variables to hold
        // ints and bools; they reach the file only on the next SaveGame, and a changed scene value
        // changes where ContinueGame goes.
        dialogueSystem.DialogueBox.GetComponent<Animator>().SetTrigger("EndDialogue");
        gameData.Scene = (int)dialogueSystem.Story.variablesState["scene"];
        gameData.Day = (int)dialogueSystem.Story.variablesState["day"];        
        gameData.Hour = (int)dialogueSystem.Story.variablesState["hour"];
        gameData.TalkedClarisse = (bool)dialogueSystem.Story.variablesState["talkedClarisse"];
        gameData.TalkedLisa = (bool)dialogueSystem.Story.variablesState["talkedLisa"];
        gameData.TalkedRoberto = (bool)dialogueSystem.Story.variablesState["talkedRoberto"];

        HideChoices();
        // DialogueIsPlaying stays true during this one-second close, so an interact press cannot
        // start a new dialogue mid-animation.
        yield return new WaitForSeconds(1);
        dialogueSystem.DialogueIsPlaying = false;
        playerSystem.PlayerManager.PlayerCanMove = true;        
        dialogueSystem.CharacterText.text = "";
        dialogueSystem.MessageText.text = "";
    }
    #endregion
}
