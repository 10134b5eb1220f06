using System.Collections.Generic;
using Data;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

/// <summary>
/// Resource gain section: lays out resource amounts, and for loot mails their presents, two per
/// row.
/// </summary>
public class ReportMailResourceGain : ReportMailBattleBlock
{
	protected override Transform ContentTransform
	{
		get
		{
			return Instance.transform.Find("content");
		}
	}

	public override Point PreferableSize
	{
		get
		{
			Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(ContentTransform);
			// Width 0 lets the layout decide it. The height is the content bounds plus 110 for the
			// chrome around it.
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
		DynamicControl dynamicControl = null;
		Dictionary<ResourceType, int> dictionary;
		ArrayData<PresentData> arrayData = null;
		// Alliance and battle mails take resources from Battle. Resource-loot mails use Loot and
		// also list the attacker's presents. Any other type logs a warning and builds nothing.
		if (Mail.IsAlliance || Mail.Type == MailType.Battle)
		{
			if (Battle.Type == BattleMailType.Defense && Battle.ResultType == BattleResultType.DefenderVictory)
			{
				ActionText = Language.ReportsMoreDetailed_Dialogs.Losses;
			}
			else
			{
				ActionText = ((Battle.Type != BattleMailType.Espionage) ? Language.ReportsMoreDetailed_Dialogs.Trophies : Language.ReportsMoreDetailed_Dialogs.Results);
			}
			dictionary = Battle.Resources.Resources;
		}
		else
		{
			if (Mail.Type != MailType.BattleResource)
			{
				Core.LogWarning("Unknown mail type " + Mail.Type);
				return;
			}
			ActionText = Language.ReportsMoreDetailed_Dialogs.Trophies;
			dictionary = Loot.Resources.Resources;
			arrayData = Loot.Attacker.Presents;
		}
		foreach (KeyValuePair<ResourceType, int> item in dictionary)
		{
			// A new centred row starts before the first entry and whenever the current row already
			// holds 2 children.
			if (dynamicControl == null || dynamicControl.ChildCount >= 2)
			{
				dynamicControl = AddChild(new HorizontalLayout(HorizontalAnchor.Center));
			}
			string text = Helper.FormatNumberWithSeparator(item.Value, 0, ",");
			string value = text;
			if (Battle != null)
			{
				if (Battle.Type == BattleMailType.Attack)
				{
					value = "+" + text;
				}
				// A defence victory marks nonzero amounts as losses with "-". Zero amounts stay
				// unsigned, and other battle types without a rule also stay unsigned.
				if (Battle.Type == BattleMailType.Defense && Battle.ResultType == BattleResultType.DefenderVictory && item.Value != 0)
				{
					value = "-" + text;
				}
				if (Battle.Type == BattleMailType.Aggressor)
				{
					value = "+" + text;
				}
			}
			else
			{
				value = "+" + text;
			}
			ReportMailResourceGainItem item2 = new ReportMailResourceGainItem(item.Key, value);
			dynamicControl.AddChild(item2);
		}
		if (arrayData != null)
		{
			for (int i = 0; i < arrayData.Count; i++)
			{
				if (dynamicControl == null || dynamicControl.ChildCount >= 2)
				{
					dynamicControl = AddChild(new HorizontalLayout(HorizontalAnchor.Center));
				}
				ReportMailGainItem item3 = new ReportMailGainItem(arrayData[i]);
				dynamicControl.AddChild(item3);
			}
		}
		// A half-filled final row is padded with a spacer so its single entry keeps the same
		// position as in a full row.
		if (dynamicControl != null && dynamicControl.ChildCount < 2)
		{
			dynamicControl.AddChild(new SpacingControl(0, 2));
		}
	}
}
