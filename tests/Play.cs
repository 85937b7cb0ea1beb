/*
 * Static helpers that reset the engine and saved data, load scenes, find named objects, and act as
 * a player by clicking, killing enemies and capturing printed output. The assembly attribute turns
 * off parallel tests, since Engine, PlayerPrefs, Time and Console are shared by all of them.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Loads the example's scenes and acts as a player would.</summary>
static class Play
{
    static Play()
    {
        Scenes.Register();
    }

    /// <summary>No objects, no saved data, time at 0.</summary>
    public static void Fresh()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        // A fixed seed makes random choices repeat from run to run.
        UnityEngine.Random.InitState(1);
    }

    public static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Engine.Frame(0.02f);
    }

    /// <summary>The gameplay scene, freshly loaded on that level.</summary>
    public static void Gameplay(int level = 0, int totalLevels = 3)
    {
        Fresh();
        PlayerPrefs.SetInt("SelectedLevel", level);
        PlayerPrefs.SetInt("TotalLevels", totalLevels);
        Load("CounterGameplay");
    }

    /// <summary>The gameplay scene on that level, objective closed and the starting gun handed over.</summary>
    public static void Level(int level, int totalLevels = 3)
    {
        Gameplay(level, totalLevels);
        Click("ObjectiveCloseBtn");
        Engine.Run(2.1f);
    }

    public static GameObject Find(string name)
    {
        GameObject[] named = Engine.Objects.Where(o => o.name == name).ToArray();
        // Active objects win over inactive ones of the same name; the result is null when no
        // object has the name.
        return named.FirstOrDefault(o => o.activeInHierarchy) ?? named.FirstOrDefault();
    }

    public static T Get<T>(string name)
    {
        return Find(name).GetComponent<T>();
    }

    public static void Click(string name)
    {
        Get<Button>(name).onClick.Invoke();
    }

    public static string Text(string name)
    {
        return Get<Text>(name).text;
    }

    public static bool Active(string name)
    {
        // False, not an error, when nothing has that name.
        return Find(name) != null && Find(name).activeInHierarchy;
    }

    public static void Kill(string enemy, string hitPoint)
    {
        // 100 damage along +z, then one frame so the death is handled before the caller checks.
        Get<TerroristAI>(enemy).ApplyDamage(100f, new Vector3(0, 0, 1), hitPoint);
        Engine.Frame(0.02f);
    }

    /// <summary>What the action prints.</summary>
    public static string Output(Action action)
    {
        TextWriter before = Console.Out;
        StringWriter writer = new StringWriter();
        Console.SetOut(writer);
        try
        {
            action();
        }
        finally
        {
            // Restored even when the action throws, so later output is not lost.
            Console.SetOut(before);
        }
        return writer.ToString();
    }
}
