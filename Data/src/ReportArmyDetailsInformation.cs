/*
 * A collapsible panel that lists the bonuses of one march's party. CreateControls builds a centred
 * grey background holding one ArmyBonusItem row per bonus kind, then sets the widget height to 0
 * so the panel starts closed. Toggle measures the content height and flips direction; FrameUpdate
 * then moves the height a fifth of that target per frame until it reaches 0 or the target,
 * refreshing this control and its parent each step. The totals are summed per bonus kind from
 * party bonuses, hero skills, hero armour boosts and wall defence, with near-zero totals dropped
 * and the rest sorted by kind.
 */
using System;
using System.Collections.Generic;
using Data;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class ReportArmyDetailsInformation : DynamicControl
{
    #region private fields
    /// <summary>
    /// The step per frame is _targetSize / 5. With a target of 300 the step is 60: expanding goes
    /// 60, 120, 180, 240, 300, and the next frame overshoots to 360, clamps to 300 and stops.
    /// </summary>
    private const int StepCoefficient = 5;
    /// <summary>
    /// True while an expand or collapse is in progress; FrameUpdate does nothing while it is false.
    /// </summary>
    private bool _collapsing;
    /// <summary>
    /// True when the last Toggle asked to open the panel, false when it asked to close it.
    /// </summary>
    private bool _forward;
    /// <summary>
    /// Content height in pixels, measured at the last Toggle; it sets both the open height and the
    /// step size.
    /// </summary>
    private int _targetSize;
    private ArmyInformationBackground _background;
    private MarchBaseData _marchData;
    #endregion private fields

    public ReportArmyDetailsInformation(MarchBaseData marchData) : base("Mail/Report/Block/DetailsInformation")
    {
        this._marchData = marchData;
    }

    public override Point PreferableSize
    {
        get
        {
            // The reported size follows the widget's current animated height, so the parent's
            // layout shrinks and grows with the animation.
            return new Point(this.UIWidget.width, this.UIWidget.height);
        }
    }

    protected override global::UnityEngine.Transform ContentTransform
    {
        get
        {
            // Returns null when the instance or its "view" child does not exist yet.
            if ((bool)Instance == false)
            {
                return null;
            }
            Transform view = this.Instance.transform.Find("view");
            return ((bool)view == false) ? null : view.Find("content");
        }
    }

    /// <summary>
    /// Pairs a bonus kind with its summed percentage for one output row.
    /// </summary>
    private struct CommonBonusData
    {
        public DataHelper.CommonBonus Type;
        public float Value;
    }

    public bool Forward
    {
        get
        {
            return this._forward;
        }
    }

    public void Toggle()
    {
        // The height is measured from the content bounds at the time of the call. Because each
        // call flips direction, toggling mid-animation reverses from the current height toward the
        // other end.
        this._targetSize = (int)NGUIMath.CalculateRelativeWidgetBounds(this.ContentTransform).size.y;
        this._forward = !this._forward;
        this._collapsing = true;
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        // The animation state is reset here, so a rebuilt panel starts closed and idle.
        this._collapsing = false;
        this._forward = false;
        this._targetSize = 0;

        this.AddChild(new VBorderSpacingControl(7), -1);
        this.AddBlocks();

        // Height 0 makes the panel start collapsed. Updating the parent as well lets the
        // surrounding layout reflow; this relies on Parent being set by the time CreateControls
        // runs.
        this.UIWidget.height = 0;
        this.Update();
        this.Parent.Update();
    }

    protected override void FrameUpdate()
    {
        if (_collapsing == false)
        {
            return;
        }

        // Each frame starts from the current height, so a reversed toggle continues from wherever
        // the panel is.
        int newSize = this.UIWidget.height;
        if (_forward == false)
        {
            // When collapsing, the loop stops only once the next step would fall below zero, and
            // then clamps to 0.
            newSize -= _targetSize / StepCoefficient;
            if (newSize < 0)
            {
                newSize = 0;
                _collapsing = false;
            }
        }
        else
        {
            newSize += _targetSize / StepCoefficient;
            // When expanding, the height is clamped to the target once a step would overshoot it.
            if (newSize > _targetSize)
            {
                newSize = _targetSize;
                _collapsing = false;
            }
        }
        this.UIWidget.height = newSize;
        this.Update();
        this.Parent.Update();
    }

    private void AddBlocks()
    {
        this.AddChild(new VBorderSpacingControl(4), -1);

        DynamicControl horLayout = this.AddChild(new HorizontalLayout(HorizontalAnchor.Center), -1);
        this._background = horLayout.AddChild(new ArmyInformationBackground(), -1) as ArmyInformationBackground;

        VerticalLayout verLayout = new VerticalLayout(VerticalAnchor.Center);
        this._background.AddChild(verLayout, -1);

        // Passing false selects that mode in the mapping helpers for every bonus source.
        List<CommonBonusData> bonusesData = this.GetPartyCommonBonuses(this._marchData.Party, false);
        // With no bonuses the background stays empty and the layout updates below are skipped.
        if (bonusesData.Count == 0)
        {
            return;
        }

        foreach (CommonBonusData bonus in bonusesData)
        {
            verLayout.AddChild(new ArmyBonusItem(bonus.Type, bonus.Value), -1);
        }

        // The inner list is updated first, then the centred row that contains it.
        verLayout.Update();
        horLayout.Update();
    }

    /// <summary>
    /// Returns one entry per bonus kind with the values summed, or an empty list for a null party.
    /// Each source is mapped to a common bonus kind, and sources that map to None are skipped.
    /// </summary>
    private List<CommonBonusData> GetPartyCommonBonuses(BattlePartyData party, bool isAttackOrDefence)
    {
        if (party == null)
        {
            return new List<CommonBonusData>();
        }

        Dictionary<DataHelper.CommonBonus, float> data = new Dictionary<DataHelper.CommonBonus, float>();
        // Party bonuses that map to the same kind are added together: 5 and 10 give 15.
        List<BonusData> bonuses = party.Bonuses.List;
        if (bonuses.Count > 0)
        {
            for (int i = 0; i < bonuses.Count; i++)
            {
                BonusData bonus = bonuses[i];
                DataHelper.CommonBonus cb = DataHelper.GetBonusMailBonus(bonus.Id, isAttackOrDefence);
                if (cb == DataHelper.CommonBonus.None)
                {
                    continue;
                }

                if (data.ContainsKey(cb))
                {
                    data[cb] += bonus.Value;
                }
                else
                {
                    data[cb] = bonus.Value;
                }
            }
        }

        HeroData hero = party.Hero;
        if (hero != null)
        {
            // Skill keys are looked up in the game dictionary and values are used as level keys.
            // An unknown skill or level is skipped, and the level's value is what gets added.
            foreach (KeyValuePair<int,int> skill in hero.Skills)
            {
                DictionaryInfo.HeroSkill heroSkill;
                if ((Core.Game.Dictionary.HeroSkills.TryGetValue(skill.Key, out heroSkill) 
                            == false))
                {
                    continue;
                }

                DataHelper.CommonBonus cb = DataHelper.GetHeroSkillMailAttackBonus(heroSkill.Type, isAttackOrDefence);
                if (cb == DataHelper.CommonBonus.None)
                {
                    continue;
                }

                DictionaryInfo.HeroLevel heroLvl;
                if ((heroSkill.Levels.TryGetValue(skill.Value, out heroLvl) 
                            == false))
                {
                    continue;
                }

                if (data.ContainsKey(cb))
                {
                    data[cb] += heroLvl.Value;
                }
                else
                {
                    data[cb] = heroLvl.Value;
                }
            }

            // For each worn armour piece, the boosts are grouped by character type. Only boosts
            // whose class type matches the worn item's class type are counted toward the mapped
            // kind.
            for (int i = 0; i < hero.Armors.List.Count; i++)
            {
                ArmorData itemData = hero.Armors.List[i];
                DictionaryInfo.Armor armor;
                if ((Core.Game.Dictionary.Armors.TryGetValue(itemData.Id, out armor) 
                            == false))
                {
                    continue;
                }

                foreach (KeyValuePair<CharacterType, List<MaterialBoost>> kvp in armor.MaterialBoosts)
                {
                    DataHelper.CommonBonus cb = DataHelper.GetHeroArmorMailAttackBonus(kvp.Key, isAttackOrDefence);
                    if (cb == DataHelper.CommonBonus.None)
                    {
                        continue;
                    }

                    for (int j = 0; j < kvp.Value.Count; j++)
                    {
                        MaterialBoost boost = kvp.Value[j];
                        if (boost.ClassType != itemData.ClassType)
                        {
                            continue;
                        }

                        if (data.ContainsKey(cb))
                        {
                            data[cb] += boost.Value;
                        }
                        else
                        {
                            data[cb] = boost.Value;
                        }
                    }
                }
            }
        }

        // Wall defence is added to DefenceAll only when it is positive.
        if (party.WallDefence > 0)
        {
            if (data.ContainsKey(DataHelper.CommonBonus.DefenceAll))
            {
                data[DataHelper.CommonBonus.DefenceAll] += party.WallDefence;
            }
            else
            {
                data[DataHelper.CommonBonus.DefenceAll] = party.WallDefence;
            }
        }

        List<CommonBonusData> toRet = new List<CommonBonusData>();
        foreach (KeyValuePair<DataHelper.CommonBonus, float> kvp in data)
        {
            // Totals that come out near zero are dropped, so +5 and -5 of the same kind produce no
            // row.
            if (Mathf.Approximately(kvp.Value, 0f))
            {
                continue;
            }

            toRet.Add(new CommonBonusData
                {
                    Type = kvp.Key,
                    Value = kvp.Value
                });
        }

        // The list is sorted by the enum value of the kind in ascending order, so rows always
        // appear in the enum's order.
        toRet.Sort(delegate(CommonBonusData it1, CommonBonusData it2)
        {
            return it1.Type - it2.Type;
        });

        return toRet;
    }
}
