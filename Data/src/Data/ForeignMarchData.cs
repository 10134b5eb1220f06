/*
 * Models marches parsed from socket events. MarchBaseData is the shared timer base with assault
 * and unit-total helpers; MarchData is the player's own march; ForeignMarchData takes its user,
 * hero and units from an embedded party and its location from its own record; ReinforceData covers
 * reinforcement or defence troops in a city. Each event class takes a SocketEventData, picks one
 * JSON array out of it and wraps every element, tagging records with the event's city id where one
 * is sent. A missing array leaves the event's list empty.
 */
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using Server;
using SimpleJson;
using System;
using System.Collections.Generic;

namespace Data
{
	public abstract class MarchBaseData : TimerData
	{
		protected MarchBaseData( JSONNode data, DateTime receiveTime ) : base( data, receiveTime )
		{
		}

		/// <summary>
		/// March type is read from the mid key in this hierarchy.
		/// </summary>
		public MarchType						Type => (MarchType)GetCachedInt( "mid" );

		/// <summary>
		/// True only when an assault id is present and the direction is not Agreement; here
		/// Direction is always Assault, so the key alone decides unless a subclass overrides
		/// Direction, as MarchData does.
		/// </summary>
		public bool								IsAssault => _data.ContainsKey( "asid" ) && Direction != MarchDirection.Agreement;

		public string							AssaultId => GetCachedString( "asid" );

		public virtual MarchDirection			Direction => MarchDirection.Assault;

		/// <summary>
		/// Null when the record has no prt key; ForeignMarchData's User, Hero, HasHero and UnitList
		/// dereference Party, so they require that key.
		/// </summary>
		public BattlePartyData					Party => _data.ContainsKey( "prt" ) ? GetCached<BattlePartyData>( "prt" ) : null;

		public abstract bool							HasHero { get; }

		public abstract HeroData						Hero { get; }

		public abstract LocationData					Location { get; }

		public abstract UserData						User { get; }

		public abstract List<UnitData>					UnitList { get; }

		/// <summary>
		/// Sums Total over every entry of the subclass's UnitList; entries of 100 and 50 give 150,
		/// an empty list gives 0. SurvivedUnitCount does the same with Survived.
		/// </summary>
		public int							UnitCount
		{
			get
			{
				int count = 0;

				UnitList.ForEach( ( UnitData u ) =>
				{
					count += u.Total;
				} );

				return count;
			}
		}

		public int							SurvivedUnitCount
		{
			get
			{
				int count = 0;

				UnitList.ForEach( ( UnitData u ) =>
				{
					count += u.Survived;
				} );

				return count;
			}
		}
	}

	public class MarchData : MarchBaseData
	{
		MarchViewData _viewData = null;

		public MarchData( JSONNode data, DateTime receiveTime ) : base( data, receiveTime )
		{
		}

		public int						Key => GetCachedInt( "mkk" );

		/// <summary>
		/// Identifies this timer by the mkk key instead of the base value 0.
		/// </summary>
		public override int				TimerKey => Key;

		public override MarchDirection	Direction => (MarchDirection)GetCachedInt( "did" );
		
		public override bool				HasHero => GetCachedBool( "h" );
		
		public override HeroData			Hero => GetCached<HeroData>( "her" );

		public ArrayData<UnitData>		Units => GetCached<ArrayData<UnitData>>( "unt" );

		public override List<UnitData>	UnitList => Units.List;

		public override UserData		User => GetCached<UserData>( "usr" );

		/// <summary>
		/// The march's target location is taken from the embedded user record.
		/// </summary>
		public override LocationData	Location => User.Location;

		public BattleResourceData		Resources => GetCached<BattleResourceData>( "rss" );

		public UserData					Source => GetCached<UserData>( "src" );

		public int						MiningCapacity => GetCachedInt( "c" );

		public int						MiningSpeed => GetCachedInt( "m" );

		public int						MinedGold => GetCachedInt( "g" );

		public override void Update( BaseData data )
		{
			base.Update( data );
			_viewData = null;
		}

		public MarchViewData GetViewData()
		{
			// Built once and cached until Update; the start point depends on the march type, and
			// the kingdom id is then taken from that point's Z rather than from the record.
			if ( _viewData == null )
			{
				_viewData                   = new MarchViewData();
				_viewData.HasHero           = HasHero;
				_viewData.IsMyMarch         = true;
				_viewData.IntKey            = Key;
				_viewData.Type              = Type;

				switch ( _viewData.Type )
				{
					// Raid and revenge marches start at the source user's location when src
					// carries one; otherwise they fall back to the player's city, as every other
					// type does.
					case MarchType.RevengeMarch:
					case MarchType.RaidMarch:
					{
						UserData source = Source;
						if ( source != null && source.Location != null )
						{
							_viewData.StartPoint = Source.Location.Point;
						}
						else
						{
							// CityId is set by MarchEventData from the event's cid key; the city
							// lookup must find it for Point to be read.
							_viewData.StartPoint = Core.Game.User.GetCity( CityId ).Point;
						}
					}
					break;
					default:
					{
						_viewData.StartPoint = Core.Game.User.GetCity( CityId ).Point;
					}
					break;
				}
				
				_viewData.KingdomId         = _viewData.StartPoint.Z;
				_viewData.StartPointType    = LocationType.City;

				LocationData endLocation    = Location;
				_viewData.EndPoint          = endLocation.Point;
				_viewData.EndPointType      = endLocation.Type;
				_viewData.Direction         = Direction;
				_viewData.StartTime         = StartTime;
				_viewData.EndTime           = EndTime;
			}
			return _viewData;
		}
	}
	
	/// <summary>
	/// Wraps the mrq array of a march event; every march gets the event's cid as CityId and the
	/// event's receive time for its timer.
	/// </summary>
	public class MarchEventData
	{
		public readonly List<MarchData> List = new List<MarchData>();

		public MarchEventData( SocketEventData data )
		{
			CityId = data.GetInt( "cid" );

			JSONArray array = data.GetArray( "mrq" );
			if ( array == null )
			{
				return;
			}

			foreach ( JSONNode node in array )
			{
				MarchData newData = new MarchData( node, data.ReceiveTime ) { CityId = CityId };
				List.Add( newData );
			}
		}

		public int CityId { get; private set; }
	}

	/// <summary>
	/// IsReinforce records which array of the event the entry came from, and it selects the key
	/// field.
	/// </summary>
	public class ReinforceData : BaseData
	{
		public ReinforceData( JSONNode data, bool isReinforce, int cityId ) : base( data )
		{
			IsReinforce = isReinforce;
			CityId = cityId;
		}

		public bool				IsReinforce { get; private set; }

		public bool				IsAssaultTeam => _data.ContainsKey( "asid" );

		public string			AssaultId  => GetCachedString( "asid" );

		public int				CityId { get; private set; }

		/// <summary>
		/// rkk for reinforcement entries, dkk for defence entries.
		/// </summary>
		public int				Key => GetCachedInt( IsReinforce ? "rkk" : "dkk" );

		public string			ReinforceId => GetCachedString( "rid" );
		
		public UserData			User => GetCached<UserData>( "usr" );
		
		public ArrayData<UnitData>	Units => GetCached<ArrayData<UnitData>>( "unt" );

		public int				UnitCount
		{	
			get
			{
				int count = 0;

				Units.List.ForEach( ( UnitData u ) =>
				{
					count += u.Total;
				} );

				return count;
			}
		}

		public int				SurvivedUnitCount
		{
			get
			{
				int count = 0;

				Units.List.ForEach( ( UnitData u ) =>
				{
					count += u.Survived;
				} );

				return count;
			}
		}

		/// <summary>
		/// Uses the explicit h flag when sent; otherwise a hero counts as present when the her
		/// record resolves to non-null.
		/// </summary>
		public bool				HasHero => Contains( "h" ) ? GetCachedBool( "h" ) : Hero != null;

		public HeroData			Hero => GetCached<HeroData>( "her" );
	}

	public class ReinforceEventData
	{
		public readonly List<ReinforceData> List = new List<ReinforceData>();

		public ReinforceEventData( SocketEventData data )
		{
			CityId = data.GetInt( "cid" );

			JSONArray array = data.GetArray( "rnf" );

			// Entries from rnf get IsReinforce true; def is read only when rnf is absent, and its
			// entries get false. With neither array the constructor returns before
			// LeaderAllDefence is set, so it stays null.
			bool isReinforce = (array != null);
			
			if ( array == null )
			{
				array = data.GetArray( "def" );
			}

			if ( array == null )
			{
				return;
			}

			foreach ( JSONNode node in array )
			{
				List.Add( new ReinforceData( node, isReinforce, CityId ) );
			}

			// The dfl record is always built as a reinforcement entry with city id 0, whichever
			// array filled the list.
			LeaderAllDefence = new ReinforceData( data.Data[ "dfl" ], true, 0 );
		}
		
		public int				 CityId { get; private set; }

		public ReinforceData	 LeaderAllDefence { get; private set; }
	}

	public class ForeignMarchData : MarchBaseData
	{
		public List<BattlePartyData> AttakersList;

		public ForeignMarchData( JSONNode data, DateTime receiveTime ) : base( data, receiveTime )
		{
			// ats is optional; when it is missing AttakersList is still an empty list, not null.
			// Each element contributes only its prt sub-record.
			JSONArray array = data.ContainsKey( "ats" ) ? data[ "ats" ].AsArray : null;
			AttakersList = new List<BattlePartyData>();
			if ( array == null )
			{
				return;
			}

			foreach ( JSONNode node in array )
			{
				BattlePartyData battleParty = new BattlePartyData( node[ "prt" ] );
				AttakersList.Add( battleParty );
			}
		}

		public int						Key => GetCachedInt( "nkk" );

		public override int				TimerKey => Key;

		public override UserData		User => Party.User;

		public override LocationData	Location => GetCached<LocationData>( "lcn" );

		public ResourcesData			ResourcesData => GetCached<ResourcesData>( "rss" );

		public override bool			HasHero => Party.Hero != null;

		public override HeroData		Hero => Party.Hero;

		public override List<UnitData>	UnitList => Party.Units.List;

		/// <summary>
		/// City id comes from the lcn location; assignments are ignored, so setting CityId through
		/// TimerData has no effect on this type.
		/// </summary>
		public override int CityId { get { return Location.CityId; } set { } }
	}

	public class ForeignMarchEventData
	{
		public readonly List<ForeignMarchData> List = new List<ForeignMarchData>();

		public ForeignMarchEventData( SocketEventData data )
		{
			// Unlike MarchEventData no city id is assigned, because ForeignMarchData derives it
			// from its location.
			JSONArray array = data.GetArray( "mnt" );
			if ( array == null )
			{
				return;
			}
			
			foreach ( JSONNode node in array )
			{
				List.Add( new ForeignMarchData( node, data.ReceiveTime ) );
			}
		}
	}
}
