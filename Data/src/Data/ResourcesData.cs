/*
 * Turns a JSON array of resource entries into a dictionary from resource type to amount.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

namespace Data
{
	public class ResourcesData : BaseData
	{
		public readonly Dictionary<ResourceType, int> Resources = new Dictionary<ResourceType, int>();

		public ResourcesData( JSONNode data ) : base( data )
		{
			JSONArray array = data.AsArray;
			if ( array == null )
			{
				return;
			}

			foreach ( JSONNode node in array )
			{
				// Indexer assignment means a repeated rid keeps its last value instead of
				// throwing.
				Resources[ (ResourceType)node[ "rid" ].AsInt ] = node[ "v" ].AsInt;
			}
		}
	}
}
