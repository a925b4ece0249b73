using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in is one static world, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the scenes that example/ builds, as the program does, and reads what they print.
/// </summary>
public abstract class Play : IDisposable
{
    private readonly TextWriter console = Console.Out;
    private readonly StringWriter output = new StringWriter();

    protected Play()
    {
        Scenes.Register();
        Console.SetOut(output);
    }

    public void Dispose()
    {
        Console.SetOut(console);
    }

    // What was printed since the last call.
    protected string Printed()
    {
        var text = output.ToString();
        output.GetStringBuilder().Clear();
        return text;
    }

    protected static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Engine.Step();
    }

    protected static void Run(int frames, params KeyCode[] keys)
    {
        for (var frame = 0; frame < frames; frame++)
            Engine.Step(keys);
    }

    protected static Game1Controller Round(string scene = "Game1Play", int frames = 1)
    {
        Load(scene);
        Run(frames);
        return GameObject.Find("Game1Controller").GetComponent<Game1Controller>();
    }

    protected static T Field<T>(object target, string name)
    {
        return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
    }

    protected static int Count(string name)
    {
        return Engine.Roots.Count(root => root.name == name);
    }
}
