/*
 * Lists the bonus rows for the research type stored in the block's data under "researchType", and
 * rebuilds them on every building or research update. UpdateValues looks up the research's
 * dictionary entry and the user's level. FillBonuses then replaces the child rows and reports
 * whether the block should stay visible.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class ResearchBonusBlock : BonusBlock
{
	public ResearchBonusBlock()
	{
		
	}

	public void UpdateValues(){
		if (Data == null)
			return;

		var type = Data.Get<ResearchType>("researchType");
		
		var research = Core.Game.Dictionary.Research[type];
		// With no dictionary entry for the type, the block hides and keeps its old rows.
		if (research == null)
		{
			Visible = false;
			return;
		}
		
		var level = DataHelper.GetUserResearchLevel(type);
		var result = FillBonuses(research, level);
		Visible = result;
	}

	#region Overrides of BonusBlock

	protected override void BuildingsUpdated()
	{
		base.BuildingsUpdated();
		
		UpdateValues();
	}

	protected override void ResearchUpdated()
	{
		base.ResearchUpdated();
		
		UpdateValues();
	}
	#endregion

	
	/// <summary>
	/// Returns false when a positive level is missing from the research's level table, which hides
	/// the block. Level 0 passes, so an unlearned research still shows rows. Below max level, Xp
	/// and Power rows follow the Value row, and the caption asks for improvement.
	/// </summary>
	private bool FillBonuses(DictionaryInfo.Research research, int level)
	{
		if (level > 0 && !research.Levels.ContainsKey(level))
			return false;

		CleanChilds();
		AddChild(new ResearchBonusItem(research, level, ResearchBonusType.Value));
		
		if (level != research.MaxLevel)
		{
			Caption = Language.Researches_Dialog.RewardForImprove;
			AddChild(new ResearchBonusItem(research, level, ResearchBonusType.Xp));
			AddChild(new ResearchBonusItem(research, level, ResearchBonusType.Power));
		}
		else
		{
			Caption = Language.Researches_Dialog.Bonuses;
		}
		
		// The parent refreshes after the child rows change.
		Parent.Update();
		
		return true;
	}
}
