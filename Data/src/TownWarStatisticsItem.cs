using EZData;

/// <summary>
/// Item TownStatistics.
/// </summary>
public class TownWarStatisticsItem : DynamicControl
{
	/// <summary>
	/// Statistics type.
	/// </summary>
	private DetailWarStatistics.WarStatisticsType _warType;


	/// <summary>
	/// Initializes a new instance of the <see cref="TownWarStatisticsItem"/> class.
	/// </summary>
	/// <param name="warType">Statistics type.</param>
	public TownWarStatisticsItem(DetailWarStatistics.WarStatisticsType warType) :
		base("BuildingsPanel/Castle/TownStatisticsItem")
	{
		// The war statistics type is fixed for the life of the item; the title and icon are chosen
		// from it once in CreateControls.
		_warType = warType;
	}

	#region Events

	/// <summary>
	/// On click.
	/// </summary>
	public event ParameterHandler<DetailWarStatistics.WarStatisticsType> Clicked;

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
		// The click sound plays even when nothing is subscribed.
		SoundManager.Instance.PlaySoundByName("click_base");

		// Handlers receive the war statistics type this row was built with.
		if (Clicked != null) Clicked(_warType);
	}

	/// <summary>
	/// On press start handler.
	/// </summary>
	public void PressStart()
	{
		// This only sets the pressed highlight; PressEnd clears it.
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
		TitleLabel = getTitleLabelText();
		Image = GetIcon();
	}

	private string GetIcon()
	{
		// Types without a case get an empty icon name.
		switch (_warType)
		{
			case DetailWarStatistics.WarStatisticsType.Common:
				return "icon_50_obshie";
			case DetailWarStatistics.WarStatisticsType.Attack:
				return "icon_25_atack";
			case DetailWarStatistics.WarStatisticsType.Defence:
				return "icon_12_defence_city_bonus";
			case DetailWarStatistics.WarStatisticsType.Spy:
				return "icon_55_spy";
			case DetailWarStatistics.WarStatisticsType.Reinforce:
				return "icon_06_max_number_of_reinforcements";
			case DetailWarStatistics.WarStatisticsType.Hero:
				return "icon_59_hero";
		}
		return string.Empty;
	}

	private string getTitleLabelText()
	{
		// Types without a case get an empty title.
		switch (_warType)
		{
			case DetailWarStatistics.WarStatisticsType.Common:
				return Language.Stronghold_Dialog.Miscellaneous;
			case DetailWarStatistics.WarStatisticsType.Attack:
				return Language.Common.Attack ;
			case DetailWarStatistics.WarStatisticsType.Defence:
				return Language.Stronghold_Dialog.Defense;
			case DetailWarStatistics.WarStatisticsType.Spy:
				return Language.Stronghold_Dialog.Espionage;
			case DetailWarStatistics.WarStatisticsType.Reinforce:
				return Language.Common.Reinforcement;
			case DetailWarStatistics.WarStatisticsType.Hero:
				return Language.Stronghold_Dialog.Hero;
		}
		return string.Empty;
	}
	#endregion
}
