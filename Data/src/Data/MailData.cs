/*
 * Mail models built from server JSON: MailData holds the shared header fields, DialogMailData adds
 * a dialog's message count and an embedded message, and the event and load classes wrap the prv
 * and msg arrays. MailDialogLoadData orders its messages newest first.
 */
using Braredex.Vikings.Server.API;
using SimpleJson;
using System;
using System.Collections.Generic;

namespace Data
{
	public class MailData : BaseData
	{
		public MailData( JSONNode data, bool isAlliance = false ) : base( data )
		{
			IsAlliance = isAlliance;
		}

		public bool				IsAlliance { get; private set; }
		
		public int				Key => GetCachedInt( "mkk" );

		public MailGroup	Group => (MailGroup)GetCachedInt( "gid" );

		public MailType		Type => (MailType)GetCachedInt( "tid" );

		/// <summary>
		/// Reads the same tid key as Type, cast to the alliance message enum instead.
		/// </summary>
		public MessageType	AllianceType => (MessageType)GetCachedInt( "tid" );
		
		public bool			Unread
		{
			get
			{
				return GetJsonNode( "u" ).AsBool;
			}
			// Writes into the node that GetJsonNode returns for u, so the change is held in the
			// record's JSON.
			set
			{
				JSONNode node = GetJsonNode( "u" );
				node.AsBool = value;
			}
		}

		/// <summary>
		/// Prefers tm and falls back to t when tm is absent; Date converts that Unix time to local
		/// time.
		/// </summary>
		public uint			Time => GetCachedUInt( Contains( "tm" ) ? "tm" : "t" );

		public DateTime		Date => Helper.UnixTimeToLocal( Time );
		
		public UserData		User => GetCached<UserData>( "usr" );
	}

	public class DialogMailData : MailData
	{
		public DialogMailData( JSONNode data ) : base( data )
		{
		}

		public int MessageCount
		{
			get
			{
				return GetCachedInt( "mc" );
			}
			set
			{
				SetCached( "mc", value );
			}
		}

		public MailMessageData Message => GetCached<MailMessageData>( "msg" );
	}
	
	public class MailDialogEventData
	{
		public readonly List<DialogMailData> List = new List<DialogMailData>();

		public MailDialogEventData( JSONNode data )
		{
			JSONArray array = data.ContainsKey( "prv" ) ? data[ "prv" ].AsArray : null;
			if ( array == null )
			{
				return;
			}

			foreach ( JSONNode node in array )
			{
				List.Add( new DialogMailData( node ) );
			}
		}
	}

	public class MailDialogLoadData : BaseData
	{
		public readonly List<MailMessageData> List = new List<MailMessageData>();

		public MailDialogLoadData( JSONNode data ) : base( data )
		{
			// Without an msg array the list stays empty, while Key and Count still read from the
			// record.
			JSONArray array = data.ContainsKey( "msg" ) ? data[ "msg" ].AsArray : null;
			if ( array == null )
			{
				return;
			}

			foreach ( JSONNode node in array )
			{
				List.Add( new MailMessageData( node ) );
			}

			// Compares b with a, so the sort is by Date descending; a message sent 60 seconds
			// after another comes ahead of it.
			List.Sort( ( MailMessageData a, MailMessageData b ) =>
			{
				return DateTime.Compare( b.Date, a.Date );
			} );
		}

		public int Key	  => GetCachedInt( "mkk" );

		public int Count  => GetCachedInt( "mc" );
	}

	public class MailMessageData : BaseData
	{
		public MailMessageData( JSONNode data ) : base( data )
		{
		}

		public string		Message		=> GetCachedString( "s" );
	    
		public MailDirection Direction  => (MailDirection)GetCachedInt( "did" );

		public uint 	 	 Time		=> GetCachedUInt( "tm" );

		public DateTime		 Date		=> Helper.UnixTimeToLocal( Time );
	}
}
