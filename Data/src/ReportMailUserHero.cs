/*
 * Fills one side's hero panel in a battle report. CreateControls runs the base setup first, then
 * reads the hero from Party: with a hero it shows the avatar, name, level, XP with the gain from
 * this battle, level labels and two bar fills. Without a hero it shows a missing-hero message.
 * Each value is written to an EZData property, which is what bound labels and bars read; the plain
 * properties wrap those.
 */
using System.Collections.Generic;
using System.Linq;
using Data;

public class ReportMailUserHero : ReportMailBattlePartyBlock
{
	readonly bool _victory;

	/// <summary>
	/// Keeps the victory flag until CreateControls copies it into Victory.
	/// </summary>
	public ReportMailUserHero(bool attacker, bool victory, bool reinforce = false)
		: base(attacker, "UserHero")
	{
		_victory = victory; 
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		Victory = _victory;

		ActionText = Language.ReportsMoreDetailed_Dialogs.Hero;

		// A null hero is the only case that selects the missing-hero branch below.
		_hero = Party.Hero;

		// Set in both branches, so bindings can switch between the hero panel and the message.
		HeroExists = (_hero != null);

		if (_hero != null)
		{
            AddHeroAvatar();

			Nickname = _hero.Name;

			Level = _hero.Level;

			XpLabel = Language.Common.Experience;
			// Both numbers come from the hero data; the second is this battle's gain.
			Xp = Helper.FormatNumberWithSeparator(_hero.Xp, 0, ",");
			XpDelta = Helper.FormatNumberWithSeparator(_hero.ReceiveXp, 0, ",");

			// HeroLevels is indexed by level, so levels[Level + 1].Xp is the total needed to reach
			// the next level. With 10 entries and Level 8 it reads entry 9; with Level 9 the index
			// would be 10, so entry 9 is reused.
			var levels = Core.Game.Dictionary.HeroLevels;
			// At the last level in the table, the top level's XP serves as the denominator, so the
			// bar measures progress toward the cap.
			var nextLevelXp = (_hero.Level + 1 < levels.Count) ? levels[_hero.Level + 1].Xp : levels[levels.Count - 1].Xp;

			// The first label is cleared at the cap, and the second one shows levels.Count as the
			// final level number.
			if (_hero.Level + 1 < levels.Count)
			{
				// Labels are the localized level word with the number appended.
				LevelFirst = Language.ReportsMoreDetailed_Dialogs.Level + _hero.Level;
				LevelSecond = Language.ReportsMoreDetailed_Dialogs.Level + (_hero.Level + 1);
			}
			else
			{
				LevelFirst = string.Empty;
				// With 10 entries and Level 9, this label reads the level word followed by 10.
				LevelSecond = Language.ReportsMoreDetailed_Dialogs.Level + levels.Count;
			}

			// Two bar fills: XP plus gained XP, and XP minus gained XP. For example, Xp 400,
			// ReceiveXp 100 and next level 1000 give 0.5 and 0.3.
			ScrollValueFirst = (_hero.Xp + (float)_hero.ReceiveXp) / nextLevelXp;

			// The float cast makes this a float division, so a 0.3 fill is not cut to 0.
			ScrollValueSecond = (_hero.Xp - (float)_hero.ReceiveXp) / nextLevelXp;
		}
		else
		{
			// Hero fields are left unset here, since HeroExists is false.
			Message = Language.ReportsMoreDetailed_Dialogs.HeroIsMissing;
		}
	}


	/// <summary>
	/// Each bound value is kept in an EZData property so NData bindings in the prefab pick up
	/// changes.
	/// </summary>
	private readonly EZData.Property<int> _privateLevelProperty = new EZData.Property<int> ();
		/// <summary>
		/// Exposes the bindable property itself; the Level wrapper below reads and writes through
		/// it.
		/// </summary>
		public EZData.Property<int> LevelProperty {
			get {
				return this._privateLevelProperty;
			}
		}
		public int Level {
			get {
				return LevelProperty.GetValue ();
			}
			set {
				// Setting goes through SetValue, so a bound label sees the new level.
				LevelProperty.SetValue (value);
			}
		}

		private readonly EZData.Property<string> _privateXpLabelProperty = new EZData.Property<string> ();
		public EZData.Property<string> XpLabelProperty {
			get {
				return this._privateXpLabelProperty;
			}
		}
		public string XpLabel {
			get {
				return XpLabelProperty.GetValue ();
			}
			set {
				XpLabelProperty.SetValue (value);
			}
		}
		
		private readonly EZData.Property<string> _privateXpProperty = new EZData.Property<string> ();
		public EZData.Property<string> XpProperty {
			get {
				return this._privateXpProperty;
			}
		}
		public string Xp {
			get {
				return XpProperty.GetValue ();
			}
			set {
				XpProperty.SetValue (value);
			}
		}

		private readonly EZData.Property<string> _privateXpDeltaProperty = new EZData.Property<string> ();
		public EZData.Property<string> XpDeltaProperty {
			get {
				return this._privateXpDeltaProperty;
			}
		}
		public string XpDelta {
			get {
				return XpDeltaProperty.GetValue ();
			}
			set {
				XpDeltaProperty.SetValue (value);
			}
		}

		/// <summary>
		/// Both fill values are fractions of nextLevelXp.
		/// </summary>
		private readonly EZData.Property<float> _privateScrollValueFirstProperty = new EZData.Property<float> ();
		public EZData.Property<float> ScrollValueFirstProperty {
			get {
				return this._privateScrollValueFirstProperty;
			}
		}
		public float ScrollValueFirst {
			get {
				return ScrollValueFirstProperty.GetValue ();
			}
			set {
				ScrollValueFirstProperty.SetValue (value);
			}
		}

		private readonly EZData.Property<float> _privateScrollValueSecondProperty = new EZData.Property<float> ();
		public EZData.Property<float> ScrollValueSecondProperty {
			get {
				return this._privateScrollValueSecondProperty;
			}
		}
		public float ScrollValueSecond {
			get {
				return ScrollValueSecondProperty.GetValue ();
			}
			set {
				ScrollValueSecondProperty.SetValue (value);
			}
		}
		
		private readonly EZData.Property<string> _privateLevelFirstProperty = new EZData.Property<string> ();
		public EZData.Property<string> LevelFirstProperty {
			get {
				return this._privateLevelFirstProperty;
			}
		}
		public string LevelFirst {
			get {
				return LevelFirstProperty.GetValue ();
			}
			set {
				LevelFirstProperty.SetValue (value);
			}
		}
		
		private readonly EZData.Property<string> _privateLevelSecondProperty = new EZData.Property<string> ();
		public EZData.Property<string> LevelSecondProperty {
			get {
				return this._privateLevelSecondProperty;
			}
		}
		public string LevelSecond {
			get {
				return LevelSecondProperty.GetValue ();
			}
			set {
				LevelSecondProperty.SetValue (value);
			}
		}

		/// <summary>
		/// Holds the result of the null check in CreateControls.
		/// </summary>
		private readonly EZData.Property<bool> _privateHeroExistsProperty = new EZData.Property<bool> ();
		public EZData.Property<bool> HeroExistsProperty {
			get {
				return this._privateHeroExistsProperty;
			}
		}
		public bool HeroExists {
			get {
				return HeroExistsProperty.GetValue ();
			}
			set {
				HeroExistsProperty.SetValue (value);
			}
		}
}
