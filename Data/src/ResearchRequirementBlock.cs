/*
 * Lists the unmet requirements for the next level of the research stored under "researchType",
 * refreshed on research and building updates. Old rows are removed first, and the block hides when
 * the research is queued or nothing is missing.
 */
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class ResearchRequirementBlock : RequirementBlock
{
	public ResearchRequirementBlock()
	{
		
	}

	#region Overrides of RequirementBlock

	protected override void ResearchUpdated()
	{
		base.ResearchUpdated();
		UpdateValues();
	}

	protected override void BuildingsUpdated()
	{
		base.BuildingsUpdated();
		UpdateValues();
	}

	private void UpdateValues()
	{
		if (Data == null)
			return;
		
		CleanChilds();
		
		var type = Data.Get<ResearchType>("researchType");
		var inqueue = ResearchManager.FindResearchQueueByType(type);
		if (inqueue != null)
		{
			Visible = false;
			return;
		}
		
		var level = DataHelper.GetUserResearchLevel(type);
		var problem = DataHelper.GetUpgradeProblems(type, level + 1);
		if (problem == null || problem.Requirements.Count == 0)
		{
			Visible = false;
			return;
		}

		RequirementsText = Language.Researches_Dialog.RequirementsForResearch;
		FillRequirements(problem);
		
		Visible = true;
	}
	#endregion
}
