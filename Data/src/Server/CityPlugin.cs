/*
 * Bridges city traffic between the server and typed client events. The constructor subscribes five
 * private handlers to server keys, and each handler turns an incoming SocketEventData into typed
 * values and raises a public event. Rename, ReplaceCity and ReplaceKingdomCity go the other way:
 * they build keyed requests with RequestBuilder and pass them to SendAndWait from BasePlugin. The
 * string constants are the wire keys, and no state is kept between calls.
 */
using Braredex.Vikings.Server.API;
using Data;

namespace Server
{
	
	public class CityPlugin : BasePlugin
	{
		public const string CITY_NAME_UPDATE = "cty.nam";
		public const string CITY_POSITION_UPDATE = "cty.cod";
		public const string CITY_RESOURCE_UPDATE = "rss.upd";
		public const string CITY_MANA_UPDATE = "mna.upd";
		public const string POPULATION_UPDATE = "pop.upd";
		public const string CITY_SKIN_UPDATE = "cty.csi";
		public const string CITY_BUILDERS_ADD = "blr.add";
		public const string CITY_BUILDERS_UPDATE = "blr.upd";

		public const string SUCCESS_CITY_RENAME = "act.ctr";
		public const string SUCCESS_CITY_BUY = "act.cta";
		public const string SUCCESS_CITY_RELOCATE = "act.ctp";
		public const string SUCCESS_PORTAL_USE = "act.pru";
		public const string SUCCESS_PORTAL_SPEED_UP = "act.prs";
		

		public const string BUILDING_BUY_BUILDER = "act.blq";
		

		/// <summary>
		/// Only these five keys are subscribed, and they are bound here, so the request keys below
		/// are sent by this class but never listened for.
		/// </summary>
		public CityPlugin(ServerController server)
		{
            server.AddServerEventListener(CITY_NAME_UPDATE, this.CityNameUpdateHandler);
            server.AddServerEventListener(CITY_SKIN_UPDATE, this.CitySkinUpdateHandler);
            server.AddServerEventListener(CITY_POSITION_UPDATE, this.CityPositionUpdateHandler);
            server.AddServerEventListener(CITY_RESOURCE_UPDATE, this.CityResourceUpdateHandler);
            server.AddServerEventListener(POPULATION_UPDATE, this.PopulationUpdateHandler);
		}

		public event Parameter2Handler<int, string> CityNameChanged;
		public event Parameter2Handler<int, int> CitySkinChanged;
		public event Parameter2Handler<int, Point> CityPositionChanged;
		public event ParameterHandler<CityResourceEventData> CityResourceChanged;
		public event PopulationHandler PopulationChanged;

		/// <summary>
		/// The money flag goes over the wire as an integer: true sends m=1 and false sends m=0.
		/// </summary>
		public void Rename(int cityId, string name, bool money)
		{
			this.SendAndWait(RequestBuilder.Build(CityPlugin.SUCCESS_CITY_RENAME)
				.AddParam("cid", cityId)
				.AddParam("n", name)
				.AddParam("m", money ? 1 : 0));
		}

		/// <summary>
		/// The new location is sent as lx and ly. REPLACE_CITY holds the same key as
		/// SUCCESS_CITY_RELOCATE.
		/// </summary>
		public void ReplaceCity(int cityId, int x, int y, bool money)
		{
			this.SendAndWait(RequestBuilder.Build(CityPlugin.REPLACE_CITY)
				.AddParam("cid", cityId)
				.AddParam("lx", x)
				.AddParam("ly", y)
				.AddParam("m", money ? 1 : 0));
		}

		/// <summary>
		/// If nothing is subscribed, the null check skips reading the payload at all.
		/// </summary>
		private void CityNameUpdateHandler(SocketEventData data)
		{
            if (this.CityNameChanged != null)
			    this.CityNameChanged(data.GetInt("cid"), data.GetString("n"));
		}

		private void CitySkinUpdateHandler(SocketEventData data)
		{
            if (this.CitySkinChanged != null)
			    this.CitySkinChanged(data.GetInt("cid"), data.GetInt("csi"));
		}

		/// <summary>
		/// The Point is built from x, y and kid, in that order.
		/// </summary>
		private void CityPositionUpdateHandler(SocketEventData data)
		{
            if (this.CityPositionChanged != null)
			    this.CityPositionChanged(data.GetInt("cid"), new Point(data.GetInt("x"), data.GetInt("y"), data.GetInt("kid")));
		}

		private void CityResourceUpdateHandler(SocketEventData data)
		{
		    if(this.CityResourceChanged != null)
			    this.CityResourceChanged(new CityResourceEventData(data));
		}

		/// <summary>
		/// Population details come from the nested ppl object, not the whole payload, and are
		/// paired with the city's cid.
		/// </summary>
		private void PopulationUpdateHandler(SocketEventData data)
		{
			if (PopulationChanged != null)
				PopulationChanged(data.GetInt("cid"), new PopulationData(data.Data["ppl"]));
		}

		public delegate void PopulationHandler(int id, PopulationData data);

		/// <summary>
		/// Unlike ReplaceCity, no money flag is sent; the target kid goes along with the lx and ly
		/// coordinates.
		/// </summary>
		public void ReplaceKingdomCity(int cityId, int x, int y, int kingdomId)
		{
			this.SendAndWait(RequestBuilder.Build(CityPlugin.REPLACE_KINGDOM_CITY)
				.AddParam("cid", cityId)
				.AddParam("lx", x)
				.AddParam("ly", y)
				.AddParam("kid", kingdomId));
		}

        public const string REPLACE_CITY = "act.ctp";

        public const string REPLACE_KINGDOM_CITY = "act.ctk";
		
	}
	
}
