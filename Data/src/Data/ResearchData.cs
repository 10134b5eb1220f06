/*
 * Wraps research timers from a socket event; each entry carries a research type, level and queue
 * key, and resolves its definition from the game dictionary, giving null for a type the dictionary
 * lacks.
 */
using Braredex.Vikings.Server.API.Dictionary;
using Server;
using SimpleJson;
using System;
using System.Collections.Generic;

namespace Data
{
	public class ResearchData : TimerData
	{
		public ResearchData( JSONNode data, DateTime receiveTime ) : base( data, receiveTime )
		{
		}

		public ResearchType		Type => (ResearchType)GetCachedInt( "rid" );

		public int				Level => GetCachedInt( "l" );

		public int				QueueKey => GetCachedInt( "ekk" );

		/// <summary>
		/// The ekk key identifies this timer.
		/// </summary>
		public override int		TimerKey => QueueKey;
		
		// This is not downloaded data. This property is created in the client.
		public DictionaryInfo.Research	Research => Core.Game.Dictionary.Research.ContainsKey( Type ) ? Core.Game.Dictionary.Research[ Type ] : null;
	}

	public class ResearchEventData
	{
		public List<ResearchData> List = new List<ResearchData>();

		public ResearchEventData( SocketEventData data )
		{
			JSONArray array = null;
			if ( data.Data.ContainsKey( "rsc" ) )
			{
				array = data.Data[ "rsc" ].AsArray;
			}
			// Checked after rsc, so when both keys are present the rsq array replaces the rsc one.
			if ( data.Data.ContainsKey( "rsq" ) )
			{
				array = data.Data[ "rsq" ].AsArray;
			}
			if ( (array) == null )
			{
				return;
			}

			foreach ( JSONNode node in array )
			{
				List.Add( new ResearchData( node, data.ReceiveTime ) );
			}
		}
	}
}
