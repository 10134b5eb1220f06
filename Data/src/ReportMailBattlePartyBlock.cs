/*
 * Shows one side of a battle report, either the attacking or the defending party, through bindable
 * properties for name, position, victory, power and avatar images. The constructor flag picks the
 * side: Party reads it lazily from the mail's battle, and IsWon uses it to decide whether this
 * side counts as the winner. _user and _hero are not assigned in this class, so the avatar
 * loaders, the info button and map navigation all do nothing while they stay null. The info button
 * subscribes to EnemyManager.StatisticReceived before requesting statistics, and the subscription
 * is removed when the statistics arrive or when Clean runs.
 */
using System;
using Data;
using EZData;
using Braredex.Vikings.Server.API;
using SimpleJson;
using UnityEngine;

public class ReportMailBattlePartyBlock : ReportMailBattleBlock
{
	/// <summary>
	/// Set once by the constructor; true means this block shows the attacking side. It selects the
	/// side Party reads and decides which way IsWon compares the battle result.
	/// </summary>
	protected readonly bool _attacker;

	/// <summary>
	/// Cache for Party, filled on the first read that finds a battle.
	/// </summary>
	private BattlePartyData _party;

	/// <summary>
	/// When null, AddAvatar, OpenEnemyPanel and NavigateToLocation return without doing anything.
	/// </summary>
	protected UserData _user;

	protected HeroData _hero;

	/// <summary>
	/// Each backing Property is exposed twice: once as the Property object, so it can be bound, and
	/// once as a plain value that reads and writes through it.
	/// </summary>
	private readonly Property<string> _privateMessageProperty = new Property<string>();

	private readonly Property<string> _privateNicknameProperty = new Property<string>();

	private readonly Property<int> _privatePositionXProperty = new Property<int>();

	private readonly Property<int> _privatePositionYProperty = new Property<int>();

	private readonly Property<bool> _privateVictoryProperty = new Property<bool>();

	private readonly Property<string> _privatePowerProperty = new Property<string>();

	private readonly Property<string> _privatePowerDeltaProperty = new Property<string>();

	private readonly Property<string> _privatePowerLabelProperty = new Property<string>();

	private readonly Property<Texture2D> _privateAvatarProperty = new Property<Texture2D>();

	private readonly Property<Texture2D> _privateHeroAvatarProperty = new Property<Texture2D>();

	private readonly Property<bool> _privateClickEffectEnableProperty = new Property<bool>();

	public Property<string> MessageProperty
	{
		get
		{
			return _privateMessageProperty;
		}
	}

	public string Message
	{
		get
		{
			return MessageProperty.GetValue();
		}
		set
		{
			MessageProperty.SetValue(value);
		}
	}

	public Property<string> NicknameProperty
	{
		get
		{
			return _privateNicknameProperty;
		}
	}

	public string Nickname
	{
		get
		{
			return NicknameProperty.GetValue();
		}
		set
		{
			NicknameProperty.SetValue(value);
		}
	}

	public Property<int> PositionXProperty
	{
		get
		{
			return _privatePositionXProperty;
		}
	}

	public int PositionX
	{
		get
		{
			return PositionXProperty.GetValue();
		}
		set
		{
			PositionXProperty.SetValue(value);
		}
	}

	public Property<int> PositionYProperty
	{
		get
		{
			return _privatePositionYProperty;
		}
	}

	public int PositionY
	{
		get
		{
			return PositionYProperty.GetValue();
		}
		set
		{
			PositionYProperty.SetValue(value);
		}
	}

	public Property<bool> VictoryProperty
	{
		get
		{
			return _privateVictoryProperty;
		}
	}

	public bool Victory
	{
		get
		{
			return VictoryProperty.GetValue();
		}
		set
		{
			VictoryProperty.SetValue(value);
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

	public Property<string> PowerDeltaProperty
	{
		get
		{
			return _privatePowerDeltaProperty;
		}
	}

	public string PowerDelta
	{
		get
		{
			return PowerDeltaProperty.GetValue();
		}
		set
		{
			PowerDeltaProperty.SetValue(value);
		}
	}

	public Property<string> PowerLabelProperty
	{
		get
		{
			return _privatePowerLabelProperty;
		}
	}

	public string PowerLabel
	{
		get
		{
			return PowerLabelProperty.GetValue();
		}
		set
		{
			PowerLabelProperty.SetValue(value);
		}
	}

	public Property<Texture2D> AvatarProperty
	{
		get
		{
			return _privateAvatarProperty;
		}
	}

	public Texture2D Avatar
	{
		get
		{
			return AvatarProperty.GetValue();
		}
		set
		{
			AvatarProperty.SetValue(value);
		}
	}

	public Property<Texture2D> HeroAvatarProperty
	{
		get
		{
			return _privateHeroAvatarProperty;
		}
	}

	public Texture2D HeroAvatar
	{
		get
		{
			return HeroAvatarProperty.GetValue();
		}
		set
		{
			HeroAvatarProperty.SetValue(value);
		}
	}

	/// <summary>
	/// Turned on by PressStart and off by PressEnd, so it is true only while the block is held
	/// down.
	/// </summary>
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

	public ReportMailBattlePartyBlock(bool attacker, string prefabName)
		: base(prefabName)
	{
		_attacker = attacker;
	}

	public void InfoBtnClick()
	{
		OpenEnemyPanel();
	}

	public void GoToPosition()
	{
		NavigateToLocation();
	}

	public void PressStart()
	{
		ClickEffectEnable = true;
	}

	public void PressEnd()
	{
		ClickEffectEnable = false;
	}

	/// <summary>
	/// Returns null without caching when Mail or its Battle is missing, so a later read tries
	/// again. Once the cache is filled it is kept, even if Mail later changes.
	/// </summary>
	protected BattlePartyData Party
	{
		get
		{
			if (_party == null)
			{
				ReportMailData mail = Mail;
				if (mail == null || mail.Battle == null)
				{
					return null;
				}
				_party = ((!_attacker) ? mail.Battle.Defender : mail.Battle.Attacker);
			}
			return _party;
		}
	}

	/// <summary>
	/// Reads Mail and Battle without null checks. For example, alliance Incoming mail with this
	/// block on the attacking side and ResultType AttackerVictory gives true == true, so the block
	/// counts as won. Defence-style mail reverses the comparison. Alliance types other than the
	/// four listed are never counted as won.
	/// </summary>
	protected bool IsWon
	{
		get
		{
			if (Mail.IsAlliance)
			{
				switch (Mail.AllianceType)
				{
				case MessageType.Incoming:
				case MessageType.IncomingFist:
					return _attacker == (Battle.ResultType == BattleResultType.AttackerVictory);
				case MessageType.InfoDefence:
				case MessageType.Dispatch:
					return _attacker != (Battle.ResultType == BattleResultType.AttackerVictory);
				default:
					return false;
				}
			}
			switch (Battle.Type)
			{
			case BattleMailType.Defense:
			case BattleMailType.CounterEspionage:
			case BattleMailType.Reinforce:
				return _attacker != (Battle.ResultType == BattleResultType.AttackerVictory);
			default:
				return _attacker == (Battle.ResultType == BattleResultType.AttackerVictory);
			}
		}
	}

	/// <summary>
	/// Removes the statistics handler in case a request is still pending. Removing a handler that
	/// was never added leaves a C# event unchanged.
	/// </summary>
	public override void Clean()
	{
		base.Clean();
		Core.Game.EnemyManager.StatisticReceived -= UserStatisticReceivedHandler;
	}

	/// <summary>
	/// An empty photo falls back to a bundled default. A path containing "http" anywhere is fetched
	/// by the helper straight into AvatarProperty; any other path is loaded from Resources.
	/// </summary>
	protected void AddAvatar()
	{
		if (_user != null)
		{
			string photoPath = _user.Photo;
			if (string.IsNullOrEmpty(photoPath))
			{
				photoPath = "GUI/Avatars/avatar_0";
			}
			if (photoPath.IndexOf("http") >= 0)
			{
				Helper.GetUserFBAvatar(photoPath, AvatarProperty);
			}
			else
			{
				Avatar = UnityEngine.Resources.Load<Texture2D>(photoPath);
			}
		}
	}

	/// <summary>
	/// If no skin matches SkinId, the icon path stays empty, nothing is loaded and HeroAvatar keeps
	/// its previous value. Otherwise the icon is unloaded, then loaded again, and the waiter's
	/// callback stores the result in HeroAvatar.
	/// </summary>
	protected void AddHeroAvatar()
	{
		if (_hero != null)
		{
			string iconPath = string.Empty;
			DictionaryInfo.HeroSkin heroSkin;
			if (Core.Game.Dictionary.HeroSkins.TryGetValue(_hero.SkinId, out heroSkin))
			{
				iconPath = heroSkin.Icon;
			}
			if (iconPath.Length != 0)
			{
				Bundles.Textures.UnloadAsset(iconPath, false);
				Bundles.Textures.Load(new LoadWaiter<Texture2D>
				{
					sender = this,
					Callback = delegate(Texture2D texture)
					{
						HeroAvatar = texture;
					}
				}, iconPath);
			}
		}
	}

	private void OpenEnemyPanel()
	{
		if (_user != null)
		{
			// The handler is attached before the request is sent, so a reply that arrives at once
			// is still caught.
			Core.Game.EnemyManager.StatisticReceived += UserStatisticReceivedHandler;
			Core.Game.EnemyManager.RequestStatistic(_user.Id);
		}
	}

	private void NavigateToLocation()
	{
		if (_user != null)
		{
			// Builds the map point from the user's X, Y and kingdom id, shows it on the kingdom
			// view, then closes all panels.
			Point point = new Point(_user.Location.Point.X, _user.Location.Point.Y, _user.Location.KingdomId);
			KingdomView_v2.ShowLocation(point);
			PanelManager.CloseAll();
		}
	}

	private void UserStatisticReceivedHandler(UserStatistic user)
	{
		// Unsubscribes first, so one request opens one panel. The received statistic is passed to
		// the panel under the key "user".
		Core.Game.EnemyManager.StatisticReceived -= UserStatisticReceivedHandler;
		PanelData panelData = new PanelData();
		panelData.Set("user", user);
		PanelManager.Instance.OpenPanel(typeof(EnemyPlayerPanel), panelData);
	}
}
