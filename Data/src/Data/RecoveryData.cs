/*
 * Models unit recovery timers from a socket event. RecoveryEventData reads unt first, giving one
 * RecoveryData per unit; only when unt is absent does it read lrr, whose queue entries may each
 * carry their own unt array copied into Units. Every entry gets the event's cid as CityId.
 */
using Braredex.Vikings.Server.API.Dictionary;
using Server;
using SimpleJson;
using System;
using System.Collections.Generic;

namespace Data
{
	public class RecoveryData : TimerData
	{
		public RecoveryData( JSONNode data, DateTime receiveTime ) : base( data, receiveTime )
		{
		}

		public UnitId																		Id => (UnitId)GetCachedInt( "uid" );

		public int																			Count => GetCachedInt( "c" );

		public int																			QueueKey => GetCachedInt( "lkk" );

		public override int																	TimerKey => QueueKey;

		/// <summary>
		/// Filled only for lrr entries whose node has an unt array; otherwise null.
		/// </summary>
		public Dictionary<UnitId, int>														Units { get; set; }
	}

	public class RecoveryEventData
	{
		public readonly List<RecoveryData> UnitsList = new List<RecoveryData>();
		public readonly List<RecoveryData> QueueList = new List<RecoveryData>();

		public RecoveryEventData( SocketEventData data )
		{
			CityId = data.GetInt( "cid" );
			JSONArray array = data.GetArray( "unt" );
			if ( array != null )
			{
				foreach ( JSONNode node in array )
				{
					RecoveryData recoveryData = new RecoveryData( node, data.ReceiveTime );
					recoveryData.CityId = CityId;
					UnitsList.Add( recoveryData );
				}
			}
			else
			{
				array = data.GetArray( "lrr" );
				if ( array == null )
				{
					return;
				}

				foreach ( JSONNode node in array )
				{
					RecoveryData recoveryData = new RecoveryData( node, data.ReceiveTime );

					// The as cast gives null when unt is missing or not an array, leaving Units
					// null.
					JSONArray unitArray = node[ "unt" ] as JSONArray;

					if ( unitArray != null )
					{
						recoveryData.Units = new Dictionary<UnitId, int>( );
						foreach ( JSONNode unitNode in unitArray )
						{
							// Dictionary.Add throws if the same uid appears twice within one
							// entry.
							recoveryData.Units.Add( (UnitId)unitNode[ "uid" ].AsInt, unitNode[ "c" ].AsInt );
						}
					}

					recoveryData.CityId = CityId;

					QueueList.Add( recoveryData );
				}
			}
		}

		public int CityId { get; private set; }
	}
}
