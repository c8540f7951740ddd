using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A started game, as the start makes it: the scene built, one frame run, its own save folder;
/// what it prints and its errors are kept for the test to read.
/// </summary>
public sealed class Game
{
    public readonly string SaveDir;
    readonly StringWriter output = new StringWriter(), errors = new StringWriter();

    public Game(string saveDir = null)
    {
        SaveDir = saveDir ?? Directory.CreateTempSubdirectory("game").FullName;
        Environment.SetEnvironmentVariable("GAME_SAVE_DIR", SaveDir);
        Engine.Output = output;
        Engine.Errors = errors;
        Scene.Build();
        Engine.Frame();
    }

    /// <summary>A second start with the same save folder.</summary>
    public Game Restart() { return new Game(SaveDir); }

    /// <summary>Runs a console command, as typed at the start.</summary>
    public Game Do(string command) { Player.Execute(command); return this; }

    /// <summary>Everything printed since the last call, then forgotten.</summary>
    public string Printed()
    {
        string text = output.ToString();
        output.GetStringBuilder().Clear();
        return text;
    }

    public string Errors { get { return errors.ToString(); } }

    public static GameObject At(string path) { return Player.Find(path); }

    public static T At<T>(string path) { return Player.Find(path).GetComponent<T>(); }

    public static string Text(string path) { return At<UnityEngine.UI.Text>(path).text; }
}
