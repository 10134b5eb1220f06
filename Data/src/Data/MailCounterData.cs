/*
 * Parses per-group mail counters, each giving a total and an unread count.
 */
using Braredex.Vikings.Server.API;
using SimpleJson;
using System.Collections.Generic;

namespace Data
{
	public class MailCounterData : BaseData
	{
		public MailCounterData( JSONNode data ) : base( data )
		{
		}

		public MailGroup Group => (MailGroup)GetCachedInt( "gid" );

		public int	 Count => GetCachedInt( "t" );

		public int  Unread => GetCachedInt( "u" );
	}

	public class MailCounterEventData
	{
		public readonly List<MailCounterData> List = new List<MailCounterData>();

		public MailCounterEventData( JSONNode data )
		{
			// Without an mlc array the payload itself is read as a single counter, so the list
			// always holds at least one entry.
			JSONArray array = data.ContainsKey( "mlc" ) ? data[ "mlc" ].AsArray : null;
			
			if ( array == null )
			{
				List.Add( new MailCounterData( data ) );
				return;
			}

			foreach ( JSONNode node in array )
			{
				List.Add( new MailCounterData( node ) );
			}
		}
	}
}
