/*
 * Connects the client's alliance features to the server connection in both directions. The
 * constructor subscribes private handlers to named server events on the ServerController it
 * receives. When an event arrives, its handler checks whether the matching public event has any
 * subscriber; only then does it wrap the SocketEventData, or one node of it, in a typed data
 * object and raise the event. The public methods go the other way: each builds a named command
 * with RequestBuilder, attaches short-keyed parameters and sends it through the inherited
 * SendAndWait or Send. Those methods return nothing, so any answer the server sends back can only
 * be seen through the events, and subscribers should attach before sending.
 */
using Data;
using Braredex.Vikings.Server.API;
using System.Collections.Generic;

namespace Server
{
	/// <summary>
	/// Keeps no server reference: the ServerController is used only inside the constructor, and
	/// outgoing traffic goes through methods inherited from BasePlugin.
	/// </summary>
	public class AlliancePlugin : BasePlugin
	{
		/// <summary>
		/// Command names passed to RequestBuilder.Build by the request methods below.
		/// ARQ_CHECK_NAME, ARQ_CHECK_TAG and ARQ_REMOVE_USER_FROM_ALLIANCE are also registered as
		/// incoming event names in the constructor, so the server's reply to these commands is
		/// handled under the same string.
		/// </summary>
		public const string ARQ_GET_LIST = "act.all";
		public const string ARQ_SEARCH_LIST = "act.als";
		public const string ARQ_CHECK_NAME = "act.acn";
		public const string ARQ_CHECK_TAG = "act.act";
		public const string ARQ_CREATE = "act.acr";
		public const string ARQ_REMOVE = "act.arm";
		public const string ARQ_GET_INFO = "act.ain";
		public const string ARQ_SEND_REQUEST = "act.asr";
		public const string ARQ_CANCEL_REQUEST = "act.ran";
		public const string ARQ_ACCEPT_USER_REQUEST = "act.arc";
		public const string ARQ_DECLINE_USER_REQUEST = "act.ard";
		public const string ARQ_LEAVE_ALLIANCE = "act.alv";
		public const string ARQ_SEND_REQUEST_TO_USER = "act.aru";
		public const string ARQ_CANCEL_REQUEST_TO_USER = "act.arn";
		public const string ARQ_CONFIRM_REQUEST_TO_USER = "act.rac";
		public const string ARQ_DECLINE_REQUEST_TO_USER = "act.rbc";
		public const string ARQ_REMOVE_USER_FROM_ALLIANCE = "act.afa";
		public const string ARQ_WALL_LIST = "act.wll";
		public const string ARQ_WALL_ADD = "act.wad";
		public const string ARQ_WALL_REMOVE = "act.wrm";
		public const string ARQ_CHANGE_STATUS = "act.acs";
		public const string ARQ_ALLIANCE_REQUESTS = "act.rba";
		public const string ARQ_USER_REQUESTS = "act.rta";
		/// <summary>
		/// No method here sends these two; the constructor registers them as incoming events,
		/// feeding the Requests event with UpdateTypes.Add and UpdateTypes.Update respectively.
		/// </summary>
		public const string ARQ_REQUEST_ADD = "ral.add";
		public const string ARQ_REQUEST_UPDATE = "ral.upd";
		public const string ARQ_CHANGE_ROLE = "act.ars";
		public const string ARQ_CHANGE_LEADER = "act.ald";
		public const string ARQ_ALLIANCE_MESSAGE = "act.alm";
		public const string ARQ_CHANGE_NAME_AND_TAG = "act.ara";
		public const string ARQ_CHANGE_DESCRIPTION = "act.ads";
		public const string ARQ_CHANGE_GERB = "act.agb";
		public const string ARQ_ALLIANCE_STATISTICS = "act.ast";
		public const string ARQ_ALLIANCE_MAIL_BATTLE_QUANTITY = "act.abc";
		/// <summary>
		/// The help commands are sent with SingleInstance set. ALLIANCE_ITEM_ORDER is both sent by
		/// AllianceItemOrder and registered as an incoming event name.
		/// </summary>
		public const string CREATE_RESEARCH_HELP_REQUEST = "act.hre";
		public const string CREATE_CONSTRUCT_HELP_REQUEST = "act.hrc";
		public const string ALLIANCE_ITEM_ORDER = "act.bic";
		public const string ALLIANCE_ITEM_BUY = "act.bis";
		/// <summary>
		/// Only registered as incoming event names; no method sends them.
		/// </summary>
		public const string ALLIANCE_ITEMS_UPDATE = "sit.upd";
		public const string ALLIANCE_MARKET_HISTORY_COUNT = "shc.upd";

		/// <summary>
		/// Each event is raised by exactly one private handler below, except Requests,
		/// WallMessageChanged and RequestsInfo. A handler whose event has no subscriber does
		/// nothing, so the payload object is never built.
		/// </summary>
		public event ParameterHandler<int> ValourPointsChanged;
		public event ParameterHandler<ItemEventData> AllianceItemsUpdateChanged;
		public event ParameterHandler<int> AllianceMarketHistoryCount;
		public event ParameterHandler<AllianceMarketHistoryEventData> AllianceMarketHistoryAdd;
		public event ParameterHandler<bool> NameChecked;
		public event ParameterHandler<bool> TagChecked;
		public event ParameterHandler<AllianceData> AllianceAdded;
		public event ParameterHandler<AllianceData> AllianceUpdate;
		public event EmptyHandler AllianceRemoved;
		public event ParameterHandler<AllianceData> AllianceInfo;
		public event ParameterHandler<AllianceEventData> AllianceList;
		public event ParameterHandler<AllianceMemberEventData> AllianceMemberList;
		public event ParameterHandler<AllianceMemberEventData> AllianceMemberUpdate;
		public event EmptyHandler AllianceRemoveUser;
		/// <summary>
		/// UpdateHandler events pass an UpdateTypes value with the payload. One subscriber
		/// therefore receives both Add and Remove for wall messages, and both Add and Update for
		/// requests.
		/// </summary>
		public event UpdateHandler<AllianceWallMessageEventData> WallMessageChanged;
		public event UpdateHandler<AllianceShortRequestEventData> Requests;
		public event ParameterHandler<AllianceRequestEventData> RequestsRemove;
		public event ParameterHandler<AllianceRequestEventData> RequestsByRemove;
		/// <summary>
		/// Raised by both AllianceRequestsHandler and UserRequestsHandler. Subscribers receive both
		/// request lists through this one event and cannot tell them apart by the event alone.
		/// </summary>
		public event ParameterHandler<AllianceRequestEventData> RequestsInfo;
		public event ParameterHandler<AllianceStatisticsData> Statistics;
		public event ParameterHandler<int> AllianceMailBattleQuantity;
		public event ParameterHandler<UserData> AllianceMemberRemoved;
		public event ParameterHandler<AllianceBattleMailEventData> BattleMailAdd;
		public event ParameterHandler<AllianceBattleMailEventData> BattleMailRemove;
		public event ParameterHandler<AllianceHelpRequestEventData> CurrentUserHelpAdd;
		public event ParameterHandler<AllianceHelpRequestData> CurrentUserHelpDel;
		public event ParameterHandler<AllianceHelpRequestEventData> AllianceHelpAdd;
		public event ParameterHandler<AllianceHelpRequestEventData> AllianceHelpDel;
		public event ParameterHandler<AllianceHelpRequestEventData> AllianceHelpUpd;
		public event ParameterHandler<AllianceHelpPointsData> AllianceHelpPointsUpd;

		/// <summary>
		/// All incoming routing is set up here. A handler that is not registered in this list never
		/// fires, and each name maps to one handler method.
		/// </summary>
		public AlliancePlugin(ServerController server)
		{
			server.AddServerEventListener(ARQ_CHECK_NAME, CheckNameHandler);
			server.AddServerEventListener(ARQ_CHECK_TAG, CheckTagHandler);

			// These ARS_ names are never sent; they are only listened for, and each delivers its
			// payload to the handler named beside it.
			server.AddServerEventListener(ARS_ADD_ALLIANCE, AddAllianceHandler);
			server.AddServerEventListener(ARS_DELETE, DeleteAllianceHandler);
			server.AddServerEventListener(ARS_INFO, AllianceInfoHandler);
			server.AddServerEventListener(ARS_UPDATE, AllianceUpdateHandler);
			server.AddServerEventListener(ARS_LIST, AllianceListHandler);
			server.AddServerEventListener(ARS_MEMBER_LIST, AllianceMemberListHandler);
			server.AddServerEventListener(ARS_MEMBER_UPDATE, AllianceMemberUpdateHandler);
			server.AddServerEventListener(ARS_WALL_MESSAGE_ADD, WallMessageAdd);
			server.AddServerEventListener(ARS_WALL_MESSAGE_REMOVE, WallMessageRemove);
			server.AddServerEventListener(ARQ_REQUEST_ADD, RequestAddHandler);
			server.AddServerEventListener(ARS_REQUESTS_TO_REMOVE, RequestsRemoveHandler);
			server.AddServerEventListener(ARS_REQUESTS_BY_REMOVE, RequestsByRemoveHandler);
			server.AddServerEventListener(ARQ_REQUEST_UPDATE, RequestUpdateHandler);
			// The same string that RemoveUserFromAlliance sends, so the server's reply to that
			// command raises AllianceRemoveUser.
			server.AddServerEventListener(ARQ_REMOVE_USER_FROM_ALLIANCE, RemoveUserFromAllianceHandler);
			server.AddServerEventListener(ARS_ALLIANCE_REQUESTS, AllianceRequestsHandler);
			server.AddServerEventListener(ARS_USER_REQUESTS, UserRequestsHandler);
			server.AddServerEventListener(ARS_ALLIANCE_STATISTICS, AllianceStatisticsHandler);
			server.AddServerEventListener(ARS_MAIL_BATTLE_QUANTITY, AllianceMailBattleQuantityHandler);
			server.AddServerEventListener(ARS_MEMBER_REMOVED, AllianceMemberRemovedHandler);
			// These two names are written inline instead of as constants; the handlers wrap the
			// whole event in AllianceBattleMailEventData.
			server.AddServerEventListener("bat.add", BattleMailAddHandler);
			server.AddServerEventListener("bat.rmv", BattleMailRemoveHandler);
			server.AddServerEventListener(VALOUR_POINTS_CHANGED, ValourPointsChangedHandler);

			server.AddServerEventListener(ALLIANCE_ITEM_ORDER, AllianceItemBuyHandler);
			server.AddServerEventListener(ALLIANCE_ITEMS_UPDATE, AllianceItemsUpdateHandler);
			
			server.AddServerEventListener(ALLIANCE_HELP_REQUEST_ADD, AllianceHelpReqAdd);
			server.AddServerEventListener(ALLIANCE_HELP_REQUEST_DEL, AllianceHelpReqDel);
			server.AddServerEventListener(CURRENT_USER_HELP_REQUEST_ADD, CurrentUserHelpReqAdd);
			server.AddServerEventListener(CURRENT_USER_HELP_REQUEST_DEL, CurrentUserHelpReqDel);
			server.AddServerEventListener(ALLIANCE_HELP_REQUEST_UPDATE, AllianceHelpReqUpd);
			server.AddServerEventListener(UPDATE_HELP_POINTS, HelpPointsUpdateHandler);

			server.AddServerEventListener(ALLIANCE_MARKET_HISTORY_COUNT, AllianceMarketHistoryCountHandler);
			server.AddServerEventListener(ALLIANCE_SHOP_HISTORY_ADD, AllianceShopHistoryAddHandler);

			server.AddServerEventListener(ADD_ALL_DIGNITIES, AllDignitiesAddHandler);
			server.AddServerEventListener(ADD_UNUSED_DIGNITIES, UnusedDignitiesAddHandler);
			server.AddServerEventListener(UPDATE_WONDER_STATE, UpdateWonderStateHandler);
			server.AddServerEventListener(DIGNITY_ADD, DignityAddHandler);
			server.AddServerEventListener(DIGNITY_REMOVE, DignityRemoveHandler);

			server.AddServerEventListener(WONDER_DEFENDERS_LIST_RECIEVE, WonderDefendersListHandler);
			server.AddServerEventListener(WONDER_DEFENDERS_UPDATE, WonderDefendersUpdateHandler);
		}

		public const string ANC_REMOVED = "ntc.arm";
		public const string ANC_MEMBER_ADD = "ntc.mac";
		public const string ANC_REMOVE_MESSAGE = "ntc.rmc";
		public const string ANC_USER_REQUEST = "ntc.urc";
		public const string ANC_REQUEST_CONFIRMED = "ntc.acd";
		public const string ANC_CONFIRM_FAIL = "ntc.caf";

		/// <summary>
		/// These hold the same strings as ARQ_CHECK_NAME and ARQ_CHECK_TAG. The constructor
		/// registers through the ARQ_ constants, so changing only these values has no effect on
		/// routing.
		/// </summary>
		public const string ARS_CHECK_NAME = "act.acn";
		public const string ARS_CHECK_TAG = "act.act";

		/// <summary>
		/// Incoming event names used by the constructor to route server pushes to handlers.
		/// </summary>
		public const string ARS_DELETE = "aln.rmv";
		public const string ARS_INFO = "aln.inf";
		public const string ARS_LIST = "aln.lst";
		public const string ARS_MEMBER_LIST = "mmb.add";
		public const string ARS_MEMBER_UPDATE = "mmb.upd";
		public const string ARS_REQUEST_ADD = "alr.add";
		public const string ARS_REQUEST_REMOVE = "alr.rmv";
		public const string ARS_REQUEST_UPDATE = "alr.upd";
		public const string ARS_UPDATE = "aln.upd";
		public const string ARS_REQUESTS_BY_ADD = "rba.add";
		public const string ARS_REQUESTS_BY_REMOVE = "rba.rmv";
		public const string ARS_REQUESTS_TO_ADD = "rta.add";
		public const string ARS_REQUESTS_TO_REMOVE = "rta.rmv";
		public const string ARS_ADD_ALLIANCE = "aln.add";
		public const string ARS_WALL_MESSAGE_ADD = "wll.add";
		public const string ARS_WALL_MESSAGE_REMOVE = "wll.rmv";
		public const string ARS_USER_REQUESTS = "rqu.add";
		public const string ARS_ALLIANCE_REQUESTS = "rqa.add";
		public const string ARS_ALLIANCE_STATISTICS = "aln.sts";
		public const string ARS_MAIL_BATTLE_QUANTITY = "bat.cnt";
		public const string ARS_MEMBER_REMOVED = "mmb.del";
		public const string VALOUR_POINTS_CHANGED = "aln.vpn";
		/// <summary>
		/// ALLIANCE_SHOP_HISTORY is sent by AllianceShopHistory. ALLIANCE_SHOP_HISTORY_ADD is the
		/// incoming name that feeds AllianceMarketHistoryAdd.
		/// </summary>
		public const string ALLIANCE_SHOP_HISTORY = "act.shl";
		public const string ALLIANCE_SHOP_HISTORY_ADD = "shi.add";

		/// <summary>
		/// The .add, .del and .upd names are incoming events for alliance-wide and current-user
		/// help requests and for help points. HELP_REQUEST_COMPLETE is sent by HelpRequestComplete.
		/// </summary>
		public const string ALLIANCE_HELP_REQUEST_ADD = "hur.add";
		public const string ALLIANCE_HELP_REQUEST_DEL = "hur.del";
		public const string ALLIANCE_HELP_REQUEST_UPDATE = "hur.upd";
		public const string CURRENT_USER_HELP_REQUEST_ADD = "hrq.add";
		public const string CURRENT_USER_HELP_REQUEST_DEL = "hrq.del";
		public const string UPDATE_HELP_POINTS = "cpn.upd";
		public const string HELP_REQUEST_COMPLETE = "act.hrh";

		/// <summary>
		/// The act.* names here are commands sent by the dignity and wonder request methods. The
		/// others are incoming events registered in the constructor.
		/// </summary>
		public const string LIST_ALL_DIGNITIES = "act.dga";
		public const string LIST_UNUSED_DIGNITIES = "act.dgu";
		public const string ADD_ALL_DIGNITIES = "dga.add";
		public const string ADD_UNUSED_DIGNITIES = "dgu.add";
		public const string SET_DIGNITY = "act.sdg";
		public const string GET_WONDER_STATE = "act.wst";
		public const string UPDATE_WONDER_STATE = "wns.upd";
		public const string DIGNITY_ADD = "dgn.add";
		public const string DIGNITY_REMOVE = "dgn.del";
		public const string REQUEST_WONDER_DEFENDERS = "act.wdf";
		public const string WONDER_DEFENDERS_LIST_RECIEVE = "wnd.def";
		public const string WONDER_DEFENDERS_UPDATE = "wnd.upd";
		public const string REMOVE_WONDER_DEFENDER = "act.rnw";

		public event ParameterHandler<DignityInfoEventData> AddAllDignities;
		public event ParameterHandler<DignityInfoEventData> AddUnusedDignities;
		public event ParameterHandler<WonderStateData> UpdateWonderState;
		public event ParameterHandler<DignityInfoData> DignityAdd;
		public event ParameterHandler<DignityInfoData> DignityRemove;
		public event ParameterHandler<ReinforceEventData> WonderDefendersListRecieve;
		/// <summary>
		/// Carries no payload. The handler discards the server data, so subscribers learn only that
		/// the defender list changed.
		/// </summary>
		public event EmptyHandler WonderDefendersUpdate;

		void WonderDefendersUpdateHandler(SocketEventData data)
		{
			if (WonderDefendersUpdate != null)
			{
				WonderDefendersUpdate();
			}
		}

		void WonderDefendersListHandler(SocketEventData data)
		{
			if (WonderDefendersListRecieve != null)
			{
				// Passes the whole SocketEventData rather than its Data node, so the wrapper can
				// read anything the event carries.
				WonderDefendersListRecieve(new ReinforceEventData(data));
			}
		}

		void AllDignitiesAddHandler(SocketEventData data)
		{
			if (AddAllDignities != null)
			{
				// Only the "dgn" node is wrapped, together with the receive time.
				// UnusedDignitiesAddHandler reads the same key into the same type, so the two
				// lists differ only by which event is raised.
				AddAllDignities(new DignityInfoEventData(data.Data["dgn"], data.ReceiveTime));
			}
		}

		void UnusedDignitiesAddHandler(SocketEventData data)
		{
			if (AddUnusedDignities != null)
			{
				AddUnusedDignities(new DignityInfoEventData(data.Data["dgn"], data.ReceiveTime));
			}
		}

		void UpdateWonderStateHandler(SocketEventData data)
		{
			if(UpdateWonderState != null)
			{
				// Wraps the whole Data node without a receive time, unlike the dignity handlers.
				UpdateWonderState(new WonderStateData(data.Data));
			}
		}

		void AllianceShopHistoryAddHandler(SocketEventData data)
		{
			if (AllianceMarketHistoryAdd != null)
			{
				AllianceMarketHistoryAdd(new AllianceMarketHistoryEventData(data));
			}
		}

		void DignityAddHandler(SocketEventData data)
		{
			if (DignityAdd != null)
			{
				// Add and remove use the same payload shape: the whole Data node plus receive
				// time.
				DignityAdd(new DignityInfoData(data.Data, data.ReceiveTime));
			}
		}

		void DignityRemoveHandler(SocketEventData data)
		{
			if (DignityRemove != null)
			{
				DignityRemove(new DignityInfoData(data.Data, data.ReceiveTime));
			}
		}

		void AllianceMarketHistoryCountHandler(SocketEventData data)
		{
			if(AllianceMarketHistoryCount != null)
			{
				// The count is read from key "c" as an int. The name and tag checks read the same
				// key as a bool, so the meaning of "c" depends on the event.
				AllianceMarketHistoryCount(data.Data["c"].AsInt);
			}
		}

		void AllianceItemsUpdateHandler(SocketEventData data)
		{
			if (AllianceItemsUpdateChanged != null)
			{
				AllianceItemsUpdateChanged(new ItemEventData(data));
			}
		}

		void AllianceItemBuyHandler(SocketEventData data)
		{
		}

		void ValourPointsChangedHandler(SocketEventData data)
		{
			if (ValourPointsChanged != null)
			{
				// Only the integer under "vpn" is forwarded; anything else in the payload is
				// ignored.
				ValourPointsChanged(data.Data["vpn"].AsInt);
			}
		}

		void CheckNameHandler(SocketEventData data)
		{
			if (NameChecked != null)
			{
				// The check result is the boolean under "c"; CheckTagHandler reads it the same way
				// for tags.
				NameChecked(data.Data["c"].AsBool);
			}
		}

		void CheckTagHandler(SocketEventData data)
		{
			if (TagChecked != null)
			{
				TagChecked(data.Data["c"].AsBool);
			}
		}

		void AddAllianceHandler(SocketEventData data)
		{
			if (AllianceAdded != null)
			{
				// The "aln" node is wrapped in AllianceData. The info and update handlers build
				// the same type from the same key, so subscribers to any of the three events
				// receive identical shapes.
				AllianceAdded(new AllianceData(data.Data["aln"]));
			}
		}

		void DeleteAllianceHandler(SocketEventData data)
		{
			if (AllianceRemoved != null)
			{
				// The payload is ignored; subscribers are told only that the alliance was removed.
				AllianceRemoved();
			}
		}

		void AllianceInfoHandler(SocketEventData data)
		{
			if (AllianceInfo != null)
			{
				AllianceInfo(new AllianceData(data.Data["aln"]));
			}
		}

		void AllianceUpdateHandler(SocketEventData data)
		{
			if (AllianceUpdate != null)
			{
				AllianceUpdate(new AllianceData(data.Data["aln"]));
			}
		}

		void AllianceListHandler(SocketEventData data)
		{
			if (AllianceList != null)
			{
				AllianceList(new AllianceEventData(data));
			}
		}

		void AllianceMemberListHandler(SocketEventData data)
		{
			if (AllianceMemberList != null)
			{
				// Both the full list and the member updates come from the "mmb" array, so one
				// parsing path serves both events.
				AllianceMemberList(new AllianceMemberEventData(data.GetArray("mmb")));
			}
		}

		void AllianceMemberUpdateHandler(SocketEventData data)
		{
			if (AllianceMemberUpdate != null)
			{
				AllianceMemberUpdate(new AllianceMemberEventData(data.GetArray("mmb")));
			}
		}

		void WallMessageAdd(SocketEventData data)
		{
			if (WallMessageChanged != null)
			{
				// Wall additions and removals share one event; the UpdateTypes argument is the
				// only difference.
				WallMessageChanged(UpdateTypes.Add, new AllianceWallMessageEventData(data));
			}
		}

		void WallMessageRemove(SocketEventData data)
		{
			if (WallMessageChanged != null)
			{
				WallMessageChanged(UpdateTypes.Remove, new AllianceWallMessageEventData(data));
			}
		}

		void RequestAddHandler(SocketEventData data)
		{
			if (Requests != null)
			{
				// An incoming "ral.add" is reported as an Add on Requests, and "ral.upd" as an
				// Update on the same event.
				Requests(UpdateTypes.Add, new AllianceShortRequestEventData(data));
			}
		}

		void RequestsRemoveHandler(SocketEventData data)
		{
			if (RequestsRemove != null)
			{
				// Removals from the "rta" list raise RequestsRemove, while removals from the "rba"
				// list raise RequestsByRemove; both use the same payload type.
				RequestsRemove(new AllianceRequestEventData(data));
			}
		}

		void RequestsByRemoveHandler(SocketEventData data)
		{
			if (RequestsByRemove != null)
			{
				RequestsByRemove(new AllianceRequestEventData(data));
			}
		}

		void RequestUpdateHandler(SocketEventData data)
		{
			if (Requests != null)
			{
				Requests(UpdateTypes.Update, new AllianceShortRequestEventData(data));
			}
		}

		void AllianceRequestsHandler(SocketEventData data)
		{
			if (RequestsInfo != null)
			{
				// Fired for the "rqa.add" event; UserRequestsHandler fires the same event for
				// "rqu.add".
				RequestsInfo(new AllianceRequestEventData(data));
			}
		}

		void UserRequestsHandler(SocketEventData data)
		{
			if (RequestsInfo != null)
			{
				RequestsInfo(new AllianceRequestEventData(data));
			}
		}

		void AllianceStatisticsHandler(SocketEventData data)
		{
			if (Statistics != null)
			{
				// The whole Data node becomes the statistics object.
				Statistics(new AllianceStatisticsData(data.Data));
			}
		}

		void BattleMailAddHandler(SocketEventData data)
		{
			if (BattleMailAdd != null)
			{
				BattleMailAdd(new AllianceBattleMailEventData(data));
			}
		}

		void BattleMailRemoveHandler(SocketEventData data)
		{
			if (BattleMailRemove != null)
			{
				BattleMailRemove(new AllianceBattleMailEventData(data));
			}
		}

		void RemoveUserFromAllianceHandler(SocketEventData data)
		{
			if (AllianceRemoveUser != null)
			{
				// The payload is ignored; only the fact of removal is signalled.
				AllianceRemoveUser();
			}
		}

		void AllianceMailBattleQuantityHandler(SocketEventData data)
		{
			if (AllianceMailBattleQuantity != null)
			{
				// The battle mail count is the integer under "cnt".
				AllianceMailBattleQuantity(data.Data["cnt"].AsInt);
			}
		}

		void AllianceMemberRemovedHandler(SocketEventData data)
		{
			if (AllianceMemberRemoved != null)
			{
				// The removed member is built from the "usr" node.
				AllianceMemberRemoved(new UserData(data.Data["usr"]));
			}
		}

		void AllianceHelpReqAdd(SocketEventData data)
		{
			if (AllianceHelpAdd != null)
			{
				// Alliance-wide additions and updates both wrap the "hur" node. The current user's
				// own additions wrap "hrq" instead.
				AllianceHelpAdd(new AllianceHelpRequestEventData(data.Data["hur"], data.ReceiveTime));
			}
		}

		void CurrentUserHelpReqAdd(SocketEventData data)
		{
			if (CurrentUserHelpAdd != null)
			{
				CurrentUserHelpAdd(new AllianceHelpRequestEventData(data.Data["hrq"], data.ReceiveTime));
			}
		}

		void AllianceHelpReqDel(SocketEventData data)
		{
			if (AllianceHelpDel != null)
			{
				// Deletion wraps the "ids" node in the same event data type used for additions, so
				// subscribers receive identifiers rather than full requests.
				AllianceHelpDel(new AllianceHelpRequestEventData(data.Data["ids"], data.ReceiveTime));
			}
		}

		void AllianceHelpReqUpd(SocketEventData data)
		{
			if (AllianceHelpUpd != null)
			{
				AllianceHelpUpd(new AllianceHelpRequestEventData(data.Data["hur"], data.ReceiveTime));
			}
		}

		void CurrentUserHelpReqDel(SocketEventData data)
		{
			if (CurrentUserHelpDel != null)
			{
				// Unlike the other help handlers, this builds a single AllianceHelpRequestData
				// from the whole Data node.
				CurrentUserHelpDel(new AllianceHelpRequestData(data.Data, data.ReceiveTime));
			}
		}

		void HelpPointsUpdateHandler(SocketEventData data)
		{
			if (AllianceHelpPointsUpd != null)
			{
				// Points arrive in the whole Data node and are wrapped with the receive time.
				AllianceHelpPointsUpd(new AllianceHelpPointsData(data.Data, data.ReceiveTime));
			}
		}

		public void AllianceShopHistory(int startIndex, int count)
		{
			// Paging uses "f" for the first index and "c" for the count. AlliancesList and
			// ReadBattleMail follow the same convention; for example, (20, 10) sends f=20 and
			// c=10.
			SendAndWait(RequestBuilder.Build(ALLIANCE_SHOP_HISTORY).AddParam("f", startIndex).AddParam("c", count));
		}

		public void AllianceItemOrder(int itemId, int count)
		{
			// Sends ALLIANCE_ITEM_ORDER, the same string the constructor listens on.
			SendAndWait(RequestBuilder.Build(ALLIANCE_ITEM_ORDER).AddParam("iid", itemId).AddParam("c", count));
		}

		public void AllianceItemBuy(int itemId, int count)
		{
			SendAndWait(RequestBuilder.Build(ALLIANCE_ITEM_BUY).AddParam("iid", itemId).AddParam("c", count));
		}

		public void AlliancesList(int from, int count, string locale = "")
		{
			// The locale parameter "l" is always attached, even when the caller omits it and the
			// default is used.
			SendAndWait(RequestBuilder.Build(ARQ_GET_LIST).AddParam("f", from).AddParam("l", locale).AddParam("c", count));
		}

		public void SearchAlliances(string searchString)
		{
			SendAndWait(RequestBuilder.Build(ARQ_SEARCH_LIST).AddParam("m", searchString));
		}

		public void CheckName(string name)
		{
			SendAndWait(RequestBuilder.Build(ARQ_CHECK_NAME).AddParam("n", name));
		}

		public void CheckTag(string tag)
		{
			SendAndWait(RequestBuilder.Build(ARQ_CHECK_TAG).AddParam("t", tag));
		}

		public void CreateAlliance(string name, string tag, string crest, string description, string locale)
		{
			// The crest string is sent under key "g", the same key ChangeGerb uses.
			SendAndWait(RequestBuilder.Build(ARQ_CREATE).AddParam("n", name).AddParam("t", tag).AddParam("g", crest)
				.AddParam("d", description).AddParam("l", locale));
		}

		public void DeleteAlliance(string message)
		{
			SendAndWait(RequestBuilder.Build(ARQ_REMOVE).AddParam("m", message));
		}

		public void GetAllianceInfo(int allianceId)
		{
			SendAndWait(RequestBuilder.Build(ARQ_GET_INFO).AddParam("aid", allianceId));
		}

		public void ChangeStatus(AllianceStatusType status)
		{
			// The enum is sent as its integer value under "sid", so reordering AllianceStatusType
			// values changes what the server receives.
			SendAndWait(RequestBuilder.Build(ARQ_CHANGE_STATUS).AddParam("sid", (int)status));
		}

		public void GetAllianceRequests()
		{
			SendAndWait(RequestBuilder.Build(ARQ_ALLIANCE_REQUESTS));
		}

		public void GetUserRequests()
		{
			SendAndWait(RequestBuilder.Build(ARQ_USER_REQUESTS));
		}

		public void SendRequestToAlliance(int allianceId, string message)
		{
			// The only request in this class sent with Send instead of SendAndWait. Note that the
			// parameter order here puts "m" before "aid".
			Send(RequestBuilder.Build(ARQ_SEND_REQUEST).AddParam("m", message).AddParam("aid", allianceId));
		}

		public void CancelRequestToAlliance(int messageKey)
		{
			// Requests are identified by a message key sent under "mkk". The cancel, accept,
			// decline and confirm commands all use this key.
			SendAndWait(RequestBuilder.Build(ARQ_CANCEL_REQUEST).AddParam("mkk", messageKey));
		}

		public void AcceptMemberRequest(int messageKey)
		{
			SendAndWait(RequestBuilder.Build(ARQ_ACCEPT_USER_REQUEST).AddParam("mkk", messageKey));
		}

		public void DeclineMemberRequest(int messageKey, string message)
		{
			SendAndWait(RequestBuilder.Build(ARQ_DECLINE_USER_REQUEST).AddParam("mkk", messageKey).AddParam("m", message));
		}

		public void LeaveAlliance()
		{
			SendAndWait(RequestBuilder.Build(ARQ_LEAVE_ALLIANCE));
		}

		public void SendRequestToUser(int userId, string message)
		{
			SendAndWait(RequestBuilder.Build(ARQ_SEND_REQUEST_TO_USER).AddParam("uid", userId).AddParam("m", message));
		}

		public void CancelRequestToUser(int messageKey)
		{
			SendAndWait(RequestBuilder.Build(ARQ_CANCEL_REQUEST_TO_USER).AddParam("mkk", messageKey));
		}

		public void ConfirmRequestToUser(int messageKey)
		{
			SendAndWait(RequestBuilder.Build(ARQ_CONFIRM_REQUEST_TO_USER).AddParam("mkk", messageKey));
		}

		public void DeclineRequestToUser(int messageKey)
		{
			SendAndWait(RequestBuilder.Build(ARQ_DECLINE_REQUEST_TO_USER).AddParam("mkk", messageKey));
		}

		public void WallList(int allianceId)
		{
			SendAndWait(RequestBuilder.Build(ARQ_WALL_LIST).AddParam("aid", allianceId));
		}

		public void WallAddMessage(int allianceId, string message)
		{
			SendAndWait(RequestBuilder.Build(ARQ_WALL_ADD).AddParam("aid", allianceId).AddParam("m", message));
		}

		public void WallRemoveMessage(int allianceId, List<int> messageKey)
		{
			// The key list is converted with GetKeysArray before being attached under "mkk". This
			// differs from the single int key the other "mkk" commands send.
			SendAndWait(RequestBuilder.Build(ARQ_WALL_REMOVE).AddParam("mkk", GetKeysArray(messageKey)).AddParam("aid", allianceId));
		}

		public void ChangeUserRole(int userId, AllianceMemberRoleType role)
		{
			SendAndWait(RequestBuilder.Build(ARQ_CHANGE_ROLE).AddParam("uid", userId).AddParam("rid", (int)role));
		}

		public void ChangeLeader(int userId)
		{
			SendAndWait(RequestBuilder.Build(ARQ_CHANGE_LEADER).AddParam("uid", userId));
		}

		public void SendAllianceMessage(string title, string message)
		{
			SendAndWait(RequestBuilder.Build(ARQ_ALLIANCE_MESSAGE).AddParam("t", title).AddParam("m", message));
		}

		public void ChangeNameAndTag(string name, string tag, bool money = true)
		{
			// The flag is sent as an integer under "m". For example, ChangeNameAndTag("A", "B",
			// false) sends n=A, t=B, m=0, while the default sends m=1.
			SendAndWait(RequestBuilder.Build(ARQ_CHANGE_NAME_AND_TAG).AddParam("n", name).AddParam("t", tag)
				.AddParam("m", money ? 1 : 0));
		}

		public void ChangeDescription(string desc)
		{
			SendAndWait(RequestBuilder.Build(ARQ_CHANGE_DESCRIPTION).AddParam("d", desc));
		}

		public void ChangeGerb(string gerb, bool money = true)
		{
			SendAndWait(RequestBuilder.Build(ARQ_CHANGE_GERB).AddParam("g", gerb).AddParam("m", money ? 1 : 0));
		}

		public void ReadBattleMail(int from, int count)
		{
			// The command name is written inline, as is "act.brm" in RemoveBattleMail.
			SendAndWait(RequestBuilder.Build("act.aba").AddParam("f", from).AddParam("c", count));
		}

		public void RemoveBattleMail(int key)
		{
			SendAndWait(RequestBuilder.Build("act.brm").AddParam("mkk", key));
		}

		public void RemoveUserFromAlliance(string message, int userId)
		{
			SendAndWait(RequestBuilder.Build(ARQ_REMOVE_USER_FROM_ALLIANCE).AddParam("m", message).AddParam("uid", userId));
		}

		public void RequestAllianceStatistics(int allianceId)
		{
			SendAndWait(RequestBuilder.Build(ARQ_ALLIANCE_STATISTICS).AddParam("aid", allianceId));
		}

		public void RequestAllianceMailBattleQuantity()
		{
			SendAndWait(RequestBuilder.Build(ARQ_ALLIANCE_MAIL_BATTLE_QUANTITY));
		}

		public void RequestResearchHelp(int exploreKey)
		{
			RequestBuilder request = RequestBuilder.Build(CREATE_RESEARCH_HELP_REQUEST).AddParam("ekk", exploreKey);
			// SingleInstance is set on the builder before it is handed to SendAndWait, so the send
			// sees the flag. SetDignity and RequestWonderState do the same.
			request.SingleInstance = true;
			SendAndWait(request);
		}

		public void RequestConstructHelp(int cityId, int constructKey)
		{
			RequestBuilder request = RequestBuilder.Build(CREATE_CONSTRUCT_HELP_REQUEST).AddParam("cid", cityId).AddParam("ckk", constructKey);
			request.SingleInstance = true;
			SendAndWait(request);
		}

		public void HelpRequestComplete(List<int> keys)
		{
			// Keys are converted with GetKeysArray and sent under "k".
			RequestBuilder request = RequestBuilder.Build(HELP_REQUEST_COMPLETE).AddParam("k", GetKeysArray(keys));
			request.SingleInstance = true;
			SendAndWait(request);
		}

		public void RequestAllDignities(int kingdomId)
		{
			RequestBuilder request = RequestBuilder.Build(LIST_ALL_DIGNITIES).AddParam("kid", kingdomId);
			SendAndWait(request);
		}

		public void RequestUnusedDignities()
		{
			RequestBuilder request = RequestBuilder.Build(LIST_UNUSED_DIGNITIES);
			SendAndWait(request);
		}

		public void SetDignity(int userId, int dignityId)
		{
			RequestBuilder request = RequestBuilder.Build(SET_DIGNITY).AddParam("uid", userId).AddParam("did", dignityId);
			request.SingleInstance = true;
			SendAndWait(request);
		}

		public void RequestWonderState(int kingdomId)
		{
			RequestBuilder request = RequestBuilder.Build(GET_WONDER_STATE).AddParam("kid", kingdomId);
			request.SingleInstance = true;
			SendAndWait(request);
		}

		public void RequestWonderDefenders()
		{
			SendAndWait(RequestBuilder.Build(REQUEST_WONDER_DEFENDERS));
		}

		public void RemoveWonderDefender(string reinforceId)
		{
			// The reinforcement id is sent as a string under "rid". ChangeUserRole uses the same
			// key for an integer role, so key meanings are specific to each command.
			SendAndWait(RequestBuilder.Build(REMOVE_WONDER_DEFENDER).AddParam("rid", reinforceId));
		}
	}
}
