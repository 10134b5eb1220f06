/*
 * Unit detail content: a background control with a scroll between a top and a bottom spacer.
 * FillPanel always adds the description and one characteristics block, and reads three values from
 * Data to decide the rest.
 */
using System;
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;

public class CommonUnitContent : DynamicControl
{
	private Scroll _scroll;

	public CommonUnitContent() : base("EmptyControlWithBackground"){}
	
	protected override void CreateControls ()
	{
		IsFlexibleWidth = IsFlexibleHeight = true;
		base.CreateControls ();
		
		_scroll = new Scroll();
		
		AddChild(new VBorderSpacingControl(11));
		AddChild(_scroll); 
		AddChild(new VBottomBorderSpacingControl(12));
		
		FillPanel();
	}
	
	private void FillPanel()
	{
		_scroll.AddChild(new UnitDescriptionBlock());
		_scroll.AddChild(new SpacingControl(0,7));

		// When isOnlyInfo is true, the requirements, progress and training blocks are skipped.
		bool isOnlyInfo = Data.Get<bool>("isOnlyInfo");
		
		if(!isOnlyInfo)
		{
			_scroll.AddChild(new BarrackRequirementsBlock());
			_scroll.AddChild(new UnitProgressBlock());
			_scroll.AddChild(new BarrackTrainBlock());
			_scroll.AddChild(new SpacingControl(0,7));
		}
	
		UnitId unitId = Data.Get<UnitId>("unitId");
		// Scouts get their own characteristics block; every other unit type uses the shared
		// barrack prefab.
		UnitType unitType = Core.Game.Dictionary.Units[unitId].Type;
		if(unitType == UnitType.Scout)
			_scroll.AddChild(new BarrackScoutCharacteristicsBlock());
		else 
			_scroll.AddChild(new BarrackCharacteristicsBlock("BuildingsPanel/Barrack/Unit/BarrackUnitCharacteristicsBlock"));

		// The remove-unit block is added only when isDismissal is true.
		bool isDismissal = Data.Get<bool>("isDismissal");
		
		if(!isDismissal)
			return;

		_scroll.AddChild(new SpacingControl(0,7));		
		_scroll.AddChild(new BarrackRemoveUnitBlock());		
	}
}
