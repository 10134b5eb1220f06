/*
 * Player summary from server JSON; Name and Photo each prefer one key and fall back to another
 * when the first is null or empty.
 */
using SimpleJson;

namespace Data
{
	public class UserData : BaseData
	{
		public UserData( JSONNode data ) : base( data )
		{
		}

		public int				Id => GetCachedInt( "uid" );
		public int				UserLevel => GetCachedInt( "ul" );
		public int				CityLevel => GetCachedInt( "cl" );
		public int				PowerTotal => GetCachedInt( "pwr" );
		public int				VipLevel => GetCachedInt( "vl" );
		public string			Name
		{
			get
			{
				// fn is tried before f, and an empty fn counts the same as a missing one.
				string result = GetCachedString( "fn" );
				return string.IsNullOrEmpty( result ) ? GetCachedString( "f" ) : result;
			}
		}

		public string			Photo
		{
			get
			{
				string result = GetCachedString( "ph" );
				return string.IsNullOrEmpty( result ) ? GetCachedString( "p" ) : result;
			}
		}

		public LocationData		Location => GetCached<LocationData>( "lcn" );
		public AllianceData		Alliance => GetCached<AllianceData>( "aln" );
	}
}
