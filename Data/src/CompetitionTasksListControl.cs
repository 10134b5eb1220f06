/*
 * Heading block for the task list, with a localized title and a points column label; the caller
 * adds task rows as children, and they are placed under "childs".
 */
using UnityEngine;

public class CompetitionTasksListControl : DynamicControl
{
	private readonly EZData.Property<string> _privateTitleProperty = new EZData.Property<string>();
	private readonly EZData.Property<string> _privatePointsProperty = new EZData.Property<string>();
	
	public CompetitionTasksListControl() : base("Competitions/CompetitionTasksListControl")
	{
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

	public EZData.Property<string> PointsProperty
	{
		get
		{
			return _privatePointsProperty;
		}	
	}
	
	public string Points
	{
		get
		{
			return PointsProperty.GetValue();
		}	
		set 
		{		
			PointsProperty.SetValue(value);			
		}
	}
	
	protected override Transform ContentTransform
	{
		get
		{
			return Instance.transform.Find("childs");
		}
	}
	
	public override Point PreferableSize
	{
		get
		{
			Bounds relativeBounds = NGUIMath.CalculateRelativeWidgetBounds(ContentTransform);
			// Height is the children's rounded height plus 52 for the heading, and width is 0;
			// rows totalling 240 units give 292.
			return new Point(0, Mathf.RoundToInt(relativeBounds.size.y) + 52);
		}	
	}
	
	protected override void CreateControls()
	{
		base.CreateControls();
		
		Title = Language.DailyCompetitions_Dialog.Tasks;
		Points = Language.DailyCompetitions_Dialog.Points;		
	}
}
