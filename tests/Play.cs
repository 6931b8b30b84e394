using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Engine and game state are static, so no two tests run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the example's scenes the way the example does: held keys and frames.
/// </summary>
static class Play
{
    static Play()
    {
        Game.Setup();
    }

    public static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Host.Frame();
    }

    public static void Hold(int frames, params KeyCode[] keys)
    {
        for (int i = 0; i < frames; i++)
        {
            Host.Frame(keys);
        }
    }

    // Holds the key for one frame, then lets one frame pass with no key held.
    public static void Press(KeyCode key)
    {
        Host.Frame(key);
        Host.Frame();
    }

    // What the game printed (sounds and log lines) while running the action.
    public static string Printed(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter printed = new StringWriter();
        Console.SetOut(printed);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return printed.ToString();
    }

    public static GameObject Find(string name)
    {
        return SceneManager.GetActiveScene().GetRootGameObjects().SelectMany(root => root.transform.GetComponentsInChildren<Transform>())
            .Select(t => t.gameObject).FirstOrDefault(o => o.name == name);
    }

    public static GameObject Player => GameObject.FindGameObjectWithTag("Player");

    public static PermeateController Controller => Player.GetComponent<PermeateController>();

    public static void Teleport(float x, float y)
    {
        Player.transform.position = new Vector2(x, y);
    }
}
