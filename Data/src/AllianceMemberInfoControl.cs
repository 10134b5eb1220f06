/*
 * Draws one clan member as a row and routes its two buttons. The constructor only stores the
 * member data and two flags, and CreateControls later turns them into the bound name, power,
 * action-button and avatar values. The row click asks EnemyManager for the user's statistics, and
 * a one-shot handler opens the player panel when they arrive. The action button opens the member
 * menu dialog instead. Clean removes the statistics handler in case a reply is still pending.
 */
using Data;
using static Language;
using EZData;

/// <summary>
/// Row for one clan member with avatar, name, power and an action button.
/// </summary>
public class AllianceMemberInfoControl : ControlWithAvatar
{
	private readonly AllianceMemberData _allianceMemberData;

	/// <summary>
	/// When false, the action button is hidden on every row.
	/// </summary>
	private readonly bool _forceCanControl;

	private readonly bool _enemyAlliance;

	private readonly Property<string> _privateNameProperty = new Property<string>();

	private readonly Property<string> _privatePowerProperty = new Property<string>();

	private readonly Property<bool> _privateCanControlProperty = new Property<bool>();

	private readonly Property<string> _privateControlTextProperty = new Property<string>();

	/// <summary>
	/// True only between PressStart and PressEnd, which drives the pressed-state effect on the row.
	/// </summary>
	private readonly Property<bool> _privateClickEffectEnableProperty = new Property<bool>();

	public Property<string> NameProperty
	{
		get
		{
			return _privateNameProperty;
		}
	}

	public string Name
	{
		get
		{
			return NameProperty.GetValue();
		}
		set
		{
			NameProperty.SetValue(value);
		}
	}

	public Property<string> PowerProperty
	{
		get
		{
			return _privatePowerProperty;
		}
	}

	public string Power
	{
		get
		{
			return PowerProperty.GetValue();
		}
		set
		{
			PowerProperty.SetValue(value);
		}
	}

	public Property<bool> CanControlProperty
	{
		get
		{
			return _privateCanControlProperty;
		}
	}

	public bool CanControl
	{
		get
		{
			return CanControlProperty.GetValue();
		}
		set
		{
			CanControlProperty.SetValue(value);
		}
	}

	public Property<string> ControlTextProperty
	{
		get
		{
			return _privateControlTextProperty;
		}
	}

	public string ControlText
	{
		get
		{
			return ControlTextProperty.GetValue();
		}
		set
		{
			ControlTextProperty.SetValue(value);
		}
	}

	public Property<bool> ClickEffectEnableProperty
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

	/// <summary>
	/// Enemy clan rows use a different prefab and are 100 high instead of 104.
	/// </summary>
	public AllianceMemberInfoControl(AllianceMemberData allianceMemberData, bool enemyAlliance, bool forceCanControl = true)
		: base((!enemyAlliance) ? "AlliancePanel/AllianceMemberInfoControl" : "AlliancePanel/EnemyAllianceMemberInfoControl")
	{
		_allianceMemberData = allianceMemberData;
		_enemyAlliance = enemyAlliance;
		_forceCanControl = forceCanControl;
	}

	/// <summary>
	/// Passes the stored member data to the menu dialog under the key "allianceMemberData",
	/// alongside its caption.
	/// </summary>
	public void ControlClick()
	{
		PanelData panelData = new PanelData();
		panelData.Set("caption", Alliance_PlayerIn_PlayerMenu_Screen.Win_Name);
		panelData.Set("allianceMemberData", _allianceMemberData);
		PanelManager.Instance.OpenPanel(typeof(AlliancePlayerMenuDialog), panelData);
	}

	public void Click()
	{
		// Rows without member data or a user send no request.
		if (_allianceMemberData != null && _allianceMemberData.User != null)
		{
			// Subscribed per click and removed on the first reply, so each click opens the player
			// panel once.
			Core.Game.EnemyManager.StatisticReceived += UserStatisticReceivedHandler;
			// The reply comes back through StatisticReceived, so nothing opens here.
			Core.Game.EnemyManager.RequestStatistic(_allianceMemberData.User.Id);
		}
	}

	public void PressStart()
	{
		ClickEffectEnable = true;
	}

	public void PressEnd()
	{
		ClickEffectEnable = false;
	}

	public override Point PreferableSize
	{
		get
		{
			// Width is fixed at 768 whatever the layout.
			return new Point(768, _enemyAlliance ? 100 : 104, 0);
		}
	}

	public override void Clean()
	{
		base.Clean();
		// Without this, a reply arriving after the row is cleaned would still open the player
		// panel.
		Core.Game.EnemyManager.StatisticReceived -= UserStatisticReceivedHandler;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		// With no member data, every bound value keeps its default.
		if (_allianceMemberData != null)
		{
			// The action button is never offered on the player's own row, and forceCanControl
			// false turns it off for all rows.
			CanControl = _allianceMemberData.User.Id != Core.Game.User.Id;
			if (!_forceCanControl)
			{
				CanControl = false;
			}
			Name = DataHelper.GetUserName(_allianceMemberData.User);
			if (_allianceMemberData.User.Id == Core.Game.User.Id)
			{
				// The player's own power is taken from the local user, other members' power from
				// the member data.
				Power = "[dca563]" + AnotherAlliance_Information_Dialog.Power + " [-] [fffaad]" + Helper.FormatNumberWithSeparator(Core.Game.User.Power) + "[-]";
			}
			else
			{
				// Both branches build the same markup, a colour-tagged "Power" label followed by a
				// differently tagged number, with "[-]" closing each tag.
				Power = "[dca563]" + AnotherAlliance_Information_Dialog.Power + " [-] [fffaad]" + Helper.FormatNumberWithSeparator(_allianceMemberData.User.PowerTotal) + "[-]";
			}
			ControlText = Common.Action;
			InitAvatar(_allianceMemberData.User.Photo);
		}
	}

	private void UserStatisticReceivedHandler(UserStatistic user)
	{
		// Unsubscribing first keeps later statistic replies from opening further panels from this
		// row.
		Core.Game.EnemyManager.StatisticReceived -= UserStatisticReceivedHandler;
		PanelData panelData = new PanelData();
		panelData.Set("user", user);
		// The panel reads the received statistics from the key "user".
		PanelManager.Instance.OpenPanel(typeof(EnemyPlayerPanel), panelData);
	}
}
