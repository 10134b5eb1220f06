/*
 * Reads a material id from the et key of the payload's first element.
 */
using SimpleJson;

namespace Data
{
	public class MatData : BaseData
	{
		public MatData( JSONNode data ) : base( data )
		{
			MatId = data[ 0 ][ "et" ].AsInt;
		}

		public int MatId { get; private set; }
	}
}
