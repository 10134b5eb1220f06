/*
 * Builds the resource section of a battle report. It first chooses the header text from the
 * battle's type and result, then adds one entry for each resource and, for BattleResource mail,
 * one for each present. Entries are laid out in centered horizontal rows of two, and a final row
 * with only one entry gets a spacer.
 */
using System.Collections.Generic;
using Data;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class ReportMailResourceGain : ReportMailBattleBlock
{
	protected override Transform ContentTransform
	{
		get
		{
			return Instance.transform.Find("content");
		}
	}

	/// <summary>
	/// Width is always 0. Height is the content bounds' height, rounded, plus 110; for example,
	/// 231.6 becomes 232 + 110 = 342.
	/// </summary>
	public override Point PreferableSize
	{
		get
		{
			Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(ContentTransform);
			return new Point(Mathf.RoundToInt(0f), Mathf.RoundToInt(bounds.size.y) + 110, 0);
		}
	}

	public ReportMailResourceGain()
		: base("ResourceGain")
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		DynamicControl row = null;
		Dictionary<ResourceType, int> resources;
		ArrayData<PresentData> presents = null;
		// Battle and alliance mail take their resources from Battle. BattleResource mail takes
		// them from Loot and also lists the presents of Loot's attacking side. Any other mail type
		// logs a warning and adds no rows.
		if (Mail.IsAlliance || Mail.Type == MailType.Battle)
		{
			// A defended victory is labelled as losses, espionage as results, and every other case
			// as trophies.
			if (Battle.Type == BattleMailType.Defense && Battle.ResultType == BattleResultType.DefenderVictory)
			{
				ActionText = Language.ReportsMoreDetailed_Dialogs.Losses;
			}
			else
			{
				ActionText = ((Battle.Type != BattleMailType.Espionage) ? Language.ReportsMoreDetailed_Dialogs.Trophies : Language.ReportsMoreDetailed_Dialogs.Results);
			}
			resources = Battle.Resources.Resources;
		}
		else
		{
			if (Mail.Type != MailType.BattleResource)
			{
				Core.LogWarning("Unknown mail type " + Mail.Type);
				return;
			}
			ActionText = Language.ReportsMoreDetailed_Dialogs.Trophies;
			resources = Loot.Resources.Resources;
			presents = Loot.Attacker.Presents;
		}
		foreach (KeyValuePair<ResourceType, int> item in resources)
		{
			// A new row starts when there is none yet or the current one holds two entries; for
			// example, five resources give rows of 2, 2 and 1.
			if (row == null || row.ChildCount >= 2)
			{
				row = AddChild(new HorizontalLayout(HorizontalAnchor.Center));
			}
			string amount = Helper.FormatNumberWithSeparator(item.Value, 0, ",");
			string value = amount;
			// Attack and Aggressor amounts get a "+". A defence won by the defender gets a "-",
			// but only for nonzero amounts. Other battle types show the bare number. With no
			// Battle, as in loot mail, amounts always get a "+".
			if (Battle != null)
			{
				if (Battle.Type == BattleMailType.Attack)
				{
					value = "+" + amount;
				}
				if (Battle.Type == BattleMailType.Defense && Battle.ResultType == BattleResultType.DefenderVictory && item.Value != 0)
				{
					value = "-" + amount;
				}
				if (Battle.Type == BattleMailType.Aggressor)
				{
					value = "+" + amount;
				}
			}
			else
			{
				value = "+" + amount;
			}
			ReportMailResourceGainItem resourceItem = new ReportMailResourceGainItem(item.Key, value);
			row.AddChild(resourceItem);
		}
		if (presents != null)
		{
			for (int i = 0; i < presents.Count; i++)
			{
				if (row == null || row.ChildCount >= 2)
				{
					row = AddChild(new HorizontalLayout(HorizontalAnchor.Center));
				}
				ReportMailGainItem presentItem = new ReportMailGainItem(presents[i]);
				row.AddChild(presentItem);
			}
		}
		// Fills the second slot of a half-filled last row with a spacer.
		if (row != null && row.ChildCount < 2)
		{
			row.AddChild(new SpacingControl(0, 2));
		}
	}
}
