/*
 * Shows one march as a row in a march list, with a coloured frame for foreign assault, reinforce
 * and support marches and speedup and cancel buttons. It extends MarchInfoBase: after each base
 * refresh it re-evaluates the frame, and it places the speedup button right when cancel is also
 * shown, otherwise in the middle. The row cleans itself up when its march is removed, or when an
 * own march's update puts it in a direction other than To or Save. Tapping details raises Clicked
 * with the row's march so the owner can open a detail view.
 */
using System;
using System.Collections.Generic;
using EZData;
using Braredex.Vikings.Server.API;
using UnityEngine;

public class CommandCenterMarchItem : MarchInfoBase
{
	private readonly Property<bool> _privateAdditionalBrightVisibleProperty = new Property<bool>();
	public Property<bool> AdditionalBrightVisibleProperty { get { return _privateAdditionalBrightVisibleProperty; } }
	public bool AdditionalBrightVisible
	{
		get { return AdditionalBrightVisibleProperty.GetValue(); }
		set { AdditionalBrightVisibleProperty.SetValue(value); }
	}

	private readonly Property<bool> _privateSpeedupMiddleVisibleProperty = new Property<bool>();
	public Property<bool> SpeedupMiddleVisibleProperty { get { return _privateSpeedupMiddleVisibleProperty; } }
	public bool SpeedupMiddleVisible
	{
		get { return SpeedupMiddleVisibleProperty.GetValue(); }
		set { SpeedupMiddleVisibleProperty.SetValue(value); }
	}

	private readonly Property<bool> _privateSpeedupRightVisibleProperty = new Property<bool>();
	public Property<bool> SpeedupRightVisibleProperty { get { return _privateSpeedupRightVisibleProperty; } }
	public bool SpeedupRightVisible
	{
		get { return SpeedupRightVisibleProperty.GetValue(); }
		set { SpeedupRightVisibleProperty.SetValue(value); }
	}

	private readonly Property<Vector3> _privateProgressPositionProperty = new Property<Vector3>();
	public Property<Vector3> ProgressPositionProperty { get { return _privateProgressPositionProperty; } }
	public Vector3 ProgressPosition
	{
		get { return ProgressPositionProperty.GetValue(); }
		set { ProgressPositionProperty.SetValue(value); }
	}

	private readonly Property<bool> _privateFrameVisibleProperty = new Property<bool>();
	public Property<bool> FrameVisibleProperty { get { return _privateFrameVisibleProperty; } }
	public bool FrameVisible
	{
		get { return FrameVisibleProperty.GetValue(); }
		set { FrameVisibleProperty.SetValue(value); }
	}

	private readonly Property<Color> _privateFrameColorProperty = new Property<Color>();
	public Property<Color> FrameColorProperty { get { return _privateFrameColorProperty; } }
	public Color FrameColor
	{
		get { return FrameColorProperty.GetValue(); }
		set { FrameColorProperty.SetValue(value); }
	}

	private readonly Property<Color> _privateFrameBackgroundColorProperty = new Property<Color>();
	public Property<Color> FrameBackgroundColorProperty { get { return _privateFrameBackgroundColorProperty; } }
	public Color FrameBackgroundColor
	{
		get { return FrameBackgroundColorProperty.GetValue(); }
		set { FrameBackgroundColorProperty.SetValue(value); }
	}

	private readonly Property<bool> _privateClickEffectEnableProperty = new Property<bool>();
	public Property<bool> ClickEffectEnableProperty { get { return _privateClickEffectEnableProperty; } }
	public bool ClickEffectEnable
	{
		get { return ClickEffectEnableProperty.GetValue(); }
		set { ClickEffectEnableProperty.SetValue(value); }
	}

	/// <summary>
	/// Raised by DetailsClick with MarchBase; nothing happens when no handler is attached.
	/// </summary>
	public ParameterHandler<Data.MarchBaseData> Clicked;

	public CommandCenterMarchItem(Data.MarchBaseData march) : base(march, "BuildingsPanel/CommandCenter/Marches/Item")
	{
		// The base constructor has already run, so this value is only read by descriptions built
		// afterwards in UpdateData.
		_descriptionColor = "553615"; // #as_outlined_button_text_strategy
		// The extra highlight is fixed once from the march's assault flag at construction and is
		// not refreshed on later updates.
		AdditionalBrightVisible = march.IsAssault;
	}

	
	/// <summary>
	/// Fixed row size in pixels, 760 wide by 249 high.
	/// </summary>
	public override Point PreferableSize { get { return new Point(760, 249); } }

	public void PressStart()
	{
		ClickEffectEnable = true;
	}

	public void PressEnd()
	{
		ClickEffectEnable = false;
	}

	public void DetailsClick()
	{
		if(Clicked != null)
			Clicked(MarchBase);
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		UpdateProgressPosition();
	}

	protected virtual void UpdateProgressPosition()
	{
		// With no March, the progress block sits 30 units lower, at y -72 instead of -42.
		if (March == null)
			ProgressPosition = new Vector3(-20, -72, 0);
		else
			ProgressPosition = new Vector3(-20, -42, 0);
	}

	protected override void MarchChanged(UpdateTypes type, int cityId, int key)
	{
		// An update that leaves an own march in a direction other than To or Save removes the row,
		// just like a removal. Only outbound or returning marches stay listed, and March.Direction
		// is read only for Update events.
		if (type == UpdateTypes.Remove || (type == UpdateTypes.Update && 
			March.Direction != MarchDirection.To && March.Direction != MarchDirection.Save))
		{
			Clean();
		}
		else
		{
			base.MarchChanged(type, cityId, key);
		}
	}

	protected override void ForeignMarchChanged(UpdateTypes type, int cityId, int key)
	{
		// The base handler runs first, so it still sees the row before Clean runs on a removal.
		base.ForeignMarchChanged(type, cityId, key);

		if(type == UpdateTypes.Remove)
			Clean();
	}

	protected override void UpdateData()
	{
		base.UpdateData();
		UpdateFrame();
	}

	protected override void UpdateButtonState()
	{
		base.UpdateButtonState();

		// The two speedup slots never show together: cancel visible puts speedup on the right,
		// cancel hidden puts it in the middle, and hidden speedup hides both.
		SpeedupRightVisible = SpeedupVisible && CancelVisible;
		SpeedupMiddleVisible = SpeedupVisible && !CancelVisible;
	}

	private void UpdateFrame()
	{
		FrameVisible = !IsMyMarch;

		// Own marches never get a frame; the rest of the method handles foreign marches only.
		if (IsMyMarch) return;

		Color color;

		// Only the three ids below get a frame. Every other type, including the shared and private
		// assault and reinforce types, hides the frame and keeps its previous colours.
		switch(MarchBase.Type)
		{
		case MarchType.assault_id:
			color = new Color(255 / 255f, 0 / 255f, 0 / 255f); break;
		case MarchType.reinforce_id:
			color = new Color(0f, 0.537f, 0.706f); break;
		case MarchType.support_id:
			color = new Color(0.592f, 0.65f, 0f); break;
		default:
			FrameVisible = false; return;
		}

		// The frame uses the colour fully opaque, while the background reuses it at alpha 51/255,
		// i.e. 0.2.
		color.a = 1f;
		FrameColor = color;
		color.a = 51f / 255f;; // 20% 
		FrameBackgroundColor = color;
	}
}
