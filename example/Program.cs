using System;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

/// <summary>
/// The engine's part: creates the scene's start object (Main) and runs frames of 1/30 s for the
/// seconds given on the command line (default 10), then quits. The game's log goes to the console.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        float seconds = args.Length > 0 ? float.Parse(args[0], System.Globalization.CultureInfo.InvariantCulture) : 10f;
        const float frame = 1f / 30f;

        var main = new GameObject("Main").AddComponent<global::Main>();

        var clock = Stopwatch.StartNew();
        int frames = (int)Math.Round(seconds / frame);
        for (int i = 0; i < frames; i++)
        {
            Engine.Step(frame);
            // Sleep the rest of the frame's real time so HTTP answers can arrive between frames.
            var wait = TimeSpan.FromSeconds((i + 1) * frame) - clock.Elapsed;
            if (wait > TimeSpan.Zero)
            {
                Thread.Sleep(wait);
            }
        }

        Engine.Quit();
    }
}
