using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// Research part of the bonus statistics: one row per learned research with its current bonus and
/// level.
/// </summary>
public partial class DetailBuildingsBonusesStatistics
{
    private void FillResearchBonusesStatistics()
    {
        foreach (KeyValuePair<ResearchType, int> research in Core.Game.User.Research)
        {
            if (research.Value <= 0)
            {
                continue;
            }

            string caption = (string)Language.Researches.Name[(int)research.Key];
            string value = "+" + Helper.FormatNumberWithSeparator(DataHelper.GetUserResearchValue(research.Key), 0) + "%";
            _scroll.AddChild(CreateItem(0, caption, value, research.Value.ToString(), research.Key));
            _scroll.AddChild(new VBorderSpacingControl(5));
        }

        _scroll.Update();
    }
}
