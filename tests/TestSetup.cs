using System;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class TestSetup
{
    public static readonly string ConfigHome = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    [ModuleInitializer]
    internal static void Init() => Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", ConfigHome);
}

/// <summary>Each test starts from a fresh engine and an empty persistentDataPath.</summary>
public abstract class EngineTest
{
    protected EngineTest()
    {
        UnityEngine.Engine.Reset();
        foreach (string file in Directory.GetFiles(UnityEngine.Application.persistentDataPath)) File.Delete(file);
    }

    /// <summary>Starts the program at this scene, as the example does, and runs its first frame.</summary>
    protected static void LoadScene(string name)
    {
        Scenes.Register();
        UnityEngine.SceneManagement.SceneManager.LoadScene(name);
        UnityEngine.Engine.Step();
    }

    protected static void Press(string control)
    {
        UnityEngine.InputSystem.InputSystem.Hold(control, 1);
        UnityEngine.Engine.Step();
    }

    protected static void Click(string name)
    {
        UnityEngine.GameObject.Find(name).GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        UnityEngine.Engine.Step();
    }
}
