/*
 * Shows a short text on how to earn points in the opened competition, chosen by its type. The text
 * is kept current by rerunning UpdateView on the manager's Opened and UpdateStatus events;
 * CreateControls subscribes to both and Clean removes both.
 */
using System;
using UnityEngine;

using Braredex.Vikings.Server.API.Dictionary;

public class CompetitionSimpleDescriptionControl : DynamicControl
{
	private CompetitionData _competitionData;
	private readonly EZData.Property<string> _privateTextProperty = new EZData.Property<string>();
	private int _messageHeight;
	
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
	
	public CompetitionSimpleDescriptionControl() : base("Competitions/CompetitionSimpleDescriptionControl")
	{
	}

	public override Point PreferableSize
	{
		get
		{
			if (!Instance)
			{
				return base.PreferableSize;
			}
			
			var messageLabel = Instance.transform.Find("Text");
			Bounds relativeBounds = NGUIMath.CalculateRelativeWidgetBounds(messageLabel);
			
			_messageHeight = (int)relativeBounds.size.y;
			
			// Height is the truncated label height, at least 40, plus 10: a 25-unit label gives
			// 50, and a 60-unit label gives 70.
			int messageHeight = Math.Max(40, _messageHeight);
			
			return new Point(0, messageHeight + 10);
		}
	}

	public override void Clean()
	{
		base.Clean();
		Core.Game.CompetitionsManager.Opened -= EventOpenedHandler;
		Core.Game.CompetitionsManager.UpdateStatus -= EventUpdateStatusHandler;
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		UpdateView();

		Core.Game.CompetitionsManager.Opened += EventOpenedHandler;
		Core.Game.CompetitionsManager.UpdateStatus += EventUpdateStatusHandler;
	}

	private void UpdateView()
	{
		_competitionData = Core.Game.User.CompetitionOpened;
		if (_competitionData == null)
		{
			return;
		}

		// The type is read from the user's own competition entry with the same TimerId, not from
		// the opened data.
		CompetitionData competition = Core.Game.User.Competitions[_competitionData.TimerId];

		if (competition == null)
		{
			return;
		}

		// Only PERSONAL and CLAN set text; any other type keeps the previous text.
		switch (competition.CompetitionsType)
		{
			case CompetitionsType.PERSONAL:
				Text = Language.DailyCompetitions_Dialog.EarnPointsByCompletingFollowingTasksDependingOnNumberOfCompletedTasksAndAsResultScoredPointsWillChangeSizeOfRewardYouGetAfterCompletionOfCompetition;
				break;
			case CompetitionsType.CLAN:
				Text = Language.DailyCompetitions_Dialog.EarnPointsByCompletingQuestsSizeOfAwardsWillDependOnTotalPointsEarnedByAllParticipantsOfYourClanInCourseOfTheCompetition;
				break;
		}
	}
	
	void EventUpdateStatusHandler(CompetitionData competitionData)
	{
		UpdateView();
	}

	void EventOpenedHandler(CompetitionData competitionData)
	{
		// Repeats UpdateView's first step; the event argument is not used.
		_competitionData = Core.Game.User.CompetitionOpened;

		UpdateView();
	}
}
