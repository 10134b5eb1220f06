/*
 * Runs the client's session lifecycle. It builds the feature managers, then on StartGame loads and
 * parses the dictionary bundle and reads or creates the local login profile. It then connects
 * first to a balancer server and afterwards to the game server named in the balancer's login
 * reply. InitStage2 wires socket and server events to private handlers, and two
 * ServerDisconnectAction fields decide whether a dropped balancer or game connection moves the
 * login chain on, is ignored, or ends the session through ConnectionError. While connected, a
 * coroutine pings after 30 seconds of server silence; on pause, local notifications are scheduled
 * for pending timers and, on Android, a worker job keeps pinging, and on resume the game either
 * reloads through Core.Instance.Preload or catches up the elapsed time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using BundleCaching;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using Braredex.Vikings.Server.API;
using Data;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;
using UnityEngine;

/// <summary>
/// A MonoBehaviour so it can run the connect, delay and ping coroutines and receive Unity's focus,
/// pause and quit callbacks.
/// </summary>
public class Game : MonoBehaviour 
{
    //Events
    public event EmptyHandler GameStarted;
    /// <summary>
    /// Raised by StopGame and RestartGame before CleanupData runs, so subscribers can still read
    /// User and Dictionary.
    /// </summary>
    public event EmptyHandler GameStopped;

    ////Properties
    public bool IsReady { get; private set; }
    /// <summary>
    /// Set by GameStartedHandler and cleared by StopGame and RestartGame.
    /// </summary>
    public bool IsStarted { get; private set; }
    /// <summary>
    /// Static so other code can read it without a Game reference; set in OnApplicationQuit and
    /// never reset in this class.
    /// </summary>
    public static bool ClosingGame = false;
    /// <summary>
    /// Taken from the 'sid' field of the server's UserSession event.
    /// </summary>
    public string SessionId { get; private set; }
    public Point StudyLocationPoint { get; private set; }
    /// <summary>
    /// Login reply from the balancer; ConnectToGameServer looks up the game server host and port in
    /// it, so it must be set before that step.
    /// </summary>
    public Data.BalancerLoginData BalancerData {get; private set;}
    /// <summary>
    /// Nulled by CleanupData and recreated in StartGame, so code that runs after a stop must cope
    /// with a null User.
    /// </summary>
    public User User { get; private set; }
	public AllianceManager AllianceManager { get; private set; }
    public UserManager UserManager { get; private set; }
    public CityManager CityManager { get; private set; }
    public ChatManager ChatManager { get; private set; }
    public MailManager MailManager { get; private set; }
    public ContactsManager ContactsManager { get; private set; }
    public EnemyManager EnemyManager { get; private set; }
    public BuildingManager BuildingManager {get; private set;}   
    public KingdomManager KingdomManager {get; private set;}
    public ResearchManager ResearchManager {get; private set;}
    public ItemManager ItemManager {get; private set;}
    public UnitsManager UnitsManager {get; private set;}
    public HeroManager HeroManager {get; private set;}
    public FacebookManager FacebookManager { get; private set; }
    public MarchManager MarchManager { get; private set; }
    public QuestManager QuestManager { get; private set; }
    public TaskManager TaskManager { get; private set; }
    public CompetitionsManager CompetitionsManager { get; private set; }
    public BankManager BankManager { get; private set; }
    public VipStatusManager VipStatusManager { get; private set; }
    public CraftManager CraftManager { get; private set; }
    public BlacklistManager BlacklistManager { get; private set; }
    public DailyBonusManager DailyBonusManager { get; private set; }
    public AssaultManager AssaultManager { get; private set; }
    public GoogleAchievementManager AchievementManager { get; private set; }
    /// <summary>
    /// Game configuration parsed from the dictionary bundle in a worker job; like User it is nulled
    /// on cleanup and recreated by StartGame.
    /// </summary>
    public DictionaryInfo.Dictionary Dictionary { get; private set; }
    
    //Private
    private DateTime _pauseTime;
    /// <summary>
    /// Volatile because the Android pause ping job reads it from a worker thread to learn that the
    /// app has resumed.
    /// </summary>
    private volatile bool _paused;
    /// <summary>
    /// Counts pings sent by that worker job during the current pause; reset to zero when a pause
    /// starts and only used in a log line.
    /// </summary>
    private volatile int _pingCount;
    /// <summary>
    /// Handle of the running PingCoroutine, or null; StartPingCoroutine checks it so only one loop
    /// runs.
    /// </summary>
    private IEnumerator _pingCoroutine;
    /// <summary>
    /// Kept so SilentDisconnect can stop a balancer connect that is still retrying; cleared when
    /// the coroutine finishes either way.
    /// </summary>
    private IEnumerator _balancerConnectCoroutine;
    /// <summary>
    /// Pending one-second delay before the game server connect; SilentDisconnect stops it so a stop
    /// during the delay does not connect afterwards.
    /// </summary>
    private IEnumerator _connectoToGameDelayCoroutine;
    /// <summary>
    /// Decides what BalancerDisconnectedHandler does: Skip ignores the event, Normal reports a lost
    /// connection, Connect moves on to the game server.
    /// </summary>
    private ServerDisconnectAction _balancerDisconnectAction = ServerDisconnectAction.Normal;
    /// <summary>
    /// Same role for GameDisconnectedHandler, where Normal and Connect both end in ConnectionError.
    /// </summary>
    private ServerDisconnectAction _gameDisconnectAction = ServerDisconnectAction.Normal;

    /// <summary>
    /// Server warning codes that ErrorHandler logs but does not show as a dialog.
    /// </summary>
    public List<int> WarningsToIgnore = new List<int>();
    
    /// <summary>
    /// Only constructs the managers and an empty dictionary; nothing is subscribed or started until
    /// InitStage2 runs.
    /// </summary>
    public void InitStage1()
    {
        Dictionary = new DictionaryInfo.Dictionary();

        AllianceManager = new AllianceManager();
        UserManager = new UserManager();
        CityManager = new CityManager();
        MailManager = new MailManager();
        ContactsManager = new ContactsManager();
        ChatManager = new ChatManager();
        EnemyManager = new EnemyManager();
        BuildingManager = new BuildingManager();
        KingdomManager = new KingdomManager();
        ResearchManager = new ResearchManager();
        ItemManager = new ItemManager();
        UnitsManager = new UnitsManager();
        HeroManager = new HeroManager();
        FacebookManager = new FacebookManager();
        MarchManager = new MarchManager();
        QuestManager = new QuestManager();
        CraftManager = new CraftManager();
        TaskManager = new TaskManager();
        CompetitionsManager = new CompetitionsManager();
        BankManager = new BankManager();
        VipStatusManager = new VipStatusManager();
        BlacklistManager = new BlacklistManager();
        DailyBonusManager = new DailyBonusManager();
        AssaultManager = new AssaultManager();

        AchievementManager = new GoogleAchievementManager();
    }

    /// <summary>
    /// Yields one frame between manager start-ups to spread the work, then subscribes the socket
    /// and server handlers this class relies on. It must run once before StartGame, or the
    /// connection chain gets no events. IsReady turns true only at the very end.
    /// </summary>
    public IEnumerator InitStage2()
    {
        UserManager.StartUpdatedQueueCoroutine();
        yield return null;
        KingdomManager.StartCoroutine();
        yield return null;
        FacebookManager.Init();
        yield return null;
        CityManager.Init();
        yield return null;
        // The connected and disconnected handlers advance or abort the login chain; the error
        // handlers end in ConnectionError.
        Core.Socket.BalancerConnected += BalancerConnectedHandler;
        Core.Socket.BalancerDisconnected += BalancerDisconnectedHandler;
        Core.Socket.BalancerError += BalancerErrorHandler;
        Core.Socket.GameConnected += GameConnectedHandler;
        Core.Socket.GameDisconnected += GameDisconnectedHandler;
        Core.Socket.GameError += GameErrorHandler;
        Core.Server.Balancer.LoginSuccess += LoginSuccessHandler;
        Core.Server.Error.Error += ErrorHandler;
        Core.Server.Game.GameStarted += GameStartedHandler;
        Core.Server.Game.UserSession += UserSessionHandler;
        Core.Server.Game.StudyLocationPointRecieved += StudyLocationPointHandler;

        if (BackofficeTracker.instance) 
        {
            BackofficeTracker.instance.InitListeners();
        }

	    //init google play
		var config = new PlayGamesClientConfiguration.Builder().Build();
		PlayGamesPlatform.InitializeInstance(config);
		PlayGamesPlatform.Activate();
		if (PlayerPrefs.GetString("GoogleSignIn") == "ok") 
		{
            GoogleAchievementManager.TryToSignIn(SignInSuccess);
		}
        Core.Server.Achievement.AchievenentUpdate += AchievementUpdated;
        IsReady = true;
    }

    /// <summary>
    /// Pushes progress to Google only when the server is ahead of the client, so an update at an
    /// equal or lower step count does nothing. The achievement is flagged complete exactly when
    /// server steps equal 100: 100 server steps against 60 client steps sends 100 and completes it,
    /// while 70 against 60 sends 70 without completing.
    /// </summary>
    public void AchievementUpdated(AchievementData data)
    {
        if (data.ServerSteps > data.ClientSteps)
        {
            Core.Log("SAVE ACHIEVEMENT TO GOOGLE: " + data.GoogleAchievementID + "server steps: " + data.ServerSteps + "client steps: " + data.ClientSteps + " value: " + data.Value);
            GoogleAchievementManager.SetAchivement(data.GoogleAchievementID, data.ServerSteps, data.ServerSteps == 100);
            
        }
    }
	/// <summary>
	/// Callback for the silent sign-in; the result is only logged.
	/// </summary>
	private void SignInSuccess(bool success)
	{
        if (!success)
        {
            Core.Log("Cant connect google services");
        }
        else
        {
            Core.Log("Google services connected");
        }
	}
 
    /// <summary>
    /// Coroutine entry point for a session. It creates a User and requests city 1 only when none
    /// exists, and recreates the dictionary if cleanup removed it. It then starts
    /// DownloadDictionary, whose callback continues with LoadProfile and StartConnections, so the
    /// rest of the login chain runs from event handlers after this coroutine ends.
    /// </summary>
    public IEnumerator StartGame()
    {
        Core.Log("Starting Game");
        yield return null;

        if (User == null)
        {
            User = new User();

            yield return null;

            User.GetCity(1);

            yield return null;
        }

        if (Dictionary == null)
        {
            Dictionary = new DictionaryInfo.Dictionary();
        }

        yield return null;

        DownloadDictionary();

        Core.Game.HeroManager.HeroLevelChanged += HeroLevelChangedHandler;
        
        // Billing is initialised only when its singleton exists.
        if (InAppBilling.instance != null)
        {
            InAppBilling.instance.Init();
        }
    }

    /// <summary>
    /// Tags error reports with the login and user ids; it reads User.Id, so it runs from
    /// LoginSuccessHandler after the id is filled in.
    /// </summary>
    public void InitBugsnag()
    {
        Bugsnag.AddToTab("user", "lid", Core.Params.LoginId);
        Bugsnag.AddToTab("user", "uid", User.Id.ToString());
    }

    /// <summary>
    /// Full teardown: it stops pinging, closes panels, shows the empty tutorial screen, raises
    /// GameStopped, clears data, disconnects without error dialogs and cleans loaded bundles.
    /// GameStopped listeners run before CleanupData nulls User and Dictionary.
    /// </summary>
    public void StopGame()
    {
        IsStarted = false;
        StopPingCoroutine();
        PanelManager.CloseAll();
        TutorialScreenManager.Show(TutorialScreenManager.EmptyTutorialScreen);
        if (GameStopped != null)
        {
            GameStopped();
        }
        CleanupData();
        SilentDisconnect();
        Bundles.Clean();
    }

    /// <summary>
    /// Lighter than StopGame: panels, the ping coroutine and loaded bundles are left alone, while
    /// data is cleared, sockets are closed silently and StartGame runs again in a new coroutine.
    /// </summary>
    public void RestartGame()
    {
        IsStarted = false;
        if (GameStopped != null)
        {
            GameStopped();
        }
        CleanupData();
        SilentDisconnect();
        StartCoroutine(StartGame());
    }

    /// <summary>
    /// Returns early while a connection error dialog is shown, so a burst of socket errors produces
    /// one StopGame and one dialog. Otherwise it shows the load screen without progress, stops the
    /// game, and shows localized text once language data has loaded or built-in defaults before
    /// that. Code and message are passed through to the dialog.
    /// </summary>
    public void ConnectionError(string code, string message = "")
    {
        Core.LogWarning("ConnectionError: code={0}, is dialog visible={1}", code, ConnectionErrorDialog.IsExist);

        if (ConnectionErrorDialog.IsExist)
		{
			return;
		}

        Ngui.gui.LoadScreenPanel.Visible = true;
        Ngui.gui.LoadScreenPanel.ProgressVisible = false;

        StopGame();
        if (Language.Message != null)
        {
            PanelManager.ShowError(Language.Message.ErrorConnection, Language.Message.ThereWasErrorOfConnectingToServerUnfortunatelyGameCantFunctionWithoutActiveConnection + "\n\n" + Language.Message.TryToRestartItInAFewMinutesOrContactSupport, code, null, null, message);
        }
        else
        {
            PanelManager.ShowError(LanguageDefaults.Common.ConnectionError, LanguageDefaults.Common.DefaultConnectionErrorDescription1 + "\n\n" + LanguageDefaults.Common.DefaultConnectionErrorDescription2, code, null, null, message);
        } 
    }

    /// <summary>
    /// Same guard and teardown as ConnectionError; caption and text fall back to the default game
    /// error strings when null or empty.
    /// </summary>
    public void GameError(string code, string caption = null, string text = null, string buttonText = null, System.Action buttonAction = null)
    {
        Core.LogWarning("GameError: code={0}, is dialog visible={1}", code, ConnectionErrorDialog.IsExist);

        if (ConnectionErrorDialog.IsExist)
        {
            return;
        }

        Ngui.gui.LoadScreenPanel.Visible = true;
        Ngui.gui.LoadScreenPanel.ProgressVisible = false;

        StopGame();
        if (string.IsNullOrEmpty(caption))
        {
            caption = LanguageDefaults.Common.GameError;
        }
        if (string.IsNullOrEmpty(text))
        {
            text = LanguageDefaults.Common.DefaultGameErrorDescription;
        }
        PanelManager.ShowError(caption, text, code, buttonText, buttonAction, string.Empty);
    }

    /// <summary>
    /// Reports lack of disk space as a game error with a fixed code and logs the free space that
    /// BundleCache reports.
    /// </summary>
    public void FreeSpaceError()
    {
        Core.LogWarning("Not enough free disk space: {0}", BundleCache.GetDiskFreeSpace());
        Core.Game.GameError(LanguageDefaults.Common.NoFreeSpaceCode,
                            LanguageDefaults.Common.GameError,
                            LanguageDefaults.Common.NoFreeSpaceDescription);
    }

    /// <summary>
    /// Restores the base login id, login id and Facebook id from the bid, lid and fid fields of
    /// profile.json. With no profile, or an empty file, one new id fills both login ids and is
    /// saved at once. Android release builds use the device's unique identifier, other runs a fresh
    /// GUID, so editor and debug runs get a new identity whenever no profile exists.
    /// </summary>
    public void LoadProfile()
    {
        Core.Log("3. Load profile.json");
		
		if (Core.Params.IsDebug)
		{
        	Ngui.gui.LoadScreenPanel.DebugText = "3. Load profile.json";
		}

        var profile = StorageHelper.ReadFile("profile.json");
        if (!string.IsNullOrEmpty(profile))
        {
            var profileJson = JSON.Parse(profile);
            Core.Params.BaseLoginId = profileJson["bid"].Value;
            Core.Params.LoginId = profileJson["lid"].Value;
            Core.Params.FacebookUID = profileJson["fid"].Value;
        }
        else
        {
            Core.Log("Generate new profile ID");
            if(Application.platform == RuntimePlatform.Android && !Debug.isDebugBuild)
                Core.Params.BaseLoginId = Core.Params.LoginId = SystemInfo.deviceUniqueIdentifier;
            else
                Core.Params.BaseLoginId = Core.Params.LoginId = Guid.NewGuid().ToString();
            SaveProfile();
        }
        // Progress steps along startup are 0.65 and 0.7 for the dictionary, 0.75 here, then 0.8,
        // 0.85 and 0.9 through the balancer and game connects.
        Ngui.gui.LoadScreenPanel.IncrementStep(0.75f);

        Ngui.gui.LoadScreenPanel.UserID = Core.Params.LoginId;
        Core.LogWarning("UserID:" + Core.Params.LoginId);

    }

    /// <summary>
    /// Writes the four profile values as a JSON object with single quotes; ftn, the Facebook token,
    /// is written, but LoadProfile reads back only bid, lid and fid.
    /// </summary>
    public void SaveProfile()
    {
        var json = string.Format("{{'bid':'{0}','lid':'{1}', 'ftn':'{2}', 'fid':'{3}'}}",
                                 Core.Params.BaseLoginId,
                                 Core.Params.LoginId,
                                 Core.Params.FacebookToken,
                                 Core.Params.FacebookUID);
        Core.Log("Save profile.json");
        StorageHelper.WriteFile("profile.json", json, true);
    }

    /// <summary>
    /// Called with the seconds spent paused. City resource timers advance first; when
    /// BaseManager.UpdateTime returns false, a ping goes to the game server.
    /// </summary>
    public void UpdateTime(float seconds)
    {
        Core.LogWarning("Game.UpdateTime: {0}", seconds);
        Core.Game.CityManager.UpdateResourceTime(seconds);
        if (!BaseManager.UpdateTime(seconds))
        {
            Core.Server.Game.Ping();
        }
    }

    /// <summary>
    /// Clears server-side caches and drops User and Dictionary so the next StartGame rebuilds them;
    /// the dictionary parse job checks for null because this can happen while it runs.
    /// </summary>
    private void CleanupData()
    {
        if (Core.Server != null && Core.Server.Game != null)
        {
            Core.Server.Game.Cleanup();
        }
        User = null;

        Dictionary = null;

        if (TaskManager != null)
        {
            TaskManager.Clear();
        }
    }

    /// <summary>
    /// Both disconnect actions become Skip before anything closes, so the disconnect events that
    /// follow open no error dialog. Pending connect coroutines stop before the sockets close, so a
    /// retry or delay cannot reopen a socket after the stop.
    /// </summary>
    private void SilentDisconnect()
    {
        if (Core.Socket == null)
        {
            return;
        }

        _balancerDisconnectAction = ServerDisconnectAction.Skip;
        _gameDisconnectAction = ServerDisconnectAction.Skip;
        if (_balancerConnectCoroutine != null)
        {
            StopCoroutine(_balancerConnectCoroutine);
        }
        _balancerConnectCoroutine = null;

        if (_connectoToGameDelayCoroutine != null)
        {
            StopCoroutine(_connectoToGameDelayCoroutine);
        }
        _connectoToGameDelayCoroutine = null;

        if (Core.Socket.IsBalancerConnected)
        {
            Core.Socket.DisconnectBalancer(true);
        }
        if (Core.Socket.IsGameConnected)
        {
            Core.Socket.DisconnectGame(true);
        }
    }

    /// <summary>
    /// Marks preloading finished and begins the login chain with both disconnect actions at Skip.
    /// If a game socket is still open, it is only closed here, and Skip keeps its disconnect event
    /// from raising an error; otherwise the balancer connect starts.
    /// </summary>
    private void StartConnections()
    {
        Core.Instance.IsPreloading = false;

        _gameDisconnectAction = ServerDisconnectAction.Skip;
        _balancerDisconnectAction = ServerDisconnectAction.Skip;

        Core.Log("Starting connections");
		
		if (Core.Params.IsDebug)
		{
			Ngui.gui.LoadScreenPanel.DebugText = "Starting connections";
		}
		
        if (Core.Socket.IsGameConnected)
        {
            Core.Socket.DisconnectGame(true);
        }
        else
        {
            ConnectToBalancerServer();
        }
    }

    private void ConnectToBalancerServer()
    {
        Core.Log("ConnectToBalancerServer: is connected={0}", Core.Socket.IsBalancerConnected);
		
		if (Core.Params.IsDebug)
		{
			Ngui.gui.LoadScreenPanel.DebugText = "4. Connect to balancer server: is connected=" + Core.Socket.IsBalancerConnected;
		}
		
        // The handle is stored while starting so SilentDisconnect can stop the retries.
        StartCoroutine(_balancerConnectCoroutine = ConnectToBalancerServerCoroutine());
    }

    /// <summary>
    /// Waits 0.4 seconds, then tries the balancer up to seven times (numberOfTry 6 down to 0,
    /// logged as attempts 1 to 7). After each failure the wait grows by two seconds: 5, 7, 9, 11,
    /// 13, 15 and 17 seconds, so seven failures take about 77 seconds plus the first delay before
    /// ConnectionError is raised.
    /// </summary>
    private IEnumerator ConnectToBalancerServerCoroutine()
    {
        yield return new WaitForSeconds(0.4f);

        var numberOfTry = 6;

        while (numberOfTry >= 0)
        {
            Core.Log("ConnectToBalancerServer: attempt {0}", 7 - numberOfTry);
            if (Core.Params.IsDebug)
            {
                Ngui.gui.LoadScreenPanel.DebugText = "4. Connect to balancer server: attempt " + (7 - numberOfTry);
            }
            // A true result only means the connect call went through; the next step happens in
            // BalancerConnectedHandler.
            var connecting = Core.Socket.BalanserConnect(Core.Params.Ip, Core.Params.Port);
            if (connecting)
            {
                Core.Log("ConnectToBalacnerServer: success");
                if (Core.Params.IsDebug)
                {
                    Ngui.gui.LoadScreenPanel.DebugText = "4. Connect to balancer server: success";
                }
                _balancerConnectCoroutine = null;
                // Only after a connect succeeds does a balancer drop count as a lost connection.
                _balancerDisconnectAction = ServerDisconnectAction.Normal;
                yield break;
            }
            numberOfTry--;

            yield return new WaitForSeconds(3f + 2 * (6 - numberOfTry));
        }

        _balancerConnectCoroutine = null;
        ConnectionError("Problem with Internet connection", "ConnectToBalancerServerCoroutine");
    }

    /// <summary>
    /// Sends the balancer authentication request; a false return is treated as an internal error
    /// and ends the session.
    /// </summary>
    private void BalancerConnectedHandler()
    {
        Ngui.gui.LoadScreenPanel.IncrementStep(0.8f);
        Core.Log("Game: handling Socket_BalancerConnected");
        if (!Core.Server.Balancer.Authenticate())
        {
            ConnectionError("Internal problem", "handling Socket_BalancerConnected");
        }
    }

    /// <summary>
    /// Stores the login reply, copies the user id and avatar flag into User and the Facebook id
    /// into the params, then saves the profile again. Setting Connect before closing the balancer
    /// turns the coming disconnect event into the step that connects to the game server.
    /// </summary>
    private void LoginSuccessHandler(Data.BalancerLoginData data)
    {
        BalancerData = data;
        User.Id = BalancerData.UserId;
        User.UseFbAvatar = BalancerData.UseFbAvatar;
        Core.Params.FacebookUID = BalancerData.FbConnect;
        Core.Game.SaveProfile();
		
		if (Core.Params.IsDebug)
		{
        	Ngui.gui.LoadScreenPanel.DebugText = "6. Disconect from balancer server";
		}
        _balancerDisconnectAction = ServerDisconnectAction.Connect;
        Core.Socket.DisconnectBalancer(false);
        InitBugsnag();
    }

    /// <summary>
    /// Maps a numeric server error by checking CommonError, CityError, UserError and UserWarning in
    /// that order, so a value defined in more than one enum takes the first match. Errors end the
    /// session through GameError with the enum name as code; a value in no enum uses the number
    /// itself as code.
    /// </summary>
    private void ErrorHandler(int error)
    {
        if (Enum.IsDefined(typeof(CommonError), error))
        {
            GameError(((CommonError) error).ToString());
        }
        else if (Enum.IsDefined(typeof (CityError), error))
        {
            GameError(((CityError)error).ToString());
        }
        else if (Enum.IsDefined(typeof (UserError), error))
        {
            GameError(((UserError) error).ToString());
        }
        else if (Enum.IsDefined(typeof (UserWarning), error))
        {
            Core.LogWarning(string.Format("Server warning({0}): {1}", error, ((UserWarning)error).ToString()));
			// Code 1073 and codes in WarningsToIgnore are only logged. Any other warning opens a
			// dialog with the text at error minus 1000 in Language.Message.Warnings, so warning
			// 1005 uses entry 5.
			switch (error)
			{
				case 1073:
					{
						return;
					}
			}
            if (WarningsToIgnore.Contains(error))
            {
                return;
            }
            PanelManager.OpenWarningDialog(Language.Message.Warnings[error - 1000]);
        }
        else
        {
            GameError(error.ToString());
        }
    }

    private void UserSessionHandler(Server.SocketEventData data)
    {
        SessionId = data.GetString("sid");
    }

    private void StudyLocationPointHandler(Point p)
    {
        StudyLocationPoint = p;
    }

    /// <summary>
    /// Marks the session started and notifies GameStarted subscribers; this ends the chain begun in
    /// StartConnections.
    /// </summary>
    private void GameStartedHandler()
    {
        IsStarted = true;
        
        if (GameStarted != null)
        {
            GameStarted();
        }
    }

    /// <summary>
    /// Connect is set only by LoginSuccessHandler, so that branch follows a successful login.
    /// Normal reports a lost login server, and Skip matches no case and does nothing.
    /// </summary>
    private void BalancerDisconnectedHandler()
    {
        switch (_balancerDisconnectAction)
        {
            case ServerDisconnectAction.Connect:
                Ngui.gui.LoadScreenPanel.IncrementStep(0.85f);
                StartCoroutine(_connectoToGameDelayCoroutine = ConnectToGameDelay());
                break;
            case ServerDisconnectAction.Normal:
                ConnectionError("Login server connection lost");
                break;
        }
    }

    /// <summary>
    /// Waits one second after the balancer closes and clears its own handle before connecting, so
    /// SilentDisconnect no longer stops it from that point.
    /// </summary>
    private IEnumerator ConnectToGameDelay()
    {
        yield return new WaitForSeconds(1);
        _connectoToGameDelayCoroutine = null;
        ConnectToGameServer();
    }

    /// <summary>
    /// Uses Skip while closing any open game socket so that closure raises no error, then checks
    /// the login data and the server entry. Only when a server is found does the action become
    /// Normal, making any later game disconnect a ConnectionError.
    /// </summary>
    private void ConnectToGameServer()
    {
        Core.Log("ConnectToGameServer");
		if (Core.Params.IsDebug)
		{
			Ngui.gui.LoadScreenPanel.DebugText = "7. Connect to game server";
		}
        _gameDisconnectAction = ServerDisconnectAction.Skip;
        if (Core.Socket.IsGameConnected)
        {
            Core.Socket.DisconnectGame(true);
        }
        if (BalancerData == null)
        {
            Core.LogWarning("No login data found");
            GameError(LanguageDefaults.Common.ExceptionErrorCode);
            return;
        }
        var server = BalancerData.GetServer(BalancerData.ServerId);
        if (server == null)
        {
            Core.LogWarning("No sever fount found: {0}", BalancerData.ServerId);
            GameError(LanguageDefaults.Common.ExceptionErrorCode);
            return;
        }
        _gameDisconnectAction = ServerDisconnectAction.Normal;
        Core.Socket.GameConnect(server.Host, server.Port);
    }

    /// <summary>
    /// Authenticates with the game server and starts the ping loop, which StartPingCoroutine keeps
    /// single.
    /// </summary>
    private void GameConnectedHandler()
    {
        Ngui.gui.LoadScreenPanel.IncrementStep(0.9f);
        Core.Log("GameConnectedHandler");
		if (Core.Params.IsDebug)
		{
			Ngui.gui.LoadScreenPanel.DebugText = "8. Authentication to game server";
		}

        Core.Server.Game.Authenticate();
        StartPingCoroutine();
    }

    /// <summary>
    /// Checks every five seconds and skips while no game socket is connected. A ping goes out only
    /// after 30 seconds without a server message. With the five-second step, a silent server gets
    /// its first ping 30 to 35 seconds after the last message, then one every five seconds until
    /// something arrives.
    /// </summary>
    private IEnumerator PingCoroutine()
    {
        while (true)
        {
            yield return new WaitForSeconds(5);
            if (Core.Socket == null || Core.Socket.GameSocket == null || !Core.Socket.IsGameConnected)
            {
                continue;
            }

            var timer = Time.time - Core.Server.LastMessageTime;
            if (timer < 30)
            {
                continue;
            }
            Core.Server.Game.Ping();
        }
    }

    /// <summary>
    /// Normal and Connect both end the session; Skip, used by silent disconnects, pause handling
    /// and game reconnects, ignores the event.
    /// </summary>
    private void GameDisconnectedHandler()
    {
        switch (_gameDisconnectAction)
        {
            case ServerDisconnectAction.Normal:
            case ServerDisconnectAction.Connect:
                ConnectionError("Connection lost");
                break;
        }
    }

    /// <summary>
    /// Messages starting with '+' carry a name up to the first ';', which is appended in quotes.
    /// For '+abc;x' the ';' sits at index 4, Substring(1, 3) yields abc, and the code becomes
    /// "Problem with Internet connection 'abc'".
    /// </summary>
    private void BalancerErrorHandler(HSErrorEventArgs e)
    {
        var username = string.Empty;
        if (e.Message.StartsWith("+"))
        {
            var pos = e.Message.IndexOf(";", StringComparison.Ordinal);
            username = e.Message.Substring(1, pos - 1);
        }
        if (!string.IsNullOrEmpty(username))
        {
            username = string.Format(" '{0}'", username);
        }

        ConnectionError("Problem with Internet connection" + username);
    }

    /// <summary>
    /// Same message handling as BalancerErrorHandler; the action is first set back to Normal, so a
    /// disconnect following this error is also reported.
    /// </summary>
    private void GameErrorHandler(HSErrorEventArgs e)
    {
        _gameDisconnectAction = ServerDisconnectAction.Normal;
        var username = string.Empty;
        if (e.Message.StartsWith("+"))
        {
            var pos = e.Message.IndexOf(";", StringComparison.Ordinal);
            username = e.Message.Substring(1, pos - 1);
        }
        if (!string.IsNullOrEmpty(username))
        {
            username = string.Format(" '{0}'", username);
        }

        ConnectionError("Problem with Internet connection" + username);
    }

    /// <summary>
    /// Loads the dictionary asset from the configs bundle; the callback copies its bytes and
    /// unloads the asset before parsing. Parsing and a quest refresh run in a ThreadHelper job, and
    /// the second delegate then loads the profile and starts connections. The null checks inside
    /// the job cover StopGame or RestartGame clearing Dictionary or User while it runs.
    /// </summary>
    private void DownloadDictionary()
    {
        Core.Log("Download Dictionary");

        if (Core.Params.IsDebug)
        {
            Ngui.gui.LoadScreenPanel.DebugText = "Download Dictionary";
        }

        var loader = new LoadWaiter<TextAsset> {sender = this, Callback = dictionary =>
        {
            Ngui.gui.LoadScreenPanel.IncrementStep(0.65f);
            Core.Log("2. Parsing dictionary");
            Ngui.gui.LoadScreenPanel.DebugText = "2. Parsing dictionary";
            var dictionaryBytes = dictionary.bytes;
            Bundles.Configs.UnloadAsset("dictionary/vikings.dictionary.export.unity3d", false);
            ThreadHelper.WaitJob(() =>
            {
                if (Dictionary == null) return;
                Dictionary.Parse(dictionaryBytes);
                if (Core.Game.User == null) return;
                Core.Game.User.Quests.Update();
            }, () =>
            {
                Ngui.gui.LoadScreenPanel.IncrementStep(0.7f);

                LoadProfile();
                StartConnections();
            });
        }};

        Bundles.Configs.Load(loader, "dictionary/vikings.dictionary.export.unity3d", false, 1);
    }



    /// <summary>
    /// Alternative path that downloads the dictionary from Core.Params.DictionaryUrl with WWW; a
    /// download error ends the session through ConnectionError.
    /// </summary>
    private IEnumerator DownloadDictionaryCoroutine()
    {
        yield return null;

        Core.Log("Downloading dictionary: {0}", Core.Params.DictionaryUrl);

        using (var www = new WWW(Core.Params.DictionaryUrl))
        {
            yield return www;

            if (www.error != null)
            {
                Core.LogError("WWW download:'{0}'.\nDictionary JSON: '{1}'", www.error, www.url);
                Core.Game.ConnectionError("Failed to load resources", string.Format("'{0}'.\nDictionary JSON: '{1}'", www.error, www.url));
                yield break;
            }
            Ngui.gui.LoadScreenPanel.IncrementStep(0.65f);
            
            Core.Log("Parsing dictionary");
			if (Core.Params.IsDebug)
			{
				Ngui.gui.LoadScreenPanel.DebugText = "2. Parsing dictionary";
			}

            yield return null;

            // For a url ending in .zip, the entry named after the url's file with a .json
            // extension is extracted before parsing, so dict.zip yields dict.json.
            var isZip = Core.Params.DictionaryUrl.EndsWith(".zip");
            var zippedFileName = Path.GetFileNameWithoutExtension(Core.Params.DictionaryUrl) + ".json";

            var bytes = www.bytes;
            var thread = ThreadHelper.CreateJob(() =>
            {
                if (isZip)
                {
                    bytes = Helper.GetZipFile(bytes, zippedFileName);
                }
                Dictionary.Parse(bytes);
            });
            // Polls the worker job every 0.2 seconds instead of blocking the main thread.
            while (!thread.IsDone)
            {
                yield return new WaitForSeconds(0.2f);
            }
            Core.GCCollect();
            Core.Log("Dictionary parsed");
            Ngui.gui.LoadScreenPanel.IncrementStep(0.7f);
            yield return null;

            thread = ThreadHelper.CreateJob(()=> Core.Game.User.Quests.Update());
            while (!thread.IsDone)
            {
                yield return null;
            }
            LoadProfile();

            yield return null;

            // Connections start only after any view switch has finished.
            while (ViewSwitcher.Instance.IsSwitching)
            {
                yield return null;
            }

            StartConnections();
        }
    }

    /// <summary>
    /// Clears notifications scheduled by an earlier pause as soon as the object wakes.
    /// </summary>
    private void Awake()
    {
        CancelAllNotifications();
    }

    /// <summary>
    /// Only focus loss matters: the bundle cache is flushed if it exists and is ready.
    /// </summary>
    private void OnApplicationFocus(bool focus)
    {
        if (focus)
        {
            return;
        }
        if (BundleCache.HasInstance && BundleCache.Instance.IsReady)
        {
            BundleCache.Instance.Flush();
        }
    }

    private void OnApplicationQuit()
    {
        ClosingGame = true;
    }

    /// <summary>
    /// Any pending post-resume disconnect check is cancelled first. On pause, notifications are
    /// scheduled, pinging stops, disconnect events are set to Skip and the pause time is recorded.
    /// On resume, notifications are cleared and, unless preloading, pinging restarts.
    /// </summary>
    private void OnApplicationPause(bool pause)
    {
        Core.Log(string.Format("OnApplicationPause: pause={0}, ping count={1}", pause, _pingCount));

        PauseStopDisconnect();
        _paused = pause;
        if (pause)
        {
            CreateLocalNotifications();
            StopPingCoroutine();
            _balancerDisconnectAction = ServerDisconnectAction.Skip;
            _gameDisconnectAction = ServerDisconnectAction.Skip;
            _pingCount = 0;
            _pauseTime = DateTime.Now;
            if (Application.platform != RuntimePlatform.Android)
            {
                return;
            }
            // Android-only worker loop: it polls _paused every 100 ms and returns as soon as the
            // app resumes. After each 20 seconds still paused, it pings and counts the ping, and
            // it stops once the pause exceeds Core.Params.MaxPauseTime seconds. With 60, pings go
            // out at about 20, 40 and 60 seconds and the loop exits after the last one.
            ThreadHelper.CreateJob(delegate
                                         {
                                             while (true)
                                             {
                                                 var checkTime = DateTime.Now;
                                                 while (true)
                                                 {
                                                     if (!_paused)
                                                     {
                                                         return;
                                                     }
                                                     if ((DateTime.Now - checkTime).TotalSeconds > 20)
                                                     {
                                                         break;
                                                     }
                                                     System.Threading.Thread.Sleep(100);
                                                 }
                                                 Core.Server.Game.Ping();
                                                 _pingCount++;
                                                 if ((DateTime.Now - _pauseTime).TotalSeconds > Core.Params.MaxPauseTime)
                                                 {
                                                     break;
                                                 }
                                             }
                                         });
        }
        else
        {
            CancelAllNotifications();

            if (Core.Instance.IsPreloading)
            {
                return;
            }

            StartPingCoroutine();

            // A full reload through Preload follows when no socket is connected, or on iPhone
            // after more than 45 seconds away. Otherwise the session continues with a disconnect
            // check and a catch-up of the paused seconds, so a 30 second pause on Android with the
            // game socket open calls UpdateTime(30).
            var isConnected = Core.Socket.IsGameConnected || Core.Socket.IsBalancerConnected;
            var time = DateTime.Now - _pauseTime;

            if (!isConnected || (Application.platform == RuntimePlatform.IPhonePlayer && time.TotalSeconds > 45))
            {
                Core.Instance.Preload();
            }
            else
            {
                PauseCheckDisconnect();
                UpdateTime((float) time.TotalSeconds);
            }
        }
    }

    /// <summary>
    /// One pending local notification; every CreateData call here passes a null title.
    /// </summary>
    struct NotificationData
    {
        public DateTime time;
        public string title;
        public string content;
    }
    /// <summary>
    /// Collects one notification for each queued building, unit, recovery, craft and research item,
    /// each active task, the task timer and the daily bonus whose end time is still ahead, plus
    /// VIP, boost and fixed reminders. Entries are sorted by time and scheduled with badge numbers
    /// 1, 2, 3 in that order, so the earliest carries badge 1.
    /// </summary>
    private void CreateLocalNotifications()
    {
        var notifications = new List<NotificationData>();
        
        if (Core.Game != null && Core.Game.User != null)
        {
            foreach (var cityKeyValue in Core.Game.User.Cities)
            {
                foreach (var buildingKeyValue in cityKeyValue.Value.BuildingsQueue)
                {
                    var time = buildingKeyValue.Value.EndTime;
                    if (time > DateTime.Now)
                    {
                        // Entry 1 is formatted with the building's name and level.
                        CreateData(notifications, time, null, string.Format(Language.Message.PushNotifications[1],
                            Language.Buildings.Name[buildingKeyValue.Value.Building.Id].Value,
                                                                                  buildingKeyValue.Value.Level ));
                    }
                }
                foreach(var unitKeyValue in cityKeyValue.Value.UnitsQueue)
                {
                    var time = unitKeyValue.Value.EndTime;
                    if (time > DateTime.Now)
                    {
                        CreateData(notifications, time, null, Language.Message.PushNotifications[3]);
                    }
                }
            }
            foreach (var hospitalData in Core.Game.User.RecoveryQueue)
            {
                var time = hospitalData.Value.EndTime;
                if (time > DateTime.Now)
                {
                    CreateData(notifications, time, null, Language.Message.PushNotifications[4]);
                }
            }
            foreach(var forgeData in Core.Game.User.CraftQueue)
            {
                var time = forgeData.Value.EndTime;
                if (time > DateTime.Now)
                {
                    CreateData(notifications, time, null, string.Format(Language.Message.PushNotifications[5],
                        Language.Armors.Armors_Name[forgeData.Value.Id].Value,
                        string.Empty));
                }
            }
            foreach (var researchData in Core.Game.User.ResearchQueue)
            {
                var time = researchData.Value.EndTime;
                if (time > DateTime.Now)
                {
                    CreateData(notifications, time, null, string.Format(Language.Message.PushNotifications[2],
                        Language.Researches.Name[(int)researchData.Value.Research.Type].Value, 
                        researchData.Value.Level));
                }
            }
            //task
            var taskManager = Core.Game.TaskManager;
            if (taskManager != null)
            {
                var taskData = taskManager.activeTaskAlliance;
                if (taskData != null)
                {
                    var time = taskData.EndTime;
                    if (time > DateTime.Now)
                    {
                        CreateData(notifications, time, null, Language.Message.PushNotifications[6]);
                    }
                }
                taskData = taskManager.activeTaskSimple;
                if (taskData != null)
                {
                    var time = taskData.EndTime;
                    if (time > DateTime.Now)
                    {
                        CreateData(notifications, time, null, Language.Message.PushNotifications[6]);
                    }
                }
                taskData = taskManager.activeTaskVip;
                if (taskData != null)
                {
                    var time = taskData.EndTime;
                    if (time > DateTime.Now)
                    {
                        CreateData(notifications, time, null, Language.Message.PushNotifications[6]);
                    }
                }
            }

            // tasksTime is counted as seconds from now.
            if (taskManager.tasksTime > 0)
            {
                CreateData(notifications, DateTime.Now.AddSeconds(taskManager.tasksTime), null, Language.Message.PushNotifications[7]);
            }

            //daily bonus
            var dailyBonusManager = Core.Game.DailyBonusManager;
            if (dailyBonusManager != null)
            {
                var dailyBonus = dailyBonusManager.DailyBonus;
                if (dailyBonus != null)
                {
                    var time = dailyBonus.EndTime;
                    if (time > DateTime.Now)
                    {
                        CreateData(notifications, time, null, Language.Message.PushNotifications[8]);
                    }
                }
            }
            //resources
            var jsonResource = Language.Message.PushNotifications[9];
            // Reminders 24, 48, 72, 168 and 336 hours ahead (1, 2, 3, 7 and 14 days) are added on
            // every pause while a user is loaded.
            CreateData(notifications, DateTime.Now.AddHours(24), null, jsonResource);
            CreateData(notifications, DateTime.Now.AddHours(48), null, jsonResource);
            CreateData(notifications, DateTime.Now.AddHours(72), null, jsonResource);
            CreateData(notifications, DateTime.Now.AddHours(168), null, jsonResource);
            CreateData(notifications, DateTime.Now.AddHours(336), null, jsonResource);
            //Vip
            if (Core.Game.User.VipStatus == VipStatusType.Active)
            {
                // Active VIP gets reminders 15 minutes before the end time and one and six hours
                // after it, each only if still ahead; with VIP ending in 10 minutes, only the two
                // later ones are added.
                var jsonVip = Language.Message.PushNotifications[10];
                var time = Core.Game.User.VipStatusData.EndTime;
                var tempTime = time.AddMinutes(-15);
                if (tempTime > DateTime.Now)
                {
                    CreateData(notifications, tempTime, null, jsonVip);
                }
                tempTime = time.AddHours(1);
                if (tempTime > DateTime.Now)
                {
                    CreateData(notifications, tempTime, null, jsonVip);
                }
                tempTime = time.AddHours(6);
                if (tempTime > DateTime.Now)
                {
                    CreateData(notifications, tempTime, null, jsonVip);
                }
            }
            //Boosts
            foreach( var booostKeyValue in Core.Game.User.Boosts)
            {
                // Unit queue boosts use entry 12 with the same three offsets; other boosts use
                // entry 11 with the boost's name, and boosts whose dictionary category is Premium
                // get none.
                if (booostKeyValue.Value.Id == BoostType.UnitQueue)
                {
                    var jsonVip = Language.Message.PushNotifications[12];
                    var time = booostKeyValue.Value.EndTime;
                    var tempTime = time.AddMinutes(-15);
                    if (tempTime > DateTime.Now)
                    {
                        CreateData( notifications, tempTime, null, jsonVip);
                    }
                    tempTime = time.AddHours(1);
                    if (tempTime > DateTime.Now)
                    {
                        CreateData( notifications, tempTime, null, jsonVip);
                    }
                    tempTime = time.AddHours(6);
                    if (tempTime > DateTime.Now)
                    {
                        CreateData( notifications, tempTime, null, jsonVip);
                    }
                }
                else if ( Dictionary.BoostCategories[booostKeyValue.Value.Id] != BoostCategory.Premium )
                {
                    var jsonVip = Language.Message.PushNotifications[11];
                    var name = Language.Boosts.BoostsName[(int)booostKeyValue.Value.Id].Value;
                    var time = booostKeyValue.Value.EndTime;
                    var tempTime = time.AddMinutes(-15);
                    if (tempTime > DateTime.Now)
                    {
                        CreateData(notifications, tempTime, null, string.Format(jsonVip, name));
                    }
                    tempTime = time.AddHours(1);
                    if (tempTime > DateTime.Now)
                    {
                        CreateData(notifications, tempTime, null, string.Format(jsonVip, name));
                    }
                    tempTime = time.AddHours(6);
                    if (tempTime > DateTime.Now)
                    {
                        CreateData(notifications, tempTime, null, string.Format(jsonVip, name));
                    }
                }
            }
        }

        notifications.Sort(delegate(NotificationData nd1, NotificationData nd2) { return nd1.time.CompareTo(nd2.time); });
        var i = 0;
        var count = 1;
        while (i < notifications.Count)
        {
            // count is the badge number, one higher for each later notification.
            SheduleNotification(notifications[i].time, count, notifications[i].title, notifications[i].content);
            i++;
            count++;
        }
    }

    /// <summary>
    /// Adding order does not matter because the list is sorted before scheduling.
    /// </summary>
    private static void CreateData(List<NotificationData> notifications, DateTime time, string title, string content)
    {
        notifications.Add(new NotificationData { time = time, content = content, title = title });
    }

    /// <summary>
    /// Schedules through the Android local notification class with a fixed icon name and no extra
    /// data.
    /// </summary>
    private static void SheduleNotification(DateTime time, int bagesNum, string title, string content)
    {
        LocalNotificationsAndroid.SheduleNotification(time, bagesNum, title, content, null, "popup_icon");
    }

    private void CancelAllNotifications()
    {
        LocalNotificationsAndroid.CancelAllNotifications();
    }

    /// <summary>
    /// Ends the post-resume check window: it unsubscribes the pause handler, returns game
    /// disconnect handling to Normal and cancels the named five-second wait.
    /// </summary>
    private void PauseStopDisconnect()
    {
        if (Core.Socket == null)
        {
            return;
        }
        Core.Socket.GameDisconnected -= PauseGameDisconnected;
        _gameDisconnectAction = ServerDisconnectAction.Normal;
        Helper.StopWait("PauseGameDisconnect");
    }

    /// <summary>
    /// Opens a five-second window after resume. Normal disconnect reporting is suppressed, and a
    /// game disconnect inside the window triggers a full Preload instead of an error dialog. When
    /// the wait ends, PauseStopDisconnect restores Normal handling.
    /// </summary>
    private void PauseCheckDisconnect()
    {
        _gameDisconnectAction = ServerDisconnectAction.Skip;
        Core.Socket.GameDisconnected += PauseGameDisconnected;
        Helper.Wait(5, PauseStopDisconnect, "PauseGameDisconnect");
    }

    /// <summary>
    /// A drop inside the window stops watching and reloads the game.
    /// </summary>
    private void PauseGameDisconnected()
    {
        PauseStopDisconnect();
        Core.Instance.Preload();
    }

    /// <summary>
    /// Shows the hero level-up panel for the new level.
    /// </summary>
    private void HeroLevelChangedHandler(int level)
    {
        Ngui.gui.NewHeroLevel.Show(level);
    }

    /// <summary>
    /// Does nothing while a loop is already running, so repeated game connects share one ping loop.
    /// </summary>
    private void StartPingCoroutine()
    {
        if (_pingCoroutine != null)
        {
            return;
        }
        _pingCoroutine = PingCoroutine();
        StartCoroutine(_pingCoroutine);
    }

    /// <summary>
    /// Clears the handle even when nothing ran, so the next StartPingCoroutine starts a fresh loop.
    /// </summary>
    private void StopPingCoroutine()
    {
        if (_pingCoroutine != null)
        {
            StopCoroutine(_pingCoroutine);
        }
        _pingCoroutine = null;
    }

    /// <summary>
    /// Skip ignores a disconnect event, Normal treats it as a lost connection, and Connect means
    /// the balancer closed after a login and the game server is next.
    /// </summary>
    private enum ServerDisconnectAction
    {
        Skip,
        Normal,
        Connect
    }
}
