using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Every test starts from a reset engine and its own persistent folder.
public abstract class GameTest : IDisposable
{
    /// <summary>
    /// A new folder per instance. xUnit makes one instance per test, so no test sees another test's
    /// files.
    /// </summary>
    protected readonly string PersistentPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        // Points the persistent path at this test's own folder.
        Environment.SetEnvironmentVariable(Application.PersistentPathVariable, PersistentPath);
        Application.systemLanguage = SystemLanguage.English;   // the tables' texts the tests read, whatever this machine's language
        Engine.Reset();
    }

    public virtual void Dispose()
    {
        Engine.Reset();
        Environment.SetEnvironmentVariable(Application.PersistentPathVariable, null);
        // Checked first because a test that wrote nothing leaves no folder.
        if (Directory.Exists(PersistentPath)) Directory.Delete(PersistentPath, true);
    }

    // Unity's approximate vector equality
    protected static void Near(Vector3 expected, Vector3 actual) =>
        Assert.True(expected == actual, "expected " + expected.ToString() + " but was " + actual.ToString());

    protected static T Make<T>(string name, Transform parent = null) where T : Component
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        return go.AddComponent<T>();
    }
}
