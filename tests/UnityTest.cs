using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Base of the tests: a fresh player per test, its log, and a data folder of its own.
public abstract class UnityTest : IDisposable
{
    protected readonly List<string> Log = new List<string>();
    protected readonly string Folder = Path.Combine(Path.GetTempPath(), "ProgramTests", Guid.NewGuid().ToString("N"));

    protected UnityTest()
    {
        Player.Reset();
        Player.Scenes = new[] { "Menu", "B" };
        Player.DataPath = Path.Combine(Folder, "Game", "Data");
        Player.PersistentDataPath = Path.Combine(Folder, "Persistent");
        Directory.CreateDirectory(Player.DataPath);
        Directory.CreateDirectory(Player.PersistentDataPath);
        Application.logMessageReceived += (condition, stack, type) => Log.Add(type == LogType.Log ? condition : type + ": " + condition);
    }

    public virtual void Dispose()
    {
        Player.Reset();
        try { Directory.Delete(Folder, true); } catch (IOException) { }
    }

    // Builds an object the way a scene load does: the inspector's values are set before Awake.
    protected static T Make<T>(string name, Action<T> setup = null, Transform parent = null) where T : Component
    {
        var go = new GameObject(name);
        go.SetActive(false);
        if (parent != null) go.transform.SetParent(parent, false);
        T c = go.AddComponent<T>();
        setup?.Invoke(c);
        go.SetActive(true);
        return c;
    }

    protected static void Frames(int count, float dt = 0.02f)
    {
        for (int i = 0; i < count; i++) Player.Frame(dt);
    }
}
