/*
 * Fills a reinforcement participant panel from a given BattlePartyData. CreateControls takes the
 * party's user, adds the avatar, calls UpdateView, then sets name, map position and formatted
 * power. UpdateView picks the action text from the reinforcement direction and whether this panel
 * is the receiver, and either shows the party's hero with its experience bar and level labels or a
 * hero-missing message. UpdateView is virtual, so a subclass can change the texts and hero section
 * while the user fields around it are still set.
 */
using System.Collections.Generic;
using Data;
using Braredex.Vikings.Server.API;

public class ReportMailUserReinforce : ReportMailBattlePartyBlock
{
	private readonly EZData.Property<int> _privateLevelProperty = new EZData.Property<int>();

	private readonly EZData.Property<string> _privateXpLabelProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateXpProperty = new EZData.Property<string>();

	private readonly EZData.Property<int> _privateReinforceCountProperty = new EZData.Property<int>();

	private readonly EZData.Property<string> _privateHeroCaptionTextProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateHeroNameProperty = new EZData.Property<string>();

	private readonly EZData.Property<bool> _privateHeroExistsProperty = new EZData.Property<bool>();

	private readonly EZData.Property<int> _privateHeroLevelProperty = new EZData.Property<int>();

	private readonly EZData.Property<float> _privateScrollValueFirstProperty = new EZData.Property<float>();

	private readonly EZData.Property<float> _privateScrollValueSecondProperty = new EZData.Property<float>();

	private readonly EZData.Property<string> _privateLevelFirstProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateLevelSecondProperty = new EZData.Property<string>();

	/// <summary>
	/// Party shown by this panel, supplied by the constructor; its user and hero feed every field.
	/// </summary>
	private BattlePartyData _data;

	/// <summary>
	/// True when this panel shows the receiving side; it selects between the paired action texts in
	/// UpdateView.
	/// </summary>
	private bool _receiver;

	public EZData.Property<int> LevelProperty
	{
		get
		{
			return this._privateLevelProperty;
		}
	}

	public int Level
	{
		get
		{
			return this.LevelProperty.GetValue();
		}
		set
		{
			this.LevelProperty.SetValue(value);
		}
	}

	public EZData.Property<string> XpLabelProperty
	{
		get
		{
			return this._privateXpLabelProperty;
		}
	}

	public string XpLabel
	{
		get
		{
			return this.XpLabelProperty.GetValue();
		}
		set
		{
			this.XpLabelProperty.SetValue(value);
		}
	}

	public EZData.Property<string> XpProperty
	{
		get
		{
			return this._privateXpProperty;
		}
	}

	public string Xp
	{
		get
		{
			return this.XpProperty.GetValue();
		}
		set
		{
			this.XpProperty.SetValue(value);
		}
	}

	public EZData.Property<int> ReinforceCountProperty
	{
		get
		{
			return this._privateReinforceCountProperty;
		}
	}

	public int ReinforceCount
	{
		get
		{
			return this.ReinforceCountProperty.GetValue();
		}
		set
		{
			this.ReinforceCountProperty.SetValue(value);
		}
	}

	public EZData.Property<string> HeroCaptionTextProperty
	{
		get
		{
			return this._privateHeroCaptionTextProperty;
		}
	}

	public string HeroCaptionText
	{
		get
		{
			return this.HeroCaptionTextProperty.GetValue();
		}
		set
		{
			this.HeroCaptionTextProperty.SetValue(value);
		}
	}

	public EZData.Property<string> HeroNameProperty
	{
		get
		{
			return this._privateHeroNameProperty;
		}
	}

	public string HeroName
	{
		get
		{
			return this.HeroNameProperty.GetValue();
		}
		set
		{
			this.HeroNameProperty.SetValue(value);
		}
	}

	public EZData.Property<bool> HeroExistsProperty
	{
		get
		{
			return this._privateHeroExistsProperty;
		}
	}

	public bool HeroExists
	{
		get
		{
			return this.HeroExistsProperty.GetValue();
		}
		set
		{
			this.HeroExistsProperty.SetValue(value);
		}
	}

	public EZData.Property<int> HeroLevelProperty
	{
		get
		{
			return this._privateHeroLevelProperty;
		}
	}

	public int HeroLevel
	{
		get
		{
			return this.HeroLevelProperty.GetValue();
		}
		set
		{
			this.HeroLevelProperty.SetValue(value);
		}
	}

	public EZData.Property<float> ScrollValueFirstProperty
	{
		get
		{
			return this._privateScrollValueFirstProperty;
		}
	}

	public float ScrollValueFirst
	{
		get
		{
			return this.ScrollValueFirstProperty.GetValue();
		}
		set
		{
			this.ScrollValueFirstProperty.SetValue(value);
		}
	}

	public EZData.Property<float> ScrollValueSecondProperty
	{
		get
		{
			return this._privateScrollValueSecondProperty;
		}
	}

	public float ScrollValueSecond
	{
		get
		{
			return this.ScrollValueSecondProperty.GetValue();
		}
		set
		{
			this.ScrollValueSecondProperty.SetValue(value);
		}
	}

	public EZData.Property<string> LevelFirstProperty
	{
		get
		{
			return this._privateLevelFirstProperty;
		}
	}

	public string LevelFirst
	{
		get
		{
			return this.LevelFirstProperty.GetValue();
		}
		set
		{
			this.LevelFirstProperty.SetValue(value);
		}
	}

	public EZData.Property<string> LevelSecondProperty
	{
		get
		{
			return this._privateLevelSecondProperty;
		}
	}

	public string LevelSecond
	{
		get
		{
			return this.LevelSecondProperty.GetValue();
		}
		set
		{
			this.LevelSecondProperty.SetValue(value);
		}
	}

	/// <summary>
	/// Passes false for the base's attacker argument; the receiver flag is kept separately.
	/// </summary>
	public ReportMailUserReinforce(BattlePartyData data, bool receiver, string prefabName = "UserReinforce") : base(false, prefabName)
	{
		this._data = data;
		this._receiver = receiver;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		// _user is assigned first, ahead of the avatar and view calls that follow.
		this._user = this._data.User;
		this.AddAvatar();
		this.UpdateView();
		this.Nickname = DataHelper.GetUserName(this._user);
		this.PositionX = this._user.Location.Point.X;
		this.PositionY = this._user.Location.Point.Y;
		this.PowerLabel = Language.Stronghold_Dialog.Power;
		this.Power = Helper.FormatNumberWithSeparator(this._user.PowerTotal, 0, ",");
	}

	protected virtual void UpdateView()
	{
		// Endpoint direction: the receiver sees ReceivedReinforcement, the sender
		// SentReinforcement. Any other direction: the receiver sees TroopLeftFrom, the sender
		// TroopReturnedTo.
		if (this.Reinforce.Direction == ReinforceDirection.Endpoint)
		{
			this.ActionText = ((!this._receiver) ? Language.ReportsMoreDetailed_Dialogs.SentReinforcement : Language.ReportsMoreDetailed_Dialogs.ReceivedReinforcement);
		}
		else
		{
			this.ActionText = ((!this._receiver) ? Language.ReportsMoreDetailed_Dialogs.TroopReturnedTo : Language.ReportsMoreDetailed_Dialogs.TroopLeftFrom);
		}
		this.HeroCaptionText = Language.ReportsMoreDetailed_Dialogs.Hero;
		this._hero = this._data.Hero;
		// HeroExists tracks whether the party has a hero and is set before either branch runs.
		this.HeroExists = (this._hero != null);
		if (this._hero != null)
		{
			this.AddHeroAvatar();
			this.HeroName = this._hero.Name;
			this.HeroLevel = this._hero.Level;
			this.XpLabel = Language.Common.Experience;
			// Experience reads as total xp followed by the received amount in parentheses, e.g.
			// 12,500(300).
			this.Xp = Helper.FormatNumberWithSeparator(this._hero.Xp, 0, ",") + "(" + this._hero.ReceiveXp + ")";
			Dictionary<int, DictionaryInfo.HeroLevel> heroLevels = Core.Game.Dictionary.HeroLevels;
			// Next-level xp is looked up under key Level + 1, or under the last key Count - 1 once
			// Level + 1 reaches the table size. With 10 entries, a level-4 hero uses key 5 and a
			// level-9 hero key 9. The bar fill is the hero's total xp divided by that value, done
			// in float so the ratio isn't truncated to 0.
			int nextLevelXp = (this._hero.Level + 1 >= heroLevels.Count) ? heroLevels[heroLevels.Count - 1].Xp : heroLevels[this._hero.Level + 1].Xp;
			this.ScrollValueFirst = this._hero.Xp / (float)nextLevelXp;
			// The second bar is reset to empty each time the view updates.
			this.ScrollValueSecond = 0f;
			// Below the top of the table both labels show current and next level, e.g. 4 and 5; at
			// the top the first label is blank and the second shows the table size, e.g. 10 with
			// 10 entries.
			if (this._hero.Level + 1 < heroLevels.Count)
			{
				this.LevelFirst = Language.ReportsMoreDetailed_Dialogs.Level + this._hero.Level;
				this.LevelSecond = Language.ReportsMoreDetailed_Dialogs.Level + (this._hero.Level + 1);
			}
			else
			{
				this.LevelFirst = string.Empty;
				this.LevelSecond = Language.ReportsMoreDetailed_Dialogs.Level + heroLevels.Count;
			}
		}
		else
		{
			// HeroExists is false here, so the hero fields are not written and only the message is
			// set.
			this.Message = Language.ReportsMoreDetailed_Dialogs.HeroIsMissing;
		}
	}
}
