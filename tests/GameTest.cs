using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine world is static, so the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: a cleared engine world, a fixed random seed and a save folder of its own.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string saveFolder;

    protected GameTest()
    {
        EngineHost.Reset();
        UnityEngine.Random.InitState(1);
        saveFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(saveFolder);
        EngineHost.PersistentDataPath = saveFolder;
    }

    /// <summary>
    /// The persistent objects the game starts with: the save data and the game handler.
    /// </summary>
    protected static PFGameHandler Boot()
    {
        GameObject go = new GameObject("GameHandler");
        go.AddComponent<PFSaveData>();
        return go.AddComponent<PFGameHandler>();
    }

    public void Dispose()
    {
        EngineHost.Reset();
        Directory.Delete(saveFolder, true);
    }
}
