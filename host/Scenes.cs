using System;
using System.IO;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The scenes of the build, by build index: only the objects the scripts touch, their fields set as
/// the scene files would (private serialized fields by reflection, as Unity's serializer does).
/// </summary>
public static class Scenes
{
    static readonly string[] names = { "Boot", "Loading", "Menu", "Room", "Kitchen", "Corridor", "Elevator", "Street", "Station", "Train" };

    /// <summary>Where the player stands when the scene opens; PlayerByScene may move it to a door.</summary>
    static readonly Vector2[] spawns =
    {
        default, default, default, new Vector2(2332.5f, 907.5f), new Vector2(2200, 1000), new Vector2(1400, 742.25f),
        new Vector2(0, 0), new Vector2(4000, 1155), new Vector2(400, 1175), new Vector2(565, 585),
    };

    /// <summary>Each door stands where PlayerByScene places a player who arrives through it.</summary>
    static readonly (int scene, string door, float x, float y)[] doors =
    {
        (3, "ToKitchenObject", 2835, 150),
        (4, "ToRoomObject", 2625, 1140), (4, "ToCorridorObject", 2625, 335),
        (5, "ToKitchenObject", 1154, 742.25f), (5, "ToStreetObject", 2100, 1120), (5, "ToElevatorObject", 1154, 1120),
        (6, "ToStreetObject", 0, 300),
        (7, "ToCorridorObject", 4575, 1155), (7, "ToStationObject", -9451, 1155),
        (8, "ToStreetObject", 147, 1175), (8, "ToTrainObject", 1000, 1175),
    };

    static readonly (int scene, string name, float x, float y)[] dialogues =
    {
        (3, "Bathroom", 2332.5f, 500), (4, "Any", 2200, 740), (5, "Clarisse", 1600, 742.25f),
        (5, "Lisa", 1600, 1120), (7, "Roberto", 3000, 1155), (8, "Victor", 600, 1175),
    };

    public static void Register()
    {
        Engine.AddScene(0, names[0], () => Object("BootManager").AddComponent<BootManager>());
        Engine.AddScene(1, names[1], Loading);
        Engine.AddScene(2, names[2], Menu);
        for (int i = 3; i < names.Length; i++)
        {
            int index = i;
            Engine.AddScene(i, names[i], () => Room(index));
        }
    }

    static void Loading()
    {
        var manager = Object("LoadingManager").AddComponent<LoadingManager>();
        var canvas = Object("Canvas");
        canvas.AddComponent<Animator>();
        Set(manager, "canvas", canvas);
        Set(manager, "loadingBar", Object("LoadingBar").AddComponent<Slider>());
        Set(manager, "loadingText", Object("LoadingText").AddComponent<TextMeshProUGUI>());
        Set(manager, "loadingFillImage", Object("LoadingFill").AddComponent<Image>());
        Set(manager, "loadingColor", new Color(0.3f, 0.8f, 0.3f));
    }

    static void Menu()
    {
        var gameManager = Object("GameManager").AddComponent<GameManager>();
        var menu = Get<MenuSystem>(gameManager, "menuSystem");
        menu.Background = Object("Background").AddComponent<CanvasGroup>();
        menu.MainMenu = Object("MainMenu");
        menu.NewGameMenu = Object("NewGameMenu", active: false);
        menu.OptionsMenu = Object("OptionsMenu", active: false);
        menu.CreditsMenu = Object("CreditsMenu", active: false);
        menu.QuitMenu = Object("QuitMenu", active: false);
        var options = menu.OptionsMenu.transform;
        menu.ResolutionLabel = Object("ResolutionLabel", parent: options).AddComponent<TextMeshProUGUI>();
        menu.DecreaseResolutionButton = Object("DecreaseResolution", parent: options).AddComponent<Button>();
        menu.IncreaseResolutionButton = Object("IncreaseResolution", parent: options).AddComponent<Button>();
        menu.FullscreenToggle = Object("Fullscreen", parent: options).AddComponent<Toggle>();
        menu.FullscreenToggle.isOn = true;
        menu.VSyncToggle = Object("VSync", parent: options).AddComponent<Toggle>();
        foreach (var (width, height) in new[] { (1280, 720), (1600, 900), (1920, 1080) })
            menu.Resolutions.Add(new Resolutions { width = width, height = height });
        Get<Cutscenes>(gameManager, "cutscenes").Panel = Object("FadePanel").AddComponent<Animator>();
        Object("EventSystem").AddComponent<EventSystem>();
    }

    static void Room(int index)
    {
        // The player comes first, so its Start runs before GameManager's, which may freeze it.
        var player = Object("Player", spawns[index].x, spawns[index].y);
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Collider2D>();
        var playerManager = player.AddComponent<PlayerManager>();
        playerManager.animatorPlayer = player.AddComponent<Animator>();
        var gameManager = Object("GameManager").AddComponent<GameManager>();
        Set(playerManager, "gameManager", gameManager);
        var playerSystem = Get<PlayerSystem>(gameManager, "playerSystem");
        playerSystem.Player = player;
        playerSystem.PlayerManager = playerManager;
        var cutscenes = Get<Cutscenes>(gameManager, "cutscenes");
        cutscenes.Panel = Object("FadePanel").AddComponent<Animator>();

        var dialogue = gameManager.DialogueSystem;
        Set(dialogue, "dialogueAsset", new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Dialogues", "Dialogues.json"))));
        dialogue.Language = "English";
        dialogue.DialogueBox = Object("DialogueBox");
        dialogue.DialogueBox.AddComponent<Animator>();
        var box = dialogue.DialogueBox.transform;
        dialogue.Portrait = Object("Portrait", parent: box).AddComponent<Animator>();
        dialogue.CharacterText = Object("Speaker", parent: box).AddComponent<TextMeshProUGUI>();
        dialogue.MessageText = Object("Message", parent: box).AddComponent<TextMeshProUGUI>();
        dialogue.ContinueIcon = Object("ContinueIcon", parent: box, active: false);
        dialogue.Choices = new GameObject[3];
        for (int i = 0; i < dialogue.Choices.Length; i++)
        {
            dialogue.Choices[i] = Object("Choice" + i, parent: box, active: false);
            Object("Text", parent: dialogue.Choices[i].transform).AddComponent<TextMeshProUGUI>();
        }
        foreach (var voice in new[] { "Mindy", "Any", "Clarisse", "Lisa", "Roberto", "Victor" })
            typeof(DialogueSystem).GetProperty("Audio" + voice).SetValue(dialogue, Object("Voice" + voice, active: false));
        Object("EventSystem").AddComponent<EventSystem>();

        foreach (var (scene, door, x, y) in doors)
            if (scene == index)
            {
                var trigger = Trigger(door.Replace("Object", "Door"), x, y);
                trigger.AddComponent<Animator>();
                typeof(SceneSystem).GetProperty(door).SetValue(gameManager.SceneSystem, trigger);
            }
        foreach (var (scene, name, x, y) in dialogues)
            if (scene == index) Set(playerManager, "dialogue" + name + "Object", Trigger("Dialogue" + name, x, y));

        if (index == 3)
        {
            cutscenes.WakeUp = Object("WakeUp", active: false);
            cutscenes.WakeUp.AddComponent<Animator>();
        }
        if (index == 7)
        {
            var layer = Object("Skyline", 4000, 800).AddComponent<Parallax>();
            Set(layer, "player", player.transform);
            Set(layer, "parallaxStrengthX", 20f);
        }
        if (index == 9)
        {
            cutscenes.Train = Object("Train");
            cutscenes.Train.AddComponent<Animator>();
            Set(playerManager, "demoEndObject", Trigger("DemoEndTrigger", 1200, 585));
            cutscenes.DemoEnd = Object("DemoEndScreen", active: false);
        }
    }

    static GameObject Object(string name, float x = 0, float y = 0, Transform parent = null, bool active = true)
    {
        var gameObject = new GameObject(name);
        gameObject.transform.position = new Vector2(x, y);
        gameObject.transform.parent = parent;
        gameObject.SetActive(active);
        return gameObject;
    }

    static GameObject Trigger(string name, float x, float y)
    {
        var trigger = Object(name, x, y);
        var collider = trigger.AddComponent<Collider2D>();
        collider.size = new Vector2(200, 200);
        collider.isTrigger = true;
        return trigger;
    }

    static FieldInfo Field(object target, string name)
    {
        for (var type = target.GetType(); ; type = type.BaseType)
        {
            var field = type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (field != null) return field;
        }
    }

    static void Set(object target, string name, object value) => Field(target, name).SetValue(target, value);

    static T Get<T>(object target, string name) => (T)Field(target, name).GetValue(target);
}
