/*
 * Each test boots the host on an empty data folder through GameTest and drives it with text
 * commands: wait, click, move, press, toggle and type. It then checks scene indices, State()
 * strings, logged lines and the saved GameData. Several tests put one wait just short of a change
 * and one just past it, to pin when the change happens. Tests that start in a room go through
 * ContinueIn, which edits the in-memory data before continuing from the menu.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FMODUnity;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;

/// <summary>One short test a job of ../shared/jobs.md, driven through the host as a player would.</summary>
public class JobTests : GameTest
{
    [Fact]
    public void J01_BootLoadsTheLoadingScene()
    {
        // Boot starts in scene 0; one short wait is enough for scene 1, the loading scene, to be
        // active.
        Assert.Equal(0, Engine.activeScene);
        Do("wait 0.02");
        Assert.Equal(1, Engine.activeScene);
    }

    [Fact]
    public void J02_IntroPlaysThenTheMenuComesUpWithItsMusic()
    {
        Do("wait 0.04");
        Assert.Equal("Animator Intro", State("Canvas"));
        // A total of 1.04 is still in scene 1 and 1.06 is in scene 2, the menu, so the switch
        // falls between them.
        Do("wait 1");
        Assert.Equal(1, Engine.activeScene);
        Do("wait 0.02");
        Assert.Equal(2, Engine.activeScene);
        // Music starts one step after the menu appears, and only the menu track may be playing.
        Do("wait 0.02");
        Assert.Equal(new[] { "event:/Musica/menu_mud" }, RuntimeManager.Playing);
    }

    [Fact]
    public void J03_LoadingShowsRisingProgressThenTheScene()
    {
        // Clicking LoadScene Menu starts the load; the bar and text are sampled once before any
        // wait.
        Do("wait 0.04", "click LoadScene Menu");
        var bar = Find<Slider>("LoadingBar");
        var text = Find<TMP_Text>("LoadingText");
        var shown = new List<string> { text.text };
        var values = new List<float> { bar.value };
        // A sample is kept only while scene 1 is still active, so the step on which the scene
        // switches adds nothing and 100% is the last label expected.
        while (Engine.activeScene == 1)
        {
            Do("wait 0.02");
            if (Engine.activeScene == 1)
            {
                shown.Add(text.text);
                values.Add(bar.value);
            }
        }
        Assert.Equal(new[] { "Loading: 0%", "Loading: 25%", "Loading: 50%", "Loading: 75%", "Loading: 100%" }, shown);
        // Comparing with a sorted copy checks that the bar never goes back.
        Assert.Equal(values.OrderBy(v => v), values);
        Assert.Equal(2, Engine.activeScene);
    }

    [Fact]
    public void J04_EachMenuPanelShowsAloneOverItsBackground()
    {
        Do("wait 1.1");
        var panels = new[] { "MainMenu", "OptionsMenu", "CreditsMenu", "QuitMenu" };
        // Skip(1).Append gives OptionsMenu, CreditsMenu, QuitMenu, MainMenu. Each round first
        // clicks MainMenu, so every panel is opened from the same state.
        foreach (var panel in panels.Skip(1).Append("MainMenu"))
        {
            Do("click MainMenu", "click " + panel);
            // Only the opened panel is active, and the background dims to 0.5 for any panel except
            // the main menu.
            foreach (var other in panels) Assert.Equal(other == panel, Engine.Find(other).activeSelf);
            Assert.Equal(panel == "MainMenu" ? 1f : 0.5f, Find<CanvasGroup>("Background").alpha);
        }
    }

    [Fact]
    public void J05_QuitSavesTheGameOnTheWayOut()
    {
        Do("wait 1.1", "click QuitGame");
        Assert.True(Engine.hasQuit);
        // The three lines must be adjacent and in this order, so the save falls between the quit
        // request and the application quitting.
        Assert.Contains("Quit\nSaved data\nApplication quit", Output);
        Assert.True(File.Exists(Path.Combine(dataPath, "game.data")));
    }

    [Fact]
    public void J06_NewGameWithoutASaveResetsFadesAndOpensTheRoom()
    {
        Do("wait 1.1", "click StartGame");
        Assert.Contains("Reset data", Output);
        Assert.True(Game.FileExistence());
        Assert.Equal(3, Game.LoadGame().Scene);
        Assert.Equal("Animator FadeIn", State("FadePanel"));
        // At 2.9 after the click the room is not yet loaded; by 3.1 it is scene 3, the scene
        // written to the new save.
        Do("wait 2.9");
        Assert.Equal(2, Engine.activeScene);
        Do("wait 0.2");
        Assert.Equal(3, Engine.activeScene);
    }

    [Fact]
    public void J07_ContinueAfterApplyingOptionsLandsInTheSavedRoom()
    {
        // The test leaves the room for the menu, applies options and continues again. FromScene
        // must then be 2, the menu's index, and the player must stand at the spot for arriving
        // from it.
        ContinueIn(5);
        Do("click BackToMenu", "wait 0.1", "click OptionsMenu", "click ApplyOptions", "click ContinueGame", "wait 2.1");
        Assert.Equal(5, Engine.activeScene);
        Assert.Equal(2, Data.FromScene);
        Assert.Equal(new Vector3(1400, 742.25f, 0), PlayerAt);
    }

    [Fact]
    public void J08_ResolutionStepsThroughTheListAndAddsAnUnknownScreen()
    {
        // Together with J09's labels, the list expected here is 1280 x 720, 1600 x 900, 1920 x
        // 1080, then the added 1366 x 768. So the three decreases go 1600, then 1280, and the last
        // is refused at the first entry.
        Do("wait 1.1", "click OptionsMenu", "click DefaultOptions");
        Assert.Equal("\"1366 x 768\"", State("ResolutionLabel"));
        Do("click IncreaseResolution");
        Assert.Equal("\"1366 x 768\"", State("ResolutionLabel"));
        Assert.False(Find<Button>("IncreaseResolution").interactable);
        Do("click DecreaseResolution");
        Assert.Equal("\"1920 x 1080\"", State("ResolutionLabel"));
        Assert.True(Find<Button>("IncreaseResolution").interactable);
        Do("click DecreaseResolution", "click DecreaseResolution", "click DecreaseResolution");
        Assert.Equal("\"1280 x 720\"", State("ResolutionLabel"));
        Assert.False(Find<Button>("DecreaseResolution").interactable);
    }

    [Fact]
    public void J09_ApplyRevertAndDefaultCopyTheOptions()
    {
        // Without a DefaultOptions click, one Increase must select 1600 x 900, and vsync off must
        // apply as a count of 0.
        Do("wait 1.1", "click OptionsMenu", "click IncreaseResolution", "toggle vsync off", "toggle fullscreen off", "click ApplyOptions");
        Assert.Equal((1600, 900, false, 0), (Screen.width, Screen.height, Screen.fullScreen, QualitySettings.vSyncCount));
        Do("click IncreaseResolution");
        Assert.Equal("\"1920 x 1080\"", State("ResolutionLabel"));
        // Data is changed behind the menu so that each button's direction shows. Revert brings
        // MasterVolume 7 into the menu while index 2 (1920 x 1080) stays. Apply writes MusicVolume
        // 3 to the data and the size to the screen. Default takes SfxVolume 5 from the data and
        // the size from the screen.
        Data.MasterVolume = 7;
        Do("click RevertOptions");
        var menu = Field<MenuSystem>(Game, "menuSystem");
        Assert.Equal((7, 2), (menu.MasterVolume, menu.Resolution));
        menu.MusicVolume = 3;
        Do("click ApplyOptions");
        Assert.Equal((1920, 1080, 3), (Screen.width, Screen.height, Data.MusicVolume));
        Data.SfxVolume = 5;
        Do("click DefaultOptions");
        Assert.Equal(5, menu.SfxVolume);
        Assert.Equal("\"1920 x 1080\"", State("ResolutionLabel"));
    }

    [Fact]
    public void J10_SavedOnSceneChangeLoadedAtStartAndRoundTripped()
    {
        ContinueIn(5);
        Assert.Equal(5, Data.Scene);
        Assert.Contains("Save file found in " + Path.Combine(dataPath, "game.data"), Output);
        // The round trip goes through the file, and each written field must come back from
        // LoadGame.
        Game.SaveGame(new GameData { Scene = 7, FromScene = 5, Day = 2, TalkedLisa = true, Language = "English" });
        var loaded = Game.LoadGame();
        Assert.Equal((7, 5, 2, true, "English"), (loaded.Scene, loaded.FromScene, loaded.Day, loaded.TalkedLisa, loaded.Language));
    }

    [Fact]
    public void J11_PlayerWalksAndRunsFacingTheStick()
    {
        ContinueIn(4);
        float x = PlayerAt.x;
        Do("move 1 0 1");
        // The distances allow about 2% around 500 for a walk and about twice that for a run.
        Assert.InRange(PlayerAt.x - x, 490, 510);
        x = PlayerAt.x;
        Do("move -1 0 1 run");
        Assert.InRange(x - PlayerAt.x, 980, 1020);
        Assert.Contains("Idle=1", State("Player"));
        // The stub keeps each control value until it is set again, so the stick stays held. A full
        // stick up must give a velocity of 500, the walking rate.
        InputDevice.Set("<Gamepad>/leftStick", new Vector2(0, 1));
        Do("wait 0.1");
        Assert.Contains("velocity (0, 500)", State("Player"));
        Assert.Contains("Idle=0", State("Player"));
        Assert.Contains("Speed=1 AxisX=0 AxisY=0.5", State("Player"));
    }

    [Fact]
    public void J12_DoorHighlightsAndLeadsToTheNextRoom()
    {
        ContinueIn(5);
        Do("press interact");
        Assert.Contains("Nothing to interact", Output);
        // A short walk left reaches the door's trigger, after an interact with nothing in reach
        // only logged a line.
        Do("move -1 0 0.5");
        Assert.Contains("Interactable=True", State("ToKitchenDoor"));
        Do("press interact");
        Assert.Equal("Animator FadeIn", State("FadePanel"));
        // The scene has not switched 1.9 after the interaction but has by 2.1, and the player
        // arrives at the spot for entering scene 4 from scene 5.
        Do("wait 1.9");
        Assert.Equal(5, Engine.activeScene);
        Do("wait 0.2");
        Assert.Equal((4, 5), (Engine.activeScene, Data.FromScene));
        Assert.Equal(new Vector3(2625, 335, 0), PlayerAt);
    }

    [Fact]
    public void J13_WakeUpFreezesThePlayerUntilInteract()
    {
        // 3.1 after StartGame the first room is loaded, the alarm track is playing and the player
        // cannot move, so the walk leaves it at its start.
        Do("wait 1.1", "click StartGame", "wait 3.1");
        Assert.Contains("FMOD: event:/Musica/despertador_mud started", Output);
        Assert.Equal("Animator WakeUp", State("FadePanel"));
        var player = Find<PlayerManager>("Player");
        Assert.False(player.PlayerCanMove);
        Do("move 1 0 0.5");
        Assert.Equal(new Vector3(2332.5f, 907.5f, 0), PlayerAt);
        // After the interact the player object is hidden while WakeUp animates; about a second
        // later movement is allowed and WakeUp is gone.
        Do("press interact", "wait 1.02");
        Assert.False(Engine.Find("Player").activeSelf);
        Assert.Equal("Animator WakeUp", State("WakeUp"));
        Do("wait 0.1");
        Assert.False(Engine.Find("Player").activeSelf);
        Do("wait 1");
        Assert.True(player.PlayerCanMove);
        Assert.False(Engine.Find("WakeUp").activeSelf);
        Do("move 1 0 0.5");
        Assert.True(PlayerAt.x > 2332.5f);
    }

    [Fact]
    public void J14_DialogueTypesTagsChoosesAndHandsBackItsVariables()
    {
        ContinueIn(5);
        // The stick stays held right, yet x does not change over 1.2 after the dialogue opens, so
        // dialogue stops movement.
        InputDevice.Set("<Gamepad>/leftStick", new Vector2(1, 0));
        Do("wait 0.4", "press interact");
        float x = PlayerAt.x;
        Do("wait 1.2");
        Assert.Equal(x, PlayerAt.x);
        InputDevice.Set("<Gamepad>/leftStick", new Vector2());
        var message = Find<TMP_Text>("Message");
        // Typing is only partway after 1.2, and a second interact shows the whole line at once.
        Assert.InRange(message.maxVisibleCharacters, 1, 10);
        Do("press interact");
        Assert.Equal(message.text.Length, message.maxVisibleCharacters);
        Assert.Equal("Good morning! Are you the girl from the third floor?\n", message.text);
        // The speaker name and portrait come from the line's tags; the first choice's text is
        // checked before it is picked.
        Assert.Equal("???", Find<TMP_Text>("Speaker").text);
        Assert.Equal("Animator portraitClarisse", State("Portrait"));
        Assert.Equal("Sorry, I'm in a hurry.", Engine.Find("Choice1").GetComponentInChildren<TMP_Text>().text);
        Do("click MakeChoice 0", "wait 3");
        Assert.Equal("Nice to meet you, Mindy. I'm Clarisse.\n", message.text);
        Assert.Equal("Clarisse:", Find<TMP_Text>("Speaker").text);
        // TalkedClarisse stays false until the dialogue ends. Only then is the story variable
        // written back, the text cleared and EndDialogue played.
        Assert.False(Data.TalkedClarisse);
        Do("press interact", "wait 1");
        Assert.True(Data.TalkedClarisse);
        Assert.Equal("", message.text);
        Assert.Equal("Animator EndDialogue", State("DialogueBox"));
    }

    [Fact]
    public void J15_DemoEndsAtTheTrainAndReturnsToTheMenu()
    {
        ContinueIn(9);
        Assert.Contains("FMOD: event:/Musica/Trem2 started", Output);
        // Interacting at the train closes it and deactivates the trigger so that it cannot fire
        // again.
        Do("move 1 0 1.3", "press interact");
        Assert.Equal("Animator CloseTrain", State("Train"));
        Assert.False(Engine.Find("DemoEndTrigger").activeSelf);
        Do("wait 1.1");
        Assert.Contains("FMOD: event:/Musica/Trem2 ended", Output);
        Assert.Contains("FMOD: event:/Musica/Trem3 played once", Output);
        Assert.Equal("Animator White", State("FadePanel"));
        // The end screen is still hidden 60.1 after the interaction and is shown by 61.1.
        Do("wait 59");
        Assert.False(Engine.Find("DemoEndScreen").activeSelf);
        Do("wait 1");
        Assert.True(Engine.Find("DemoEndScreen").activeSelf);
        // TalkedRoberto is set only in memory. The save read after returning to the menu holds
        // scene 3, WakeUp true and TalkedRoberto false, so the demo end writes a fresh-start save.
        Data.TalkedRoberto = true;
        Do("press interact", "wait 0.02");
        Assert.Equal(2, Engine.activeScene);
        var saved = Game.LoadGame();
        Assert.Equal((3, true, false), (saved.Scene, saved.WakeUp, saved.TalkedRoberto));
    }

    [Fact]
    public void J16_BackToMenuSavesAndLoadsTheMenu()
    {
        // Day is read back from the file before any wait, so BackToMenu saves at once while the
        // menu loads a step later.
        ContinueIn(8);
        Data.Day = 4;
        Do("click BackToMenu");
        Assert.Equal(4, Game.LoadGame().Day);
        Do("wait 0.02");
        Assert.Equal(2, Engine.activeScene);
    }

    [Fact]
    public void J17_ParallaxLayerFollowsThePlayerByItsStrength()
    {
        ContinueIn(7);
        var layer = Engine.Find("Skyline").transform;
        float start = PlayerAt.x;
        Do("move 1 0 1");
        // The layer starts at x 4000 and moves by 0.2 of the player's displacement: a 500 walk
        // puts it at 4100. Precision 2 compares to two decimals, and y stays at 800.
        Assert.Equal(4000 + (PlayerAt.x - start) * 0.2f, layer.position.x, 2);
        Assert.Equal(800, layer.position.y);
    }

    [Fact]
    public void J18_PhoneNumberFieldFormatsDigitsAndRefusesTheRest()
    {
        // Ten digits format as (123) 456-7890. In 12a3- the letter and hyphen are refused, so 1,
        // 2, 3 give "(123) " with its trailing space.
        Do("type 1234567890", "type 12a3-");
        Assert.Contains("Phone number field: \"(123) 456-7890\"", Output);
        Assert.Contains("Phone number field: \"(123) \"", Output);
    }
}
