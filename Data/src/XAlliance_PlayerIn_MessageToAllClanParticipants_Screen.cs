/*
 * Provides the labels for a screen that sends one message to every clan participant, each fetched
 * from Language.listId by a fixed key at the moment it is read.
 */
using UnityEngine;

public class XAlliance_PlayerIn_MessageToAllClanParticipants_Screen
{
    public string SendMessageToAllClanParticipants
	{
		get
		{
			return Language.listId["id2109"];
		}
	}

	public string Subject
	{
		get
		{
			return Language.listId["id2111"];
		}
	}

	public string TextOfMessage
	{
		get
		{
			return Language.listId["id2112"];
		}
	}

	public string ToWhom
	{
		get
		{
			return Language.listId["id2110"];
		}
	}

	public string AllParticipantsOfClan
	{
		get
		{
			return Language.listId["id2113"];
		}
	}

	public string Win_Name
	{
		get
		{
			return Language.listId["id2108"];
		}
	}

}
