/*
 * Builds a scrollable list of statistic rows for one of three screens: power, help by resources,
 * or grabbed resources. ShowStatistics stores the player's statistics and the screen type, then
 * FillOtherStatistics clears the scroll and adds caption/value rows. The rows come from the
 * dictionary for that screen, or, on the power screen, from sums over the current city's
 * buildings, units, research and hero. CreateControls must run first, since it creates the scroll
 * and subscribes to game events based on the current screen type. Those events call
 * FillOtherStatistics again to refresh the list, and Clean removes the handlers.
 */
using Data;
using System.Collections.Generic;
using System;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

/* Displays different Statistics */
public partial class DetailOtherStatistics : DynamicControl
{
    /// <summary>
    /// Selects both which rows FillOtherStatistics builds and which game events CreateControls
    /// subscribes to.
    /// </summary>
    public enum OtherStatisticsType
    {
        Power,
        ResourcesHelp,
        GrabResources
    }

    /// <summary>
    /// Created in CreateControls and refilled by every FillOtherStatistics call, so ShowStatistics
    /// and the event handlers need CreateControls to have run first.
    /// </summary>
    protected Scroll _scroll;

    /// <summary>
    /// Reads Core.Game on every access instead of caching it, so each refresh uses whatever game
    /// object is current at that moment.
    /// </summary>
    private static Game Game { get { return Core.Game; } }

    /* Stores given statistics */
    private UserStatistic _userStatistics;
    /// <summary>
    /// Defaults to Power, the first enum value, until ShowStatistics sets it. CreateControls reads
    /// it once to pick its subscriptions, so changing it afterwards refreshes rows for the new type
    /// but keeps the old subscriptions.
    /// </summary>
    private OtherStatisticsType _warType;

    /* Contains statistics which only have ratio, with key statistics value and value statistics key */
    private Dictionary<StatisticType, KeyValuePair<StatisticType, string>> _ratiosDictionary =
        new Dictionary<StatisticType, KeyValuePair<StatisticType, string>>
        {
            {StatisticType.ProvidedHelp, new KeyValuePair<StatisticType, string> (StatisticType.RequestedHelp, Language.Stronghold_Statistics_HelpByResources_Screen.RatioOfRequestedProvidedHelp)},
            {StatisticType.ReceivedResources, new KeyValuePair<StatisticType, string> (StatisticType.SentResources, Language.Stronghold_Statistics_HelpByResources_Screen.RatioOfSentReceivedResources)}
        };

    /* Contains statistics and their titles which needs to be shown in Power Statistics */
    private Dictionary<StatisticType, string> _statisticTypesPower =
        new Dictionary<StatisticType, string>
        {
            {StatisticType.Power, Language.Stronghold_Statistics_Power_Screen.TotalPower}             
        };

    /* Contains statistics and their titles which needs to be shown in Help by Resources Statistics */
    private Dictionary<StatisticType, string> _statisticTypesHelpResources =
        new Dictionary<StatisticType, string>
        {
            {StatisticType.RequestedHelp, Language.Stronghold_Statistics_HelpByResources_Screen.RequestedHelpOfClan},
            {StatisticType.ProvidedHelp, Language.Stronghold_Statistics_HelpByResources_Screen.ProvidedHelpToClan},
            {StatisticType.SentResources, Language.Stronghold_Statistics_HelpByResources_Screen.SentToOtherPlayers},
            {StatisticType.ReceivedResources, Language.Stronghold_Statistics_HelpByResources_Screen.ReceivedFromOtherPlayers},

            {StatisticType.SentStone, Language.Stronghold_Statistics_HelpByResources_Screen.Stone},
            {StatisticType.SentWood, Language.Stronghold_Statistics_HelpByResources_Screen.Wood},
            {StatisticType.SentFood, Language.Stronghold_Statistics_HelpByResources_Screen.Food},
            {StatisticType.SentMetal, Language.Stronghold_Statistics_HelpByResources_Screen.Metal},
            {StatisticType.SentSilver, Language.Stronghold_Statistics_HelpByResources_Screen.Silver},
            {StatisticType.ReceivedStone, Language.Stronghold_Statistics_HelpByResources_Screen.Stone},
            {StatisticType.ReceivedWood, Language.Stronghold_Statistics_HelpByResources_Screen.Wood},
            {StatisticType.ReceivedFood, Language.Stronghold_Statistics_HelpByResources_Screen.Food},
            {StatisticType.ReceivedMetal, Language.Stronghold_Statistics_HelpByResources_Screen.Metal},
            {StatisticType.ReceivedSilver, Language.Stronghold_Statistics_HelpByResources_Screen.Silver}
        };

    /* Contains statistics and their titles which needs to be shown in Grabbed Resources Statistics */
    private Dictionary<StatisticType, string> _statisticTypesGrabResources =
        new Dictionary<StatisticType, string>
        {
            {StatisticType.ProducedResources, Language.Stronghold_Statistics_Looted_Screen.ProducedResources},
            {StatisticType.SpentResources, Language.Stronghold_Statistics_Looted_Screen.SpentResources},
            {StatisticType.GrabedResources, Language.Stronghold_Statistics_Looted_Screen.ProducedInCity},
            {StatisticType.BulgeResources, Language.Stronghold_Statistics_Looted_Screen.ProducedInResourceLocations},
            {StatisticType.LeechedResources, Language.Stronghold_Statistics_Looted_Screen.StolenResourcesFromOtherCities},
            {StatisticType.ProducedAtForeignMarch, Language.Stronghold_Statistics_Looted_Screen.StolenResourcesFromMyCity},
            {StatisticType.ProducedStone, StringFormat(Language.Stronghold_Statistics_Looted_Screen.Produced, Language.Stronghold_Statistics_Looted_Screen.Stone)},
            {StatisticType.ProducedWood, StringFormat(Language.Stronghold_Statistics_Looted_Screen.Produced, Language.Stronghold_Statistics_Looted_Screen.Wood)},
            {StatisticType.ProducedFood, StringFormat(Language.Stronghold_Statistics_Looted_Screen.Produced, Language.Stronghold_Statistics_Looted_Screen.Food)},
            {StatisticType.ProducedMetal, StringFormat(Language.Stronghold_Statistics_Looted_Screen.Produced, Language.Stronghold_Statistics_Looted_Screen.Metal)},
            {StatisticType.ProducedSilver, StringFormat(Language.Stronghold_Statistics_Looted_Screen.Produced, Language.Stronghold_Statistics_Looted_Screen.Silver)},
            {StatisticType.SpentStone, StringFormat(Language.Stronghold_Statistics_Looted_Screen.Spent, Language.Stronghold_Statistics_Looted_Screen.Stone)},
            {StatisticType.SpentWood, StringFormat(Language.Stronghold_Statistics_Looted_Screen.Spent, Language.Stronghold_Statistics_Looted_Screen.Wood)},
            {StatisticType.SpentFood, StringFormat(Language.Stronghold_Statistics_Looted_Screen.Spent, Language.Stronghold_Statistics_Looted_Screen.Food)},
            {StatisticType.SpentMetal, StringFormat(Language.Stronghold_Statistics_Looted_Screen.Spent, Language.Stronghold_Statistics_Looted_Screen.Metal)},
            {StatisticType.SpentSilver, StringFormat(Language.Stronghold_Statistics_Looted_Screen.Spent, Language.Stronghold_Statistics_Looted_Screen.Silver)},
            {StatisticType.GrabedStone, StringFormat(Language.Stronghold_Statistics_Looted_Screen.ProducedInPlayersCity, Language.Stronghold_Statistics_Looted_Screen.Stone)},
            {StatisticType.GrabedWood, StringFormat(Language.Stronghold_Statistics_Looted_Screen.ProducedInPlayersCity, Language.Stronghold_Statistics_Looted_Screen.Wood)},
            {StatisticType.GrabedFood, StringFormat(Language.Stronghold_Statistics_Looted_Screen.ProducedInPlayersCity, Language.Stronghold_Statistics_Looted_Screen.Food)},
            {StatisticType.GrabedMetal, StringFormat(Language.Stronghold_Statistics_Looted_Screen.ProducedInPlayersCity, Language.Stronghold_Statistics_Looted_Screen.Metal)},
            {StatisticType.GrabedSilver, StringFormat(Language.Stronghold_Statistics_Looted_Screen.ProducedInPlayersCity, Language.Stronghold_Statistics_Looted_Screen.Silver)},
            {StatisticType.BulgeStone, StringFormat(Language.Stronghold_Statistics_Looted_Screen.ProducedResourceInResourceLocations, Language.Stronghold_Statistics_Looted_Screen.Stone)},
            {StatisticType.BulgeWood, StringFormat(Language.Stronghold_Statistics_Looted_Screen.ProducedResourceInResourceLocations, Language.Stronghold_Statistics_Looted_Screen.Wood)},
            {StatisticType.BulgeFood, StringFormat(Language.Stronghold_Statistics_Looted_Screen.ProducedResourceInResourceLocations, Language.Stronghold_Statistics_Looted_Screen.Food)},
            {StatisticType.BulgeMetal, StringFormat(Language.Stronghold_Statistics_Looted_Screen.ProducedResourceInResourceLocations, Language.Stronghold_Statistics_Looted_Screen.Metal)},
            {StatisticType.BulgeSilver, StringFormat(Language.Stronghold_Statistics_Looted_Screen.ProducedResourceInResourceLocations, Language.Stronghold_Statistics_Looted_Screen.Silver)},
            {StatisticType.LeechedStone, StringFormat(Language.Stronghold_Statistics_Looted_Screen.StolenFromCitiesOfOtherPlayers, Language.Stronghold_Statistics_Looted_Screen.Stone)},
            {StatisticType.LeechedWood, StringFormat(Language.Stronghold_Statistics_Looted_Screen.StolenFromCitiesOfOtherPlayers, Language.Stronghold_Statistics_Looted_Screen.Wood)},
            {StatisticType.LeechedFood, StringFormat(Language.Stronghold_Statistics_Looted_Screen.StolenFromCitiesOfOtherPlayers, Language.Stronghold_Statistics_Looted_Screen.Food)},
            {StatisticType.LeechedMetal, StringFormat(Language.Stronghold_Statistics_Looted_Screen.StolenFromCitiesOfOtherPlayers, Language.Stronghold_Statistics_Looted_Screen.Metal)},
            {StatisticType.LeechedSilver, StringFormat(Language.Stronghold_Statistics_Looted_Screen.StolenFromCitiesOfOtherPlayers, Language.Stronghold_Statistics_Looted_Screen.Silver)},
            {StatisticType.ProducedForeignStone, StringFormat(Language.Stronghold_Statistics_Looted_Screen.StolenFromPlayersCity, Language.Stronghold_Statistics_Looted_Screen.Stone)},
            {StatisticType.ProducedForeignWood, StringFormat(Language.Stronghold_Statistics_Looted_Screen.StolenFromPlayersCity, Language.Stronghold_Statistics_Looted_Screen.Wood)},
            {StatisticType.ProducedForeignFood, StringFormat(Language.Stronghold_Statistics_Looted_Screen.StolenFromPlayersCity, Language.Stronghold_Statistics_Looted_Screen.Food)},
            {StatisticType.ProducedForeignMetal, StringFormat(Language.Stronghold_Statistics_Looted_Screen.StolenFromPlayersCity, Language.Stronghold_Statistics_Looted_Screen.Metal)},
            {StatisticType.ProducedForeignSilver, StringFormat(Language.Stronghold_Statistics_Looted_Screen.StolenFromPlayersCity, Language.Stronghold_Statistics_Looted_Screen.Silver)},

            {StatisticType.BulgeTime, Language.Stronghold_Statistics_Looted_Screen.TotalTimeSpentOnProductionInResourceLocations},
            {StatisticType.BulgeStoneTime, StringFormat(Language.Stronghold_Statistics_Looted_Screen.SpentTimeOnProduction, Language.Stronghold_Statistics_Looted_Screen.Stone)},
            {StatisticType.BulgeWoodTime, StringFormat(Language.Stronghold_Statistics_Looted_Screen.SpentTimeOnProduction, Language.Stronghold_Statistics_Looted_Screen.Wood)},
            {StatisticType.BulgeFoodTime, StringFormat(Language.Stronghold_Statistics_Looted_Screen.SpentTimeOnProduction, Language.Stronghold_Statistics_Looted_Screen.Food)},
            {StatisticType.BulgeMetalTime, StringFormat(Language.Stronghold_Statistics_Looted_Screen.SpentTimeOnProduction, Language.Stronghold_Statistics_Looted_Screen.Metal)},
            {StatisticType.BulgeSilverTime, StringFormat(Language.Stronghold_Statistics_Looted_Screen.SpentTimeOnProduction, Language.Stronghold_Statistics_Looted_Screen.Silver)}
        };

    /// <summary>
    /// Set by the server's city-resource event and consumed by ResourcesChanged. The
    /// grabbed-resources list rebuilds only when that server event has fired before a CityManager
    /// resource change.
    /// </summary>
    private bool _cytyResourceChanged;
    /// <summary>
    /// One-shot flag for FrameLateUpdate. Nothing resets it, so later refreshes depend on the
    /// Update call at the end of FillOtherStatistics.
    /// </summary>
    private bool _lateUpdated;

    /* Sets properties of "Other Statistics" Screen */
    public DetailOtherStatistics() : base("EmptyControl")
    {
        // Lets the control stretch in both directions so the scroll can fill the space it is
        // given.
        IsFlexibleHeight = IsFlexibleWidth = true;
    }

    /* If both values are empty returns error description */
    private static string StringFormat(string str, string value)
    {
        // Only the case where both inputs are null or empty is intercepted. Any other pair goes to
        // string.Format with value filling the {0} slot; for example, a format such as "Produced
        // {0}" with "Stone" gives "Produced Stone".
        if (string.IsNullOrEmpty(str) && string.IsNullOrEmpty(value))
        {
            // Returns a diagnostic text embedding both inputs, so a missing localisation shows up
            // visibly as a row label instead of a blank.
            return "строка = " + str + " значение = " + value;
        }

        // Runs while the field initialisers build the grabbed-resources labels, so those labels
        // are fixed from the language strings available at construction time.
        return string.Format(str, value);
    }

    public override void Clean()
    {
        // All six handlers are removed whatever screen type was subscribed. Removing a handler
        // that was never added to a standard event has no effect, so one Clean serves every type.
        Game.UserManager.UserChanged -= UserChanged;
        Game.BuildingManager.Changed -= BuildingChanged;
        Game.UnitsManager.Changed -= UnitsChanged;
        Game.ResearchManager.Changed -= ResearchChanged;
        Game.CityManager.ResourcesChanged -= ResourcesChanged;
        Core.Server.City.CityResourceChanged -= CityResourceChangedHandler;

        // Handlers are detached before the base cleanup so that no game event can call
        // FillOtherStatistics during or after teardown.
        base.Clean();
    }

    protected override void CreateControls()
    {
        // The scroll must exist before any subscription below, because each handler ends in
        // FillOtherStatistics, which clears and refills it.
        _scroll = new Scroll();
        AddChild(_scroll);

        // Power rows depend on live city data, so they refresh on user, building, unit and
        // research changes. ResourcesHelp subscribes to nothing and only changes through
        // ShowStatistics.
        if (_warType == OtherStatisticsType.Power)
        {
            Game.UserManager.UserChanged += UserChanged;
            Game.BuildingManager.Changed += BuildingChanged;
            Game.UnitsManager.Changed += UnitsChanged;
            Game.ResearchManager.Changed += ResearchChanged;
        }
        else if (_warType == OtherStatisticsType.GrabResources)
        {
            // Both resource events are needed: the server handler only raises the flag, and the
            // CityManager handler performs the rebuild.
            Game.CityManager.ResourcesChanged += ResourcesChanged;
            Core.Server.City.CityResourceChanged += CityResourceChangedHandler;
        }
    }

    private void CityResourceChangedHandler(CityResourceEventData v)
    {
        // The event data is ignored; only the fact that the server reported a change matters.
        _cytyResourceChanged = true;
    }

    private void ResourcesChanged()
    {
        if (_cytyResourceChanged)
        {
            // The flag is cleared before rebuilding, so one server notification causes at most one
            // refill, however many CityManager resource events follow it.
            _cytyResourceChanged = false;
            FillOtherStatistics(_warType);
        }
    }

    private void ResearchChanged(UpdateTypes type, List<ResearchType> list)
    {
        // The change type and research list are ignored; any research change rebuilds the whole
        // list.
        UserChanged();
    }

    private void UnitsChanged(UpdateTypes type, int cityId, List<UnitId> list)
    {
        // The change details are ignored; any unit change in any city triggers a full rebuild of
        // the current type's rows.
        UserChanged();
    }

    private void BuildingChanged(UpdateTypes type, int cityId, List<int> list)
    {
        // The building ids are ignored, and any building change triggers a full rebuild.
        UserChanged();
    }

    private void UserChanged()
    {
        // Uses the stored type, so event-driven refreshes keep whichever screen ShowStatistics
        // last selected.
        FillOtherStatistics(_warType);
    }

    public void ShowStatistics(OtherStatisticsType warType, UserStatistic userStatistic)
    {
        // Stored before filling because FillOtherStatistics reads the non-power values from
        // _userStatistics, and later event refreshes reuse the same object.
        _userStatistics = userStatistic;
        _warType = warType;
        FillOtherStatistics(warType);
    }

    private void FillOtherStatistics(OtherStatisticsType warType)
    {
        // Clearing first keeps repeated refreshes from stacking duplicate rows.
        _scroll.CleanChilds();
        // The empty dictionary only covers an enum value the switch does not name; every listed
        // type replaces it.
        var activeStatistics = new Dictionary<StatisticType, string>();
        switch (warType)
        {
            case OtherStatisticsType.Power:
                activeStatistics = _statisticTypesPower;
                break;
            case OtherStatisticsType.ResourcesHelp:
                activeStatistics = _statisticTypesHelpResources;
                break;
            case OtherStatisticsType.GrabResources:
                activeStatistics = _statisticTypesGrabResources;
                break;
        }

        // The power screen takes its figures from live game data, while the other two screens read
        // values from _userStatistics.
        if (warType != OtherStatisticsType.Power)
        {
            /* If in Other Statistics from Power Statistics, only Power is displayed, else all
               active Statistics, and Ratio if statistic is displayed in _ratiosDictionary */
            foreach (var statisctic in activeStatistics) 
            {
                float val;
                // A header row, created with item type 1 and no value, is inserted before
                // SentStone. Together with the header after SentSilver, it groups the per-resource
                // Sent rows, so the layout follows the dictionary's enumeration order.
                if (warType == OtherStatisticsType.ResourcesHelp && statisctic.Key == StatisticType.SentStone)
                {
                    _scroll.AddChild(CreateItem(1, Language.Stronghold_Statistics_HelpByResources_Screen.SentToOtherPlayers, string.Empty));
                    _scroll.AddChild(new VBorderSpacingControl(5));
                }
                // When a statistic is missing, TryGetValue leaves val at 0, so absent entries
                // display as zero instead of being skipped.
                _userStatistics.Statistics.TryGetValue(statisctic.Key, out val);

                // Duration statistics hold seconds and are shown as a time text; every other
                // statistic is shown as a whole number with comma separators.
                if ((statisctic.Key == StatisticType.BulgeTime) || (statisctic.Key == StatisticType.BulgeFoodTime)
                    || (statisctic.Key == StatisticType.BulgeWoodTime) || (statisctic.Key == StatisticType.BulgeMetalTime)
                    || (statisctic.Key == StatisticType.BulgeStoneTime) || (statisctic.Key == StatisticType.BulgeSilverTime) 
                    || (statisctic.Key == StatisticType.ProducedForeignTime))
                {
                    _scroll.AddChild(CreateItem(0, statisctic.Value, Helper.SecondsToString(val, " ")));
                }
                else
                {
                    _scroll.AddChild(CreateItem(0, statisctic.Value, Helper.FormatNumberWithSeparator(val, 0, ",")));
                }
                _scroll.AddChild(new VBorderSpacingControl(5));

                // CheckForRatio signals "no ratio" with a key of 0, so the test below relies on no
                // ratio-bearing statistic having the enum value 0.
                var temp = CheckForRatio(statisctic.Key); // Temp, damit die Funktion nicht mehrmals aufgerufen wird
                if (temp.Key != 0)
                {
                    float val1;
                    // val1 is the paired statistic, used as the numerator, and val2 is the row's
                    // own statistic. For example, RequestedHelp 10 and ProvidedHelp 3 give 3.333…,
                    // which Math.Round turns into 3.33 and is shown right after the ProvidedHelp
                    // row.
                    _userStatistics.Statistics.TryGetValue(temp.Value.Key, out val1);
                    float val2;
                    _userStatistics.Statistics.TryGetValue(temp.Key, out val2);
                    // A dash replaces the ratio when either value is zero or negative, which also
                    // keeps the division from using a zero divisor.
                    _scroll.AddChild(CreateItem(0, temp.Value.Value,
                                         val1 > 0 && val2 > 0
                                             ? Helper.FormatNumberWithSeparator((float)Math.Round(val1/val2, 2), 2, ",")
                                             : "-"));
                    _scroll.AddChild(new VBorderSpacingControl(5));
                }
                if (warType == OtherStatisticsType.ResourcesHelp && statisctic.Key == StatisticType.SentSilver)
                {
                    // The second header closes the Sent group and opens the Received group, so it
                    // depends on SentSilver being the last Sent entry enumerated.
                    _scroll.AddChild(CreateItem(1, Language.Stronghold_Statistics_HelpByResources_Screen.ReceivedFromOtherPlayers, string.Empty));
                    _scroll.AddChild(new VBorderSpacingControl(5));
                }
            }
        }
        else
        {
            // The total comes straight from Game.User.Power and is not the sum of the category
            // rows below. The category rows are recomputed from dictionary data on each refresh.
            _scroll.AddChild(CreateItem(0, Language.Stronghold_Statistics_Power_Screen.TotalPower,
                                        Helper.FormatNumberWithSeparator(Game.User.Power, 0, ",")));
            _scroll.AddChild(new VBorderSpacingControl(5));

            _scroll.AddChild(CreateItem(0, Language.Stronghold_Statistics_Power_Screen.Buildings,
                                        Helper.FormatNumberWithSeparator(GetBuildingPower(), 0, ",")));
            _scroll.AddChild(new VBorderSpacingControl(5));

            _scroll.AddChild(CreateItem(0, Language.Stronghold_Statistics_Power_Screen.Forces,
                                        Helper.FormatNumberWithSeparator(GetArmyPower(), 0, ",")));
            _scroll.AddChild(new VBorderSpacingControl(5));

            _scroll.AddChild(CreateItem(0, Language.Stronghold_Statistics_Power_Screen.Researches,
                                        Helper.FormatNumberWithSeparator(GetResearchPower(), 0, ",")));
            _scroll.AddChild(new VBorderSpacingControl(5));

            _scroll.AddChild(CreateItem(0, Language.Stronghold_Statistics_Power_Screen.Hero,
                                        Helper.FormatNumberWithSeparator(GetHeroPower(), 0, ",")));
            _scroll.AddChild(new VBorderSpacingControl(5));

            _scroll.AddChild(CreateItem(0, Language.Stronghold_Statistics_Power_Screen.Quests,
                                        Helper.FormatNumberWithSeparator(Game.User.QuestPower, 0, ",")));
            _scroll.AddChild(new VBorderSpacingControl(5));
        }

        // Refreshes the scroll after all rows are added, so its layout reflects the new content.
        _scroll.Update();
    }

    /* Updates the scroll once after the first late update */
    protected override void FrameLateUpdate()
    {
        base.FrameLateUpdate();
        if (!_lateUpdated)
        {
            // One extra Update after the first late frame, after base late-frame processing has
            // run, so the scroll layout is refreshed once more after its first frame.
            _scroll.Update();
            _lateUpdated = true;
        }
    }

    /* Returns power of user's hero */
    private static float GetHeroPower()
    {
        float power = 0f;

        // Levels are counted from 1 up to the current level. For example, level 3 sums
        // HeroLevels[1], [2] and [3], and level 0 gives 0. HeroLevels needs an entry for every
        // index up to the hero's level.
        for (int i = 1; i <= Game.User.CurrentCity.Hero.Level; i++)
        {
            power += Game.Dictionary.HeroLevels[i].Power;
        }
        return power;
    }

    /* Checks if statistic is contained in _ratiosDictionary */
    private KeyValuePair<StatisticType, KeyValuePair<StatisticType, string>> CheckForRatio(StatisticType key)
    {
        // A linear scan over the ratio table; returns the whole entry, so the caller gets both the
        // paired statistic and its caption.
        foreach (var ration in _ratiosDictionary)
        {
            if (ration.Key == key)
            {
                return ration;
            }
        }
        // The sentinel has key 0 and an empty caption, which FillOtherStatistics treats as "no
        // ratio for this row".
        return new KeyValuePair<StatisticType, KeyValuePair<StatisticType, string>>(0, new KeyValuePair<StatisticType, string>(0, string.Empty));
    }

    /* Returns power of buildings in user's city */
    private static float GetBuildingPower()
    {
        float power = 0f;
        BuildingData buildingDatum;
        foreach (var buildingData in Game.User.CurrentCity.Buildings)
        {
            buildingDatum = buildingData.Value;
            // Null entries in the city's building map are skipped, so they add no power.
            if (buildingDatum != null)
            {
                // Building power is cumulative over levels. For example, a building at level 2
                // adds Levels[1].Power plus Levels[2].Power.
                for (int i = 1; i <= buildingDatum.Level; i++)
                {
                    power += buildingDatum.Building.Levels[i].Power;
                }
            }

        }
        return power;
    }

    /* Returns power of user's researches */
    private static float GetResearchPower()
    {
        float power = 0f;
        // Each entry pairs a research key with the level the user has reached.
        foreach (var research in Game.User.Research)
        {
            DictionaryInfo.Research researchInfo;
            // Researches missing from the game dictionary are skipped instead of stopping the sum.
            if (!Game.Dictionary.Research.TryGetValue(research.Key, out researchInfo))
                continue;
            // As with buildings, the power of every level from 1 to the reached level is added.
            // For example, level 2 adds Levels[1].Power plus Levels[2].Power.
            for (int i = 1; i <= research.Value; i++)
            {
                power += researchInfo.Levels[i].Power;
            }
        }
        return power;
    }

    /* Returns power of units in user's city and on the road */
    private static float GetArmyPower()
    {
        float power = 0f;
        // Iterates every unit type in the game dictionary, not just the units the city owns, and
        // adds power from both city stock and march.
        foreach (var unit in Game.Dictionary.Units)
        {
            UnitData unitDatum = DataHelper.GetUnitById(unit.Value.Id, Game.User.CurrentCityId);
            if (unitDatum != null)
            {
                if (unitDatum.Count > 0)
                {
                    // City units use the power from their own unit data. For example, 10 units of
                    // power 4 add 40.
                    power += unitDatum.Unit.Power*unitDatum.Count;
                }
            }
            // Marching units use the dictionary entry's power and are added even when the city has
            // no stock of that unit. For example, 3 marching units of power 4 add 12, making 52
            // together with the city example above.
            power += unit.Value.Power*DataHelper.GetUnitInMarchNumber(unit.Value.Id, Game.User.CurrentCityId);
        }
        return power;
    }

    /* Returns new Statistics Item to populate Scroll */
    private static DetailTownStatisticsItem CreateItem(int type, string caption, string value, string level = "")
    {
        // Type 0 is used for value rows and type 1 for section headers. The level text defaults to
        // empty, and the final argument is always false here.
        return new DetailTownStatisticsItem(type, caption, value, level, false);
    }
}
