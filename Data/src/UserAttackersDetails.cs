/*
 * Builds a report panel for one battle party: its user, its hero with experience progress, and its
 * units in rows of three. Without party data it uses an empty variant, and sizing, content root
 * and CreateControls fall back to the base behaviour. Otherwise CreateControls fills the user and
 * hero fields, then AddUnits filters the units by the battle's mail type, sorts them by losses and
 * adds items row by row, padding the last row with placeholders. PreferableSize repeats the same
 * type filter so its row count matches what AddUnits draws.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Data;
using EZData;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

public class UserAttackersDetails : ReportMailBattlePartyBlock {
    /// <summary>
    /// Party shown by this panel; null selects the empty variant and makes most members fall back
    /// to the base class.
    /// </summary>
    private readonly BattlePartyData _data;

    /// <summary>
    /// Values shown by the view, each exposed through a ...Property getter and a plain property
    /// that reads and writes it.
    /// </summary>
    private readonly Property<int> _privateLevelProperty = new Property<int>();
    private readonly Property<string> _privateXpLabelProperty = new Property<string>();
    private readonly Property<string> _privateXpProperty = new Property<string>();
    private readonly Property<int> _privateReinforceCountProperty = new Property<int>();
    private readonly Property<string> _privateHeroCaptionTextProperty = new Property<string>();
    private readonly Property<string> _privateHeroNameProperty = new Property<string>();
    private readonly Property<bool> _privateHeroExistsProperty = new Property<bool>();
    private readonly Property<int> _privateHeroLevelProperty = new Property<int>();
    /// <summary>
    /// Fill of the experience bar: the first holds the hero's Xp over the next level's Xp, the
    /// second is always set to 0.
    /// </summary>
    private readonly Property<float> _privateScrollValueFirstProperty = new Property<float>();
    private readonly Property<float> _privateScrollValueSecondProperty = new Property<float>();
    private readonly Property<string> _privateLevelFirstProperty = new Property<string>();
    private readonly Property<string> _privateLevelSecondProperty = new Property<string>();
    private readonly Property<string> _privateUnitsCaptionProperty = new Property<string>();
    private readonly Property<bool> _privateNoLossesProperty = new Property<bool>();
    private readonly Property<string> _privateLostTextProperty = new Property<string>();

	/// <summary>
	/// A null data picks the "UserAttackersDetailsEmpty" name instead; the victory flag is stored
	/// on the base block.
	/// </summary>
	public UserAttackersDetails(bool attacker, bool victory, BattlePartyData data) : base(attacker, data != null ? "UserAttackersDetails" : "UserAttackersDetailsEmpty") {
        _data = data;
        Victory = victory;
    }

    public Property<int> LevelProperty {
        get {
            return _privateLevelProperty;
        }
    }

    public int Level {
        get {
            return LevelProperty.GetValue();
        }
        set {
            LevelProperty.SetValue(value);
        }
    }

    public Property<string> XpLabelProperty {
        get {
            return _privateXpLabelProperty;
        }
    }

    public string XpLabel {
        get {
            return XpLabelProperty.GetValue();
        }
        set {
            XpLabelProperty.SetValue(value);
        }
    }

    public Property<string> XpProperty {
        get {
            return _privateXpProperty;
        }
    }

    public string Xp {
        get {
            return XpProperty.GetValue();
        }
        set {
            XpProperty.SetValue(value);
        }
    }

    public Property<int> ReinforceCountProperty {
        get {
            return _privateReinforceCountProperty;
        }
    }

    public int ReinforceCount {
        get {
            return ReinforceCountProperty.GetValue();
        }
        set {
            ReinforceCountProperty.SetValue(value);
        }
    }

    public Property<string> HeroCaptionTextProperty {
        get {
            return _privateHeroCaptionTextProperty;
        }
    }

    public string HeroCaptionText {
        get {
            return HeroCaptionTextProperty.GetValue();
        }
        set {
            HeroCaptionTextProperty.SetValue(value);
        }
    }

    public Property<string> HeroNameProperty {
        get {
            return _privateHeroNameProperty;
        }
    }

    public string HeroName {
        get {
            return HeroNameProperty.GetValue();
        }
        set {
            HeroNameProperty.SetValue(value);
        }
    }

    public Property<bool> HeroExistsProperty {
        get {
            return _privateHeroExistsProperty;
        }
    }

    public bool HeroExists {
        get {
            return HeroExistsProperty.GetValue();
        }
        set {
            HeroExistsProperty.SetValue(value);
        }
    }

    public Property<int> HeroLevelProperty {
        get {
            return _privateHeroLevelProperty;
        }
    }

    public int HeroLevel {
        get {
            return HeroLevelProperty.GetValue();
        }
        set {
            HeroLevelProperty.SetValue(value);
        }
    }

    public Property<float> ScrollValueFirstProperty {
        get {
            return _privateScrollValueFirstProperty;
        }
    }

    public float ScrollValueFirst {
        get {
            return ScrollValueFirstProperty.GetValue();
        }
        set {
            ScrollValueFirstProperty.SetValue(value);
        }
    }

    public Property<float> ScrollValueSecondProperty {
        get {
            return _privateScrollValueSecondProperty;
        }
    }

    public float ScrollValueSecond {
        get {
            return ScrollValueSecondProperty.GetValue();
        }
        set {
            ScrollValueSecondProperty.SetValue(value);
        }
    }

    public Property<string> LevelFirstProperty {
        get {
            return _privateLevelFirstProperty;
        }
    }

    public string LevelFirst {
        get {
            return LevelFirstProperty.GetValue();
        }
        set {
            LevelFirstProperty.SetValue(value);
        }
    }

    public Property<string> LevelSecondProperty {
        get {
            return _privateLevelSecondProperty;
        }
    }

    public string LevelSecond {
        get {
            return LevelSecondProperty.GetValue();
        }
        set {
            LevelSecondProperty.SetValue(value);
        }
    }


    public Property<string> UnitsCaptionProperty {
        get {
            return _privateUnitsCaptionProperty;
        }
    }

    public string UnitsCaption {
        get {
            return UnitsCaptionProperty.GetValue();
        }
        set {
            UnitsCaptionProperty.SetValue(value);
        }
    }

    public Property<bool> NoLossesProperty {
        get {
            return _privateNoLossesProperty;
        }
    }

    public bool NoLosses {
        get {
            return NoLossesProperty.GetValue();
        }
        set {
            NoLossesProperty.SetValue(value);
        }
    }

    public Property<string> LostTextProperty {
        get {
            return _privateLostTextProperty;
        }
    }

    public string LostText {
        get {
            return LostTextProperty.GetValue();
        }
        set {
            LostTextProperty.SetValue(value);
        }
    }

	protected override Transform ContentTransform {
		get {
            if(_data == null) {
                return base.ContentTransform;
            }
			// Rows are added under the "childs" transform of the instance.
			return Instance.transform.Find("childs");
		}
	}

	public override Point PreferableSize {
		get {
            if(_data == null) {
                return base.PreferableSize;
            }
            List<UnitData> units = _data.Units.List;
            // With a null unit list the width is kept and the height is 0.
            if(units == null) {
                return new Point(368, 0);
            }

            int unitsCount = 0;
            // Counts only units AddUnits would draw, so this filter must stay in step with the one
            // there. Spy reports keep only spies; attack, defend, avenge and adventure reports
            // drop spies; any other type keeps every unit, and with no Battle the whole list
            // counts.
            if(Battle != null) {
                foreach (var unit in units) {
                    if ((Battle.Type == BattleMailType.SPY || Battle.Type == BattleMailType.SPY_DEFENDER) && unit.Unit.Type != UnitType.SPY) {
                        continue;
                    }

                    // Skip  Spies on not spy reports
                    if ((Battle.Type == BattleMailType.ATTACK || Battle.Type == BattleMailType.DEFEND) && unit.Unit.Type == UnitType.SPY) {
                        continue;
                    }

                    if (Battle.Type == BattleMailType.AVENGE && unit.Unit.Type == UnitType.SPY) {
                        continue;
                    }

                    if (Battle.Type == BattleMailType.ADVENTURE && unit.Unit.Type == UnitType.SPY) {
                        continue;
                    }
                    unitsCount++;
                }
            } else {
                unitsCount = units.Count;
            }
            // Rows of three, rounded up: 7 units give 2 + 1 = 3 rows and a height of 3 * 166 + 462
            // = 960.
            int linesCount = unitsCount / 3;
            if(unitsCount % 3 != 0) {
                linesCount++;
            }

            // With no units there are no rows and the fixed part is 492 instead of 462.
            if(unitsCount == 0) {
                return new Point(368, linesCount * 166 + 492);
            }
            return new Point(368, linesCount * 166 + 462);
		}
	}

	protected override void CreateControls () {
        base.CreateControls();

        // The empty variant keeps only the base controls.
        if(_data == null) {
            return;
        }

        _user = _data.User;

        ActionText = Language.ReportsMoreDetailed_Dialogs.Attacked;
        UnitsCaption = Language.ReportsMoreDetailed_Dialogs.Losses;

        AddAvatar();

        HeroCaptionText = Language.ReportsMoreDetailed_Dialogs.Hero;

        // HeroExists is set before the branch, true only when the party has a hero.
        HeroExists = _data.Hero != null;

        if(_data.Hero != null) { 
            _hero = _data.Hero;

            AddHeroAvatar();

            HeroName = _hero.Name;

            HeroLevel = _hero.Level;

            XpLabel = Language.Common.Experience;
            // Shows Xp followed by ReceiveXp in brackets, e.g. 300(50).
            Xp = _hero.Xp + "(" + _hero.ReceiveXp + ")";

            var heroLevels = Core.Game.Dictionary.HeroLevels;

            // Takes the Xp of the table entry at Level + 1, or of the last entry when Level + 1 is
            // past the table. Example: Xp 300 with 1200 at that entry fills the bar to 0.25.
            int previousXp = _hero.Level + 1 < heroLevels.Count ? heroLevels[_hero.Level + 1].Xp : heroLevels[heroLevels.Count - 1].Xp;

            ScrollValueFirst =  (float)_hero.Xp / previousXp;

            ScrollValueSecond = 0;

            // Below the top of the table the labels show the current and next level; at the top
            // the first is empty and the second shows the table's count.
            if(_hero.Level + 1 < heroLevels.Count) {
                LevelFirst = Language.ReportsMoreDetailed_Dialogs.Level + _hero.Level;
                LevelSecond = Language.ReportsMoreDetailed_Dialogs.Level + (_hero.Level + 1);
            }
            else {
                LevelFirst = string.Empty;
                LevelSecond = Language.ReportsMoreDetailed_Dialogs.Level + heroLevels.Count;
            }

        }
        else {
            Message = Language.ReportsMoreDetailed_Dialogs.HeroIsMissing;
        }

        // The name comes from DataHelper.GetUserName here; _user is dereferenced for position and
        // power, so party data must carry a user.
        Nickname = DataHelper.GetUserName(_user);
        PositionX = _user.Location.Point.X;
        PositionY = _user.Location.Point.Y;

        PowerLabel = Language.Stronghold_Dialog.Power;
        Power = Helper.FormatNumberWithSeparator(_user.PowerTotal);

        // Update runs only after every unit row has been added.
        AddUnits();

        Update();
    }

    private void AddUnits() {
        List<UnitData> units = _data.Units.List;

        // Sorts the party's own list in place by losses, highest first, so the list held by _data
        // is reordered too.
        units.Sort((it1, it2) => it2.Lost - it1.Lost);

        int added = 0;
        HorizontalLayout layout = CreateLine();
        int unitsCount = 0;

        foreach(var unit in units) {
            // Same type filter as PreferableSize.
            if (Battle != null) {
                if ((Battle.Type == BattleMailType.SPY || Battle.Type == BattleMailType.SPY_DEFENDER) && unit.Unit.Type != UnitType.SPY) {
                    continue;
                }

                // Skip  Spies on not spy reports
                if ((Battle.Type == BattleMailType.ATTACK || Battle.Type == BattleMailType.DEFEND) && unit.Unit.Type == UnitType.SPY) {
                    continue;
                }

                if (Battle.Type == BattleMailType.AVENGE && unit.Unit.Type == UnitType.SPY) {
                    continue;
                }

                if (Battle.Type == BattleMailType.ADVENTURE && unit.Unit.Type == UnitType.SPY) {
                    continue;
                }
            }
            // Three items per row; the fourth item opens a new row.
            if(added >= 3) {
                layout = CreateLine();
                added = 0;
            }
            // Items get -1 for both counts and false as the last flag, while placeholders pass
            // true.
            layout.AddChild(new ReportMailUserUnitsItem(unit, _attacker, true, -1, -1, false));
            added++;
            unitsCount++;
        }

        // NoLosses is true only when no unit passed the filter; LostText is set either way.
        NoLosses = unitsCount == 0;
        LostText = Language.ReportsMoreDetailed_Dialogs.NoLosses;

        AddEmptyUnits(unitsCount, added, layout);
    }

    private void AddEmptyUnits(int unitsCount, int added, HorizontalLayout layout) {
        // Always pads up to a multiple of three, with no minimum count: 4 units become 6 with two
        // placeholders, and 0 units add none.
        int newCount = unitsCount;
        while ((newCount) % 3 != 0) {
            newCount++;
        }
        for (int i = 0; i < newCount - unitsCount; i++) {
            if(added >= 3) {
                layout = CreateLine();
                added = 0;
            }
            layout.AddChild(new ReportMailUserUnitsItem(null, _attacker, true, -1, -1, true));
            added++;
        }
    }

    private HorizontalLayout CreateLine() {
        // Each row is a centred horizontal layout added as a child of this panel.
        HorizontalLayout layout = new HorizontalLayout(HorizontalAnchor.Center);
        AddChild(layout);
        return layout;
    }
}
