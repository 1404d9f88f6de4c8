/*
 * Covers branches the jobs rely on: a door trigger that clears on exit, a start that asks first
 * when a save exists, a screen size already in the resolution list, a missing save and GameData
 * that changes a dialogue line.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules and branches the jobs rest on.</summary>
public class RuleTests : GameTest
{
    [Fact]
    public void TriggerLatchesWhileInsideAndClearsOnExit()
    {
        ContinueIn(5);
        var player = Find<PlayerManager>("Player");
        Do("move -1 0 0.5");
        Assert.True(player.ToKitchen);
        Assert.Contains("Interactable=True", State("ToKitchenDoor"));
        // Walking back out clears the latch and the highlight, so an interact outside leaves scene
        // 5 in place.
        Do("move 1 0 0.5");
        Assert.False(player.ToKitchen);
        Assert.Contains("Interactable=False", State("ToKitchenDoor"));
        Do("press interact", "wait 2.1");
        Assert.Equal(5, Engine.activeScene);
    }

    [Fact]
    public void StartGameWithASaveAsksBeforeANewGame()
    {
        // The first StartGame creates the save, so the second opens NewGameMenu; nothing loads
        // until NewGame is clicked.
        Do("wait 1.1", "click StartGame", "click BackToMenu", "wait 0.1", "click StartGame");
        Assert.True(Engine.Find("NewGameMenu").activeSelf);
        Assert.False(Engine.Find("MainMenu").activeSelf);
        Assert.Equal(0.5f, Find<CanvasGroup>("Background").alpha);
        Do("wait 3.1");
        Assert.Equal(2, Engine.activeScene);
        Do("click NewGame", "wait 3.1");
        Assert.Equal(3, Engine.activeScene);
    }

    [Fact]
    public void KnownScreenSizeIsFoundAndDisablesItsEndButton()
    {
        Screen.SetResolution(1280, 720, true);
        Do("wait 1.1", "click OptionsMenu", "click DefaultOptions");
        Assert.Equal("\"1280 x 720\"", State("ResolutionLabel"));
        Assert.False(Find<Button>("DecreaseResolution").interactable);
        // 1280 x 720 is already listed, so no entry is added and, as the first entry, it disables
        // Decrease.
        Assert.Equal(3, Field<MenuSystem>(Game, "menuSystem").Resolutions.Count);
    }

    [Fact]
    public void MissingSaveIsLoggedAndDefaultsKept()
    {
        Do("wait 1.1");
        Assert.Contains("Error: Save file not found in " + System.IO.Path.Combine(dataPath, "game.data"), Output);
        Assert.Equal((0, 0), (Data.Scene, Data.Day));
        Assert.False(Game.FileExistence());
    }

    [Fact]
    public void GameDataFlowsIntoTheStory()
    {
        ContinueIn(5);
        // With the flag already set, Clarisse opens with another line under her name.
        Data.TalkedClarisse = true;
        Do("move 1 0 0.4", "press interact", "wait 3");
        Assert.Equal("Hurry, or you'll miss your train!\n", Find<TMPro.TMP_Text>("Message").text);
        Assert.Equal("Clarisse:", Find<TMPro.TMP_Text>("Speaker").text);
    }
}
