/*
 * Base for the tests: the constructor resets the engine and points the save path at a new temp
 * folder, and Dispose resets again and deletes that folder. Save and WriteSave read and write
 * Level.txt there as JSON. Parallel runs are off because the Engine and Application state is
 * static and every test shares it.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from Engine.Reset() with its own save folder.
public abstract class GameTest : IDisposable
{
    protected readonly string Folder = Path.Combine(Path.GetTempPath(), "puzzle-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Engine.Reset();
        Directory.CreateDirectory(Folder);
        Application.persistentDataPath = Folder;
    }

    protected string SavePath => Path.Combine(Folder, "Level.txt");

    protected global::Level Save => JsonUtility.FromJson<global::Level>(File.ReadAllText(SavePath));

    protected void WriteSave(global::Level level) => File.WriteAllText(SavePath, JsonUtility.ToJson(level));

    public void Dispose()
    {
        Engine.Reset();
        Directory.Delete(Folder, true);
    }
}
