using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts a fresh world of the stand-in engine, with its own save folder.</summary>
public abstract class GameTest : IDisposable
{
    readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Engine.DataPath = dataPath;
        Engine.Reset();
        GameRunningData.Load();
    }

    public virtual void Dispose()
    {
        Engine.Reset();
        if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
    }
}
