using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the example program's scenes with fast frames, its own prefs file and captured output.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;
    protected readonly string prefs = Path.GetTempFileName();

    protected GameTest() { Console.SetOut(output); }

    protected void Start(params string[] options)
    {
        Play.Setup(options.Concat(new[] { "--fast", "--prefs", prefs }).ToArray());
    }

    /// <summary>Starts the program, then opens a scene through its builder.</summary>
    protected void Open(string scene, params string[] options)
    {
        Start(options);
        Engine.LoadNow(Engine.scenes.FindIndex(s => s.Key == scene));
    }

    protected static void Run(params string[] commands) { foreach (string c in commands) Play.Run(c); }

    protected static T Find<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }

    public void Dispose()
    {
        Console.SetOut(console);
        File.Delete(prefs);
    }
}
