using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The stand-in engine holds static state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the host on a fresh data folder, drives it with its commands and reads what it printed.</summary>
public abstract class GameTest : IDisposable
{
    readonly TextWriter console = Console.Out;
    readonly StringWriter output = new StringWriter();
    protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid());

    protected GameTest()
    {
        Console.SetOut(output);
        Screen.SetResolution(1366, 768, true);
        QualitySettings.vSyncCount = 1;
        Host.Start(dataPath);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Directory.Delete(dataPath, true);
    }

    protected string Output => output.ToString();

    protected static void Do(params string[] commands)
    {
        foreach (var command in commands) Host.Execute(command);
    }

    protected static GameManager Game => Engine.Find<GameManager>();

    protected static GameData Data => Field<GameData>(Game, "gameData");

    protected static T Field<T>(object target, string name) =>
        (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);

    protected static T Find<T>(string name) where T : Component => Engine.Find(name).GetComponent<T>();

    protected static string State(string name) => Host.State(Engine.Find(name));

    protected static Vector3 PlayerAt => Engine.Find("Player").transform.position;

    /// <summary>From the menu, as if a save in that scene were continued.</summary>
    protected static void ContinueIn(int scene)
    {
        Do("wait 1.1");
        Data.Scene = scene;
        Data.WakeUp = false;
        Do("click ContinueGame", "wait 2.1");
    }
}
