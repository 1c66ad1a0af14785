using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts a fresh world of the stand-in engine, with its own save folder and a new game's save.
/// The game's web services point at a closed port of this machine unless a test starts the game through play.</summary>
public abstract class GameTest : IDisposable
{
    /// <summary>
    /// A new folder for each test instance, deleted in Dispose, so no save carries over.
    /// </summary>
    readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Engine.DataPath = dataPath;
        Engine.Reset();
        ServerTime.Url = "http://127.0.0.1:9/plugin/servertime.php";
        SpecificFunction.Url = "http://127.0.0.1:9/opbcontrol/pmcontrol";
        // Loaded from the new empty folder, so each test starts from a new game's save.
        GameRunningData.Load();
        // what a new process starts without: simulated input, tables changed by an earlier test, pooled objects
        foreach (var f in typeof(SimInput).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
            ((System.Collections.IDictionary)f.GetValue(null)).Clear();
        // Tables set to null, so one test's changes never reach another.
        foreach (var f in typeof(DataManager).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
            f.SetValue(null, null);
        PoolManager.Instance.Clear();
    }

    protected static GameRunningData Save { get { return GameRunningData.Instance; } }

    /// <summary>Starts the game in a scene the way play does.</summary>
    protected static void Play(string scene) { global::Play.Program.Start(scene); }

    /// <summary>Typed commands, as a player gives them to play.</summary>
    protected static void Do(params string[] commands)
    {
        foreach (string c in commands) global::Play.Program.Command(c);
    }

    /// <summary>Steps frames until the condition holds or that many seconds of frames have passed; true when it holds.</summary>
    protected static bool WaitFor(Func<bool> condition, float seconds)
    {
        for (float end = Time.realtimeSinceStartup + seconds; Time.realtimeSinceStartup < end && !condition(); ) Engine.Run(0.5f);
        return condition();
    }

    /// <summary>An NGUI click on that object (its OnClick message), then a frame.</summary>
    protected static void Click(Transform t)
    {
        // Fails here with the object's name rather than sending to something hidden.
        Assert.True(t.gameObject.activeInHierarchy, t.name + " is not shown");
        t.gameObject.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
        // One frame, so the effects of the click have run.
        Engine.Step();
    }

    protected static void NoExceptions()
    {
        // Counts every exception the engine caught during the test, showing the last.
        Assert.True(Engine.ExceptionCount == 0, "exception: " + Engine.LastException);
    }

    public virtual void Dispose()
    {
        // Reset before the folder is deleted.
        Engine.Reset();
        if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
    }
}
