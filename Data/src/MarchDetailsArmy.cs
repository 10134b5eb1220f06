/*
 * Shows the troops and hero of one march in its details panel, choosing what to reveal through
 * DataHelper.CanShowMarchValue. Units come either from the march's own surviving units or, for a
 * foreign march ending at a village or enemy city, from a merged list built once in CreateControls
 * from every attacking party plus the main party. The constructor subscribes to the march
 * manager's QueueChanged event and Clean unsubscribes, so updates for this march's timer key in
 * this city redraw the units until the block is cleaned.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Braredex.Vikings.Server.API;

public class MarchDetailsArmy : ArmyBaseBlock
{
    private readonly Data.MarchBaseData _marchBase;
    /// <summary>
    /// Stays null until AddBattlePartyUnits runs; while null, Units and UnitsCount fall back to the
    /// march's own survivors.
    /// </summary>
    private List<UnitData> _assaultUnitList;
    /// <summary>
    /// Sum of Survived over every merged party entry, kept in step with _assaultUnitList.
    /// </summary>
    private int _assaultUnitCount;

    public MarchDetailsArmy(Data.MarchBaseData march) : base(String.Empty)
    {
        _marchBase = march;

        // Must be paired with the unsubscribe in Clean, or the manager keeps a reference to this
        // block and keeps calling its handler after cleanup.
        Core.Game.MarchManager.QueueChanged += MarchChangedHandler;
    }

    protected override bool CanShowHero
    {
        get { return DataHelper.CanShowMarchValue(_marchBase, MarchInfoBlockTypes.Hero); }
    }

    protected override Data.BaseData ArmyData
    {
        get { return _marchBase; }
    }

    protected override Data.HeroData Hero
    {
        get
        {
            // For the player's own march the hero object is read from the city, and only when the
            // march reports HasHero; other marches carry their own hero.
            if (_marchBase is Data.MarchData && Data != null)
            {
                return _marchBase.HasHero ? Data.City.Hero : null;
            }
            return _marchBase.Hero;
        }
    }

    public override Point PreferableSize
    {
        get
        {
            Point size = base.PreferableSize;
            // Width is fixed and height is kept from the base layout.
            size.X = 722;
            return size;
        }
    }

    protected override int UnitsCount
    {
        get
        {
            // The merged list is used only for the two END types; any other type reads
            // SurvivedUnitCount even if the list exists.
            if (_assaultUnitList != null)
            {
                if (_marchBase.Type == MarchType.END_VILLAGE ||
                    _marchBase.Type == MarchType.END_ENEMY_CITY)
                {
                    return _assaultUnitCount;
                }
            }
            return _marchBase.SurvivedUnitCount;
        }
    }

    protected override List<UnitData> Units
    {
        get
        {
            if (_assaultUnitList != null)
            {
                if (_marchBase.Type == MarchType.END_VILLAGE ||
                    _marchBase.Type == MarchType.END_ENEMY_CITY)
                {
                    return _assaultUnitList;
                }
            }
            // Builds a fresh list on each read with Count taken from Survived, so an entry whose
            // Survived is 0 is still listed with a count of 0.
            var list = new List<UnitData>();

            _marchBase.UnitList.ForEach(unit =>
            {
                list.Add(new UnitData
                {
                    Id = unit.Id,
                    Count = unit.Survived
                });
            });
            return list;
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        // Only foreign marches arriving at a village or enemy city get the merged party list.
        if (_marchBase is Data.ForeignMarchData)
        {
            if (_marchBase.Type == MarchType.END_VILLAGE ||
                _marchBase.Type == MarchType.END_ENEMY_CITY)
            {
                Data.ForeignMarchData data = (Data.ForeignMarchData)_marchBase;
                AddBattlePartyUnits(data.AttakersList, data.Party);
            }
        }

        // Titles are replaced only for ENEMY_VILLAGE and ENEMY_CITY; other types keep the base
        // texts.
        if (_marchBase.Type != MarchType.ENEMY_VILLAGE &&
            _marchBase.Type != MarchType.ENEMY_CITY)
        {
            return;
        }
        ArmyTitleText = _marchBase is Data.MarchData
            ? Language.CommandCenter_MarchMoreDetailed_Screen.Troop
            : Language.CommandCenter_MarchMoreDetailed_Screen.TroopOfEnemy;

        ArmyCountText = Language.CommandCenter_MarchMoreDetailed_Screen.TotalNumberOfForces;
    }

    private void AddBattlePartyUnits(List<Data.BattlePartyData> battlePartyDatas, Data.BattlePartyData mainPlayerData)
    {
        _assaultUnitList = new List<UnitData>();
        _assaultUnitCount = 0;
        // Copies the attackers list so appending the main party, which goes last, leaves the
        // caller's list unchanged.
        var dataList = new List<Data.BattlePartyData>(battlePartyDatas);
        dataList.Add(mainPlayerData);
        for (var i = 0; i < dataList.Count; i++)
        {
            var partyData = dataList[i];
            for (int j = 0, jCount = partyData.Units.List.Count; j < jCount; j++)
            {
                var unitData = partyData.Units.List[j];
                var added = false;
                // Merges entries with the same Id across parties: party A with Id 3 and Survived
                // 10 plus party B with Id 3 and Survived 5 give one entry of 15, and
                // _assaultUnitCount grows by 15.
                for (var k = 0; k < _assaultUnitList.Count; k++)
                {
                    var assaultUnit = _assaultUnitList[k];
                    if (assaultUnit.Id != unitData.Id)
                    {
                        continue;
                    }
                    added = true;
                    assaultUnit.Count += unitData.Survived;
                    _assaultUnitCount += unitData.Survived;
                    break;
                }
                if (!added)
                {
                    _assaultUnitList.Add(new UnitData
                    {
                        Id = unitData.Id,
                        Count = unitData.Survived
                    });
                    _assaultUnitCount += unitData.Survived;
                }
            }
        }
        // Orders ascending by Id; for Ids 2 and 5 the comparer returns -3, so Id 2 comes first.
        _assaultUnitList.Sort((UnitData u1, UnitData u2) =>
        {
            return (int)u1.Id - (int)u2.Id;
        });
        
        // Redraws hero and units so they read the merged list just built instead of the march's
        // own units.
        UpdateHero();
        UpdateUnits();
    }

    public override void Clean()
    {
        Core.Game.MarchManager.QueueChanged -= MarchChangedHandler;
        base.Clean();
    }

    private void MarchChangedHandler(UpdateTypes type, int cityId, List<int> list)
    {
        // Ignores events for other cities and for marches whose TimerKey is not in the list; only
        // Update events redraw.
        if (cityId != Data.CityId)
        {
            return;
        }
        if (!list.Contains(_marchBase.TimerKey))
        {
            return;
        }
        if (type == UpdateTypes.Update)
        {
            UpdateUnits();
        }
    }

    protected override void UpdateUnits()
    {
        // Without Units permission only the total is shown with a hint, and the method returns
        // before the base draws any unit rows.
        if (!DataHelper.CanShowMarchValue(_marchBase, MarchInfoBlockTypes.Units))
        {
            UnitCount = Helper.FormatNumberWithSeparator(UnitsCount, 0);
            AddChild(new SimpleTextBlock(Language.CommandCenter_MarchMoreDetailed_Screen.ImproveBuildingWatchTowerToGetInformationAboutEnemyTroopThatIsAttackingYou, 5));
            return;
        }
        if (!DataHelper.CanShowMarchValue(_marchBase, MarchInfoBlockTypes.UnitsType))
        {
            AddChild(new SimpleTextBlock(Language.CommandCenter_MarchMoreDetailed_Screen.ImproveBuildingWatchTowerToGetInformationAboutExactNumberOfTroopOfEnemyThatIsAttackingYou, 5));
            // With Units but not UnitsType permission, unit rows are drawn with hidden counters;
            // without Observation they show the Near counter style.
            _counterType = ArmyUnit.UnitCounterType.Invisible;
        }
        else if (!DataHelper.CanShowMarchValue(_marchBase, MarchInfoBlockTypes.Observation))
        {
            _counterType = ArmyUnit.UnitCounterType.Near;
        }
        else
        {
            _counterType = ArmyUnit.UnitCounterType.Default;
        }
        base.UpdateUnits();
    }
}
