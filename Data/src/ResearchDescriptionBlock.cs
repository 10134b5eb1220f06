/*
 * Fills a description block for one research, taken from the "researchType" entry of the block's
 * data each time research is updated. It shows localized effect text with the current value and
 * the next-level gain, a level-of-max caption, and the research icon.
 */
using System;
using System.Collections.Generic;

using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

public class ResearchDescriptionBlock : DescriptionBlock
{

	public ResearchDescriptionBlock(bool isResearch) : base(null, isResearch) { }

	protected override void ResearchUpdated()
	{
		base.ResearchUpdated();

		// Without data there is nothing to describe, and the block keeps its current content.
		if (this.Data == null)
        {
            return;
        }

        IsLock = false;
        var researchType = this.Data.Get<ResearchType>("researchType");
        var dictionaryInfo = Core.Game.Dictionary.Research;
        var research = dictionaryInfo[researchType];

        var level = DataHelper.GetUserResearchLevel(researchType);
        // nextLevel is capped: level 2 of 5 gives 3, and level 5 of 5 gives 5, so at max level the
        // gain shown is 0.
        var nextLevel = level + 1 < research.MaxLevel ? level + 1 : research.MaxLevel;
        var curValue = (level > 0) ? research.Levels[level].Value : 0.0f;

        // Any exception from the table lookups or the formatting leaves Description as it was.
        try
        {
            Description = string.Format(Language.Researches.Description_tech[(int)research.Type], curValue, research.Levels[nextLevel].Value - curValue);
        }
        catch (Exception)
        {
        }
        AdditionalInfo = string.Format(Language.Researches_Dialog.SkillLevel, level, research.MaxLevel);
        AdditionalInfoVisibility = true;
        IsResearch = true;
        SetImage(BuildingImageProperty, Core.Game.Dictionary.Research[researchType].Icon);
	}
}
