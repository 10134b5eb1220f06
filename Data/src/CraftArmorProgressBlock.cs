/*
 * Shows one armor craft in progress as a row built on ProgressBlock. CreateControls looks up the
 * armor's name and icon by the craft's Id, so that Id must exist in Core.Game.Dictionary.Armors.
 * UpdateProgressTime overrides the base hook to refresh the remaining-time text and the bar. The
 * arrow reopens the craft panel for that armor, and press start and end toggle the click
 * highlight.
 */
using Braredex.Vikings.Server.API.Dictionary;
using Data;
using EZData;
using UnityEngine;

public class CraftArmorProgressBlock : ProgressBlock
{
	private readonly CraftData _craftData;

	private readonly Property<string> _privateArmorNameProperty = new Property<string>();

	private readonly Property<Vector3> _privateTimePositionProperty = new Property<Vector3>();

	private readonly Property<Texture2D> _privateImageProperty = new Property<Texture2D>();

	private readonly Property<bool> _privateClickEffectEnableProperty = new Property<bool>();

	public Property<string> ArmorNameProperty
	{
		get
		{
			return this._privateArmorNameProperty;
		}
	}

	public string ArmorName
	{
		get
		{
			return this.ArmorNameProperty.GetValue();
		}
		set
		{
			this.ArmorNameProperty.SetValue(value);
		}
	}

	public Property<Vector3> TimePositionProperty
	{
		get
		{
			return this._privateTimePositionProperty;
		}
	}

	public Vector3 TimePosition
	{
		get
		{
			return this.TimePositionProperty.GetValue();
		}
		set
		{
			this.TimePositionProperty.SetValue(value);
		}
	}

	public Property<Texture2D> ImageProperty
	{
		get
		{
			return this._privateImageProperty;
		}
	}

	public Texture2D Image
	{
		get
		{
			return this.ImageProperty.GetValue();
		}
		set
		{
			this.ImageProperty.SetValue(value);
		}
	}

	public CraftArmorProgressBlock(CraftData craftData) : base("BuildingsPanel/Blacksmith/Craft/CraftProgressItem")
	{
		this._craftData = craftData;
	}

	protected override void UpdateProgressTime()
	{
		base.UpdateProgressTime();
		this.TimeLeft = Helper.SecondsToString(this._craftData.RemainingTime, " ");
		// The bar shows the elapsed share of the total. With TotalTime 600 and RemainingTime 150,
		// it is (600 - 150) / 600, so three quarters are done.
		this.ScrollValue = (this._craftData.TotalTime - this._craftData.RemainingTime) / this._craftData.TotalTime;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		this.ArmorName = Core.Game.Dictionary.Armors[this._craftData.Id].Name;
		this.SetImage(this.ImageProperty, Core.Game.Dictionary.Armors[this._craftData.Id].IconURL);
	}

	/// <summary>
	/// This empty override, like BoostClick below, means cancel and paid boost do nothing on this
	/// row. FreeBoostClick keeps the base behaviour.
	/// </summary>
	public override void CancelClick()
	{
	}

	public void ArrowClick()
	{
		PanelManager.OpenCraftArmorPanel(Core.Game.Dictionary.Armors[this._craftData.Id], true);
	}

	public override void BoostClick()
	{
	}

	public override void FreeBoostClick()
	{
		base.FreeBoostClick();
	}

	public Property<bool> ClickEffectEnableProperty
	{
		get
		{
			return this._privateClickEffectEnableProperty;
		}
	}

	public bool ClickEffectEnable
	{
		get
		{
			return this.ClickEffectEnableProperty.GetValue();
		}
		set
		{
			this.ClickEffectEnableProperty.SetValue(value);
		}
	}

	public void OnPressStart()
	{
		this.ClickEffectEnable = true;
	}

	public void OnPressEnd()
	{
		this.ClickEffectEnable = false;
	}
}
