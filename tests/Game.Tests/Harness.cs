using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The game, the engine stand-in and the settings are process-wide, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Gives each test a fresh start, as a new run of the program would: every static of the game and of
/// the stand-ins back to its initial value, an empty data folder, and the settings the test names.
/// </summary>
internal static class Harness
{
    internal const float FrameTime = 1f / 30f;

    /// <summary>Every static of the game and the stand-ins as it stands before anything runs; empty
    /// collections are given anew, so nothing a test adds to them stays.</summary>
    private static List<(FieldInfo, object)> initialStatics = ReadStatics();

    private static List<(FieldInfo, object)> ReadStatics()
    {
        List<(FieldInfo, object)> statics = new List<(FieldInfo, object)>();
        foreach (Assembly assembly in new[] { typeof(GameSave).Assembly, typeof(UnityEngine.Object).Assembly, typeof(ZYTools).Assembly })
        {
            foreach (Type type in assembly.GetTypes())
            {
                if (type.ContainsGenericParameters)
                {
                    continue;
                }
                foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!field.IsLiteral && !field.IsInitOnly)
                    {
                        statics.Add((field, field.GetValue(null)));
                    }
                }
            }
        }
        return statics;
    }

    private static StringWriter output;

    /// <summary>What the game printed since the fresh start.</summary>
    internal static string Output
    {
        get { return output.ToString(); }
    }

    private static string lastDataDir;

    internal static string Fresh(string language = null, string parameters = null)
    {
        output = new StringWriter();
        Console.SetOut(output);
        if (lastDataDir != null)
        {
            Directory.Delete(lastDataDir, true);
        }
        string dataDir = lastDataDir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dataDir);
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
        Environment.SetEnvironmentVariable("GAME_LANGUAGE", language);
        string paramsFile = null;
        if (parameters != null)
        {
            paramsFile = Path.Combine(dataDir, "params.txt");
            File.WriteAllText(paramsFile, parameters);
        }
        Environment.SetEnvironmentVariable("GAME_PARAMS", paramsFile);
        foreach (var (field, value) in initialStatics)
        {
            field.SetValue(null, value is ICollection && ((ICollection)value).Count == 0 ? Activator.CreateInstance(value.GetType()) : value);
        }
        // The same random numbers on every run, so spawns and drops do not make a test flaky.
        typeof(UnityEngine.Random).GetField("generator", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, new System.Random(7));
        return dataDir;
    }

    /// <summary>Loads scene Main, with prefs as the saved PlayerPrefs file, and runs frames until the lobby panel is open
    /// and has started.</summary>
    internal static void Boot(string prefs = null, string language = null, string parameters = null)
    {
        string dataDir = Fresh(language, parameters);
        if (prefs != null)
        {
            File.WriteAllText(Path.Combine(dataDir, "PlayerPrefs.txt"), prefs);
        }
        SceneManager.LoadScene("Main");
        for (int i = 0; i < 300 && !UIManager.Instance.IsOpend("UI_GameStart"); i++)
        {
            Engine.Frame(FrameTime);
        }
        Assert.True(UIManager.Instance.IsOpend("UI_GameStart"));
        Engine.Frame(FrameTime);
    }

    /// <summary>The saved PlayerPrefs file, to start the game again on it.</summary>
    internal static string SavedPrefs()
    {
        return File.ReadAllText(Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"));
    }

    internal static void AssertNoErrors()
    {
        Assert.DoesNotContain("Error:", Output);
    }

    internal static void Run(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / FrameTime); i++)
        {
            Engine.Frame(FrameTime);
        }
    }

    internal static T Find<T>(string path) where T : Component
    {
        foreach (Transform root in Engine.roots.ToArray())
        {
            string[] parts = path.Split(new[] { '/' }, 2);
            if (root.name == parts[0])
            {
                Transform found = parts.Length > 1 ? root.Find(parts[1]) : root;
                return found == null ? null : found.GetComponent<T>();
            }
        }
        return null;
    }

    internal static void Click(string path)
    {
        Button button = Find<Button>(path);
        Assert.True(button != null ? button.Click() : Find<Toggle>(path).Click(), "nothing to click at " + path);
    }

    internal static string TextOf(string path)
    {
        return Find<Text>(path).text;
    }

    internal static void Key(KeyCode key)
    {
        Input.Press(key);
        Engine.Frame(FrameTime);
        Input.Release(key);
        Engine.Frame(FrameTime);
    }
}
