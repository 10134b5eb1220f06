/*
 * Shows the hero level-up popup, one screen per level gained. Show(level) displays level + 1. It
 * fills the bound text, reward and visibility properties from Core.Game.Dictionary.HeroLevels and
 * loads the hero's skin icon into HeroImage. The level last shown is kept in _level, and OnClick
 * calls Show again with it while the hero's actual Level is still higher, so several gained levels
 * are shown in turn before the panel hides. _heroPath records the requested icon texture, so the
 * old one is unloaded when the path changes and when Hided runs.
 */
using System;
using EZData;
using UnityEngine;

public class NewHeroLevelPanel : Control
{
	/// <summary>
	/// Level currently on screen, already incremented from Show's argument; OnClick compares it
	/// with the hero's real level.
	/// </summary>
	private int _level;

	/// <summary>
	/// Path of the hero icon requested from Bundles.Textures; null before the first Show and after
	/// Hided, and empty when the hero's skin is not found.
	/// </summary>
	private string _heroPath;

	/// <summary>
	/// Each Property below backs a pair of public members: the XProperty getter exposes the
	/// Property object for binding, and the plain X property reads and writes its value through
	/// GetValue and SetValue.
	/// </summary>
	private readonly Property<string> _privateAchieveTextProperty = new Property<string>();

	private readonly Property<string> _privateNewLevelTextProperty = new Property<string>();

	private readonly Property<string> _privateButtonTextProperty = new Property<string>();

	private readonly Property<string> _privateLevelTextProperty = new Property<string>();

	private readonly Property<bool> _privateOneRewardVisibleProperty = new Property<bool>();

	private readonly Property<bool> _privateTwoRewardsVisibleProperty = new Property<bool>();

	private readonly Property<bool> _privateRewardVisibleProperty = new Property<bool>();

	private readonly Property<string> _privateRewardQuantityProperty = new Property<string>();

	private readonly Property<string> _privateRewardQuantity2Property = new Property<string>();

	private readonly Property<string> _privateRewardQuantity3Property = new Property<string>();

	private readonly Property<string> _privateRewardNameProperty = new Property<string>();

	private readonly Property<string> _privateRewardName2Property = new Property<string>();

	private readonly Property<string> _privateRewardName3Property = new Property<string>();

	private readonly Property<Texture2D> _privateRewardImageProperty = new Property<Texture2D>();

	private readonly Property<Texture2D> _privateHeroImageProperty = new Property<Texture2D>();

	private readonly Property<bool> _privateWideVisibleProperty = new Property<bool>();

	private readonly Property<bool> _privateHighVisibleProperty = new Property<bool>();

	private readonly Property<GameObject> _privateWideButtonProperty = new Property<GameObject>();

	private readonly Property<GameObject> _privateHighButtonProperty = new Property<GameObject>();

	private readonly Property<string> _privateRewardsTitleTextProperty = new Property<string>();

	public Property<string> AchieveTextProperty
	{
		get
		{
			return this._privateAchieveTextProperty;
		}
	}

	public string AchieveText
	{
		get
		{
			return this.AchieveTextProperty.GetValue();
		}
		set
		{
			this.AchieveTextProperty.SetValue(value);
		}
	}

	public Property<string> NewLevelTextProperty
	{
		get
		{
			return this._privateNewLevelTextProperty;
		}
	}

	public string NewLevelText
	{
		get
		{
			return this.NewLevelTextProperty.GetValue();
		}
		set
		{
			this.NewLevelTextProperty.SetValue(value);
		}
	}

	public Property<string> ButtonTextProperty
	{
		get
		{
			return this._privateButtonTextProperty;
		}
	}

	public string ButtonText
	{
		get
		{
			return this.ButtonTextProperty.GetValue();
		}
		set
		{
			this.ButtonTextProperty.SetValue(value);
		}
	}

	public Property<string> LevelTextProperty
	{
		get
		{
			return this._privateLevelTextProperty;
		}
	}

	public string LevelText
	{
		get
		{
			return this.LevelTextProperty.GetValue();
		}
		set
		{
			this.LevelTextProperty.SetValue(value);
		}
	}

	public Property<bool> OneRewardVisibleProperty
	{
		get
		{
			return this._privateOneRewardVisibleProperty;
		}
	}

	public bool OneRewardVisible
	{
		get
		{
			return this.OneRewardVisibleProperty.GetValue();
		}
		set
		{
			this.OneRewardVisibleProperty.SetValue(value);
		}
	}

	public Property<bool> TwoRewardsVisibleProperty
	{
		get
		{
			return this._privateTwoRewardsVisibleProperty;
		}
	}

	public bool TwoRewardsVisible
	{
		get
		{
			return this.TwoRewardsVisibleProperty.GetValue();
		}
		set
		{
			this.TwoRewardsVisibleProperty.SetValue(value);
		}
	}

	public Property<bool> RewardVisibleProperty
	{
		get
		{
			return this._privateRewardVisibleProperty;
		}
	}

	public bool RewardVisible
	{
		get
		{
			return this.RewardVisibleProperty.GetValue();
		}
		set
		{
			this.RewardVisibleProperty.SetValue(value);
		}
	}

	public Property<string> RewardQuantityProperty
	{
		get
		{
			return this._privateRewardQuantityProperty;
		}
	}

	public string RewardQuantity
	{
		get
		{
			return this.RewardQuantityProperty.GetValue();
		}
		set
		{
			this.RewardQuantityProperty.SetValue(value);
		}
	}

	public Property<string> RewardQuantity2Property
	{
		get
		{
			return this._privateRewardQuantity2Property;
		}
	}

	public string RewardQuantity2
	{
		get
		{
			return this.RewardQuantity2Property.GetValue();
		}
		set
		{
			this.RewardQuantity2Property.SetValue(value);
		}
	}

	public Property<string> RewardQuantity3Property
	{
		get
		{
			return this._privateRewardQuantity3Property;
		}
	}

	public string RewardQuantity3
	{
		get
		{
			return this.RewardQuantity3Property.GetValue();
		}
		set
		{
			this.RewardQuantity3Property.SetValue(value);
		}
	}

	public Property<string> RewardNameProperty
	{
		get
		{
			return this._privateRewardNameProperty;
		}
	}

	public string RewardName
	{
		get
		{
			return this.RewardNameProperty.GetValue();
		}
		set
		{
			this.RewardNameProperty.SetValue(value);
		}
	}

	public Property<string> RewardName2Property
	{
		get
		{
			return this._privateRewardName2Property;
		}
	}

	public string RewardName2
	{
		get
		{
			return this.RewardName2Property.GetValue();
		}
		set
		{
			this.RewardName2Property.SetValue(value);
		}
	}

	public Property<string> RewardName3Property
	{
		get
		{
			return this._privateRewardName3Property;
		}
	}

	public string RewardName3
	{
		get
		{
			return this.RewardName3Property.GetValue();
		}
		set
		{
			this.RewardName3Property.SetValue(value);
		}
	}

	public Property<Texture2D> RewardImageProperty
	{
		get
		{
			return this._privateRewardImageProperty;
		}
	}

	public Texture2D RewardImage
	{
		get
		{
			return this.RewardImageProperty.GetValue();
		}
		set
		{
			this.RewardImageProperty.SetValue(value);
		}
	}

	public Property<Texture2D> HeroImageProperty
	{
		get
		{
			return this._privateHeroImageProperty;
		}
	}

	public Texture2D HeroImage
	{
		get
		{
			return this.HeroImageProperty.GetValue();
		}
		set
		{
			this.HeroImageProperty.SetValue(value);
		}
	}

	public Property<bool> WideVisibleProperty
	{
		get
		{
			return this._privateWideVisibleProperty;
		}
	}

	public bool WideVisible
	{
		get
		{
			return this.WideVisibleProperty.GetValue();
		}
		set
		{
			this.WideVisibleProperty.SetValue(value);
		}
	}

	public Property<bool> HighVisibleProperty
	{
		get
		{
			return this._privateHighVisibleProperty;
		}
	}

	public bool HighVisible
	{
		get
		{
			return this.HighVisibleProperty.GetValue();
		}
		set
		{
			this.HighVisibleProperty.SetValue(value);
		}
	}

	public Property<GameObject> WideButtonProperty
	{
		get
		{
			return this._privateWideButtonProperty;
		}
	}

	public GameObject WideButton
	{
		get
		{
			return this.WideButtonProperty.GetValue();
		}
		set
		{
			this.WideButtonProperty.SetValue(value);
		}
	}

	public Property<GameObject> HighButtonProperty
	{
		get
		{
			return this._privateHighButtonProperty;
		}
	}

	public GameObject HighButton
	{
		get
		{
			return this.HighButtonProperty.GetValue();
		}
		set
		{
			this.HighButtonProperty.SetValue(value);
		}
	}

	public Property<string> RewardsTitleTextProperty
	{
		get
		{
			return this._privateRewardsTitleTextProperty;
		}
	}

	public string RewardsTitleText
	{
		get
		{
			return this.RewardsTitleTextProperty.GetValue();
		}
		set
		{
			this.RewardsTitleTextProperty.SetValue(value);
		}
	}

	/// <summary>
	/// Starts hidden, with the wide layout selected; NewLevelText holds the unformatted LevelN
	/// template until Show fills in the level.
	/// </summary>
	public override void Init()
	{
		this.AchieveText = Language.GettingLevel_Dialog.YourHeroGot;
		this.NewLevelText = Language.GettingLevel_Dialog.LevelN;
		this.HighVisible = false;
		this.WideVisible = true;
		this.Visible = false;
	}

	/// <summary>
	/// The argument is the level before the one to display: Show(4) sets _level to 5 and shows
	/// level 5's rewards.
	/// </summary>
	public void Show(int level)
	{
		int width = Screen.width;
		int height = Screen.height;
		// The aspect ratio is only logged; the layout flags below are set to the wide variant
		// without using it.
		float aspectRatio = width / (float)height;
		Debug.Log("Screen=" + aspectRatio.ToString());
		this.HighVisible = false;
		this.WideVisible = true;
		// Both reward rows are switched on at every Show, and Hided switches them off.
		this.OneRewardVisible = true;
		this.TwoRewardsVisible = true;
		// Increments the argument and stores it, so every HeroLevels lookup below uses the new
		// level: argument 4 reads HeroLevels[5].
		this._level = (level += 1);
		this.AchieveText = Language.GettingLevel_Dialog.YourHeroGot;
		this.ButtonText = Language.Common.Take;
		this.LevelText = this._level.ToString();
		this.NewLevelText = string.Format(Language.GettingLevel_Dialog.LevelN, this._level);
		this.RewardVisible = true;
		// The three reward slots take the new level's Points, Money and Power, paired by index
		// with the names set below.
		this.RewardQuantity = Helper.FormatAwardValueWithSeparator(Core.Game.Dictionary.HeroLevels[this._level].Points);
		this.RewardQuantity2 = Helper.FormatAwardValueWithSeparator(Core.Game.Dictionary.HeroLevels[this._level].Money);
		this.RewardQuantity3 = Helper.FormatAwardValueWithSeparator(Core.Game.Dictionary.HeroLevels[this._level].Power);
		this.RewardName = Language.GettingLevel_Dialog.PointsOfSkills;
		this.RewardName2 = Language.Common.Gold;
		this.RewardName3 = Language.Common.Power;
		this.RewardsTitleText = Language.GettingLevel_Dialog.Reward.ToUpper();
		Data.HeroData hero = Core.Game.User.CurrentCity.Hero;
		string heroIconPath = string.Empty;
		DictionaryInfo.HeroSkin heroSkin;
		// If HeroSkins has no entry for the skin, the path stays empty and still goes through the
		// comparison below.
		if (Core.Game.Dictionary.HeroSkins.TryGetValue(hero.SkinId, out heroSkin))
		{
			heroIconPath = heroSkin.Icon;
		}
		// Reloads only when the icon path differs, so showing several levels in a row keeps the
		// loaded texture; the previous path is unloaded before the new one is requested.
		if (this._heroPath != heroIconPath)
		{
			Bundles.Textures.UnloadAsset(this._heroPath, false);
			this._heroPath = heroIconPath;
			// HeroImage is assigned only when the loader runs this callback, not at this point in
			// Show.
			Bundles.Textures.Load(new LoadWaiter<Texture2D>
			{
				sender = this,
				Callback = delegate(Texture2D texture)
				{
					this.HeroImage = texture;
				}
			}, this._heroPath, false, 1);
		}
		SoundManager.Instance.PlaySoundByName("level_up", "\0");
		this.Visible = true;
	}

	/// <summary>
	/// Clears both reward rows and releases the hero texture; resetting _heroPath to null makes the
	/// next Show request the icon again.
	/// </summary>
	protected override void Hided()
	{
		base.Hided();
		this.TwoRewardsVisible = false;
		this.OneRewardVisible = false;
		Bundles.Textures.UnloadAsset(this._heroPath, false);
		this._heroPath = null;
	}

	/// <summary>
	/// Steps through gained levels one click at a time: with the hero at level 7 and _level at 5,
	/// Show(5) displays 6, the next click displays 7, and the click after that hides the panel.
	/// </summary>
	public void OnClick()
	{
		SoundManager.Instance.PlaySoundByName("pick_up_award", false);
		if (Core.Game.User.CurrentCity.Hero.Level > this._level)
		{
			this.Show(this._level);
		}
		else
		{
			// Hides through the Ngui.gui.NewHeroLevel instance and clears both layout flags, so
			// neither the wide nor the high variant stays visible.
			Ngui.gui.NewHeroLevel.Visible = false;
			Ngui.gui.NewHeroLevel.HighVisible = false;
			Ngui.gui.NewHeroLevel.WideVisible = false;
		}
	}
}
