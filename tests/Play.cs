using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the host with the commands a user types, each test from a fresh start.</summary>
static class Play
{
    static readonly StringWriter output = new StringWriter();

    static Play()
    {
        Scenes.Register();
        Console.SetOut(output);
    }

    /// <summary>What the game printed since the start.</summary>
    public static string Output => output.ToString().Replace("\r", "");

    /// <summary>Starts the scene afresh: nothing left of an earlier test, time running, a data folder of its own unless one is given.</summary>
    public static string Start(string scene, string dataFolder = null)
    {
        Run("release", "frames 1");
        foreach (var go in Object.FindObjectsOfType<GameObject>().Where(g => g.transform.parent == null))
        {
            Object.Destroy(go);
        }
        Time.timeScale = 1;
        Run("frames 1");
        dataFolder ??= Directory.CreateTempSubdirectory().FullName;
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dataFolder);
        Run("scene " + scene, "frames 1");
        output.GetStringBuilder().Clear();
        return dataFolder;
    }

    /// <summary>Puts the spawner away with what it threw, so that only what a test places is in play.</summary>
    public static void Quiet()
    {
        Object.Destroy(Find<SpawnController>());
        foreach (var target in Object.FindObjectsOfType<DetectObject>())
        {
            Object.Destroy(target.transform.parent.gameObject);
        }
        Run("frames 1");
    }

    public static void Run(params string[] lines)
    {
        foreach (var line in lines)
        {
            Program.Run(line);
        }
    }

    /// <summary>Press, drag by dx, dy pixels (72 are a world unit), release.</summary>
    public static void Draw(int dx, int dy = 0) => Run("press 640 290", "frames 2", $"drag {640 + dx} {290 + dy}", "frames 2", "release", "frames 1");

    /// <summary>A level shot with a 3-unit draw from the one-player rig, with the prefabs named placed on its way.</summary>
    public static void Shoot(params (string prefab, int x)[] targets)
    {
        Draw(-216);
        foreach (var (prefab, x) in targets)
        {
            Run($"place {prefab} {x} -0.5");
        }
    }

    /// <summary>Runs frames until the condition holds, at most the given number.</summary>
    public static bool Until(Func<bool> condition, int frames = 500)
    {
        for (; frames > 0 && !condition(); frames--)
        {
            Run("frames 1");
        }
        return condition();
    }

    public static T Find<T>(string name = null) where T : Component => Object.FindObjectsOfType<T>().FirstOrDefault(c => name == null || c.name == name);

    public static GameObject[] Named(string name) => Object.FindObjectsOfType<GameObject>().Where(g => g.name == name).ToArray();

    public static bool Shown(string name) => Named(name).Length > 0;

    public static string Text(string name) => Find<UnityEngine.UI.Text>(name).text;

    /// <summary>The turn about z, in degrees.</summary>
    public static double Angle(Quaternion q) => 2 * Math.Atan2(q.z, q.w) * 180 / Math.PI;
}
