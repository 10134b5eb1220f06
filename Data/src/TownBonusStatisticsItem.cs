/*
 * Single tile for a town bonus category, buildings or research. CreateControls sets its title and
 * icon from the bonus type, PressStart and PressEnd toggle a click-effect flag while pressed, and
 * Click plays a sound and passes the bonus type to Clicked subscribers.
 */
using EZData;

public class TownBonusStatisticsItem : DynamicControl
{
	public enum BonusType
	{
		Buildings = 0,
		Research = 1
	}

	/// <summary>
	/// Set only in the constructor; selects the title and icon and is the argument sent with
	/// Clicked.
	/// </summary>
	private BonusType _bonusType;

	private readonly Property<string> _privateImageProperty = new Property<string>();

	private readonly Property<int> _privateAtlasProperty = new Property<int>();

	private readonly Property<string> _privateTitleLabelProperty = new Property<string>();

	private readonly Property<string> _privateCountProperty = new Property<string>();

	private readonly Property<bool> _privateClickEffectEnableProperty = new Property<bool>();

	public EZData.Property<string> ImageProperty
	{
		get
		{
			return _privateImageProperty;
		}
	}

	public string Image
	{
		get
		{
			return ImageProperty.GetValue();
		}
		set
		{
			ImageProperty.SetValue(value);
		}
	}

	public EZData.Property<int> AtlasProperty
	{
		get
		{
			return _privateAtlasProperty;
		}
	}

	public int Atlas
	{
		get
		{
			return AtlasProperty.GetValue();
		}
		set
		{
			AtlasProperty.SetValue(value);
		}
	}

	public EZData.Property<string> TitleLabelProperty
	{
		get
		{
			return _privateTitleLabelProperty;
		}
	}

	public string TitleLabel
	{
		get
		{
			return TitleLabelProperty.GetValue();
		}
		set
		{
			TitleLabelProperty.SetValue(value);
		}
	}

	public EZData.Property<string> CountProperty
	{
		get
		{
			return _privateCountProperty;
		}
	}

	public string Count
	{
		get
		{
			return CountProperty.GetValue();
		}
		set
		{
			CountProperty.SetValue(value);
		}
	}

	public EZData.Property<bool> ClickEffectEnableProperty
	{
		get
		{
			return _privateClickEffectEnableProperty;
		}
	}

	public bool ClickEffectEnable
	{
		get
		{
			return ClickEffectEnableProperty.GetValue();
		}
		set
		{
			ClickEffectEnableProperty.SetValue(value);
		}
	}

	public event ParameterHandler<BonusType> Clicked;

	public TownBonusStatisticsItem(BonusType bonusType) : base("BuildingsPanel/Castle/TownStatisticsItem")
	{
		_bonusType = bonusType;
	}

	public void Click()
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		// Without subscribers, a click only plays the sound.
		if (this.Clicked != null)
		{
			this.Clicked(_bonusType);
		}
	}

	/// <summary>
	/// PressStart and PressEnd bracket a press, so the effect flag is on only between them.
	/// </summary>
	public void PressStart()
	{
		ClickEffectEnable = true;
	}

	public void PressEnd()
	{
		ClickEffectEnable = false;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		// Title and icon are set once here; since _bonusType never changes after construction they
		// need no later refresh.
		TitleLabel = getTitleLabelText();
		Image = GetIcon();
	}

	private string GetIcon()
	{
		switch (_bonusType)
		{
		case BonusType.Buildings:
			return "icon_60_zdania";
		case BonusType.Research:
			return "icon_46_znania";
		// Any value outside the two defined types yields an empty icon name, and likewise an empty
		// title in getTitleLabelText.
		default:
			return string.Empty;
		}
	}

	private string getTitleLabelText()
	{
		switch (_bonusType)
		{
		case BonusType.Buildings:
			return Language.Stronghold_Dialog.Buildings;
		case BonusType.Research:
			return Language.Stronghold_Dialog.Researches;
		default:
			return string.Empty;
		}
	}
}
