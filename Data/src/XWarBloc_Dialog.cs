/*
 * Supplies the labels and messages for an onslaught dialog. Each property returns the
 * Language.listId entry for its key on every read.
 */
using UnityEngine;

public class XWarBloc_Dialog
{
	public string ParticipantsOfOnslaught
	{
		get
		{
			return Language.listId["id6226"];
		}
	}

	public string Tab_Onslaughts
	{
		get
		{
			return Language.listId["id6225"];
		}
	}

	public string TimeUntilBeginningOfOnslaught
	{
		get
		{
			return Language.listId["id6228"];
		}
	}

	/// <summary>
	/// Message text only; this class does not check clan membership.
	/// </summary>
	public string OnlyClanMembersCanFormOnslaughtsOrParticipateInThem
	{
		get
		{
			return Language.listId["id7499"];
		}
	}

	public string TimeBeforeArrivalToTarget
	{
		get
		{
			return Language.listId["id6250"];
		}
	}

	public string AvailableOnslaughtsIsMissing
	{
		get
		{
			return Language.listId["id6301"];
		}
	}

	public string Forces
	{
		get
		{
			return Language.listId["id6227"];
		}
	}

	public string Tab_Info
	{
		get
		{
			return Language.listId["id6224"];
		}
	}

}
