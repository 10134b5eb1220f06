/*
 * System mail whose Title and Message are themselves JSON strings; most properties parse one of
 * them again on every read to pull out a single field, so no parsed result is kept.
 */
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;
using System;

namespace Data
{
	public class SystemMailData : BaseData
	{
		public SystemMailData( JSONNode data ) : base( data )
		{
		}

		public string		Title => GetCachedString( "t" );

		public string		Message => GetCachedString( "ms" );

		/// <summary>
		/// mkk, v and did go through int.Parse on the string value and throw if it is not an
		/// integer, whereas s and lid use AsInt.
		/// </summary>
		public int			RequestKey => int.Parse( (string)JSON.Parse( Message )[ "mkk" ] );

		public int			SilverBonus => JSON.Parse( Message )[ "s" ].AsInt;

		public int			ValorBonus => int.Parse( (string)JSON.Parse( Message )[ "v" ] );

		public int			DignityId => int.Parse(  (string)JSON.Parse( Message )[ "did" ] );

		public LocationType LocationType => (LocationType)JSON.Parse( Message )[ "lid" ].AsInt;

		/// <summary>
		/// Looks in Title first, then Message; a kid of 0 in Title falls through to Message, and 0
		/// is returned when neither has one.
		/// </summary>
		public int			KingdomId
		{
			get
			{
				int kingdomId = 0;

				if ( !string.IsNullOrEmpty( Title ) )
				{
					kingdomId = JSON.Parse( Title )[ "kid" ] != null ? int.Parse( (string)JSON.Parse( Title )[ "kid" ] ) : 0;
				}
				if ( kingdomId == 0 && !string.IsNullOrEmpty( Message ) )
				{
					kingdomId = JSON.Parse( Message )[ "kid" ] != null ? int.Parse( (string)JSON.Parse( Message )[ "kid" ] ) : 0;
				}
				
				return kingdomId;
			}
		}

		public WonderLocationState WonderState => (WonderLocationState)JSON.Parse( Title )[ "sid" ].AsInt;

		public int				   PositionX => int.Parse( (string)JSON.Parse( Title )[ "lx" ] );

		public int				   PositionY => int.Parse( (string)JSON.Parse( Title )[ "ly" ] );
		
		public UserData		DignityApplyLeader => new UserData( JSON.Parse( Message )[ "ldr" ] );

		public uint			Time => GetCachedUInt( Contains( "tm" ) ? "tm" : "t" );

		public DateTime		Date => Helper.UnixTimeToLocal( Time );

		/// <summary>
		/// Null when Message is empty.
		/// </summary>
		public AllianceData Alliance => string.IsNullOrEmpty( Message ) ? null : new AllianceData( JSON.Parse( Message )[ "aln" ] );

		public MessageCompetitionData CompetitionMessage => new MessageCompetitionData( JSON.Parse( Message ) );

		/// <summary>
		/// With an empty Message a UserData is still created, over a null node.
		/// </summary>
		public UserData	User => new UserData( string.IsNullOrEmpty( Message ) ? null : JSON.Parse( Message )[ "usr" ] );
		
		public SystemMailType SubType => (SystemMailType)GetCachedInt( "sid" );
	}
}
