namespace Server
{
    using System;
    using System.Collections.Generic;
    using Data;
    using SimpleJson;

    /// <summary>
    /// Main server module that controls User behaviour.
    /// </summary>
    public class UserPlugin : BasePlugin
    {
        /// <summary>
        /// Update user data on client
        /// </summary>
        public const string USER_UPDATE = "usr.upd";

        /// <summary>
        /// User level update
        /// </summary>
        public const string USER_LEVEL_UPDATE = "usr.lvl";

        /// <summary>
        /// User profile data on client.
        /// </summary>
        public const string USER_PROFILE = "usr.prf";

        /// <summary>
        /// Update user money.
        /// </summary>
        public const string MONEY_UPDATE = "usr.mny";

        /// <summary>
        /// Update user loyalty points.
        /// </summary>
        public const string LOYALTY_POINTS_UPDATE = "usr.lpn";

        /// <summary>
        /// User personal settings update
        /// </summary>
        public const string SETTINGS_UPDATE = "usr.uss";

        /// <summary>
        /// Achievements update
        /// </summary>
        public const string ACHIEVEMENTS_UPDATE = "acv.upd";

        /// <summary>
        /// Achievements new level message
        /// </summary>
        public const string ACHIEVEMENTS_LEVEL_UP = "acv.lvu";

        /// <summary>
        /// Boost add
        /// </summary>
        public const string BOOST_ADD = "bst.add";

        /// <summary>
        /// Boost update
        /// </summary>
        public const string BOOST_UPDATE = "bst.upd";

        /// <summary>
        /// Boost delete
        /// </summary>
        public const string BOOST_DELETE = "bst.del";

        /// <summary>
        /// Client action for change settings
        /// </summary>
        public const string SETTINGS_SUCCESS = "act.uss";

        /// <summary>
        /// Add bookmark event
        /// </summary>
        public const string BOOKMARK_ADD = "bkm.add";

        /// <summary>
        /// Update bookmark event
        /// </summary>
        public const string BOOKMARK_UPDATE = "bkm.upd";

        /// <summary>
        /// Remove bookmark event
        /// </summary>
        public const string BOOKMARK_REMOVE = "bkm.del";

        /// <summary>
        /// Quantity bookmark update
        /// </summary>
        public const string BOOKMARK_QUANTITY_UPDATE = "bkq.upd";

        /// <summary>
        /// Client action for add bookmark
        /// </summary>
        public const string BOOKMARK_SUCCESS_ADD = "act.bka";

        /// <summary>
        /// Client action for update bookmark
        /// </summary>
        public const string BOOKMARK_SUCCESS_UPDATE = "act.bku";

        /// <summary>
        /// Client action for remove bookmark
        /// </summary>
        public const string BOOKMARK_SUCCESS_REMOVE = "act.bkd";

        /// <summary>
        /// Add contact event
        /// </summary>
        public const string CONTACT_ADD = "cnt.add";

        /// <summary>
        /// Udate contact event
        /// </summary>
        public const string CONTACT_UPDATE = "cnt.upd";

        /// <summary>
        /// Remove contact event
        /// </summary>
        public const string CONTACT_REMOVE = "cnt.del";

        /// <summary>
        /// Client action for adding contact
        /// </summary>
        public const string CONTACT_SUCCESS_ADD = "act.cna";

        /// <summary>
        /// Client action for update contact
        /// </summary>
        public const string CONTACT_SUCCESS_UPDATE = "act.cnr";

        /// <summary>
        /// Client action for remove contact
        /// </summary>
        public const string CONTACT_SUCCESS_REMOVE = "act.cnd";

        /// <summary>
        /// Add location
        /// </summary>
        public const string USER_LOCATION_ADD = "lcn.add";

        /// <summary>
        /// Remove location
        /// </summary>
        public const string USER_LOCATION_REMOVE = "lcn.del";

        /// <summary>
        /// Client action for removing location
        /// </summary>
        public const string USER_SUCCESS_LOCATION_REMOVE = "act.lcd";

        /// <summary>
        /// user admin
        /// </summary>
        public const string USER_ADMIN = "usr.adm";

        /// <summary>
        /// add first deposit bonus
        /// </summary>
        public const string USER_FIRST_DEPOSIT_ADD = "dof.add";

        /// <summary>
        /// delete first deposit bonus
        /// </summary>
        public const string USER_FIRST_DEPOSIT_DELETE = "dof.del";

        /// <summary>
        /// client action for check first deposit
        /// </summary>
        public const string USER_CHECK_FIRST_DEPOSIT = "act.dor";

        /// <summary>
        /// update roulette
        /// </summary>
        public const string USER_UPDATE_ROLETE = "rlt.upd";

        /// <summary>
        /// for roulette action
        /// </summary>
        public const string USER_ROLETE_ROTATE = "act.rlt";

        /// <summary>
        /// for roulette aword
        /// </summary>
        public const string USER_ROLETE_AVARD = "rlt.awd";

        public const string USER_GET_FRIEND = "act.frd";

        public const string USER_FRIEND_UPDATE = "frd.upd";

        public const string USER_FRIEND_NOT_EXISTS = "frd.nex";

        /// <summary>
        /// chief update (achieves)
        /// </summary>
        public const string USER_LEGEND_ACHIEVES_UPDATE = "lac.upd";

        /// <summary>
        /// achieves payment actions add user to rating list
        /// </summary>
        public const string USER_PAYMANT_ACTIONS_ADD = "pa.add";

        /// <summary>
        /// achieves payment actions delete user from rating list
        /// </summary>
        public const string USER_PAYMANT_ACTIONS_DELETE = "pa.del";

        public const string USER_PAYMANT_ACTIONS_CHECK = "act.par";

        /// <summary>
        /// quest achieves friend add
        /// </summary>
        public const string USER_HELP_SHARE_ADD = "hlp.add";

        /// <summary>
        /// quest achieves friend remove
        /// </summary>
        public const string USER_HELP_SHARE_REMOVE = "hlp.rmv";

        /// <summary>
        /// update achieves
        /// </summary>
        public const string USER_HELP_SHARE_CHECK = "act.hlu";

        public const string USER_DIGNITY_POSITIV_ADD = "dgp.add";

        public const string USER_DIGNITY_NEGATIV_ADD = "dgn.add";

        public const string USER_DIGNITY_POSITIV_REMOVE = "dgp.del";

        public const string USER_DIGNITY_NEGATIV_REMOVE = "dgn.del";

        public const string OTHER_USER_DIGNITY_POSITIVE = "usr.dgp";

        public const string OTHER_USER_DIGNITY_NEGATIVE = "usr.dgn";

        public const string INVENTORY_UPDATE = "inv.upd";

        public const string USER_CHANGE_NAME = "act.unm";

        public const string USER_CHANGE_AVATAR = "act.uph";

        public const string USER_POWER_UPDATE = "pwr.upd";

        public const string USER_DELETE_PROFILE = "act.urm";

        public const string USER_VIP_POINTS = "usr.vpp";

        public const string USER_VIP_ADD = "vps.add";

        public const string USER_VIP_UPDATE = "vps.upd";

        public const string USER_VIP_REMOVE = "vps.del";

        public const string USER_VIP_BUY = "act.vps";

        public const string PROMOTION_ADD = "prm.add";

        public const string PROMOTION_REMOVE = "prm.del";

        public const string FIRST_BONUS_ADD = "fbn.add";

        public const string FIRST_BONUS_REMOVE = "fbn.del";

        public const string USER_RATE_US = "usr.rtu";

        public const string RATE_US = "act.rtu";

        /// <summary>
        /// Plugin constructor.
        /// </summary>
        public UserPlugin(ServerController server)
        {
            // Each listener is keyed by the message's "e" string. Only the codes registered here
            // reach this plugin; the other constants are request names or codes shared with other
            // code.
            server.AddServerEventListener(USER_UPDATE, UserUpdateHandler);
            server.AddServerEventListener(USER_PROFILE, UserProfileHandler);
            server.AddServerEventListener(USER_DELETE_PROFILE, DeleteProfileHandler);
            server.AddServerEventListener(MONEY_UPDATE, UserMoneyHandler);
            server.AddServerEventListener(LOYALTY_POINTS_UPDATE, UserLoyaltyPointsHandler);
            server.AddServerEventListener(USER_LEVEL_UPDATE, UserLevelUpdateHandler);

            server.AddServerEventListener(BOOST_ADD, BoostAddHandler);
            server.AddServerEventListener(BOOST_UPDATE, BoostUpdateHandler);
            server.AddServerEventListener(BOOST_DELETE, BoostDeleteHandler);

            server.AddServerEventListener(USER_POWER_UPDATE, UserPowerUpdateHandler);
            server.AddServerEventListener(USER_UPDATE_ROLETE, UserUpdateRouletteHandler);
            server.AddServerEventListener(USER_ROLETE_AVARD, UserRouletteAwardHandler);

            server.AddServerEventListener(BOOKMARK_ADD, BookmarkAddHandler);
            server.AddServerEventListener(BOOKMARK_UPDATE, BookmarkUpdateHandler);
            server.AddServerEventListener(BOOKMARK_REMOVE, BookmarkRemoveHandler);
            server.AddServerEventListener(BOOKMARK_QUANTITY_UPDATE, BookmarkQuantityUpdateHandler);

            // The rate-us prompt is pushed by the server, which sends "t". The client answers
            // through RateUs with RATE_US, a different code.
            server.AddServerEventListener(USER_RATE_US, UserRateUsHandler);

            server.AddServerEventListener(INVENTORY_UPDATE, InventoryUpdateHandler);
        }

        /// <summary>
        /// XP change handler
        /// </summary>
        public event ParameterHandler<int> XpChanged;

        /// <summary>
        /// Level change handler
        /// </summary>
        public event ParameterHandler<int> LevelChanged;

        /// <summary>
        /// Used money change handler
        /// </summary>
        public event ParameterHandler<int> MoneyChanged;

        /// <summary>
        /// Loyalty points change handler
        /// </summary>
        public event ParameterHandler<int> LoyaltyPointsChanged;

        /// <summary>
        /// Event raised for change power.
        /// </summary>
        public event Parameter2Handler<int, int> PowerChanged;

        /// <summary>
        /// Event raised for change boost.
        /// </summary>
        public event UpdateHandler<ArrayData<BoostData>> BoostChanged;

        /// <summary>
        /// Event raised when got current user profile.
        /// </summary>
        public event ParameterHandler<UserData> UserProfileChanged;

        /// <summary>
        /// Event for roulette reward
        /// </summary>
        public event ParameterHandler<RouletteData> RouletteAward;

        /// <summary>
        /// Event for roulette update
        /// </summary>
        public event ParameterHandler<RouletteData> RouletteUpdate;

        /// <summary>
        /// Occurs on add, update, remove bookmarks.
        /// </summary>
        public event UpdateHandler<BookmarkEventData> BookmarkChanged;

        /// <summary>
        /// Occurs on update free bookmarks.
        /// </summary>
        public event ParameterHandler<int> BookmarkQuantityUpdate;

        /// <summary>
        /// Receives the server's "t" value as sent. RateUs sends the player's answer back under the
        /// same "t" key.
        /// </summary>
        public event ParameterHandler<int> RateUsRequired;

        public event ParameterHandler<int> InventoryUpdate;

        #region Event handlers

        /// <summary>
        /// Inventory update handler.
        /// </summary>
        private void InventoryUpdateHandler(SocketEventData data)
        {
            // Every handler checks for subscribers first, so a message that nobody listens to is
            // parsed no further and is dropped.
            if (InventoryUpdate != null)
            {
                InventoryUpdate(data.GetInt("i"));
            }
        }

        private void UserPowerUpdateHandler(SocketEventData data)
        {
            if (PowerChanged != null)
            {
                // "v" and "qp" are passed to PowerChanged in that order, so subscribers receive
                // them as the first and second arguments.
                PowerChanged(data.Data["v"].AsInt, data.Data["qp"].AsInt);
            }
        }

        private void DeleteProfileHandler(SocketEventData data)
        {
            // Deleting the profile on the server restarts the client's preload rather than
            // changing any local state.
            Core.Instance.Preload();
        }

        /// <summary>
        /// User update event handler.
        /// </summary>
        private void UserUpdateHandler(SocketEventData data)
        {
            // The xp and lvl fields are optional and handled separately. A message may carry
            // either, both or neither, and a missing field raises no event.
            if (data.Data.ContainsKey("xp") && XpChanged != null)
            {
                XpChanged(data.Data["xp"].AsInt);
            }

            if (data.Data.ContainsKey("lvl") && LevelChanged != null)
            {
                LevelChanged(data.Data["lvl"].AsInt);
            }
        }

        /// <summary>
        /// User profile event handler.
        /// </summary>
        private void UserProfileHandler(SocketEventData data)
        {
            if (UserProfileChanged != null)
            {
                // Builds a UserData from the "usr" object. Subscribers get a new instance on each
                // profile message.
                UserProfileChanged(new UserData(data.Data["usr"]));
            }
        }

        /// <summary>
        /// Money change event handler.
        /// </summary>
        private void UserMoneyHandler(SocketEventData data)
        {
            if (MoneyChanged != null)
            {
                MoneyChanged(data.Data["mny"].AsInt);
            }
        }

        /// <summary>
        /// Loyalty points change event handler.
        /// </summary>
        private void UserLoyaltyPointsHandler(SocketEventData data)
        {
            if (LoyaltyPointsChanged != null)
            {
                LoyaltyPointsChanged(data.Data["lpn"].AsInt);
            }
        }

        /// <summary>
        /// Change level handler.
        /// </summary>
        private void UserLevelUpdateHandler(SocketEventData data)
        {
            // The same LevelChanged event also fires from UserUpdateHandler when "lvl" is present.
            // Subscribers can see the level from either message.
            if (LevelChanged != null)
                LevelChanged(data.GetInt("lvl"));
        }

        #region Boost

        /// <summary>
        /// The three boost handlers differ only in the UpdateTypes value. Each wraps the "bst"
        /// payload with ReceiveTime, so time-based boost data can be measured from when the message
        /// arrived.
        /// </summary>
        private void BoostAddHandler(SocketEventData data)
        {
            if (BoostChanged != null)
                BoostChanged(UpdateTypes.Add, new ArrayData<BoostData>(data.Data["bst"], data.ReceiveTime));
        }

        private void BoostUpdateHandler(SocketEventData data)
        {
            if (BoostChanged != null)
                BoostChanged(UpdateTypes.Update, new ArrayData<BoostData>(data.Data["bst"], data.ReceiveTime));
        }

        private void BoostDeleteHandler(SocketEventData data)
        {
            if (BoostChanged != null)
                BoostChanged(UpdateTypes.Remove, new ArrayData<BoostData>(data.Data["bst"], data.ReceiveTime));
        }

        #endregion

        /// <summary>
        /// Roulette
        /// </summary>
        private void UserUpdateRouletteHandler(SocketEventData data)
        {
            // The update and award messages use the same RouletteData shape, built from the whole
            // message rather than from a sub-object.
            if (RouletteUpdate != null)
                RouletteUpdate(new RouletteData(data.Data));
        }

        private void UserRouletteAwardHandler(SocketEventData data)
        {
            if (RouletteAward != null)
                RouletteAward(new RouletteData(data.Data));
        }

        /// <summary>
        /// Bookmarks
        /// </summary>
        private void BookmarkAddHandler(SocketEventData data)
        {
            // The bookmark handlers pass the whole SocketEventData to BookmarkEventData and tag it
            // with the change kind.
            if (BookmarkChanged != null)
                BookmarkChanged(UpdateTypes.Add, new BookmarkEventData(data));
        }

        private void BookmarkUpdateHandler(SocketEventData data)
        {
            if (BookmarkChanged != null)
                BookmarkChanged(UpdateTypes.Update, new BookmarkEventData(data));
        }

        private void BookmarkRemoveHandler(SocketEventData data)
        {
            if (BookmarkChanged != null)
                BookmarkChanged(UpdateTypes.Remove, new BookmarkEventData(data));
        }

        private void BookmarkQuantityUpdateHandler(SocketEventData data)
        {
            // "bq" carries the free bookmark quantity as a plain integer.
            if (BookmarkQuantityUpdate != null)
                BookmarkQuantityUpdate(data.Data["bq"].AsInt);
        }

        private void UserRateUsHandler(SocketEventData data)
        {
            if (RateUsRequired != null)
                RateUsRequired(data.GetInt("t"));
        }

        #endregion

        #region Action methods

        public void UseRoulette()
        {
            // The spin request has no parameters. Its result arrives later as rlt.upd or rlt.awd.
            SendAndWait(RequestBuilder.Build(USER_ROLETE_ROTATE));
        }

        public void AddBookmark(Point point, int type, string name, string description)
        {
            // The point's Z is sent as "kid" next to x and y, so the bookmark is placed by all
            // three values.
            SendAndWait(RequestBuilder.Build(BOOKMARK_SUCCESS_ADD)
                .AddParam("x", point.X)
                .AddParam("y", point.Y)
                .AddParam("bt", type)
                .AddParam("n", name)
                .AddParam("m", description)
                .AddParam("kid", point.Z)
            );
        }

        public void UpdateBookmark(int key, int type, string description)
        {
            // An update is addressed by the "bkk" key. The name cannot be changed here, only the
            // type and description.
            SendAndWait(RequestBuilder.Build(BOOKMARK_SUCCESS_UPDATE)
                .AddParam("bkk", key)
                .AddParam("bt", type)
                .AddParam("m", description)
                );
        }

        public void RemoveBookmark(int key)
        {
            SendAndWait(RequestBuilder.Build(BOOKMARK_SUCCESS_REMOVE)
                .AddParam("bkk", key));
        }

        public void ChangeName(string name, bool money = false)
		{
            // "m" is sent as 1 or 0 rather than a JSON bool. With the default of false it is 0.
            SendAndWait(RequestBuilder.Build(USER_CHANGE_NAME)
                .AddParam("fn", name)
                .AddParam("m", money ? 1 : 0));
        }

        public void ChangeAvatar(string url, bool money = false)
        {
            // Uses the same 1/0 "m" flag as ChangeName. The url goes out as "ph" exactly as given.
            SendAndWait(RequestBuilder.Build(USER_CHANGE_AVATAR)
                .AddParam("ph", url)
                .AddParam("m", money ? 1 : 0));
        }

        public void DeleteProfile()
        {
            // The server replies with act.urm, which DeleteProfileHandler answers by restarting
            // the preload.
            SendAndWait(RequestBuilder.Build(USER_DELETE_PROFILE));
        }

        public void RateUs(int stars, int reason)
        {
            // The star count goes out as "r" and the reason as "t".
            SendAndWait(RequestBuilder.Build(RATE_US)
                .AddParam("r", stars)
                .AddParam("t", reason));
        }

        #endregion
    }
}
