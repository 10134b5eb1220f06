/*
 * One task row, showing the rule's type as its title and the points the rule awards, both set once
 * in CreateControls.
 */
using System.Collections.Generic;

using UnityEngine;

using Braredex.Vikings.Server.API.Dictionary;

public class CompetitionTasksListItemControl : DynamicControl
{
	private readonly KeyValuePair<CompetitionRuleType, int> _rule;
		
	private readonly EZData.Property<string> _privateTitleProperty = new EZData.Property<string>();
	private readonly EZData.Property<string> _privatePointsProperty = new EZData.Property<string>();
	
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
	
	public CompetitionTasksListItemControl(KeyValuePair<CompetitionRuleType, int> rule) : base("Competitions/CompetitionTasksListItemControl")
	{
		_rule = rule;
	}
	
	protected override void CreateControls()
	{
		base.CreateControls();

		// The rule type's integer value indexes the localized task list; if the list is too short,
		// such as 5 entries for a type value of 7, the enum name is shown instead.
		if (Language.DailyCompetitions_Dialog.TasksForCompetition.Count <= (int)_rule.Key)
		{
			Title = _rule.Key.ToString();
		}
		else
		{
			Title = (string)Language.DailyCompetitions_Dialog.TasksForCompetition[(int)_rule.Key];
		}

		// Points are formatted with no decimals and a comma separator.
		Points = Helper.FormatNumberWithSeparator(_rule.Value, 0, ",");
	}
}
