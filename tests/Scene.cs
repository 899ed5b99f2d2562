using System;
using System.IO;
using UnityEngine;
using Xunit;

// The scene and the stand-ins keep static state, as the game's do, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The scene as the example builds it, built once for the test run.
/// </summary>
public static class Scene
{
    /// <summary>
    /// What the scene's Start methods wrote to the console.
    /// </summary>
    public static readonly string started;

    static Scene()
    {
        started = Log(() =>
        {
            Program.BuildScene();
            Engine.Frame(0);
        });
    }

    public static void Frame(float seconds)
    {
        Engine.Frame(seconds);
    }

    /// <summary>
    /// What the action writes to the console.
    /// </summary>
    public static string Log(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }
}
