/*
 * Wraps a server JSON record of another player's march as a timer-backed object, exposing its
 * kingdom, endpoints, type, sender and direction, and builds a MarchViewData for display. The two
 * points and the view object are built lazily on first access and kept in fields; Update clears
 * them so the next access rebuilds them from the refreshed record.
 */
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;
using System;

namespace Data
{
	public class EnemyMarchData : TimerData
	{
		Point _startPoint   = null;
		Point _endPoint		= null;

		MarchViewData _viewData    = null;

		public EnemyMarchData( JSONNode data, DateTime receiveTime ) : base( data, receiveTime )
		{
			// Id is read once from mid at construction and is not refreshed by Update.
			Id  = data[ "mid" ].Value;
		}
		
		public string				Id { get; protected set; }

		public int					KingdomId => GetCachedInt( "kid" );

		public LocationType			LocationTypeFrom => (LocationType)GetCachedInt( "lif" );

		public LocationType			LocationTypeTo => (LocationType)GetCachedInt( "lit" );
		
		public MarchType			Type => (MarchType)GetCachedInt( "tid" );

		public UserData				User => GetCached<UserData>( "usr" );

		public MarchDirection		Direction => (MarchDirection)GetCachedInt( "did" );

		public override void Update( BaseData data )
		{
			base.Update( data );
			
			// Reset the lazily built points and view; without this, StartPoint, EndPoint and
			// GetViewData would keep returning the old coordinates and times.
			_startPoint = null;
			_endPoint = null;

			_viewData = null;
		}
		
		public Point StartPoint
		{
			get
			{
				if ( _startPoint == null )
				{
					// Built once from the xf and yf keys plus the march's kingdom, then reused
					// until Update clears it.
					_startPoint = new Point( GetCachedInt( "xf" ), GetCachedInt( "yf" ), KingdomId );
				}
				return _startPoint;
			}
		}
		
		public Point EndPoint
		{
			get
			{
				if ( _endPoint == null )
				{
					_endPoint = new Point( GetCachedInt( "xt" ), GetCachedInt( "yt" ), KingdomId );
				}
				return _endPoint;
			}
		}
		
		public MarchViewData GetViewData()
		{
			// One cached view, marked as not the player's own march; StartTime and EndTime are
			// copied when it is built, so timer changes only reach it after Update clears the
			// cache.
			if ( _viewData == null )
			{
				_viewData               = new MarchViewData();
				_viewData.IsMyMarch     = false;
				_viewData.KingdomId     = KingdomId;
				_viewData.StringKey     = Id;
				_viewData.Sender        = User;
				_viewData.StartPoint    = StartPoint;
				_viewData.StartPointType  = LocationTypeFrom;
				_viewData.EndPoint      = EndPoint;
				_viewData.EndPointType   = LocationTypeTo;
				_viewData.Type          = Type;
				_viewData.Direction     = Direction;
				_viewData.StartTime     = StartTime;
				_viewData.EndTime       = EndTime;
			}
			return _viewData;
		}
	}
}
