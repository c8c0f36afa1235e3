using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test gets an empty engine and its own persistent data folder.</summary>
public abstract class World : IDisposable
{
    readonly string mDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    /// <summary>This test's persistent data folder (e.g. for a GameHost).</summary>
    protected string Folder { get { return mDir; } }

    protected World()
    {
        EngineHost.Settings.PersistentDataPath = mDir;
        EngineHost.Reset();
    }

    /// <summary>The start's screen without the positions and sizes.</summary>
    protected static string Plain() { return Regex.Replace(GameHost.Screen(), @" @\S+ \S+", ""); }

    public virtual void Dispose()
    {
        if (Directory.Exists(mDir))
        {
            Directory.Delete(mDir, true);
        }
    }
}
