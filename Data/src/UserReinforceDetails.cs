/*
 * Builds the report panel for one reinforcing player. A null party selects the
 * "UserReinforceDetailsEmpty" template and leaves content and size to the base. Otherwise
 * CreateControls fills in the player, the hero (name, level and experience bar) and power, then
 * adds unit items in rows of three and pads the last row with empty slots. PreferableSize derives
 * the height from the same unit filter AddUnits uses, so the two filters must stay identical for
 * the height to match the rows that are actually built.
 */
using Data;
using EZData;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using System;
using System.Collections.Generic;
using UnityEngine;

public class UserReinforceDetails : ReportMailBattlePartyBlock
{
    /// <summary>
    /// Null means there is no party to show. ContentTransform, PreferableSize and CreateControls
    /// all fall back to base behaviour in that case.
    /// </summary>
    private readonly Data.BattlePartyData _data;
    private readonly Property<int> _privateLevelProperty = new Property<int>();
    private readonly Property<string> _privateXpLabelProperty = new Property<string>();
    private readonly Property<string> _privateXpProperty = new Property<string>();
    private readonly Property<string> _privateXpDeltaProperty = new Property<string>();
    private readonly Property<int> _privateReinforceCountProperty = new Property<int>();
    private readonly Property<string> _privateHeroCaptionTextProperty = new Property<string>();
    private readonly Property<string> _privateHeroNameProperty = new Property<string>();
    private readonly Property<bool> _privateHeroExistsProperty = new Property<bool>();
    private readonly Property<int> _privateHeroLevelProperty = new Property<int>();
    private readonly Property<float> _privateScrollValueFirstProperty = new Property<float>();
    private readonly Property<float> _privateScrollValueSecondProperty = new Property<float>();
    private readonly Property<string> _privateLevelFirstProperty = new Property<string>();
    private readonly Property<string> _privateLevelSecondProperty = new Property<string>();
    private readonly Property<string> _privateUnitsCaptionProperty = new Property<string>();
    private readonly Property<bool> _privateNoLossesProperty = new Property<bool>();
    private readonly Property<string> _privateLostTextProperty = new Property<string>();

    public UserReinforceDetails(bool attacker, bool victory, BattlePartyData data)
        : base(attacker, data != null ? "UserReinforceDetails" : "UserReinforceDetailsEmpty")
    {
        this._data = data;
        // Victory is true only for a winning defender side: attacker true with victory true gives
        // false.
        this.Victory = !attacker && victory;
    }

    public Property<int> LevelProperty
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

    public Property<string> XpLabelProperty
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

    public Property<string> XpProperty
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

    public Property<string> XpDeltaProperty
    {
        get
        {
            return this._privateXpDeltaProperty;
        }
    }

    public string XpDelta
    {
        get
        {
            return this.XpDeltaProperty.GetValue();
        }
        set
        {
            this.XpDeltaProperty.SetValue(value);
        }
    }

    public Property<int> ReinforceCountProperty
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

    public Property<string> HeroCaptionTextProperty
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

    public Property<string> HeroNameProperty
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

    public Property<bool> HeroExistsProperty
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

    public Property<int> HeroLevelProperty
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

    public Property<float> ScrollValueFirstProperty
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

    public Property<float> ScrollValueSecondProperty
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

    public Property<string> LevelFirstProperty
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

    public Property<string> LevelSecondProperty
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

    public Property<string> UnitsCaptionProperty
    {
        get
        {
            return this._privateUnitsCaptionProperty;
        }
    }

    public string UnitsCaption
    {
        get
        {
            return this.UnitsCaptionProperty.GetValue();
        }
        set
        {
            this.UnitsCaptionProperty.SetValue(value);
        }
    }

    public Property<bool> NoLossesProperty
    {
        get
        {
            return this._privateNoLossesProperty;
        }
    }

    public bool NoLosses
    {
        get
        {
            return this.NoLossesProperty.GetValue();
        }
        set
        {
            this.NoLossesProperty.SetValue(value);
        }
    }

    public Property<string> LostTextProperty
    {
        get
        {
            return this._privateLostTextProperty;
        }
    }

    public string LostText
    {
        get
        {
            return this.LostTextProperty.GetValue();
        }
        set
        {
            this.LostTextProperty.SetValue(value);
        }
    }

    protected override global::UnityEngine.Transform ContentTransform
    {
        get
        {
            // Without data the empty template is used, so its base content transform applies
            // instead of "childs".
            if (this._data == null)
            {
                return base.ContentTransform;
            }
            global::UnityEngine.Transform childs = this.Instance.transform.Find("childs");
            return childs;
        }
    }

    public override Point PreferableSize
    {
        get
        {
            if (this._data == null)
            {
                return base.PreferableSize;
            }
            // A null unit list yields zero height, before any row counting.
            List<UnitData> units = this._data.Units.List;
            if ((units == null))
            {
                return new Point(368, 0);
            }
            int count = 0;
            if (this.Battle != null)
            {
                foreach (UnitData unit in units)
                {
                    // The same filter as in AddUnits. The two defence-ready kinds keep only siege
                    // units. The attack-ready kinds, supported defence and attack reinforcements
                    // drop siege units. Every other kind keeps all units.
                    if ((((this.Battle.Type == BattleMailType.BattleDefenceReady) 
                                || (this.Battle.Type == BattleMailType.BattleDefenceReady200))
                                && (unit.Unit.Type != UnitType.Siege)))
                    {
                        continue;
                    }

                    if ((((this.Battle.Type == BattleMailType.BattleAttackReady) || (this.Battle.Type == BattleMailType.BattleAttackReady200)) && (unit.Unit.Type == UnitType.Siege)))
                    {
                        continue;
                    }

                    if ((this.Battle.Type == BattleMailType.BattleSuppDefenceReady) 
                            && (unit.Unit.Type == UnitType.Siege))
                    {
                        continue;
                    }

                    if ((this.Battle.Type == BattleMailType.BattleAttackReinforcments) 
                        && (unit.Unit.Type == UnitType.Siege))
                    {
                        continue;
                    }

                    count++;
                }
            }
            else
            {
                // With no battle set, every unit is counted.
                count = units.Count;
            }

            // Rows are the ceiling of count / 3: 7 units give 2 + 1 = 3 rows.
            int lines = count / 3;
            if ((((count % 3) 
                        != 0)))
            {
                lines++;
            }

            // With no units the height is 492, thirty more than the 462 base. Seven units give 3 *
            // 166 + 462 = 960.
            if ((count == 0))
            {
                return new Point(368, ((lines * 166) + 492));
            }

            return new Point(368, ((lines * 166) + 462));
        }
    }

    protected override void CreateControls()
    {
        // The base runs first even without data, so the empty template is still built before the
        // early return.
        base.CreateControls();
        if ((this._data == null))
        {
            return;
        }

        // _user is set first; the nickname, position and power lines below read it.
        this._user = this._data.User;
        this.ActionText = Language.ReportsMoreDetailed_Dialogs.Defended;
        this.UnitsCaption = Language.ReportsMoreDetailed_Dialogs.Losses;
        this.AddAvatar();
        this.HeroCaptionText = Language.ReportsMoreDetailed_Dialogs.Hero;
        // HeroExists is set before the branch, so the template knows whether to show hero fields
        // or the missing-hero message.
        this.HeroExists = (!(this._data.Hero == null));
        if ((this._data.Hero != null))
        {
            // _hero is assigned before AddHeroAvatar and the hero fields that follow.
            this._hero = this._data.Hero;
            this.AddHeroAvatar();
            this.HeroName = this._hero.Name;
            this.HeroLevel = this._hero.Level;
            this.XpLabel = Language.Common.Experience;
            this.Xp = Helper.FormatNumberWithSeparator(this._hero.Xp, 0, ",");
            this.XpDelta = Helper.FormatNumberWithSeparator(this._hero.ReceiveXp, 0, ",");
            Dictionary<int, DictionaryInfo.HeroLevel> heroLevels = Core.Game.Dictionary.HeroLevels;
            // Uses the experience of the next level, or of the entry at key Count - 1 at the top
            // level. This indexing relies on the level keys running contiguously. With 10 levels,
            // level 4 reads key 5 and level 9 reads key 9.
            int nextLevelXp = ((((this._hero.Level + 1) < heroLevels.Count) ? heroLevels[(this._hero.Level + 1)].Xp : heroLevels[(heroLevels.Count - 1)].Xp));
            // Xp is taken as a float before dividing, so the bar shows the real fraction. For
            // example 500 / 1000 gives 0.5.
            this.ScrollValueFirst = ((float)this._hero.Xp / nextLevelXp);
            // The second bar value starts at zero for every hero.
            this.ScrollValueSecond = 0;
            // Below the top level both captions show the current and next level. At the top, with
            // 10 levels and hero level 9, LevelFirst is empty and LevelSecond is the label
            // followed by 10.
            if ((this._hero.Level + 1) < heroLevels.Count)
            {
                this.LevelFirst = Language.ReportsMoreDetailed_Dialogs.Level + this._hero.Level;
                this.LevelSecond = (Language.ReportsMoreDetailed_Dialogs.Level + (this._hero.Level + 1));
            }
            else
            {
                this.LevelFirst = string.Empty;
                this.LevelSecond = (Language.ReportsMoreDetailed_Dialogs.Level + heroLevels.Count);
            }
        }
        else
        {
            this.Message = Language.ReportsMoreDetailed_Dialogs.HeroIsMissing;
        }

        this.Nickname = DataHelper.GetUserName(this._user);
        this.PositionX = this._user.Location.Point.X;
        this.PositionY = this._user.Location.Point.Y;
        this.PowerLabel = Language.Stronghold_Dialog.Power;
        this.Power = Helper.FormatNumberWithSeparator(this._user.PowerTotal, 0, ",");
        // Units are added after the header fields, and a final Update refreshes the whole panel.
        this.AddUnits();
        this.Update();
    }

    private void AddUnits()
    {
        List<UnitData> units = this._data.Units.List;
        // The units list is sorted in place by Lost, highest first, so the party data's own list
        // is reordered: losses of 5 and 20 come out as 20, 5.
        units.Sort(new Comparison<UnitData>((UnitData it1, UnitData it2) =>
        {
            return (it2.Lost - it1.Lost);
        }));
        int added = 0;
        // The first row is created before the loop, so one row exists even when no unit passes the
        // filter.
        HorizontalLayout line = this.CreateLine();
        int count = 0;
        foreach (UnitData unit in units)
        {
            if ((this.Battle != null))
            {
                // This filter must match the one in PreferableSize, or the computed height will
                // not fit the rows built here.
                if ((((this.Battle.Type == BattleMailType.BattleDefenceReady)
                            || (this.Battle.Type == BattleMailType.BattleDefenceReady200))
                            && (unit.Unit.Type != UnitType.Siege)))
                {
                    continue;
                }

                if ((((this.Battle.Type == BattleMailType.BattleAttackReady)
                            || (this.Battle.Type == BattleMailType.BattleAttackReady200))
                            && (unit.Unit.Type == UnitType.Siege)))
                {
                    continue;
                }

                if ((this.Battle.Type == BattleMailType.BattleSuppDefenceReady) 
                        && (unit.Unit.Type == UnitType.Siege))
                {
                    continue;
                }

                if ((this.Battle.Type == BattleMailType.BattleAttackReinforcments) 
                        && (unit.Unit.Type == UnitType.Siege))
                {
                    continue;
                }
            }

            // A new row starts after every three items, so items fill rows left to right in sorted
            // order.
            if ((added >= 3))
            {
                line = this.CreateLine();
                added = 0;
            }

            // Each unit item is placed in the current row.
            line.AddChild(new ReportMailUserUnitsItem(unit, this._attacker, true), -1);
            added++;
            count++;
        }

        // NoLosses is true when no unit was added. LostText is set in every case and the template
        // decides whether to show it.
        this.NoLosses = (count == 0);
        this.LostText = Language.ReportsMoreDetailed_Dialogs.NoLosses;
        this.AddEmptyUnits(count, added, line);
    }

    /// <summary>
    /// Pads the last row with empty unit slots until the total is a multiple of three. With 7 units
    /// and 1 item in the current row, the total rounds to 9 and 2 empty slots fill that row.
    /// </summary>
    private void AddEmptyUnits(int unitsCount, int added, HorizontalLayout layout)
    {
        int total = unitsCount;
        // The empty-body loop raises total to the next multiple of three; 0 stays 0, so no padding
        // is added when nothing was shown.
        for (; (total % 3 != 0); total++)
        {}

        for (int i = 0; (i < (total - unitsCount)); i++)
        {
            if ((added >= 3))
            {
                layout = this.CreateLine();
                added = 0;
            }

            // A null unit marks the item as an empty placeholder slot.
            layout.AddChild(new ReportMailUserUnitsItem(null, this._attacker, true), -1);
            added++;
        }
    }

    /// <summary>
    /// Appends a new centred row as a child of this control; rows stack in the order they are
    /// created.
    /// </summary>
    private HorizontalLayout CreateLine()
    {
        HorizontalLayout line = new HorizontalLayout(HorizontalAnchor.Center);
        this.AddChild(line, -1);
        return line;
    }
}
