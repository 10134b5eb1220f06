/*
 * Supplies the labels for an attack statistics screen. Each property returns the Language.listId
 * entry for its key on every read.
 */
using UnityEngine;

public class XStronghold_Statistics_Attack_Screen
{
	public string TotalAttacksMadeOnResourseLocations
	{
		get
		{
			return Language.listId["id2561"];
		}
	}

	/// <summary>
	/// Returns only the label text; no ratio is computed in this class.
	/// </summary>
	public string RatioOfSuccessfulUnsuccessfulAttacksOnCities
	{
		get
		{
			return Language.listId["id2555"];
		}
	}

	public string UnsuccessfulAttacksOnCities
	{
		get
		{
			return Language.listId["id2559"];
		}
	}

	public string SuccessfulAttacksOnResourceLocations
	{
		get
		{
			return Language.listId["id2562"];
		}
	}

	public string RatioWinsDefeatsOfAttacksOnResourseLocations
	{
		get
		{
			return Language.listId["id2564"];
		}
	}

	public string TotalAttacksMade
	{
		get
		{
			return Language.listId["id2553"];
		}
	}

	public string TotalAttacksOnCitiesMade
	{
		get
		{
			return Language.listId["id2557"];
		}
	}

	public string UnsuccessfulAttacksOnResourceLocations
	{
		get
		{
			return Language.listId["id2563"];
		}
	}

	public string SuccessfulAttacksOnCities
	{
		get
		{
			return Language.listId["id2558"];
		}
	}

}
