/*
 * Builds the expandable details section of a battle report mail. It lays out two side-by-side
 * columns, one for the player's own party and one for the other party, holding user, hero,
 * reinforcement and bonus blocks, with extra rows such as unit losses appended below.
 * CreateControls builds everything once and leaves the widget at height 0, hidden. Toggle measures
 * the content and flips direction; FrameUpdate then grows or shrinks the height by a fixed step
 * each frame and asks the parent to relayout. AddBlocks sets the column visibility flags that
 * every builder and AddBonuses read, so they run after it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Data;
using Braredex.Vikings.Server.API;

public class ReportMailDetailsInformation : DynamicControl
{
    /// <summary>
    /// Each animation frame moves the height by the measured content height divided by this value
    /// (integer division).
    /// </summary>
    const int StepCoefficient = 5;


    /// <summary>
    /// True while FrameUpdate is still animating the height; set by Toggle, cleared when the height
    /// reaches 0 or _targetSize.
    /// </summary>
    private bool _collapsing;
    /// <summary>
    /// Direction of the current or last animation: true grows toward _targetSize, false shrinks
    /// toward 0.
    /// </summary>
    private bool _forward;
    /// <summary>
    /// Full content height measured by Toggle; both the per-frame step and the upper limit come
    /// from it.
    /// </summary>
    private int _targetSize;
    readonly ReportMailData _mail;
    /// <summary>
    /// Set in AddBlocks; when false, that column holds an empty placeholder and the builders add no
    /// hero, user or bonus content to it.
    /// </summary>
    private bool _isLeftVisible;
    private bool _isRightVisible;


    /// <summary>
    /// Only stores the mail; nothing is built until CreateControls runs.
    /// </summary>
    public ReportMailDetailsInformation(ReportMailData mail) :
        base(@"Mail/Report/Block/DetailsInformation")
    {
        _mail = mail;
    }

    /// <summary>
    /// Reports the widget's current size, so during an animation the parent sees the in-between
    /// height.
    /// </summary>
    public override Point PreferableSize
    {
        get { return new Point(UIWidget.width, UIWidget.height, 0); }
    }

    /// <summary>
    /// Child controls go under view/content of the instance; returns null when the instance or its
    /// view child is missing.
    /// </summary>
    protected override Transform ContentTransform
    {
        get
        {
            if (!Instance) return null;
            var viewTransform = Instance.transform.Find("view");
            return viewTransform ? viewTransform.Find("content") : null;
        }
    }


    /// <summary>
    /// True after an odd number of Toggle calls since CreateControls, i.e. when the section is open
    /// or opening.
    /// </summary>
    public bool Forward { get { return _forward; } }


    /// <summary>
    /// Re-measures the content on every call, so the target follows any change in content; toggling
    /// mid-animation reverses direction from the current height.
    /// </summary>
    public void Toggle()
    {
        _targetSize = (int) NGUIMath.CalculateRelativeWidgetBounds(ContentTransform).size.y;
        _forward = !_forward;
        _collapsing = true;
    }


    /// <summary>
    /// Resets animation state so a rebuild starts collapsed; the height is set to 0 after the
    /// blocks are added, leaving the section hidden until the first Toggle.
    /// </summary>
    protected override void CreateControls()
    {
        base.CreateControls();

        _collapsing = false;
        _forward = false;
        _targetSize = 0;

        AddChild(new VBorderSpacingControl(10));

        AddBlocks();

        UIWidget.height = 0;
    }

    /// <summary>
    /// Steps toward the limit once per frame. With _targetSize 200 the step is 40: expanding goes
    /// 0, 40, ... 200, then the next frame's 240 is clamped to 200 and ends the animation;
    /// collapsing likewise clamps -40 to 0 and stops.
    /// </summary>
    protected override void FrameUpdate()
    {
        if (!_collapsing) return;

        var height = UIWidget.height;

        if (!_forward)
        {
            height -= _targetSize/StepCoefficient;
            if (height < 0)
            {
                height = 0;
                _collapsing = false;
            }
        }
        else
        {
            height += _targetSize/StepCoefficient;
            if (height > _targetSize)
            {
                height = _targetSize;
                _collapsing = false;
            }
        }

        UIWidget.height = height;

        // The parent relayouts every frame so controls below this section follow its changing
        // height.
        Parent.Update();
    }

    /// <summary>
    /// sideLeft is true on a Victory result; the left block gets it and the right block gets its
    /// negation, and the builders pass the same value on as their victory flag.
    /// </summary>
    private void AddBlocks()
    {
        var root = AddChild(new HorizontalLayout(HorizontalAnchor.Center));

        var mailData = _mail.Battle;

        var sideLeft = (mailData.ResultType == BattleResultType.Victory);

        _isLeftVisible = true;
        // The left column is hidden when the player's own party (attacker if IsAttackerMine,
        // otherwise defender) is at a Wild location.
        if ((_mail.IsAttackerMine && mailData.Attacker.User.Location.Type == Braredex.Vikings.Server.API.Dictionary.LocationType.Wild) ||
            (!_mail.IsAttackerMine && mailData.Defender.User.Location.Type == Braredex.Vikings.Server.API.Dictionary.LocationType.Wild))
        {
            _isLeftVisible = false;
        }

        // A hidden column still gets a fixed-width placeholder so the other column keeps its place
        // in the row.
        var resultDetailsLeft = _isLeftVisible ? root.AddChild(new UserDetailsBlock(sideLeft, left: true, showBack: true)) : root.AddChild(CreateEmptyBlock());

        _isRightVisible = true;
        // The first two clauses together cover both values of IsAttackerMine, so the right column
        // is hidden whenever the defender is at a Wild location; the third clause adds no further
        // case.
        if (!_mail.IsAttackerMine && mailData.Defender.User.Location.Type == Braredex.Vikings.Server.API.Dictionary.LocationType.Wild ||
            _mail.IsAttackerMine && mailData.Defender.User.Location.Type == Braredex.Vikings.Server.API.Dictionary.LocationType.Wild ||
           (mailData.Defender.User.Location.Type == Braredex.Vikings.Server.API.Dictionary.LocationType.Wild && _mail.Battle.Defender.User.Alliance.Id == 0))
        {
           _isRightVisible = false;
        }

        var resultDetailsRight = _isRightVisible ? root.AddChild(new UserDetailsBlock(!sideLeft, left: false, showBack: true)) : root.AddChild(CreateEmptyBlock());

        // Alliance mails dispatch on AllianceType, others on the battle type; a type listed in
        // neither switch adds no detail content, only the two columns.
        if (_mail.IsAlliance)
        {
            switch (_mail.AllianceType)
            {
                case Braredex.Vikings.Server.API.MessageType.AllianceAttackMine:
                    AddBattleAttack(_mail, resultDetailsLeft, resultDetailsRight, sideLeft);
                    break;
                case Braredex.Vikings.Server.API.MessageType.AllianceAttackEnemy:
                    AddBattleDefence(resultDetailsLeft, resultDetailsRight, sideLeft);
                    break;
                case Braredex.Vikings.Server.API.MessageType.AllianceAssaultAttackMine:
                    AddBattleAttack(_mail, resultDetailsLeft, resultDetailsRight, sideLeft);
                    break;
                case Braredex.Vikings.Server.API.MessageType.AllianceSpyEnemy:
                    AddBattleDefence(resultDetailsLeft, resultDetailsRight, sideLeft);
                    break;
            }
        }
        else
        {
            switch (mailData.Type)
            {
                case BattleMailType.Attack:
                    AddBattleAttack(_mail, resultDetailsLeft, resultDetailsRight, sideLeft);
                    break;
                case BattleMailType.Defence:
                    AddBattleDefence(resultDetailsLeft, resultDetailsRight, sideLeft);
                    break;
                case BattleMailType.AssaultAttack:
                    AddAssaultAttack(_mail, resultDetailsLeft, resultDetailsRight, sideLeft);
                    break;
                case BattleMailType.AssaultDefence:
                    AddAssaultDefenceAttack(_mail, resultDetailsLeft, resultDetailsRight, sideLeft);
                    break; 
                case BattleMailType.SpyAttack:
                    AddSpyAttack(resultDetailsLeft, resultDetailsRight, sideLeft);
                    break;
                case BattleMailType.SpyDefence:
                    AddSpyDefence(resultDetailsLeft, resultDetailsRight, sideLeft);
                   break; 
            }
        }

        // Relayouts the row after the builders have added their children to its columns.
        root.Update();
    }

    /// <summary>
    /// Placeholder for a hidden column: 368 wide and zero high, so a row with one hidden side keeps
    /// its two-column width.
    /// </summary>
    private static SpacingControl CreateEmptyBlock()
    {
        return new SpacingControl(368, 0);
    }

    /// <summary>
    /// The left column gets the user and hero chosen by IsAttackerMine with the victory flag, the
    /// right column the opposite party with the flag inverted; then bonuses are added for both.
    /// </summary>
    private void AddBattleAttack(ReportMailData mail, DynamicControl leftBlock, DynamicControl rightBlock, bool victory)
    {
        bool attacker = mail.IsAttackerMine;

        if (_isLeftVisible)
        {
            leftBlock.AddChild(new ReportMailUser(attacker, "UserDetails"));
            leftBlock.AddChild(new ReportMailUserHero(attacker, victory));
            
        }

        if (_isRightVisible)
        {
            rightBlock.AddChild(new ReportMailUser(!attacker, "UserDetails"));
            rightBlock.AddChild(new ReportMailUserHero(!attacker, !victory));
        }
        AddBonuses(attacker, leftBlock, rightBlock, isAttackOrDefence: true);
    }

    /// <summary>
    /// Builds exactly the same controls as AddBattleAttack.
    /// </summary>
    private void AddAssaultAttack(ReportMailData mail, DynamicControl leftBlock, DynamicControl rightBlock, bool victory)
    {
        bool attacker = mail.IsAttackerMine;
        if (_isLeftVisible)
        {
            leftBlock.AddChild(new ReportMailUser(attacker, "UserDetails"));
            leftBlock.AddChild(new ReportMailUserHero(attacker, victory));
            
        }

        if (_isRightVisible)
        {
            rightBlock.AddChild(new ReportMailUser(!attacker, "UserDetails"));
            rightBlock.AddChild(new ReportMailUserHero(!attacker, !victory));
        }

        AddBonuses(attacker, leftBlock, rightBlock, isAttackOrDefence: true);
    }

    /// <summary>
    /// Adds heroes only, no user rows: left built with false, right with true. When the left column
    /// is hidden and the player defended a Wild location, the current user's own reinforcement
    /// entries (matched on user id) go into the left placeholder instead, each followed by 6 pixels
    /// of spacing. A units row is then appended below.
    /// </summary>
    private void AddAssaultDefenceAttack(ReportMailData mail, DynamicControl leftBlock, DynamicControl rightBlock, bool victory)
    {
        var attacker = _mail.IsAttackerMine;
        var reinforses = new List<BattlePartyData>();

        if (_isLeftVisible)
        {
            leftBlock.AddChild(new ReportMailUserHero(false, victory));
        }
        else if (!_mail.IsAttackerMine && _mail.Battle.Defender.User.Location.Type == Braredex.Vikings.Server.API.Dictionary.LocationType.Wild && _mail.Battle.Reinforces.Count > 0)
        {
            for (int i = 0; i < _mail.Battle.Reinforces.Count; i++)
            {
                if(Core.Game.User.Id == _mail.Battle.Reinforces[i].User.Id) reinforses.Add(_mail.Battle.Reinforces[i]);
            }

        }

        if (reinforses.Count > 0)
        {
            for (int i = 0; i < reinforses.Count; i++)
            {
                leftBlock.AddChild(new UserReinforceDetails(attacker, victory, reinforses[i]));
                leftBlock.AddChild(new VBorderSpacingControl(6));
            }
        }

        if (_isRightVisible)
        {
            rightBlock.AddChild(new ReportMailUserHero(true, !victory));
        }
        
        // Added to this section itself, so the units row sits below the two-column row from
        // AddBlocks rather than inside a column.
        AddChild(new VBorderSpacingControl(6));
        var unitsLayout = AddChild(new HorizontalLayout(HorizontalAnchor.Center));

        if (_isLeftVisible)
        {
            unitsLayout.AddChild(new ReportMailUserUnitsDetails(false, victory));
        }
        else
        {
            unitsLayout.AddChild(CreateEmptyBlock());
        }

        if (_isRightVisible)
        {
            unitsLayout.AddChild(new ReportMailUserUnitsDetails(true, !victory));
        }
        else
        {
            unitsLayout.AddChild(CreateEmptyBlock());
        }
        
        AddBonuses(attacker, leftBlock, rightBlock, true);
    }

    /// <summary>
    /// Builds the same controls as AddAssaultDefenceAttack; also used for the AllianceAttackEnemy
    /// and AllianceSpyEnemy alliance mails.
    /// </summary>
    private void AddBattleDefence(DynamicControl leftBlock, DynamicControl rightBlock, bool victory)
    {
        var attacker = _mail.IsAttackerMine;
        var reinforses = new List<BattlePartyData>();

        if (_isLeftVisible)
        {
            leftBlock.AddChild(new ReportMailUserHero(false, victory));
        }
        else if (!_mail.IsAttackerMine && _mail.Battle.Defender.User.Location.Type == Braredex.Vikings.Server.API.Dictionary.LocationType.Wild && _mail.Battle.Reinforces.Count > 0)
        {
            for (int i = 0; i < _mail.Battle.Reinforces.Count; i++)
            {
                if (Core.Game.User.Id == _mail.Battle.Reinforces[i].User.Id) reinforses.Add(_mail.Battle.Reinforces[i]);
            }
        }

        if (reinforses.Count > 0)
        {
            for (int i = 0; i < reinforses.Count; i++)
            {
                leftBlock.AddChild(new UserReinforceDetails(attacker, victory, reinforses[i]));
                leftBlock.AddChild(new VBorderSpacingControl(6));
            }
        }

        if (_isRightVisible)
        {
            rightBlock.AddChild(new ReportMailUserHero(true, !victory));
        }

        AddChild(new VBorderSpacingControl(6));
        var unitsLayout = AddChild(new HorizontalLayout(HorizontalAnchor.Center));
        if (_isLeftVisible)
        {
            unitsLayout.AddChild(new ReportMailUserUnitsDetails(false, victory));
        }
        else
        {
            unitsLayout.AddChild(CreateEmptyBlock());
        }

        if (_isRightVisible)
        {
            unitsLayout.AddChild(new ReportMailUserUnitsDetails(true, !victory));
        }
        else
        {
            unitsLayout.AddChild(CreateEmptyBlock());
        }

        AddBonuses(attacker, leftBlock, rightBlock, isAttackOrDefence: true);
    }

    /// <summary>
    /// Hero flags are the reverse of the defence builders (left true, right false). The left units
    /// entry is added even when the left column is hidden, while the right falls back to a
    /// placeholder. Bonuses are requested with isAttackOrDefence false, which is passed on to the
    /// DataHelper lookups.
    /// </summary>
    private void AddSpyAttack(DynamicControl leftBlock, DynamicControl rightBlock, bool victory)
    {
        var attacker = _mail.IsAttackerMine;

        if (_isLeftVisible)
        {
            leftBlock.AddChild(new ReportMailUserHero(true, victory));
        }

        if (_isRightVisible)
        {
            rightBlock.AddChild(new ReportMailUserHero(false, !victory));
        }

        AddChild(new VBorderSpacingControl(6));
        var unitsLayout = AddChild(new HorizontalLayout(HorizontalAnchor.Center));
        unitsLayout.AddChild(new ReportMailUserUnitsDetails(true, victory));

        if (_isRightVisible)
        {
            unitsLayout.AddChild(new ReportMailUserUnitsDetails(false, !victory));
        }
        else
        {
            unitsLayout.AddChild(CreateEmptyBlock());
        }

        AddBonuses(attacker, leftBlock, rightBlock, false);
    }

    /// <summary>
    /// Same as AddBattleDefence but without the units row; only 6 pixels of spacing are appended
    /// below.
    /// </summary>
    private void AddSpyDefence(DynamicControl leftBlock, DynamicControl rightBlock, bool victory)
    {
        var attacker = _mail.IsAttackerMine;
        var reinforses = new List<BattlePartyData>();

        if (_isLeftVisible)
        {
            leftBlock.AddChild(new ReportMailUserHero(false, victory));
        }
        else if (!_mail.IsAttackerMine && _mail.Battle.Defender.User.Location.Type == Braredex.Vikings.Server.API.Dictionary.LocationType.Wild && _mail.Battle.Reinforces.Count > 0)
        {
            for (int i = 0; i < _mail.Battle.Reinforces.Count; i++)
            {
                if (Core.Game.User.Id == _mail.Battle.Reinforces[i].User.Id) reinforses.Add(_mail.Battle.Reinforces[i]);
            }
        }

        if (reinforses.Count > 0)
        {
            for (int i = 0; i < reinforses.Count; i++)
            {
                leftBlock.AddChild(new UserReinforceDetails(attacker, victory, reinforses[i]));
                leftBlock.AddChild(new VBorderSpacingControl(6));
            }
        }

        if (_isRightVisible)
        {
            rightBlock.AddChild(new ReportMailUserHero(true, !victory));
        }

        AddChild(new VBorderSpacingControl(6));
        AddBonuses(attacker, leftBlock, rightBlock, isAttackOrDefence: true);
    }

    /// <summary>
    /// The left column always gets the player's party (Battle.Attacker when IsAttackerMine, else
    /// Battle.Defender) and the right column the other party; a hidden column gets no bonuses.
    /// </summary>
    private void AddBonuses(bool isAttackerMine, DynamicControl leftBlock, DynamicControl rightBlock, bool isAttackOrDefence)
    {
        var attacker = isAttackerMine ? _mail.Battle.Attacker : _mail.Battle.Defender;
        var defender = isAttackerMine ? _mail.Battle.Defender : _mail.Battle.Attacker;

        if (_isLeftVisible)
        {
            AddBonusesToSide(leftBlock, attacker, isAttackerMine, true, isAttackOrDefence);
        }
        if (_isRightVisible)
        {
            AddBonusesToSide(rightBlock, defender, !isAttackerMine, false, isAttackOrDefence);
        }
    }

    /// <summary>
    /// Adds nothing when the party has no non-zero bonus, so an empty bonuses frame is never shown.
    /// </summary>
    private void AddBonusesToSide(DynamicControl control, BattlePartyData party, bool isAttackerMine, bool left, bool isAttackOrDefence)
    {
        var bonuses = GetPartyCommonBonuses(party, isAttackOrDefence);
        if (bonuses.Count == 0) return;

        var block = control.AddChild(new ReportMailUserBonusesBlock(isAttackerMine));
        foreach (var it in bonuses)
            block.AddChild(new ReportMailBonusItem(it.Type, it.Value));
    }


    /// <summary>
    /// One aggregated bonus line: the common bonus kind and its summed value.
    /// </summary>
    struct CommonBonusData
    {
        public DataHelper.CommonBonus Type;
        public float Value;
    }
    /// <summary>
    /// Sums every bonus source of a party into one value per CommonBonus kind: party bonuses, hero
    /// skills at their level, armour material boosts and wall defence. Sources that map to None or
    /// are missing from the game dictionary are skipped. For example, two party bonuses of one kind
    /// worth 5 and 10 plus a skill level worth 3 of that kind give a single entry of 18.
    /// </summary>
    private List<CommonBonusData> GetPartyCommonBonuses(BattlePartyData party, bool isAttackOrDefence)
    {
        var bonuses = new Dictionary<DataHelper.CommonBonus, float>();

        List<BonusData> list = party.Bonuses.List;
        if (list.Count > 0)
        {
            for (int i = 0; i < list.Count; ++i)
            {
                BonusData bonus = list[i];

                var type = DataHelper.GetBonusMailBonus(bonus.Id, isAttackOrDefence);
                if (type == DataHelper.CommonBonus.None) continue;

                if (bonuses.ContainsKey(type))
                    bonuses[type] += bonus.Value;
                else
                    bonuses[type] = bonus.Value;
            }
        }

        HeroData hero = party.Hero;
        if (hero != null)
        {
            // Skills
            foreach (var skillInfo in hero.Skills)
            {
                DictionaryInfo.HeroSkill skillData;
                // skillInfo pairs a skill id with its level; the value comes from that level's
                // entry in the skill's dictionary data.
                if (!Core.Game.Dictionary.HeroSkills.TryGetValue(skillInfo.Key, out skillData)) continue;

                var type = DataHelper.GetHeroSkillMailAttackBonus(skillData.Type, isAttackOrDefence);
                if (type == DataHelper.CommonBonus.None) continue;

                DictionaryInfo.HeroLevel levelData;
                if (!skillData.Levels.TryGetValue(skillInfo.Value, out levelData)) continue;

                if (bonuses.ContainsKey(type))
                    bonuses[type] += levelData.Value;
                else
                    bonuses[type] = levelData.Value;
            }

            // Armour
            for (int i = 0; i < hero.Armors.List.Count; i++)
            {
                var armor = hero.Armors.List[i];

                DictionaryInfo.Armor armorData;
                if (!Core.Game.Dictionary.Armors.TryGetValue(armor.Id, out armorData)) continue;

                foreach (var materialBoost in armorData.MaterialBoosts)
                {
                    var type = DataHelper.GetHeroArmorMailAttackBonus(materialBoost.Key, isAttackOrDefence);
                    if (type == DataHelper.CommonBonus.None) continue;
                    for (int j = 0; j < materialBoost.Value.Count; j++)
                    {
                        var boost = materialBoost.Value[j];
                        // Only boosts for the worn armour's class type count; a material may list
                        // boosts for several classes.
                        if (boost.ClassType != armor.ClassType) continue;
                        if (bonuses.ContainsKey(type))
                            bonuses[type] += boost.Value;
                        else
                            bonuses[type] = boost.Value;
                    }
                }

            }
        }

        // wall defence
        if (party.WallDefence > 0)
        {
            // Wall defence is folded into DefenceAll, e.g. 20 wall defence on top of 5 DefenceAll
            // shows as 25.
            if (bonuses.ContainsKey(DataHelper.CommonBonus.DefenceAll))
                bonuses[DataHelper.CommonBonus.DefenceAll] += party.WallDefence;
            else
                bonuses[DataHelper.CommonBonus.DefenceAll] = party.WallDefence;
        }


        var result = new List<CommonBonusData>();
        foreach (var c in bonuses)
        {
            // Totals that come to about zero are not shown.
            if (Mathf.Approximately(c.Value, 0)) continue;
            result.Add(new CommonBonusData
            {
                Type = c.Key,
                Value = c.Value
            });
        }

        // Subtracting the enum ints sorts ascending by kind, giving a fixed display order
        // regardless of dictionary enumeration order.
        result.Sort((it1, it2) => (int) it1.Type - (int) it2.Type);

        return result;
    }

    /// <summary>
    /// Adds one centred row per reinforcement with two UserReinforceDetails, one possibly given
    /// null. When isAttackerMine is false the left one gets the reinforcement and the right null;
    /// when true, the left gets it only if the left column is hidden and the right only if the
    /// right column is visible.
    /// </summary>
    private void AddReinforces(bool isAttackerMine)
    {
        foreach (BattlePartyData reinforce in _mail.Battle.Reinforces)
        {

            AddChild(new VBorderSpacingControl(10));
            var layout = AddChild(new HorizontalLayout(HorizontalAnchor.Center));
            bool sideLeft = _mail.Battle.ResultType == BattleResultType.Victory;
            layout.AddChild(new UserReinforceDetails(isAttackerMine, sideLeft, isAttackerMine && _isLeftVisible ? null : reinforce));
            layout.AddChild(new UserReinforceDetails(isAttackerMine, sideLeft, isAttackerMine && _isRightVisible ? reinforce : null));
            layout.Update();
        }
    }


    /// <summary>
    /// Adds a row only when there is at least one attacker or reinforcement; count is the larger
    /// list size and serves only as that test. Attackers go left and reinforcements right;
    /// invertSides swaps the columns and flips both flags passed for attackers, while
    /// reinforcements keep theirs.
    /// </summary>
    void AddAttackersAndReinforces(DynamicControl leftBlock, DynamicControl rightBlock, bool isAttackerMine, bool invertSides = false)
    {
        int count = _mail.Battle.Attackers.Count > _mail.Battle.Reinforces.Count ? _mail.Battle.Attackers.Count : _mail.Battle.Reinforces.Count;
        if (count > 0)
        {
            AddChild(new VBorderSpacingControl(7));
            
            bool sideLeft = _mail.Battle.ResultType == BattleResultType.Victory;

            var root = AddChild(new HorizontalLayout(HorizontalAnchor.Center));

            var leftReinforces = root.AddChild(new ReinforcesDetailsBlock(sideLeft, left: true, showBack: false));
            var rightReinforces = root.AddChild(new ReinforcesDetailsBlock(!sideLeft, left: false, showBack: false));

            foreach (var attacker in _mail.Battle.Attackers)
            {
                if (!invertSides) leftReinforces.AddChild(new UserAttackersDetails(isAttackerMine, sideLeft, attacker));
                else rightReinforces.AddChild(new UserAttackersDetails(!isAttackerMine, !sideLeft, attacker));
            }

            foreach (var reinforce in _mail.Battle.Reinforces)
            {
                if (!invertSides) rightReinforces.AddChild(new UserReinforceDetails(isAttackerMine, sideLeft, reinforce));
                else leftReinforces.AddChild(new UserReinforceDetails(isAttackerMine, sideLeft, reinforce));
            }

            root.Update();
        }
    }
}
