using System;
using System.Collections;
using Server;
using UnityEngine;

/// <summary>
/// Root of the client. Awake finds (or adds beside itself) the components that the rest of the
/// code reaches through Core: Parameters, SocketConnection, Game, the GuiManager and PanelManager.
/// Start builds the ServerController, runs Game.InitStage1 and InitStage2, initializes the GUI and
/// the views, then Preload. Preload is also how the game restarts: default texts, bundles,
/// localization, then Game.StartGame, which loads the dictionary and the profile and connects
/// (balancer login, then the game server, until gam.stt starts the game).
/// </summary>
public class Core : MonoBehaviour
{
    private IEnumerator _preloadCoroutine;

    public static Core Instance { get; private set; }

    public static Game Game { get; private set; }

    public static ServerController Server { get; private set; }

    public static SocketConnection Socket { get; private set; }

    public static Parameters Params { get; private set; }

    public static GuiManager GuiManager { get; private set; }

    public static SystemLogger SystemLogger { get; private set; }

    /// <summary>
    /// True from Preload until Game starts its connections.
    /// </summary>
    public bool IsPreloading { get; set; }

    public bool AllowForegroundLoad { get; set; }

    #region Log

    public static void Log(string message, params object[] args)
    {
        Debug.Log(Format(message, args));
    }

    public static void LogWarning(string message, params object[] args)
    {
        Debug.LogWarning(Format(message, args));
    }

    public static void LogError(string message, params object[] args)
    {
        Debug.LogError(Format(message, args));
    }

    /// <summary>
    /// Logged only when Parameters.IsDebugVerbose is on.
    /// </summary>
    public static void LogVerbose(string message, params object[] args)
    {
        if (Params == null || !Params.IsDebugVerbose)
        {
            return;
        }
        Debug.Log(Format(message, args));
    }

    /// <summary>
    /// Logged only when Parameters.IsDebugVerbose2 is on.
    /// </summary>
    public static void LogVerbose2(string message, params object[] args)
    {
        if (Params == null || !Params.IsDebugVerbose2)
        {
            return;
        }
        Debug.Log(Format(message, args));
    }

    /// <summary>
    /// A message without arguments is taken as it is, so braces in it (JSON) are kept.
    /// </summary>
    private static string Format(string message, object[] args)
    {
        return args == null || args.Length == 0 ? message : string.Format(message, args);
    }

    #endregion

    public static void GCCollect()
    {
        GC.Collect();
    }

    public static void UnloadUnusedAssets()
    {
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// (Re)starts the game: stops a running one, then loads again from the default texts up to the
    /// connection. A Preload still running is dropped.
    /// </summary>
    public void Preload()
    {
        Log("Core.Preload");
        if (_preloadCoroutine != null)
        {
            StopCoroutine(_preloadCoroutine);
        }
        _preloadCoroutine = PreloadCoroutine();
        StartCoroutine(_preloadCoroutine);
    }

    private void Awake()
    {
        ThreadHelper.Init();
        Instance = this;
        AllowForegroundLoad = true;

        Params = FindOrAdd<Parameters>();
        Log("Core: awake, server {0}:{1}", Params.Ip, Params.Port);
        Game = FindOrAdd<Game>();
        // From here on every engine log line is kept (and an exception stops the game).
        SystemLogger = new SystemLogger();
        Socket = FindOrAdd<SocketConnection>();

        GuiManager = FindObjectOfType<GuiManager>();
        if (!GuiManager)
        {
            GuiManager = gameObject.AddComponent<GuiManagerMobile>();
        }
        if (!FindObjectOfType<PanelManager>())
        {
            gameObject.AddComponent<PanelManager>();
        }
    }

    private void Start()
    {
        StartCoroutine(StartSequence());
    }

    private IEnumerator StartSequence()
    {
        // The plugins subscribe to the socket, and the managers built by InitStage1 subscribe to
        // the plugins, so the ServerController comes first.
        Log("Core: 1. ServerController");
        Server = new ServerController();
        yield return null;

        Log("Core: 2. Game.InitStage1");
        Game.InitStage1();
        yield return null;

        Log("Core: 3. Game.InitStage2");
        yield return StartCoroutine(Game.InitStage2());
        Game.GameStarted += GameStartedHandler;

        Log("Core: 4. GUI");
        yield return StartCoroutine(GuiManager.InitNGui());
        if (ViewSwitcher.Instance != null)
        {
            ViewSwitcher.Instance.InitViews();
        }

        Preload();
    }

    private IEnumerator PreloadCoroutine()
    {
        IsPreloading = true;

        // A game that was started (or is starting) has a User; it is stopped before loading again.
        if (Game.User != null)
        {
            Log("Core.Preload: stop the running game");
            Game.StopGame();
        }
        Ngui.gui.LoadScreenPanel.Visible = true;
        Ngui.gui.LoadScreenPanel.Progress = 0;
        yield return null;

        Log("Core.Preload: 1. default texts");
        LanguageInitializer.InitDefaults();

        Log("Core.Preload: 2. bundles, local loading={0}", Bundles.IsLocalLoading);
        var preloaderObject = new GameObject("BundlesPreloader");
        var preloader = preloaderObject.AddComponent<BundlesPreloader>();
        var done = false;
        preloader.Preload(() => done = true);
        while (!done)
        {
            yield return null;
        }
        // The CDN preload destroys its object itself when it is done.
        if (Bundles.IsLocalLoading)
        {
            Destroy(preloaderObject);
        }

        Log("Core.Preload: 3. localization");
        done = false;
        LanguageInitializer.Init(() => done = true);
        while (!done)
        {
            yield return null;
        }
        GCCollect();

        // StartGame loads the dictionary; its end loads the profile and starts the connections.
        Log("Core.Preload: 4. Game.StartGame");
        yield return StartCoroutine(Game.StartGame());
        _preloadCoroutine = null;
    }

    private void GameStartedHandler()
    {
        Log("Core: game started");
    }

    private T FindOrAdd<T>() where T : Component
    {
        var component = GetComponent<T>();
        if (!component)
        {
            component = FindObjectOfType<T>();
        }
        if (!component)
        {
            component = gameObject.AddComponent<T>();
        }
        return component;
    }
}
