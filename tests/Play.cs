using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts a scene the host registers, on fresh PlayerPrefs, and runs the host's commands.
/// </summary>
public static class Play
{
    public static readonly string PrefsFile = Path.Combine(Path.GetTempPath(), "battlegroup-tests.prefs");

    static Play()
    {
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", PrefsFile);
        Scenes.Register();
    }

    public static void Start(string scene, bool keepPrefs = false)
    {
        if (!keepPrefs)
            File.Delete(PrefsFile);
        Engine.Reset();
        Engine.LoadScene(scene);
    }

    public static void Run(params string[] commands)
    {
        foreach (string command in commands)
            Program.Run(command);
    }
}
