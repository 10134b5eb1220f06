/*
 * Shows one row of the send dialog for a single resource type, with a slider and a numeric entry
 * kept in step. The cap, MaxNumber, is the smaller of the city's stock and the market's help
 * limit; it is computed in the constructor and again in UpdateControls, which also resets the
 * slider. The two change handlers convert between a 0..1 slider fraction and an amount. A skip
 * flag stops each handler's write from being echoed back by the other, and both report the amount
 * through ResourceValueChanged. While the on-screen keyboard is shown, the parent ListBox may
 * scroll freely and a coroutine brings the input into view. Clean stops that coroutine and unhooks
 * the events.
 */
using System;
using System.Collections;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class SendResourceItem : DynamicControl
{
	/// <summary>
	/// Fixed for the row's lifetime; it picks the label and the icon and is passed with every
	/// ResourceValueChanged report.
	/// </summary>
	private readonly Braredex.Vikings.Server.API.Dictionary.ResourceType _resourceType;
	/// <summary>
	/// Kept so that Clean and the next keyboard change can stop the running coroutine, which runs
	/// on PanelManager rather than on this control.
	/// </summary>
	private IEnumerator _keyboardVisibleCoroutine;
	/// <summary>
	/// Set by SelectedInputHandler just before it writes SliderValue, so the slider handler
	/// consumes the flag and returns instead of writing SelectedNumber back.
	/// </summary>
	private bool _skipSliderUpdate;
	/// <summary>
	/// Set by SliderValueOnChangeHandler before it writes SelectedNumber, so SelectedInputHandler
	/// consumes it and skips recomputing the slider.
	/// </summary>
	private bool _skipValueUpdate;

	/// <summary>
	/// Icon switches for the row's resource; CreateControls clears all five and then turns on the
	/// one matching _resourceType.
	/// </summary>
	private readonly EZData.Property<bool> _privateFoodIconProperty = new EZData.Property<bool>();
	private readonly EZData.Property<bool> _privateWoodIconProperty = new EZData.Property<bool>();
	private readonly EZData.Property<bool> _privateStoneIconProperty = new EZData.Property<bool>();
	private readonly EZData.Property<bool> _privateMetalIconProperty = new EZData.Property<bool>();
	private readonly EZData.Property<bool> _privateSilverIconProperty = new EZData.Property<bool>();
	private readonly EZData.Property<string> _privateNameProperty = new EZData.Property<string>();
	private readonly EZData.Property<float> _privateSliderValueProperty = new EZData.Property<float>();
	private readonly EZData.Property<float> _privateSliderStepsProperty = new EZData.Property<float>();
	private readonly EZData.Property<int> _privateSelectedNumberProperty = new EZData.Property<int>();
	private readonly EZData.Property<string> _privateMaxNumberStringProperty = new EZData.Property<string>();
	private readonly EZData.Property<int> _privateMaxNumberProperty = new EZData.Property<int>();
	private readonly EZData.Property<UnityEngine.Texture2D> _privateImageProperty = new EZData.Property<UnityEngine.Texture2D>();
	private readonly EZData.Property<bool> _privateSliderButtonVisibleProperty = new EZData.Property<bool>();
	private readonly EZData.Property<bool> _privateDisabledBtnVisibleProperty = new EZData.Property<bool>();

	public SendResourceItem(Braredex.Vikings.Server.API.Dictionary.ResourceType resourceType) : base("BuildingsPanel/Market/SendResourceItem")
	{
		this._skipSliderUpdate = false;
		this._skipValueUpdate = false;
		this._resourceType = resourceType;

		// Example: holding 8000 wood with a market help limit of 5000 gives MaxNumber 5000;
		// holding 1200 gives 1200.
		this.MaxNumber = Math.Min(DataHelper.GetResourceCount(this._resourceType),(int)DataHelper.GetBuildingBonusSum(DictionaryInfo.BuildingType.Market, DictionaryInfo.BuildingBonusType.MaxSizeOfResourcesHelp, Core.Game.User.CurrentCity.Id));
		this.MaxNumberString = Helper.FormatNumberWithSeparator(this.MaxNumber, 0);
		// With nothing to send, the disabled button is shown in place of the slider button.
		this.DisabledBtnVisible = this.MaxNumber == 0;
		this.SliderButtonVisible = this.MaxNumber != 0;
		this.SliderSteps = 0f;
		this.SliderValue = 0.0f;
		this.SelectedNumber = 0;
		// The handlers are attached only after the initial zeros are written, so those writes do
		// not reach ResourceValueChanged.
		this.SliderValueProperty.OnChange += this.SliderValueOnChangeHandler;
		this.SelectedNumberProperty.OnChange += this.SelectedInputHandler;
	}

	/// <summary>
	/// Carries the row's type and the new amount after either control changes; Clean drops all
	/// subscribers.
	/// </summary>
	public event Parameter2Handler<Braredex.Vikings.Server.API.Dictionary.ResourceType, int> ResourceValueChanged;

	public EZData.Property<bool> FoodIconProperty
	{
		get
		{
			return this._privateFoodIconProperty;
		}
	}

	public bool FoodIcon
	{
		get
		{
			return this.FoodIconProperty.GetValue();
		}
		set
		{
			this.FoodIconProperty.SetValue(value);
		}
	}

	public EZData.Property<bool> WoodIconProperty
	{
		get
		{
			return this._privateWoodIconProperty;
		}
	}

	public bool WoodIcon
	{
		get
		{
			return this.WoodIconProperty.GetValue();
		}
		set
		{
			this.WoodIconProperty.SetValue(value);
		}
	}

	public EZData.Property<bool> StoneIconProperty
	{
		get
		{
			return this._privateStoneIconProperty;
		}
	}

	public bool StoneIcon
	{
		get
		{
			return this.StoneIconProperty.GetValue();
		}
		set
		{
			this.StoneIconProperty.SetValue(value);
		}
	}

	public EZData.Property<bool> MetalIconProperty
	{
		get
		{
			return this._privateMetalIconProperty;
		}
	}

	public bool MetalIcon
	{
		get
		{
			return this.MetalIconProperty.GetValue();
		}
		set
		{
			this.MetalIconProperty.SetValue(value);
		}
	}

	public EZData.Property<bool> SilverIconProperty
	{
		get
		{
			return this._privateSilverIconProperty;
		}
	}

	public bool SilverIcon
	{
		get
		{
			return this.SilverIconProperty.GetValue();
		}
		set
		{
			this.SilverIconProperty.SetValue(value);
		}
	}

	public EZData.Property<string> NameProperty
	{
		get
		{
			return this._privateNameProperty;
		}
	}

	public string Name
	{
		get
		{
			return this.NameProperty.GetValue();
		}
		set
		{
			this.NameProperty.SetValue(value);
		}
	}

	public EZData.Property<float> SliderValueProperty
	{
		get
		{
			return this._privateSliderValueProperty;
		}
	}

	public float SliderValue
	{
		get
		{
			return this.SliderValueProperty.GetValue();
		}
		set
		{
			this.SliderValueProperty.SetValue(value);
		}
	}

	public EZData.Property<float> SliderStepsProperty
	{
		get
		{
			return this._privateSliderStepsProperty;
		}
	}

	public float SliderSteps
	{
		get
		{
			return this.SliderStepsProperty.GetValue();
		}
		set
		{
			this.SliderStepsProperty.SetValue(value);
		}
	}

	public EZData.Property<int> SelectedNumberProperty
	{
		get
		{
			return this._privateSelectedNumberProperty;
		}
	}

	public int SelectedNumber
	{
		get
		{
			return this.SelectedNumberProperty.GetValue();
		}
		set
		{
			this.SelectedNumberProperty.SetValue(value);
		}
	}

	public EZData.Property<string> MaxNumberStringProperty
	{
		get
		{
			return this._privateMaxNumberStringProperty;
		}
	}

	public string MaxNumberString
	{
		get
		{
			return this.MaxNumberStringProperty.GetValue();
		}
		set
		{
			this.MaxNumberStringProperty.SetValue(value);
		}
	}


	public EZData.Property<int> MaxNumberProperty
	{
		get
		{
			return this._privateMaxNumberProperty;
		}
	}

	public int MaxNumber
	{
		get
		{
			return this.MaxNumberProperty.GetValue();
		}
		set
		{
			this.MaxNumberProperty.SetValue(value);
		}
	}

	public EZData.Property<UnityEngine.Texture2D> ImageProperty
	{
		get
		{
			return this._privateImageProperty;
		}
	}

	public UnityEngine.Texture2D Image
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

	public EZData.Property<bool> SliderButtonVisibleProperty
	{
		get
		{
			return this._privateSliderButtonVisibleProperty;
		}
	}

	public bool SliderButtonVisible
	{
		get
		{
			return this.SliderButtonVisibleProperty.GetValue();
		}
		set
		{
			this.SliderButtonVisibleProperty.SetValue(value);
		}
	}

	public EZData.Property<bool> DisabledBtnVisibleProperty
	{
		get
		{
			return this._privateDisabledBtnVisibleProperty;
		}
	}

	public bool DisabledBtnVisible
	{
		get
		{
			return this.DisabledBtnVisibleProperty.GetValue();
		}
		set
		{
			this.DisabledBtnVisibleProperty.SetValue(value);
		}
	}

	/// <summary>
	/// Fixed row size of 768 by 156 reported to layout.
	/// </summary>
	public override Point PreferableSize
	{
		get
		{
			return new Point(768, 156);
		}
	}

	/// <summary>
	/// Recomputes the cap from current stock and resets the slider. When that write raises the
	/// change event, SliderValueOnChangeHandler sets SelectedNumber to 0 and reports 0 to the
	/// panel.
	/// </summary>
	protected override void UpdateControls()
	{
		base.UpdateControls();
		this.MaxNumber = Math.Min(DataHelper.GetResourceCount(this._resourceType), (int)DataHelper.GetBuildingBonusSum(DictionaryInfo.BuildingType.Market, DictionaryInfo.BuildingBonusType.MaxSizeOfResourcesHelp, Core.Game.User.CurrentCity.Id));
		this.MaxNumberString = Helper.FormatNumberWithSeparator(this.MaxNumber, 0);
		this.DisabledBtnVisible = this.MaxNumber == 0;
		this.SliderButtonVisible = this.MaxNumber != 0;
		this.SliderValue = 0.0f;
	}

	protected override void CreateControls()
	{
		// The handlers are already attached at this point, so these zeros can pass through them.
		this.SliderValue = 0f;
		this.SelectedNumber = 0;

		this.HideIcons();

		// A type outside these five cases leaves Name unset and every icon hidden.
		switch (this._resourceType)
		{
		case Braredex.Vikings.Server.API.Dictionary.ResourceType.Food:
			this.Name = Language.Common.Food;
			this.FoodIcon = true;
			break;
		case Braredex.Vikings.Server.API.Dictionary.ResourceType.Wood:
			this.Name = Language.Common.Wood;
			this.WoodIcon = true;
			break;
		case Braredex.Vikings.Server.API.Dictionary.ResourceType.Metal:
			this.Name = Language.Common.Metal;
			this.MetalIcon = true;
			break;
		case Braredex.Vikings.Server.API.Dictionary.ResourceType.Stone:
			this.Name = Language.Common.Stone;
			this.StoneIcon = true;
			break;
		case Braredex.Vikings.Server.API.Dictionary.ResourceType.Silver:
			this.Name = Language.Common.Silver;
			this.SilverIcon = true;
			break;
		}

		// Removed again in Clean; without that, the shared keyboard wrapper would keep calling
		// into a discarded row.
		KeyboardWrapper.Instance.VisibleChanged += this.KeyboardVisibleChangedHandler;
	}

	private void HideIcons()
	{
		this.WoodIcon = false;
		this.FoodIcon = false;
		this.StoneIcon = false;
		this.MetalIcon = false;
		this.SilverIcon = false;
	}

	/// <summary>
	/// Stops a pending keyboard coroutine, unhooks the keyboard and slider handlers, and clears
	/// ResourceValueChanged so the panel is no longer called.
	/// </summary>
	public override void Clean()
	{
		base.Clean();
		if(this._keyboardVisibleCoroutine != null)
		{
			PanelManager.Instance.StopCoroutine(this._keyboardVisibleCoroutine);
		}
		this._keyboardVisibleCoroutine = null;
		KeyboardWrapper.Instance.VisibleChanged -= this.KeyboardVisibleChangedHandler;

		this.SliderValueProperty.OnChange -= this.SliderValueOnChangeHandler;
		ResourceValueChanged = null;
	}

	/// <summary>
	/// Entry from the number field. An amount above the cap is written back as MaxNumber and the
	/// handler returns, and that write re-enters the handler. Example: with a cap of 5000, typing
	/// 7000 becomes 5000, the slider then moves to 1.0, and 5000 is reported.
	/// </summary>
	private void SelectedInputHandler()
	{
		if(this._skipValueUpdate)
		{
			this._skipValueUpdate = false;
			return;
		}

		if (this.SelectedNumber > this.MaxNumber)
		{
			this.SelectedNumber = this.MaxNumber;
			return;
		}

		// Suppresses the slider handler so the typed amount is not replaced by a value converted
		// back from the float fraction.
		this._skipSliderUpdate = true;
		this.SliderValue = this.SelectedNumber / (float)this.MaxNumber;

		if (this.ResourceValueChanged != null)
		{
			this.ResourceValueChanged(this._resourceType, this.SelectedNumber);
		}
	}

	private void SliderValueOnChangeHandler()
	{
		if(this._skipSliderUpdate)
		{
			this._skipSliderUpdate = false;
			return;
		}

		this._skipValueUpdate = true;
		// The cast truncates: a slider at 0.3337 with MaxNumber 1000 gives 333.
		this.SelectedNumber = (int)(this.SliderValue * this.MaxNumber);
		if (this.ResourceValueChanged != null)
		{
			this.ResourceValueChanged(this._resourceType, this.SelectedNumber);
		}
	}

	/// <summary>
	/// Reacts only when this row is active and its UIInputEx is the focused input. Showing the
	/// keyboard lets the parent ListBox scroll anywhere and starts a fresh scroll-into-view
	/// coroutine; hiding it restores the normal scroll limits and stops the coroutine.
	/// </summary>
	private void KeyboardVisibleChangedHandler(bool v)
	{
		if (!Instance || !Instance.activeInHierarchy)
			return;

		var input = Instance.GetComponentInChildren<UIInputEx>();

		if (!input)
		{
			Core.LogWarning("Failed to fint UIInputEx");
			return;
		}

		if (UIInputEx.selection != input)
			return;

		var listBox = this.FindParent<ListBox>();

		if (listBox == null)
		{
			Core.LogWarning("Failed to find parent ListBox");
			return;
		}

		listBox.AllowAnyScrollPosition = v;

		// Any earlier coroutine is stopped first, so at most one runs per row.
		if (this._keyboardVisibleCoroutine != null)
		{
			PanelManager.Instance.StopCoroutine(this._keyboardVisibleCoroutine);
		}
		this._keyboardVisibleCoroutine = null;

		if (!v)
			return;

		// The enumerator is stored in the same expression that starts it, so a later call or Clean
		// can stop it.
		PanelManager.Instance.StartCoroutine(this._keyboardVisibleCoroutine = Helper.KeyboardShowCoroutine(listBox, input));
	}
}
