/*
 * Builds a vertically padded scroll list with one item per research class, in a fixed economic,
 * military, exploration, training order. It relays each item's click upward as that item's class
 * value. CreateControls subscribes to research changes, and Clean has to run to detach that
 * subscription.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class ResearchClassListContent : DynamicControl
{
	public ResearchClassListContent()
		: base("EmptyControl")
	{
	}

	public event ParameterHandler<ResearchClass> Clicked;

	protected override void CreateControls()
	{
		base.CreateControls();

		IsFlexibleHeight = IsFlexibleWidth = true;

		AddChild(new VBorderSpacingControl(14));

		_scroll = new Scroll();
		AddChild(_scroll);

		var researchClasses = new List<ResearchClass> { ResearchClass.EconomicResearch, ResearchClass.MilitaryResearch, ResearchClass.ExplorationResearch, ResearchClass.TrainingResearch };
		foreach (var researchClass in researchClasses)
		{
			var listItem = new ResearchClassListItem(researchClass);
			listItem.Clicked += ClickedHandler;
			_scroll.AddChild(listItem);
		}

		AddChild(new VBorderSpacingControl(11));

		// Any research change refreshes the scroll so its items update; Clean removes this handler
		// again.
		Core.Game.ResearchManager.Changed += ResearchesUpdatedHandler;
	}

	public override void Clean()
	{
		base.Clean();

		Clicked = null;

		Core.Game.ResearchManager.Changed -= ResearchesUpdatedHandler;
	}

	private void ClickedHandler(ResearchClass researchClass)
	{
		// Forwards only when an outside listener is attached; Clean clears all of them.
		if (Clicked != null)
		{
			Clicked(researchClass);
		}
	}

	private void ResearchesUpdatedHandler(UpdateTypes type, List<ResearchType> list)
	{
		_scroll.Update();
	}

	private Scroll _scroll;
}
