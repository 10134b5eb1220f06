/*
 * One rating row: rating type from rid, a float value from c and a place from p.
 */
using Braredex.Vikings.Server.API;
using SimpleJson;

namespace Data
{
	public class UserRatingData : BaseData
	{
		public UserRatingData( JSONNode data ) : base( data )
		{
		}

		public RatingType Type => (RatingType)GetCachedInt( "rid" );

		public float	  Value => GetCachedFloat( "c" );

		public int		  Place => GetCachedInt( "p" );
	}
}
