/*
 * Copies idle, worker and total population counts from keys i, w and p once, at construction, into
 * read-only properties.
 */
using SimpleJson;

namespace Data
{
	public class PopulationData
	{
		public PopulationData( JSONNode data )
		{
			Idle        = data[ "i" ].AsInt;
			Workers     = data[ "w" ].AsInt;
			Population  = data[ "p" ].AsInt;
		}
		
		public int Idle { get; private set; }

		public int Workers { get; private set; }

		public int Population { get; private set; }
	}
}
