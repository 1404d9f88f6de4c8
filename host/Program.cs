using System;
using System.IO;
using System.Linq;
using System.Reflection;
using FMODUnity;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The console host: does the Unity player's part. It loads the build's first scene and reads one
/// command a line; time passes only when a command lets it, so a run is the same every time.
/// </summary>
public static class Host
{
    const string Stick = "<Gamepad>/leftStick";
    const string InteractKey = "<Keyboard>/e";

    /// <summary>The game data folder: the first argument, else GAME_DATA, else the player's default.</summary>
    public static void Main(string[] args)
    {
        Start(args.FirstOrDefault() ?? Environment.GetEnvironmentVariable("GAME_DATA") ?? Application.persistentDataPath);
        string line;
        while (!Engine.hasQuit && (line = Console.ReadLine()) != null) Execute(line);
    }

    public static void Start(string dataPath)
    {
        Application.persistentDataPath = dataPath;
        Directory.CreateDirectory(dataPath);
        Scenes.Register();
        Engine.Start();
        Debug.Flush();
    }

    public static void Execute(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        var gameManager = Engine.Find<GameManager>();
        try
        {
            switch (words[0])
            {
                case "wait":
                    Engine.Run(float.Parse(words[1]));
                    break;
                case "move":
                    bool run = words.Length > 4 && words[4] == "run";
                    InputDevice.Set(Stick, new Vector2(float.Parse(words[1]), float.Parse(words[2])));
                    if (run) gameManager.Run(new InputAction.CallbackContext(true));
                    Engine.Run(float.Parse(words[3]));
                    InputDevice.Set(Stick, new Vector2());
                    if (run) gameManager.Run(new InputAction.CallbackContext(false));
                    // The game reads the stick a frame later and stops the body on the next physics step.
                    Engine.Run(2 * Engine.FrameTime);
                    break;
                case "press":
                    // As PlayerInput reports a key to GameManager: down this frame, up after it.
                    var callback = typeof(GameManager).GetMethod(char.ToUpper(words[1][0]) + words[1].Substring(1));
                    if (words[1] == "interact") InputDevice.Press(InteractKey);
                    callback.Invoke(gameManager, new object[] { new InputAction.CallbackContext(true) });
                    Engine.Step();
                    callback.Invoke(gameManager, new object[] { new InputAction.CallbackContext(false) });
                    break;
                case "click":
                    Component target = gameManager != null ? gameManager : Engine.Find<LoadingManager>();
                    var method = target.GetType().GetMethod(words[1]);
                    method.Invoke(target, method.GetParameters().Select((p, i) => Convert.ChangeType(words[2 + i], p.ParameterType)).ToArray());
                    break;
                case "toggle":
                    Engine.Find(words[1] == "vsync" ? "VSync" : "Fullscreen").GetComponent<Toggle>().isOn = words[2] == "on";
                    break;
                case "type":
                    // As TMP's input field calls its validator, one character at a time.
                    var validator = new TMP_PhoneNumberValidator();
                    string text = "";
                    int caret = 0;
                    foreach (char ch in line.Substring(line.IndexOf("type") + 4).Trim()) validator.Validate(ref text, ref caret, ch);
                    Debug.Flush();
                    Console.WriteLine($"Phone number field: \"{text}\"");
                    break;
                case "look":
                    Look();
                    break;
                case "quit":
                    Application.Quit();
                    break;
                default:
                    Console.WriteLine("Unknown command: " + words[0]);
                    break;
            }
        }
        catch (Exception e)
        {
            e = e is TargetInvocationException ? e.InnerException : e;
            Debug.LogError($"{e.GetType().Name}: {e.Message} (command '{line}')");
        }
        if (Engine.quitRequested) Engine.Step();
        Debug.Flush();
    }

    static void Look()
    {
        Debug.Flush();
        Console.WriteLine($"Scene {Engine.activeScene} {SceneManager.GetActiveScene().name}");
        foreach (var o in Engine.Objects)
        {
            var position = o.transform.position;
            string where = position.x != 0 || position.y != 0 ? " " + position : "";
            Console.WriteLine($"  {o.name}{where} {State(o)}".TrimEnd());
        }
        Console.WriteLine($"Screen {Screen.width} x {Screen.height}, fullscreen {Screen.fullScreen}, vSync {QualitySettings.vSyncCount}");
        Console.WriteLine("Music: " + string.Join(", ", RuntimeManager.Playing));
    }

    /// <summary>What the screen shows of an object's components, as look prints it.</summary>
    public static string State(GameObject o) => string.Join(", ", o.GetComponents<Component>().Select(c => c.State()).Where(s => s != ""));
}
