using System;
using System.IO;

/// <summary>Plays the example's scenes and commands and returns what they printed.</summary>
static class Session
{
    /// <summary>A fresh start in the scene, then the command lines.</summary>
    public static string Open(string scene, params string[] lines) => Capture(() => Host.Open(scene)) + Run(lines);

    public static string Run(params string[] lines) => Capture(() => { foreach (var line in lines) Host.Run(line); });

    static string Capture(Action action)
    {
        var console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try { action(); UnityEngine.Debug.Flush(); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }
}
