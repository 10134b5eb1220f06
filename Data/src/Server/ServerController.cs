namespace Server
{
    using System.Collections.Generic;

    /// <summary>
    /// This class handle all server events.
    /// 
    /// </summary>
    public class ServerController
    {
        #region Plugins ID
        /// <summary>
        /// Constant defining authentication server plugin.
        /// </summary>
        public const int PLUGIN_AUTHENTICATION = 0;

        /// <summary>
        /// Constant defining game server plugin.
        /// </summary>
        public const int PLUGIN_GAME = 1;
        #endregion

        /// <summary>
        /// Maps each message code to its listeners in the order they were added. Adding the same
        /// handler twice makes it run twice for each message.
        /// </summary>
        private readonly Dictionary<string, List<ServerEventHandler>> _serverEventHandlerList;
        #region Construction
        /// <summary>
        /// Initializes a new instance of the <see cref="ServerController"/> class.
        /// </summary>
        public ServerController()
        {
            _serverEventHandlerList = new Dictionary<string, List<ServerEventHandler>>();

            // Instance is set before the plugins are built, so plugin constructors can already
            // reach ServerController.Instance. Only the most recent instance is kept.
            Instance = this;

            // Subscribes before any plugin registers. Messages that arrive in between find no
            // handler and are logged as unknown.
            Core.Socket.ProcessMessage += ProcessMessageHandler;

            // Each plugin registers its listeners in its constructor, so this order is the order
            // handlers run when two plugins share a code.
            Balancer         = new BalancerPlugin(this);
            Game             = new GamePlugin(this);
            
            Building         = new BuildingPlugin(this);
            User             = new UserPlugin(this);
            City             = new CityPlugin(this);
            Chat             = new ChatPlugin(this);
            Enemy            = new EnemyPlugin(this);
            Research         = new ResearchPlugin(this);
            Item             = new ItemPlugin(this);
            Error            = new ErrorPlugin(this);
            Unit             = new UnitPlugin(this);
            Recovery         = new RecoveryPlugin(this);
            Kingdom          = new KingdomPlugin(this);
            Quest            = new QuestPlugin(this);
            March            = new MarchPlugin(this);
            Popup            = new PopupPlugin(this);
            Rune             = new RunePlugin(this);
            Market           = new MarketPlugin(this);
            Alliance         = new AlliancePlugin(this);
            GlobalEvent      = new GlobalEventPlugin(this);
            Task             = new TaskPlugin(this);
            Competitions     = new CompetitionsPlugin(this);
            Bank             = new BankPlugin(this);
            Mail             = new MailPlugin(this);
            Contacts         = new ContactPlugin(this);
            Armor            = new ArmorPlugin(this);
            BlackMarket      = new BlackMarketPlugin(this);
            TempleEvent      = new TempleEventPlugin(this);
            // AnalyticsPlugin is the only plugin built without the controller, so it registers no
            // socket listeners here.
            Analytics        = new AnalyticsPlugin();
            Hero             = new HeroPlugin(this);
            Facebook         = new FacebookPlugin(this);
            VipStatus        = new VipStatusPlugin(this);
            Craft            = new CraftPlugin(this);
            BlackList        = new BlackListPlugin(this);
            Mat              = new MatPlugin(this);
            Assault          = new AssaultPlugin(this);
            Achievement      = new AchievementPlugin(this);
        }
        #endregion

        #region Event handling

        /// <summary>
        /// Occurs when a socket event was occurred.
        /// </summary>
        public event ParameterHandler<SocketEventData> Event;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <value>The instance.</value>
        public static ServerController Instance
        {
            get; private set;
        }

        /// <summary>
        /// Gets the last message time.
        /// </summary>
        /// <value>The last message time.</value>
        public float LastMessageTime
        {
            get; private set;
        }

        /// <summary>
        /// Gets the balancer plugin.
        /// </summary>
        /// <value>The balancer.</value>
        public BalancerPlugin Balancer
        {
            get; private set;
        }

        /// <summary>
        /// Gets the game plugin.
        /// </summary>
        /// <value>The game.</value>
        public GamePlugin Game
        {
            get; private set;
        }

        /// <summary>
        /// Gets the user plugin.
        /// </summary>
        /// <value>The user.</value>
        public UserPlugin User
        {
            get; private set;
        }

        /// <summary>
        /// Gets the city plugin.
        /// </summary>
        /// <value>The city.</value>
        public CityPlugin City
        {
            get; private set;
        }

        /// <summary>
        /// Gets the chat plugin.
        /// </summary>
        /// <value>The chat.</value>
        public ChatPlugin Chat
        {
            get; private set;
        }

        /// <summary>
        /// Gets the enemy plugin.
        /// </summary>
        /// <value>The enemy.</value>
        public EnemyPlugin Enemy
        {
            get; private set;
        }

        /// <summary>
        /// Gets the building plugin.
        /// </summary>
        /// <value>The building.</value>
        public BuildingPlugin Building
        {
            get; private set;
        }

        /// <summary>
        /// Gets the research plugin.
        /// </summary>
        /// <value>The research.</value>
        public ResearchPlugin Research
        {
            get; private set;
        }

        /// <summary>
        /// Gets the item plugin.
        /// </summary>
        /// <value>The item.</value>
        public ItemPlugin Item
        {
            get; private set;
        }

        /// <summary>
        /// Gets the error plugin.
        /// </summary>
        /// <value>The error.</value>
        public ErrorPlugin Error
        {
            get; private set;
        }

        /// <summary>
        /// Gets the unit plugin.
        /// </summary>
        /// <value>The unit.</value>
        public UnitPlugin Unit
        {
            get; private set;
        }

        /// <summary>
        /// Gets the recovery plugin.
        /// </summary>
        /// <value>The recovery.</value>
        public RecoveryPlugin Recovery
        {
            get; private set;
        }

        /// <summary>
        /// Gets the kingdom plugin.
        /// </summary>
        /// <value>The kingdom.</value>
        public KingdomPlugin Kingdom
        {
            get; private set;
        }

        /// <summary>
        /// Gets the quest plugin.
        /// </summary>
        /// <value>The quest.</value>
        public QuestPlugin Quest
        {
            get; private set;
        }

        /// <summary>
        /// Gets the march plugin.
        /// </summary>
        /// <value>The march.</value>
        public MarchPlugin March
        {
            get; private set;
        }

        public AssaultPlugin Assault
        {
            get; private set;
        }

        /// <summary>
        /// Gets the popup plugin.
        /// </summary>
        /// <value>The popup.</value>
        public PopupPlugin Popup
        {
            get; private set;
        }

        /// <summary>
        /// Gets the rune plugin.
        /// </summary>
        /// <value>The rune.</value>
        public RunePlugin Rune
        {
            get; private set;
        }

        /// <summary>
        /// Gets the market plugin.
        /// </summary>
        /// <value>The market.</value>
        public MarketPlugin Market
        {
            get; private set;
        }

        /// <summary>
        /// Gets the alliance plugin.
        /// </summary>
        /// <value>The alliance.</value>
        public AlliancePlugin Alliance
        {
            get; private set;
        }

        /// <summary>
        /// Gets the global event plugin.
        /// </summary>
        /// <value>The global event.</value>
        public GlobalEventPlugin GlobalEvent
        {
            get; private set;
        }

        /// <summary>
        /// Gets the task plugin.
        /// </summary>
        /// <value>The task.</value>
        public TaskPlugin Task
        {
            get; private set;
        }

        /// <summary>
        /// Gets the competitions plugin.
        /// </summary>
        /// <value>The competitions.</value>
        public CompetitionsPlugin Competitions
        {
            get; private set;
        }

        /// <summary>
        /// Gets the bank plugin.
        /// </summary>
        /// <value>The bank.</value>
        public BankPlugin Bank
        {
            get; private set;
        }

        public VipStatusPlugin VipStatus
        {
            get; private set;
        }

        /// <summary>
        /// Gets the mail system plugin.
        /// </summary>
        /// <value>The mail system.</value>
        public MailPlugin Mail
        {
            get; private set;
        }

        /// <summary>
        /// Gets the contacts system plugin (contains BlackList).
        /// </summary>
        /// <value>The contacts system.</value>
        public ContactPlugin Contacts
        {
            get; private set;
        }

        /// <summary>
        /// Gets the armor plugin.
        /// </summary>
        /// <value>The armor.</value>
        public ArmorPlugin Armor
        {
            get; private set;
        }

        /// <summary>
        /// Gets the black market plugin.
        /// </summary>
        /// <value>The black market.</value>
        public BlackMarketPlugin BlackMarket
        {
            get; private set;
        }

        /// <summary>
        /// Gets the temple event plugin.
        /// </summary>
        /// <value>The temple event.</value>
        public TempleEventPlugin TempleEvent
        {
            get; private set;
        }

        /// <summary>
        /// Gets the analytics system plugin.
        /// </summary>
        /// <value>The analytics system.</value>
        public AnalyticsPlugin Analytics
        {
            get; private set;
        }

        /// <summary>
        /// Gets the hero plugin.
        /// </summary>
        /// <value>The hero.</value>
        public HeroPlugin Hero
        {
            get; private set;
        }

        /// <summary>
        /// Gets the facebook plugin.
        /// </summary>
        /// <value>The facebook.</value>
        public FacebookPlugin Facebook
        {
            get; private set;
        }

        /// <summary>
        /// Gets the craft plugin.
        /// </summary>
        /// <value>The craft.</value>
        public CraftPlugin Craft
        {
            get; private set;
        }

        public BlackListPlugin BlackList
        {
            get;
            private set;
        }

        public MatPlugin Mat
        {
            get;
            private set;
        }

        public AchievementPlugin Achievement
        {
            get;
            private set;
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Adding event listener for specified socket message
        /// </summary>
        /// <param name="type">Message type</param>
        /// <param name="handler">Event handler</param>
        public void AddServerEventListener(string type, ServerEventHandler handler)
        {
            // Creates the list for a code the first time that code is seen.
            if (!_serverEventHandlerList.ContainsKey(type))
                _serverEventHandlerList[type] = new List<ServerEventHandler>();

            _serverEventHandlerList[type].Add(handler);
        }

        public void RemoveServerEventListener(string type, ServerEventHandler handler)
        {
            if (!_serverEventHandlerList.ContainsKey(type))
                return;

            // Removing a handler that is not registered, or a code that is unknown, does nothing.
            // Remove takes out only the first copy of a duplicate.
            if (!_serverEventHandlerList[type].Contains(handler))
                return;

            _serverEventHandlerList[type].Remove(handler);
        }

        /// <summary>
        /// Handling taked socket message
        /// </summary>
        /// <param name="data">Event data</param>
        public delegate void ServerEventHandler(SocketEventData data);

        /// <summary>
        /// Process message event handler.
        /// </summary>
        /// <param name="ev">The message event.</param>
        private void ProcessMessageHandler(SocketMessageEventArgs ev)
        {
            // нет типа события
            if (string.IsNullOrEmpty(ev.Event.ActionField))
                return;

            // произошло событие
            if (Event != null)
                Event(ev.Event);

            // обработчик на это событие не подключен
            if (!_serverEventHandlerList.ContainsKey(ev.Event.ActionField))
            {
                // Codes without listeners are logged with their raw data and otherwise ignored.
                // The Event subscribers above have still been notified.
                Core.LogWarning("Unkown " + ev.Event.ActionField + ": " + (string)ev.Event.Data);
                return;
            }

            // перебираем обработчики
            var handlers    = new List<ServerEventHandler>(_serverEventHandlerList[ev.Event.ActionField]);
            // The listeners are copied first, so a handler may add or remove listeners during
            // dispatch without changing this round. The count is fixed before the loop.
            int countNotify = handlers.Count;
            for (int i = 0; i < countNotify; i++)
            {
                var callback = handlers[i];
                try
                {
                    // An exception in one listener is logged, and the remaining listeners for the
                    // same message still run.
                    callback(ev.Event);
                }
                catch (System.Exception exc)
                {
                    UnityEngine.Debug.LogException(exc);
                }
            }
        }
        #endregion

        #region Action methods
        public void SendGameMessage(string msg)
        {
            // While a plugin is waiting on a command, further game messages are dropped without
            // being queued.
            if (BasePlugin.IsWaitCommand)
                return;

            Core.Socket.Send(PLUGIN_GAME, msg);

            // UnityEngine.Time may only be read on the main thread. Sends from other threads go
            // out but leave LastMessageTime unchanged.
            if (ThreadHelper.IsMainThread)
                LastMessageTime = UnityEngine.Time.time;
        }
        #endregion
    }
}
