/*
 * Shows one reward checkpoint of the opened competition: a heading with the checkpoint's point
 * threshold and an achieved flag, with that checkpoint's rewards added as children by the caller.
 * The flag is set on creation and recomputed on each UpdatePoints event from the competitions
 * manager, so CreateControls subscribes and Clean unsubscribes.
 */
using UnityEngine;

public class CompetitionAwardsListControl : DynamicControl
{
	private readonly CompetitionCheckPoint _checkPoint;
	
	private readonly EZData.Property<string> _privateTitleProperty = new EZData.Property<string>();
	private readonly EZData.Property<bool> _privateAchievedProperty = new EZData.Property<bool>();

	public CompetitionAwardsListControl(CompetitionCheckPoint checkPoint) : base("Competitions/CompetitionAwardsListControl")
	{
		_checkPoint = checkPoint;
	}
	
	public EZData.Property<string> TitleProperty
	{
		get
		{
			return _privateTitleProperty;
		}	
	}
	
	public string Title
	{
		get
		{
			return TitleProperty.GetValue();
		}	
		set 
		{		
			TitleProperty.SetValue(value);			
		}
	}

	public EZData.Property<bool> AchievedProperty
	{
		get
		{
			return _privateAchievedProperty;
		}	
	}
	
	public bool Achieved
	{
		get
		{
			return AchievedProperty.GetValue();
		}	
		set 
		{		
			AchievedProperty.SetValue(value);			
		}
	}
	
	protected override Transform ContentTransform
	{
		get
		{
			// Children go under the prefab's "childs" transform, which PreferableSize also
			// measures.
			return Instance.transform.Find("childs");
		}
	}
	
	public override Point PreferableSize
	{
		get
		{
			// Height is the rounded height of the children plus 42 for the heading, and width is
			// 0; children 130.6 units tall give 131 + 42 = 173.
			Bounds relativeBounds = NGUIMath.CalculateRelativeWidgetBounds(ContentTransform);
			return new Point(0, Mathf.RoundToInt(relativeBounds.size.y) + 42);
		}	
	}
	
	public override void Clean()
	{
		base.Clean();
		
		Core.Game.CompetitionsManager.UpdatePoints -= EventUpdatePointsHandler;
	}
	
	protected override void CreateControls()
	{
		base.CreateControls();
		
		CompetitionData competitionData = Core.Game.User.CompetitionOpened;
		if (competitionData == null)
		{
			return;
		}

		Title = Helper.FormatNumberWithSeparator(_checkPoint.Value, 0, ",") + " " + Language.DailyCompetitions_Dialog.NPoints;

		// Achieved when the threshold is at most the points: a threshold of 500 is reached with
		// 600 or 500 points, but not with 499.
		Achieved = _checkPoint.Value <= competitionData.Points;

		Core.Game.CompetitionsManager.UpdatePoints += EventUpdatePointsHandler;
	}
	
	private void EventUpdatePointsHandler(CompetitionData competition)
	{
		// Re-reads the opened competition instead of using the event argument, and compares
		// against PointsValue rather than Points.
		CompetitionData competitionData = Core.Game.User.CompetitionOpened;
		if (competitionData == null)
		{
			return;
		}

		Achieved = _checkPoint.Value <= competitionData.PointsValue;
	}	
}
