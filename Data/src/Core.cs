using System;
using System.Collections;
using Server;
using UnityEngine;

/// <summary>
/// Root of the client. Awake finds (or adds beside itself) what the rest of the code expects in the
/// scene: Parameters, Game, SocketConnection, the GuiManager, the GUI root (Ngui, the panels root,
/// PanelManager), ViewSwitcher with the three map views, TutorialManager and an AudioListener.
/// Start builds the ServerController, initializes the views, runs Game.InitStage1 and InitStage2,
/// then Preload. Preload is also how the game restarts: default texts, bundles, localization, the
/// GUI (the first time), then Game.StartGame, which loads the dictionary and the profile and
/// connects (balancer login, then the game server, until gam.stt starts the game).
/// </summary>
public class Core : MonoBehaviour
{
    private IEnumerator _preloadCoroutine;
    private bool _isGuiInitialized;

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
        // The default texts come first: an error from here on is shown with them.
        LanguageInitializer.InitDefaults();
        // From here on every engine log line is kept (and an exception stops the game).
        SystemLogger = new SystemLogger();
        Socket = FindOrAdd<SocketConnection>();

        GuiManager = FindObjectOfType<GuiManager>();
        if (!GuiManager)
        {
            GuiManager = gameObject.AddComponent<GuiManagerMobile>();
        }
        var ngui = FindObjectOfType<Ngui>();
        var guiRoot = ngui ? ngui.gameObject : CreateGuiRoot();
        // PanelManager's Awake finds the panels root by its tag; it scales the GUI root.
        var panelManager = FindOrAdd<PanelManager>();
        if (!panelManager.BaseNguiObject)
        {
            panelManager.BaseNguiObject = guiRoot;
        }
        if (!ngui)
        {
            AddNgui(guiRoot);
        }

        var viewSwitcher = FindOrAdd<ViewSwitcher>();
        if (!viewSwitcher.CityView)
        {
            viewSwitcher.CityView = AddView<CityView_v2>("CityView");
            viewSwitcher.WorldView = AddView<KingdomView_v2>("WorldView");
            viewSwitcher.KingdomsView = AddView<KingdomsView>("KingdomsView");
        }
        FindOrAdd<TutorialManager>();
        // SoundManager plays through the scene's AudioListener.
        FindOrAdd<AudioListener>();
    }

    /// <summary>
    /// The GUI root as a scene holds it, with the panels root (tag "PanelsRoot") under it.
    /// </summary>
    private static GameObject CreateGuiRoot()
    {
        var root = new GameObject("Ngui");
        var panelsRoot = new GameObject("PanelsRoot");
        panelsRoot.tag = "PanelsRoot";
        panelsRoot.transform.parent = root.transform;
        return root;
    }

    /// <summary>
    /// Ngui with its root data context as View, which must be set before Ngui's Awake, so the root
    /// is inactive meanwhile.
    /// </summary>
    private static void AddNgui(GameObject root)
    {
        root.SetActive(false);
        var ngui = root.AddComponent<Ngui>();
        ngui.View = root.AddComponent<NguiRootContext>();
        root.SetActive(true);
    }

    /// <summary>
    /// The scene's map view: from its plain view "ViewPrefabs/name" where one ships (with the objects its
    /// fields point to), else a bare object.
    /// </summary>
    private static T AddView<T>(string name) where T : MapView
    {
        var view = Resources.Load<GameObject>("ViewPrefabs/" + name);
        if (view.GetComponent<T>() == null)
        {
            return new GameObject(name).AddComponent<T>();
        }
        var go = Instantiate(view);
        go.name = name;
        return go.GetComponent<T>();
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

        // The managers built by InitStage1 subscribe to the views (CityView_v2.Instance).
        Log("Core: 2. views");
        ViewSwitcher.Instance.InitViews();

        Log("Core: 3. Game.InitStage1");
        Game.InitStage1();
        yield return null;

        Log("Core: 4. Game.InitStage2");
        yield return StartCoroutine(Game.InitStage2());
        Game.GameStarted += GameStartedHandler;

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
        else
        {
            // A game an error has stopped has no User; its error dialog is closed before loading again.
            PanelManager.CloseAll();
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

        // The controls read localized texts when they are set up, so the GUI is set up once the
        // first localization is loaded.
        if (!_isGuiInitialized)
        {
            Log("Core.Preload: GUI");
            yield return StartCoroutine(GuiManager.InitNGui());
            _isGuiInitialized = true;
        }

        // In the engine the pool's resources load while the bundles download; the city view takes
        // its effects and cells from the pool, so the game starts once the last of them is there.
        while (!PoolManager.Instance.GetResource<GameObject>("GUI/Dynamics/Controls/GameItemBonusItem"))
        {
            yield return null;
        }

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
