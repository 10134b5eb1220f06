/*
 * A price holder for research that takes all of its behavior from the building price holder.
 */
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class ResearchImproveBlockPriceHolder : BuildingImproveBlockPriceHolder
{
	public ResearchImproveBlockPriceHolder()
	{
		
	}
}
