/*
 * Supplies the labels for a reinforcement statistics screen. Each property looks up a fixed key in
 * Language.listId whenever it is read.
 */
using UnityEngine;

public class XStronghold_Statistics_Reinforcements_Screen
{
	/// <summary>
	/// Label text only; this class computes no win or defeat figures.
	/// </summary>
	public string RatioOfWinsDefeatsOfYourReinforcements
	{
		get
		{
			return Language.listId["id2833"];
		}
	}

	public string ReceivedReinforcements
	{
		get
		{
			return Language.listId["id2829"];
		}
	}

	public string KilledEnemyForcesByYourReinforcements
	{
		get
		{
			return Language.listId["id2826"];
		}
	}

	public string LostForcesInReinforcements
	{
		get
		{
			return Language.listId["id2825"];
		}
	}

	public string BattlesOfYourReinforcements
	{
		get
		{
			return Language.listId["id2830"];
		}
	}

	public string DefeatsOfYourReinforcements
	{
		get
		{
			return Language.listId["id2832"];
		}
	}

	public string WinsOfYourReinforcements
	{
		get
		{
			return Language.listId["id2831"];
		}
	}

	public string SentReinforcements
	{
		get
		{
			return Language.listId["id2828"];
		}
	}

	public string RatioOfKillsLossesInReinforcements
	{
		get
		{
			return Language.listId["id2827"];
		}
	}
}
