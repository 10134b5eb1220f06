/*
 * Exposes one reward entry from its JSON record, casting integer keys to the game's enum types on
 * every access; no value is checked against its enum.
 */
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

namespace Data
{
	public class PresentData : BaseData
	{
		public PresentData( JSONNode data ) : base( data )
		{
		}

		public PresentType			Type => (PresentType)GetCachedInt( "pid" );

		public MaterialType			MaterialType => (MaterialType)GetCachedInt( "mid" );
		
		public MaterialClassType	MaterialClassType => (MaterialClassType)GetCachedInt( "cid" );

		public int					Value => GetCachedInt( "v" );

		public int					ItemId => GetCachedInt( "iid" );

		public UnitId				UnitId => (UnitId)GetCachedInt( "uid" );

	    public ResourceType         Resource => (ResourceType)GetCachedInt( "rid" );

	}
}
