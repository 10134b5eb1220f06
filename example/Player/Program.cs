// The engine's part: starts the scene and runs frames until stopped, or until the optional frame or
// time limit. Usage: Player [ip] [port] [--frames N] [--seconds S]
using System;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        var ip = "127.0.0.1";
        var port = 9999;
        var frames = long.MaxValue;
        var seconds = double.MaxValue;
        var positional = 0;
        for (var i = 0; i < args.Length; i++)
        {
            if (args[i] == "--frames") frames = long.Parse(args[++i], CultureInfo.InvariantCulture);
            else if (args[i] == "--seconds") seconds = double.Parse(args[++i], CultureInfo.InvariantCulture);
            else if (positional++ == 0) ip = args[i];
            else port = int.Parse(args[i], CultureInfo.InvariantCulture);
        }

        var stopped = false;
        Console.CancelKeyPress += (s, e) => { e.Cancel = true; stopped = true; };
        Scene.Build(ip, port);
        var clock = Stopwatch.StartNew();
        for (long frame = 0; frame < frames && clock.Elapsed.TotalSeconds < seconds && !stopped; frame++)
        {
            FrameLoop.Step();
            Thread.Sleep(15);
        }
        FrameLoop.ApplicationQuit();
        return 0;
    }
}
