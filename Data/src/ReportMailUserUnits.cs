/*
 * Shows one side's unit list in a battle or reinforcement report, with summary texts chosen by
 * mode: reinforcement, spy, or normal losses. The constructor fixes the mode; CreateControls turns
 * off died-unit counting before the base builds the list, GetUnits substitutes the defender's
 * units for spy reports, UpdateTexts writes the action text and NGUI colour-tagged summary, and
 * AddEmptyUnits pads the last row with placeholder items.
 */
using System.Collections.Generic;
using Data;
using UnityEngine;

public class ReportMailUserUnits : ReportMailUserUnitsBase
{
	private readonly bool _reinforcement;

	private readonly bool _spy;

	private readonly EZData.Property<string> _privateMessageNoLostProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateMessageLostProperty = new EZData.Property<string>();

	public EZData.Property<string> MessageNoLostProperty
	{
		get
		{
			return this._privateMessageNoLostProperty;
		}
	}

	public string MessageNoLost
	{
		get
		{
			return this.MessageNoLostProperty.GetValue();
		}
		set
		{
			this.MessageNoLostProperty.SetValue(value);
		}
	}

	public EZData.Property<string> MessageLostProperty
	{
		get
		{
			return this._privateMessageLostProperty;
		}
	}

	public string MessageLost
	{
		get
		{
			return this.MessageLostProperty.GetValue();
		}
		set
		{
			this.MessageLostProperty.SetValue(value);
		}
	}

	public override Point PreferableSize
	{
		get
		{
			var bounds = NGUIMath.CalculateRelativeWidgetBounds(ContentTransform);
			// Width is 0; height is the measured content height plus 124.
			return new Point(Mathf.RoundToInt(0), Mathf.RoundToInt(bounds.size.y) + 124);
		}
	}

	/// <summary>
	/// The base receives the inverse of spy as its last argument.
	/// </summary>
	public ReportMailUserUnits(bool attacker, int lineCount = 3, bool reinforcement = false, bool spy = false) : base(attacker, "UserUnits", lineCount, !spy)
	{
		this._reinforcement = reinforcement;
		this._spy = spy;
	}

	protected override void CreateControls()
	{
		// Set before base.CreateControls so the flag is already false when the base runs.
		this._countDiedUnits = false;
		base.CreateControls();
	}

	protected override void UpdateTexts(int unitsCount, int lost, int total)
	{
		base.UpdateTexts(unitsCount, lost, total);
		this.ActionText = Language.ReportsMoreDetailed_Dialogs.Losses;
		this.Message = string.Empty;
		if (this._reinforcement)
		{
			this.ActionText = Language.ReportsMoreDetailed_Dialogs.Reinforcements;
			this.MessageLost = string.Format("[E4BB5A]{0}[-] [ffcf0f]{1}[-]", Language.ReportsMoreDetailed_Dialogs.ForcesInReinforcement, Helper.FormatNumberWithSeparator(total, 0, ","));
		}
		else if (this._spy)
		{
			this.ActionText = Language.ReportsMoreDetailed_Dialogs.Forces;
			// Spy reports show NoForces when total is zero or less, otherwise total minus lost,
			// e.g. total 50 with 10 lost shows 40.
			this.MessageLost = ((total <= 0) ? ("[E4BB5A]" + Language.ReportsMoreDetailed_Dialogs.NoForces + "[-]") : string.Format("[E4BB5A]{0}:[-] [ffcf0f]{1}[-]", Language.ReportsMoreDetailed_Dialogs.Total, total - lost));
		}
		else
		{
			// With no losses and no recorded loot attacks, the no-losses texts appear; otherwise
			// the attack count, if positive, goes into the message and losses show as lost/total,
			// e.g. 5/40.
			if (lost == 0 && (this.Loot == null || this.Loot.AttacksCount == 0))
			{
				this.MessageNoLost = Language.ReportsMoreDetailed_Dialogs.DuringStayingInLocationYourForcesWerentAttacked;
				this.MessageLost = Language.ReportsMoreDetailed_Dialogs.NoLosses;
			}
			else
			{
				this.MessageNoLost = ((this.Loot == null || this.Loot.AttacksCount <= 0) ? Language.ReportsMoreDetailed_Dialogs.DuringStayingInLocationYourForcesWerentAttacked : string.Format(Language.ReportsMoreDetailed_Dialogs.YourTroopsWereAttackedByEnemyNumberOfAttacks, this.Loot.AttacksCount));
				this.MessageLost = "[ffe49c]" + Language.ReportsMoreDetailed_Dialogs.TotalLoss + ":[-] [8e0802]" + lost + "/[-][81c422]" + total + "[-]";
			}
		}
	}

	protected override List<UnitData> GetUnits()
	{
		if (this._spy)
		{
			return this.Mail.Battle.Defender.Units.List;
		}
		return base.GetUnits();
	}

	protected override void AddEmptyUnits(int unitsCount, int added, HorizontalLayout layout)
	{
		// Rounds unitsCount up to a multiple of _lineCount and adds that many empty items; with 7
		// units in rows of 3, count becomes 9 and 2 placeholders fill the last row. Lists that fit
		// in one row get no padding.
		if (unitsCount <= this._lineCount)
		{
			return;
		}
		var count = unitsCount;
        while (count % this._lineCount != 0)
        {
            count++;
        }
		for (int i = 0; i < count - unitsCount; i++)
		{
			if (added >= this._lineCount)
			{
				layout = CreateLine();
				added = 0;
			}
		    var isCurrentUser = false;
		    // Later checks overwrite earlier ones: any reinforce data marks the placeholder as the
		    // current user's, otherwise loot data decides, otherwise the battle side does.
		    if (this.Battle != null)
		    {
                isCurrentUser = this._attacker
                    ? this.Battle.Attacker.User.Id == Core.Game.User.Id
                    : this.Battle.Defender.User.Id == Core.Game.User.Id;
		    }
		    if (this.Loot != null)
		    {
		        isCurrentUser = this._attacker && this.Loot.Attacker.User.Id == Core.Game.User.Id;
		    }
            if (this.Reinforce != null)
            {
                isCurrentUser = true;
            }
		    layout.AddChild(new ReportMailUserUnitsItem(null, this._attacker, true, -1, -1, isCurrentUser));
		    added++;
		}
	}
}
