using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

// The engine's state (live objects, frame loop, Core's statics) is global: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Shared set-up of the tests that run the program: the game server stand-in in-process, the
/// example player's scene, and frames run until a condition holds.
/// </summary>
public static class Start
{
    /// <summary>
    /// Resets the engine, starts a game server on a free port and the scene pointed at it, with its
    /// preferences in a fresh folder, and runs frames until the game has started (gam.stt). The
    /// city goes on loading behind the load screen (see Shown). The caller stops the returned server.
    /// </summary>
    public static GameServer.Server Game(double seconds = 20)
    {
        // The engine's reset destroys the scene; three statics of the client outlive it: the command
        // left waiting for its reply (it would hold every later command), the current panel control,
        // and the error dialog's flag (left set, it would silence every later error).
        if (Core.Server != null)
        {
            Core.Server.Game.Cleanup();
        }
        FrameLoop.Reset();
        PanelControl.CurrentPanel = null;
        typeof(ConnectionErrorDialog).GetProperty("IsExist").SetValue(null, false);
        // A fresh folder for the preferences and the profile (PlayerPrefs reads again when the
        // folder changes); the earlier tests' folders of this process are removed.
        var folder = Path.Combine(Path.GetTempPath(), "client-data-tests-" + Environment.ProcessId);
        if (Directory.Exists(folder))
        {
            Directory.Delete(folder, true);
        }
        Environment.SetEnvironmentVariable("CLIENT_DATA_PATH", Path.Combine(folder, Guid.NewGuid().ToString("N")));
        var server = new GameServer.Server();
        Scene.Build("127.0.0.1", server.Start(0));
        if (!Until(() => Core.Game != null && Core.Game.IsStarted, seconds))
        {
            server.Stop();
            throw new TimeoutException("the game did not start in " + seconds + " s");
        }
        return server;
    }

    /// <summary>
    /// Runs frames until the city is loaded and the main screen shows (the load screen hidden).
    /// </summary>
    public static bool Shown(double seconds = 10)
    {
        return Until(() => !Ngui.gui.LoadScreenPanel.Visible, seconds);
    }

    /// <summary>
    /// Runs frames (with short sleeps, so the socket's callbacks arrive) until the condition holds
    /// or the time is up; returns whether it holds.
    /// </summary>
    public static bool Until(Func<bool> condition, double seconds)
    {
        var end = DateTime.UtcNow.AddSeconds(seconds);
        while (!condition())
        {
            if (DateTime.UtcNow > end)
            {
                return false;
            }
            FrameLoop.Step();
            Thread.Sleep(10);
        }
        return true;
    }

    /// <summary>
    /// Runs frames for the given time.
    /// </summary>
    public static void Run(double seconds)
    {
        Until(() => false, seconds);
    }

    /// <summary>
    /// A resource's count now, projected from the server's last figure (the client adds the gain once a
    /// second), less what the city made of it since 'since': comparable with the count then, however long
    /// the job took.
    /// </summary>
    public static int Count(Braredex.Vikings.Server.API.Dictionary.ResourceType type, DateTime since)
    {
        var resource = DataHelper.GetResource(type);
        resource.Update(resource);
        return (int)Math.Round(resource.Value - resource.Gain * (DateTime.Now - since).TotalSeconds);
    }

    /// <summary>
    /// Asserts that a resource's count (Count since 'since') is 'before' moved by 'change'. The client's
    /// figure lags the server's by the time its last event took to arrive, which the gain turns into a
    /// difference: the slack grows with the gain (a fifth of a second's worth).
    /// </summary>
    public static void Moved(Braredex.Vikings.Server.API.Dictionary.ResourceType type, int before, DateTime since, int change)
    {
        int slack = 10 + (int)Math.Abs(DataHelper.GetResource(type).Gain * 0.2);
        Assert.InRange(Count(type, since), before + change - slack, before + change + slack);
    }

    /// <summary>
    /// Starts the game, runs the test and stops the server.
    /// </summary>
    public static void Play(Action test)
    {
        Play(_ => test());
    }

    /// <summary>
    /// Starts the game, runs the test with the server (for its Pushes) and stops the server.
    /// </summary>
    public static void Play(Action<GameServer.Server> test)
    {
        var server = Start.Game();
        try
        {
            test(server);
        }
        finally
        {
            PanelManager.CloseAll();
            server.Stop();
        }
    }

    /// <summary>
    /// Every control of type T in the tree under root (root included) that matches.
    /// </summary>
    public static void FindAll<T>(DynamicControl root, Func<T, bool> match, List<T> found) where T : DynamicControl
    {
        if (root is T t && match(t))
            found.Add(t);
        for (int i = 0; root.GetChild(i) != null; i++)
            FindAll(root.GetChild(i), match, found);
    }

    /// <summary>
    /// Runs frames until the active panel is open and holds a T that matches, and returns the first one.
    /// </summary>
    public static T Open<T>(Func<T, bool> match = null) where T : DynamicControl
    {
        var found = new List<T>();
        Assert.True(Start.Until(() =>
        {
            found.Clear();
            if (PanelManager.Instance.ActivePanel != null && !PanelManager.Instance.IsPanelOpening)
                FindAll(PanelManager.Instance.ActivePanel, match ?? (c => true), found);
            return found.Count > 0;
        }, 5), typeof(T).Name + " not shown");
        return found[0];
    }

    /// <summary>
    /// Every control of type T in the tree under the control (the control included), depth first.
    /// </summary>
    public static List<T> All<T>(DynamicControl control) where T : DynamicControl
    {
        var found = new List<T>();
        if (control != null)
            FindAll(control, c => true, found);
        return found;
    }

    /// <summary>
    /// The first control of type T in the tree under the control, depth first, or null.
    /// </summary>
    public static T Find<T>(DynamicControl control) where T : DynamicControl
    {
        var found = All<T>(control);
        return found.Count > 0 ? found[0] : null;
    }

    public static bool Wait(Func<bool> condition, double seconds = 10)
    {
        return Until(condition, seconds);
    }

    /// <summary>
    /// Runs frames until a panel of type T is the active, opened panel, and returns it.
    /// </summary>
    public static T Opened<T>() where T : DynamicPanel
    {
        Assert.True(Wait(() => PanelManager.Instance.ActivePanel is T && !PanelManager.Instance.IsPanelOpening),
            typeof(T).Name + " did not open, active: " + PanelManager.Instance.ActivePanel);
        return (T)PanelManager.Instance.ActivePanel;
    }

    /// <summary>
    /// Runs frames until a control of type T shows under the active, opened panel, and returns it.
    /// </summary>
    public static T Shown<T>() where T : DynamicControl
    {
        T control = null;
        Assert.True(Wait(() => !PanelManager.Instance.IsPanelOpening && (control = Find<T>(PanelManager.Instance.ActivePanel)) != null),
            typeof(T).Name + " not shown");
        return control;
    }
}
