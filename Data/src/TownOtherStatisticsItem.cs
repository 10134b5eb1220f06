using EZData;

/// <summary>
/// Item TownStatistics.
/// </summary>
public class TownOtherStatisticsItem : DynamicControl
{
	/// <summary>
	/// Statistics type.
	/// </summary>
	private DetailOtherStatistics.OtherStatisticsType _otherType;


	/// <summary>
	/// Initializes a new instance of the <see cref="TownOtherStatisticsItem"/> class.
	/// </summary>
	/// <param name="otherType">Statistics type.</param>
	public TownOtherStatisticsItem(DetailOtherStatistics.OtherStatisticsType otherType) :
		base("BuildingsPanel/Castle/TownStatisticsItem")
	{
		// The type is fixed for the life of the item; the title and icon are picked from it once
		// in CreateControls, so changing it later would not redraw them.
		_otherType = otherType;
	}

	#region Events

	/// <summary>
	/// On click.
	/// </summary>
	public event ParameterHandler<DetailOtherStatistics.OtherStatisticsType> Clicked;

	#endregion

	#region Properties

	/// <summary>
	/// The _private image property.
	/// </summary>
	private readonly Property<string> _privateImageProperty = new Property<string>();

	/// <summary>
	/// Gets the image property.
	/// </summary>
	/// <value>
	/// The image property.
	/// </value>
	public Property<string> ImageProperty
	{
		get { return _privateImageProperty; }
	}

	/// <summary>
	/// Gets or sets the image value.
	/// </summary>
	/// <value>
	/// The image value.
	/// </value>
	public string Image
	{
		get { return ImageProperty.GetValue(); }
		set { ImageProperty.SetValue(value); }
	}

	/// <summary>
	/// The _private atlas property.
	/// </summary>
	private readonly Property<int> _privateAtlasProperty = new Property<int>();

	/// <summary>
	/// Gets the atlas property.
	/// </summary>
	/// <value>
	/// The atlas property.
	/// </value>
	public Property<int> AtlasProperty
	{
		get { return _privateAtlasProperty; }
	}

	/// <summary>
	/// Gets or sets the atlas value.
	/// </summary>
	/// <value>
	/// The atlas value.
	/// </value>
	public int Atlas
	{
		get { return AtlasProperty.GetValue(); }
		set { AtlasProperty.SetValue(value); }
	}

	/// <summary>
	/// The _private title label property.
	/// </summary>
	private readonly Property<string> _privateTitleLabelProperty = new Property<string>();

	/// <summary>
	/// Gets the title label property.
	/// </summary>
	/// <value>
	/// The title label property.
	/// </value>
	public Property<string> TitleLabelProperty
	{
		get { return _privateTitleLabelProperty; }
	}

	/// <summary>
	/// Gets or sets the title label value.
	/// </summary>
	/// <value>
	/// The title label value.
	/// </value>
	public string TitleLabel
	{
		get { return TitleLabelProperty.GetValue(); }
		set { TitleLabelProperty.SetValue(value); }
	}

	/// <summary>
	/// The _private count property.
	/// </summary>
	private readonly Property<string> _privateCountProperty = new Property<string>();

	/// <summary>
	/// Gets the count property.
	/// </summary>
	/// <value>
	/// The count property.
	/// </value>
	public Property<string> CountProperty
	{
		get { return _privateCountProperty; }
	}

	/// <summary>
	/// Gets or sets the count value.
	/// </summary>
	/// <value>
	/// The count value.
	/// </value>
	public string Count
	{
		get { return CountProperty.GetValue(); }
		set { CountProperty.SetValue(value); }
	}

	/// <summary>
	/// The _private click effect enable property.
	/// </summary>
	private readonly Property<bool> _privateClickEffectEnableProperty = new Property<bool>();

	/// <summary>
	/// Gets the click effect enable property.
	/// </summary>
	/// <value>
	/// The click effect enable property.
	/// </value>
	public Property<bool> ClickEffectEnableProperty
	{
		get { return _privateClickEffectEnableProperty; }
	}

	/// <summary>
	/// Gets or sets the click effect enable value.
	/// </summary>
	/// <value>
	/// The click effect enable value.
	/// </value>
	public bool ClickEffectEnable
	{
		get { return ClickEffectEnableProperty.GetValue(); }
		set { ClickEffectEnableProperty.SetValue(value); }
	}

	#endregion

	#region Command Handlers

	/// <summary>
	/// Called when [item clicked].
	/// </summary>
	public void Click()
	{
		// The sound plays on every click, even when no handler is subscribed.
		SoundManager.Instance.PlaySoundByName("click_base");

		// Handlers receive the statistics type this row was built with, so one handler can serve
		// every row.
		if (Clicked != null) Clicked(_otherType);
	}

	/// <summary>
	/// On press start handler.
	/// </summary>
	public void PressStart()
	{
		// PressStart and PressEnd only toggle the pressed highlight; PressEnd must follow every
		// PressStart or the highlight stays on.
		ClickEffectEnable = true;
	}

	/// <summary>
	/// On press end handler.
	/// </summary>
	public void PressEnd()
	{
		ClickEffectEnable = false;
	}

	#endregion


	#region function

	/// <summary>
	/// Creates the controls.
	/// </summary>
	protected override void CreateControls()
	{
		// The base controls are created first so the bound title and image have a view to update.
		base.CreateControls();
		// Atlas and Count are never set here; they keep their defaults unless the owner sets them.
		TitleLabel = getTitleLabelText();
		Image = GetIcon();
	}

	private string GetIcon()
	{
		// Types without a case fall through to an empty icon name.
		switch (_otherType)
		{
			case DetailOtherStatistics.OtherStatisticsType.Power:
				return "icon_02_power";
			case DetailOtherStatistics.OtherStatisticsType.ResourcesHelp:
				return "icon_61_help_resources";
			case DetailOtherStatistics.OtherStatisticsType.GrabResources:
				return "icon_63_nagrableno";
		}
		return string.Empty;
	}

	private string getTitleLabelText()
	{
		// Types without a case get an empty title rather than an error.
		switch (_otherType)
		{
			case DetailOtherStatistics.OtherStatisticsType.Power:
				return Language.Stronghold_Dialog.Power;
			case DetailOtherStatistics.OtherStatisticsType.ResourcesHelp:
				return Language.Stronghold_Dialog.HelpWithResources;
			case DetailOtherStatistics.OtherStatisticsType.GrabResources:
				return Language.Stronghold_Statistics_Looted_Screen.Win_Name;
		}
		return string.Empty;
	}
	#endregion

}
