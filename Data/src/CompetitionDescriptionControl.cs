/*
 * Shows the explanatory paragraph for the opened competition and sizes itself to its rendered text
 * label. The paragraph is chosen by the competition type passed to the constructor, and the text
 * stays unset when no competition is opened.
 */
using System;
using UnityEngine;

using Braredex.Vikings.Server.API.Dictionary;

public class CompetitionDescriptionControl : DynamicControl
{
	private readonly EZData.Property<string> _privateTextProperty = new EZData.Property<string>();

	private int _messageHeight;
	
	private CompetitionsType _competitionsType;

	public EZData.Property<string> TextProperty
	{
		get
		{
			return _privateTextProperty;
		}	
	}
	
	public string Text
	{
		get
		{
			return TextProperty.GetValue();
		}	
		set 
		{		
			TextProperty.SetValue(value);			
		}
	}
	
	public CompetitionDescriptionControl(CompetitionsType competitionsType) : base("Competitions/CompetitionDescriptionControl")
	{
		_competitionsType = competitionsType;
	}
	
	public override Point PreferableSize
	{
		get
		{
			// Before the prefab instance exists there is no label to measure, so the base size is
			// used.
			if (!Instance)
			{
				return base.PreferableSize;
			}

			var messageLabel = Instance.transform.Find("Text");
			Bounds relativeBounds = NGUIMath.CalculateRelativeWidgetBounds(messageLabel);

			// The measured height is truncated and cached, raised to at least 40, then padded by
			// 26: a 25-unit label gives 66, and an 80-unit label gives 106.
			_messageHeight = (int)relativeBounds.size.y;

			int messageHeight = Math.Max(40, _messageHeight);

			return new Point(0, messageHeight + 26);
		}
	}
	
	protected override void CreateControls() 
	{		
		base.CreateControls();

		CompetitionData competitionData = Core.Game.User.CompetitionOpened;

		if (competitionData == null)
		{
			return;
		}

		// Types other than the three listed leave Text unchanged.
		switch (_competitionsType)
		{
			case CompetitionsType.PERSONAL:
				Text = Language.DailyCompetitions_Dialog.ThisIsAPersonalCompetitionConductedBetweenAllJarlsMeaningOfCompetitionIsSimpleAllJarlsCompetingWithEachOtherTakeAppropriateActionAndGettingPaidForItACertainNumberOfPoints;
				break;
			case CompetitionsType.CLAN:
				Text = Language.DailyCompetitions_Dialog.ThisClanCompetitionConductedAmongAllClansMeaningOfCompetitionIsSimpleAllClansAreCompetingWithEachOtherTakeAppropriateActionAndGettingPaidForItACertainNumberOfPointsPleaseNoteThatThisCompetitionMayParticipateOnlyClan;
				break;
			case CompetitionsType.NONE:
				Text = "@@";
				break;
		}
	}
}
