/*
 * Builds a scrolling list of war statistic rows for one of six tabs; each row is a caption and a
 * number read from a user statistics object. ShowStatistics stores the chosen tab and statistics,
 * then FillWarStatistics clears the scroll and picks the caption dictionary for that tab. For each
 * entry it adds a value row, and, when that key is the denominator of a known ratio, a ratio row
 * right after it. The Hero tab first gets level, experience and skill bonus rows. CreateControls
 * subscribes to hero XP changes and Clean unsubscribes, so while the control lives each XP change
 * rebuilds the list from the stored tab and statistics.
 */
using System;
using System.Collections.Generic;
using Braredex.Vikings.Server.API;


/// <summary>
/// A flexible-size control whose only child is a scroll; every row it shows is rebuilt from scratch
/// on each fill, so the scroll holds no state between fills.
/// </summary>
public class DetailWarStatistics : DynamicControl
{
    /// <summary>
    /// Selects which caption dictionary FillWarStatistics walks; each member maps to exactly one of
    /// the six dictionaries below.
    /// </summary>
    public enum WarStatisticsType
    {
        /// <summary>
        /// Uses _statisticTypesCommon: overall forces, wins and defeats, and per-unit trained,
        /// recovered, destroyed and lost counts.
        /// </summary>
        Common,
        /// <summary>
        /// Uses _statisticTypesAttack: total, successful and unsuccessful attacks, overall and
        /// split by cities and resource locations.
        /// </summary>
        Attack,
        /// <summary>
        /// Uses _statisticTypesDefence, which mirrors the attack tab for defenses.
        /// </summary>
        Defence,
        /// <summary>
        /// Uses _statisticTypesSpy: espionage counts, spy kills and losses, and defenses against
        /// enemy espionage.
        /// </summary>
        Spy,
        /// <summary>
        /// Uses _statisticTypesReinforce.
        /// </summary>
        Reinforce,
        /// <summary>
        /// Uses _statisticTypesHero. It is the only tab that also gets the level, experience and
        /// skill rows from FillHeroBonusesStatistics.
        /// </summary>
        Hero
    }

    /// <summary>
    /// Created in CreateControls and cleared at the start of every fill. FillWarStatistics and
    /// FillHeroBonusesStatistics need it to exist before they run.
    /// </summary>
    protected Scroll _scroll;

    /// <summary>
    /// The statistics last passed to ShowStatistics. Later rebuilds triggered by hero XP changes
    /// read from this object again, not from a fresh copy.
    /// </summary>
    private Data.UserStatistic _userStatistics;

    /// <summary>
    /// Remembers the tab last shown, so HeroChangedHandler can rebuild the same tab.
    /// </summary>
    private WarStatisticsType _warType;

    /// <summary>
    /// Maps a denominator statistic to a pair of (numerator statistic, ratio caption). When
    /// FillWarStatistics reaches a row whose key is in this table, it adds a ratio row of numerator
    /// divided by denominator right below it. A key that appears in several tab dictionaries, such
    /// as SpiesLost in both Common and Spy, gets its ratio row in each of those tabs. Each key may
    /// appear only once, because a duplicate key in a Dictionary initializer throws
    /// ArgumentException when the control is constructed.
    /// </summary>
    private readonly Dictionary<StatisticType, KeyValuePair<StatisticType, string>> _ratiosDictionary = new Dictionary
        <StatisticType, KeyValuePair<StatisticType, string>>
            {
                {
                    StatisticType.Loses,
                    new KeyValuePair<StatisticType, string>(StatisticType.DestroyedEnemyForces, Language.Stronghold_Statistics_Common_Screen.RatioKillsLosses)
                },
                {
                    StatisticType.Defeats,
                    new KeyValuePair<StatisticType, string>(StatisticType.Victories, Language.Stronghold_Statistics_Common_Screen.RatioWinsDefeats)
                },
                {
                    StatisticType.UnsuccessfulAttacks,
                    new KeyValuePair<StatisticType, string>(StatisticType.SuccessfulAttacks, Language.Stronghold_Statistics_Common_Screen.RatioOfSuccessfulUnsuccessfulAttacks)
                },
                {
                    StatisticType.UnsuccessfulAttacksOnCities,
                    new KeyValuePair<StatisticType, string>(StatisticType.SuccessfulAttacksOnCities, Language.Stronghold_Statistics_Attack_Screen.RatioOfSuccessfulUnsuccessfulAttacksOnCities)
                },
                {
                    StatisticType.UnsuccessfulAttacksOnResourceLocations,
                    new KeyValuePair<StatisticType, string>(StatisticType.SuccessfulAttacksOnResourceLocations, Language.Stronghold_Statistics_Attack_Screen.RatioWinsDefeatsOfAttacksOnResourseLocations)
                },
                {
                    StatisticType.UnsuccessfulDefenses,
                    new KeyValuePair<StatisticType, string>(StatisticType.SuccessfulDefenses, Language.Stronghold_Statistics_Defense_Screen.RatioOfSuccessfulUnsuccessfulDefenses)
                },
                {
                    StatisticType.UnsuccessfulDefensesCityOfPlayer,
                    new KeyValuePair<StatisticType, string>(StatisticType.SuccessfulDefensesCityOfPlayer, Language.Stronghold_Statistics_Defense_Screen.RatioOfSuccessfulUnsuccessfulDefensesCityOfPlayer)
                },
                {
                    StatisticType.UnsuccessfulDefensesOfResourceLocations,
                    new KeyValuePair<StatisticType, string>(StatisticType.SuccessfulDefensesOfResourceLocations, Language.Stronghold_Statistics_Defense_Screen.RatioOfSuccessfulUnsuccessfulDefensesOfResourceLocations)
                },
                {
                    StatisticType.LostForcesOfReinforcements,
                    new KeyValuePair<StatisticType, string>(StatisticType.KilledEnemyForcesByReinforcements, Language.Stronghold_Statistics_Reinforcements_Screen.RatioOfKillsLossesInReinforcements)
                },
                {
                    StatisticType.DefeatsOfReinforcements,
                    new KeyValuePair<StatisticType, string>(StatisticType.VictoryOfReinforcements, Language.Stronghold_Statistics_Reinforcements_Screen.RatioOfWinsDefeatsOfYourReinforcements)
                },
                {
                    StatisticType.HeroLoses,
                    new KeyValuePair<StatisticType, string>(StatisticType.HeroDestroyedUnits, Language.Stronghold_Statistics_Common_Screen.RatioKillsLosses)
                },
                {
                    StatisticType.HeroDefeats,
                    new KeyValuePair<StatisticType, string>(StatisticType.HeroVictories, Language.Stronghold_Statistics_Common_Screen.RatioWinsDefeats)
                },
                {
                    StatisticType.HeroUnsuccessfulAttacks,
                    new KeyValuePair<StatisticType, string>(StatisticType.HeroSuccessfulAttacks, Language.Stronghold_Statistics_Common_Screen.RatioOfSuccessfulUnsuccessfulAttacks)
                },
                {
                    StatisticType.HeroUnsuccessfulDefenses,
                    new KeyValuePair<StatisticType, string>(StatisticType.HeroSuccessfulDefenses, Language.Stronghold_Statistics_Defense_Screen.RatioOfSuccessfulUnsuccessfulDefenses)
                },
                {
                    StatisticType.HeroUnsuccessfulAttacksOnCities,
                    new KeyValuePair<StatisticType, string>(StatisticType.HeroSuccessfulAttacksOnCities, Language.Stronghold_Statistics_Attack_Screen.RatioOfSuccessfulUnsuccessfulAttacksOnCities)
                },
                {
                    StatisticType.HeroUnsuccessfulDefensesCityOfPlayer,
                    new KeyValuePair<StatisticType, string>(StatisticType.HeroSuccessfulDefensesCityOfPlayer, Language.Stronghold_Statistics_Defense_Screen.RatioOfSuccessfulUnsuccessfulDefensesCityOfPlayer)
                },
                {
                    StatisticType.HeroUnsuccessfulAttacksOnResourceLocations,
                    new KeyValuePair<StatisticType, string>(StatisticType.HeroSuccessfulAttacksOnResourceLocations, Language.Stronghold_Statistics_Attack_Screen.RatioWinsDefeatsOfAttacksOnResourseLocations)
                },
                {
                    StatisticType.HeroUnsuccessfulDefensesOfResourceLocations,
                    new KeyValuePair<StatisticType, string>(StatisticType.HeroSuccessfulDefensesOfResourceLocations, Language.Stronghold_Statistics_Defense_Screen.RatioOfSuccessfulUnsuccessfulDefensesOfResourceLocations)
                },
                {
                    StatisticType.HeroUnsuccessfulEspionages,
                    new KeyValuePair<StatisticType, string>(StatisticType.HeroSuccessfulEspionages, Language.Stronghold_Statistics_Espionage_Screen.RatioOfSuccessfulUnsuccessfulEspionages)
                },
                {
                    StatisticType.HeroUnsuccessfulDefensesAgainstEnemyEspionage,
                    new KeyValuePair<StatisticType, string>(StatisticType.TotalDefensesAgainstEnemyEspionageHero, Language.Stronghold_Statistics_Espionage_Screen.RatioOfSuccessfulUnsuccessfulDefensesAgainstEspionage)
                },
                {
                    StatisticType.UnsuccessfulEspionages,
                    new KeyValuePair<StatisticType, string>(StatisticType.SuccessfulEspionages,Language.Stronghold_Statistics_Espionage_Screen.RatioOfSuccessfulUnsuccessfulEspionages)
                },
                {
                    StatisticType.SpiesLost,
                    new KeyValuePair<StatisticType, string>(StatisticType.DestroyedSpies, Language.Stronghold_Statistics_Espionage_Screen.RatioOfKillsLossesOfSpies)
                },
                {
                    StatisticType.UnsuccessfulDefensesAgainstEnemyEspionage,
                    new KeyValuePair<StatisticType, string>(StatisticType.TotalDefensesAgainstEnemyEspionage, Language.Stronghold_Statistics_Espionage_Screen.RatioOfSuccessfulUnsuccessfulDefensesAgainstEspionage)
                },
            };

    /// <summary>
    /// Statistic key to caption for the Common tab. Rows appear in the order the dictionary
    /// enumerates them. Loses, Defeats and SpiesLost are ratio keys, so each of them is followed by
    /// its ratio row. ArmyMoving is shown with no decimals, like every other count.
    /// </summary>
    private readonly Dictionary<StatisticType, string> _statisticTypesCommon = new Dictionary<StatisticType, string>
        {
            {
                StatisticType.DestroyedEnemyForces,
                Language.Stronghold_Statistics_Common_Screen.DestroyedEnemyForces
            },
            {
                StatisticType.Loses,
                Language.Stronghold_Statistics_Common_Screen.LostForces
            },
            {
                StatisticType.TrainedWarriors,
                Language.Stronghold_Statistics_Common_Screen.TrainedWarriors
            },
            {
                StatisticType.Victories,
                Language.Stronghold_Statistics_Common_Screen.Wins
            },
            {
                StatisticType.Defeats,
                Language.Stronghold_Statistics_Common_Screen.Defeats
            },
            {
                StatisticType.RecoveredWarriors,
                Language.Stronghold_Statistics_Common_Screen.RecoveredWarriorsInInfirmary
            },
            {
                StatisticType.MaxSizeOfTroop,
                Language.Stronghold_Statistics_Common_Screen.MaxSizeOfTroop
            },
            {
                StatisticType.TrainedInfantrymen,
                Language.Stronghold_Statistics_Common_Screen.TrainedInfantrymen
            },
            {
                StatisticType.RecoveredInfantrymen,
                Language.Stronghold_Statistics_Common_Screen.RecoveredInfantrymenInInfirmary
            },
            {
                StatisticType.DestroyedInfantrymen,
                Language.Stronghold_Statistics_Common_Screen.DestroyedOfEnemyInfantrymen
            },
            {
                StatisticType.LostInfantrymen,
                Language.Stronghold_Statistics_Common_Screen.LostInfantrymen
            },
            {
                StatisticType.TrainedMarksman,
                Language.Stronghold_Statistics_Common_Screen.TrainedMarksmen
            },
            {
                StatisticType.RecoveredMarksman,
                Language.Stronghold_Statistics_Common_Screen.RecoveredMarksmenInInfirmary
            },
            {
                StatisticType.DestroyedMarksman,
                Language.Stronghold_Statistics_Common_Screen.DestroyedOfEnemyMarksmen
            },
            {
                StatisticType.LostMarksman,
                Language.Stronghold_Statistics_Common_Screen.LostMarksmen
            },
            {
                StatisticType.TrainedCavalry,
                Language.Stronghold_Statistics_Common_Screen.TrainedCavalry
            },
            {
                StatisticType.RecoveredCavalry,
                Language.Stronghold_Statistics_Common_Screen.RecoveredCavalryInInfirmary
            },
            {
                StatisticType.DestroyedCavalry,
                Language.Stronghold_Statistics_Common_Screen.DestroyedOfEnemyCavalry
            },
            {
                StatisticType.LostCavalry,
                Language.Stronghold_Statistics_Common_Screen.LostCavalry
            },
            {
                StatisticType.TrainedKillers,
                Language.Stronghold_Statistics_Common_Screen.TrainedKillers
            },
            {
                StatisticType.RecoveredKillers,
                Language.Stronghold_Statistics_Common_Screen.RecoveredKillersInInfirmary
            },
            {
                StatisticType.DestroyedKillers,
                Language.Stronghold_Statistics_Common_Screen.DestroyedOfEnemyKillers
            },
            {
                StatisticType.LostKillers,
                Language.Stronghold_Statistics_Common_Screen.LostKillers
            },
            {
                StatisticType.TrainedArtillery,
                Language.Stronghold_Statistics_Common_Screen.TrainedSiege
            },
            {
                StatisticType.RecoveredArtillery,
                Language.Stronghold_Statistics_Common_Screen.RecoveredSiegeInInfirmary
            },
            {
                StatisticType.DestroyedArtillery,
                Language.Stronghold_Statistics_Common_Screen.DestroyedOfEnemySiege
            },
            {
                StatisticType.LostArtillery,
                Language.Stronghold_Statistics_Common_Screen.LostSiege
            },
            {
                StatisticType.TrainedSpies,
                Language.Stronghold_Statistics_Common_Screen.TrainedSpies
            },
            {
                StatisticType.RecoveredSpies,
                Language.Stronghold_Statistics_Common_Screen.RecoveredSpiesInInfirmary
            },
            {
                StatisticType.DestroyedSpies,
                Language.Stronghold_Statistics_Common_Screen.DestroyedOfEnemySpies
            },
            {
                StatisticType.SpiesLost,
                Language.Stronghold_Statistics_Common_Screen.LostSpies
            },
            {
                StatisticType.ArmyMoving,
                Language.Stronghold_Statistics_Common_Screen.DistanceTraveledByArmyKm
            }
        };

    /// <summary>
    /// Attack tab captions. UnsuccessfulAttacks and the two unsuccessful-on-cities and
    /// unsuccessful-on-resource-locations keys are ratio keys. Each therefore gets a
    /// successful/unsuccessful ratio row after its own row.
    /// </summary>
    private readonly Dictionary<StatisticType, string> _statisticTypesAttack = new Dictionary<StatisticType, string>
        {
            {
                StatisticType.TotalAttacks,
                Language.Stronghold_Statistics_Common_Screen.TotalAttacks
            },
            {
                StatisticType.SuccessfulAttacks,
                Language.Stronghold_Statistics_Common_Screen.SuccessfulAttacks
            },
            {
                StatisticType.UnsuccessfulAttacks,
                Language.Stronghold_Statistics_Common_Screen.UnsuccessfulAttacks
            },
            {
                StatisticType.TotalAttacksOnCitiesMade,
                Language.Stronghold_Statistics_Attack_Screen.TotalAttacksOnCitiesMade
            },
            {
                StatisticType.SuccessfulAttacksOnCities,
                Language.Stronghold_Statistics_Attack_Screen.SuccessfulAttacksOnCities
            },
            {
                StatisticType.UnsuccessfulAttacksOnCities,
                Language.Stronghold_Statistics_Attack_Screen.UnsuccessfulAttacksOnCities
            },
            {
                StatisticType.TotalAttacksMadeOnResourseLocations,
                Language.Stronghold_Statistics_Attack_Screen.TotalAttacksMadeOnResourseLocations
            },
            {
                StatisticType.SuccessfulAttacksOnResourceLocations,
                Language.Stronghold_Statistics_Attack_Screen.SuccessfulAttacksOnResourceLocations
            },
            {
                StatisticType.UnsuccessfulAttacksOnResourceLocations,
                Language.Stronghold_Statistics_Attack_Screen.UnsuccessfulAttacksOnResourceLocations
            }
        };

    /// <summary>
    /// Defence tab captions. The three unsuccessful-defense keys are ratio keys and are each
    /// followed by a successful/unsuccessful ratio row.
    /// </summary>
    private readonly Dictionary<StatisticType, string> _statisticTypesDefence = new Dictionary<StatisticType, string>
        {
            {
                StatisticType.TotalDefenses,
                Language.Stronghold_Statistics_Defense_Screen.TotalDefenses
            },
            {
                StatisticType.SuccessfulDefenses,
                Language.Stronghold_Statistics_Defense_Screen.SuccessfulDefenses
            },
            {
                StatisticType.UnsuccessfulDefenses,
                Language.Stronghold_Statistics_Defense_Screen.UnsuccessfulDefenses
            },
            {
                StatisticType.TotalDefensesCityOfPlayer,
                Language.Stronghold_Statistics_Defense_Screen.TotalDefensesCityOfPlayer
            },
            {
                StatisticType.SuccessfulDefensesCityOfPlayer,
                Language.Stronghold_Statistics_Defense_Screen.SuccessfulDefensesCityOfPlayer
            },
            {
                StatisticType.UnsuccessfulDefensesCityOfPlayer,
                Language.Stronghold_Statistics_Defense_Screen.UnsuccessfulDefensesCityOfPlayer
            },
            {
                StatisticType.TotalDefensesOfResourceLocations,
                Language.Stronghold_Statistics_Defense_Screen.TotalDefensesOfResourceLocations
            },
            {
                StatisticType.SuccessfulDefensesOfResourceLocations,
                Language.Stronghold_Statistics_Defense_Screen.SuccessfulDefensesOfResourceLocations
            },
            {
                StatisticType.UnsuccessfulDefensesOfResourceLocations,
                Language.Stronghold_Statistics_Defense_Screen.UnsuccessfulDefensesOfResourceLocations
            }
        };

    /// <summary>
    /// LostForcesOfReinforcements is a ratio key, so its ratio row follows the losses row and
    /// divides KilledEnemyForcesByReinforcements by it.
    /// </summary>
    private readonly Dictionary<StatisticType, string> _statisticTypesReinforce = new Dictionary<StatisticType, string>
        {
            {
                StatisticType.LostForcesOfReinforcements,
                Language.Stronghold_Statistics_Reinforcements_Screen.LostForcesInReinforcements
            },
            {
                StatisticType.KilledEnemyForcesByReinforcements,
                Language.Stronghold_Statistics_Reinforcements_Screen.KilledEnemyForcesByYourReinforcements
            },
            {
                StatisticType.TotalReinforcementsSent,
                Language.Stronghold_Statistics_Reinforcements_Screen.SentReinforcements
            },
            {
                StatisticType.TotalReinforcementsReceived,
                Language.Stronghold_Statistics_Reinforcements_Screen.ReceivedReinforcements
            },
            {
                StatisticType.BattlesOfYourReinforcements,
                Language.Stronghold_Statistics_Reinforcements_Screen.BattlesOfYourReinforcements
            },
            {
                StatisticType.VictoryOfReinforcements,
                Language.Stronghold_Statistics_Reinforcements_Screen.WinsOfYourReinforcements
            },
            {
                StatisticType.DefeatsOfReinforcements,
                Language.Stronghold_Statistics_Reinforcements_Screen.DefeatsOfYourReinforcements
            }
        };


    /// <summary>
    /// Hero tab captions. They reuse the Common, Attack, Defense and Espionage texts but read
    /// hero-specific statistic keys, so the same caption can appear with a different number than on
    /// the other tabs. The ten hero keys that are ratio keys each get a ratio row after their own
    /// row.
    /// </summary>
    private readonly Dictionary<StatisticType, string> _statisticTypesHero = new Dictionary<StatisticType, string>
        {
            {
                StatisticType.HeroDestroyedUnits,
                Language.Stronghold_Statistics_Common_Screen.DestroyedEnemyForces
            },
            {
                StatisticType.HeroLoses,
                Language.Stronghold_Statistics_Common_Screen.LostForces
            },
            {
                StatisticType.HeroDestroyedInfantry,
                Language.Stronghold_Statistics_Common_Screen.DestroyedOfEnemyInfantrymen
            },
            {
                StatisticType.HeroLoses_Infantry,
                Language.Stronghold_Statistics_Common_Screen.LostInfantrymen
            },
            {
                StatisticType.HeroDestroyedMarksmen,
                Language.Stronghold_Statistics_Common_Screen.DestroyedOfEnemyMarksmen
            },
            {
                StatisticType.HeroLoses_Marksmen,
                Language.Stronghold_Statistics_Common_Screen.LostMarksmen
            },
            {
                StatisticType.HeroDestroyedCavalry,
                Language.Stronghold_Statistics_Common_Screen.DestroyedOfEnemyCavalry
            },
            {
                StatisticType.HeroLoses_Cavalry,
                Language.Stronghold_Statistics_Common_Screen.LostCavalry
            },
            {
                StatisticType.HeroDestroyedKillers,
                Language.Stronghold_Statistics_Common_Screen.DestroyedOfEnemyKillers
            },
            {
                StatisticType.HeroLoses_Killers,
                Language.Stronghold_Statistics_Common_Screen.LostKillers
            },
            {
                StatisticType.HeroDestroyedArtillery,
                Language.Stronghold_Statistics_Common_Screen.DestroyedOfEnemySiege
            },
            {
                StatisticType.HeroLoses_Artillery,
                Language.Stronghold_Statistics_Common_Screen.LostSiege
            },
            {
                StatisticType.HeroDestroyedSpies,
                Language.Stronghold_Statistics_Common_Screen.DestroyedOfEnemySpies
            },
            {
                StatisticType.HeroLoses_Spies,
                Language.Stronghold_Statistics_Common_Screen.LostSpies
            },
            {
                StatisticType.HeroArmyMoving,
                Language.Stronghold_Statistics_Common_Screen.DistanceTraveledByArmyKm
            },
            {
                StatisticType.BattlesHero,
                Language.Stronghold_Statistics_Common_Screen.TotalBattles
            },
            {
                StatisticType.HeroVictories,
                Language.Stronghold_Statistics_Common_Screen.Wins
            },
            {
                StatisticType.HeroDefeats,
                Language.Stronghold_Statistics_Common_Screen.Defeats
            },
            {
                StatisticType.TotalAttacksHero,
                Language.Stronghold_Statistics_Common_Screen.TotalAttacks
            },
            {
                StatisticType.HeroSuccessfulAttacks,
                Language.Stronghold_Statistics_Common_Screen.SuccessfulAttacks
            },
            {
                StatisticType.HeroUnsuccessfulAttacks,
                Language.Stronghold_Statistics_Common_Screen.UnsuccessfulAttacks
            },
            {
                StatisticType.TotalDefensesHero,
                Language.Stronghold_Statistics_Defense_Screen.TotalDefenses
            },
            {
                StatisticType.HeroSuccessfulDefenses,
                Language.Stronghold_Statistics_Defense_Screen.SuccessfulDefenses
            },
            {
                StatisticType.HeroUnsuccessfulDefenses,
                Language.Stronghold_Statistics_Defense_Screen.UnsuccessfulDefenses
            },
            {
                StatisticType.TotalAttacksOnCitiesMadeHero,
                Language.Stronghold_Statistics_Attack_Screen.TotalAttacksOnCitiesMade
            },
            {
                StatisticType.HeroSuccessfulAttacksOnCities,
                Language.Stronghold_Statistics_Attack_Screen.SuccessfulAttacksOnCities
            },
            {
                StatisticType.HeroUnsuccessfulAttacksOnCities,
                Language.Stronghold_Statistics_Attack_Screen.UnsuccessfulAttacksOnCities
            },
            {
                StatisticType.TotalDefensesCityOfPlayerHero,
                Language.Stronghold_Statistics_Defense_Screen.TotalDefensesCityOfPlayer
            },
            {
                StatisticType.HeroSuccessfulDefensesCityOfPlayer,
                Language.Stronghold_Statistics_Defense_Screen.SuccessfulDefensesCityOfPlayer
            },
            {
                StatisticType.HeroUnsuccessfulDefensesCityOfPlayer,
                Language.Stronghold_Statistics_Defense_Screen.UnsuccessfulDefensesCityOfPlayer
            },
            {
                StatisticType.TotalAttacksMadeOnResourseLocationsHero,
                Language.Stronghold_Statistics_Attack_Screen.TotalAttacksMadeOnResourseLocations
            },
            {
                StatisticType.HeroSuccessfulAttacksOnResourceLocations,
                Language.Stronghold_Statistics_Attack_Screen.SuccessfulAttacksOnResourceLocations
            },
            {
                StatisticType.HeroUnsuccessfulAttacksOnResourceLocations,
                Language.Stronghold_Statistics_Attack_Screen.UnsuccessfulAttacksOnResourceLocations
            },
            {
                StatisticType.TotalDefensesOfResourceLocationsHero,
                Language.Stronghold_Statistics_Defense_Screen.TotalDefensesOfResourceLocations
            },
            {
                StatisticType.HeroSuccessfulDefensesOfResourceLocations,
                Language.Stronghold_Statistics_Defense_Screen.SuccessfulDefensesOfResourceLocations
            },
            {
                StatisticType.HeroUnsuccessfulDefensesOfResourceLocations,
                Language.Stronghold_Statistics_Defense_Screen.UnsuccessfulDefensesOfResourceLocations
            },
            {
                StatisticType.TotalEspionagesHero,
                Language.Stronghold_Statistics_Espionage_Screen.TotalEspionages
            },
            {
                StatisticType.HeroSuccessfulEspionages,
                Language.Stronghold_Statistics_Espionage_Screen.SuccessfulEspionages
            },
            {
                StatisticType.HeroUnsuccessfulEspionages,
                Language.Stronghold_Statistics_Espionage_Screen.UnsuccessfulEspionages
            },
            {
                StatisticType.TotalDefensesAgainstEnemyEspionageHero,
                Language.Stronghold_Statistics_Espionage_Screen.SuccessfulDefensesAgainstEnemyEspionage
            },
            {
                StatisticType.HeroUnsuccessfulDefensesAgainstEnemyEspionage,
                Language.Stronghold_Statistics_Espionage_Screen.UnsuccessfulDefensesAgainstEnemyEspionage
            },
        };

    /// <summary>
    /// Spy tab captions. UnsuccessfulEspionages, SpiesLost and
    /// UnsuccessfulDefensesAgainstEnemyEspionage are ratio keys. TotalDefensesAgainstEnemyEspionage
    /// serves as the numerator for the last of these.
    /// </summary>
    private readonly Dictionary<StatisticType, string> _statisticTypesSpy = new Dictionary<StatisticType, string>
        {
            {
                StatisticType.TotalEspionages,
                Language.Stronghold_Statistics_Espionage_Screen.TotalEspionages
            },
            {
                StatisticType.SuccessfulEspionages,
                Language.Stronghold_Statistics_Espionage_Screen.SuccessfulEspionages
            },
            {
                StatisticType.UnsuccessfulEspionages,
                Language.Stronghold_Statistics_Espionage_Screen.UnsuccessfulEspionages
            },
            {
                StatisticType.DestroyedSpies,
                Language.Stronghold_Statistics_Espionage_Screen.SpiesOfEnemyKilled
            },
            {
                StatisticType.SpiesLost,
                Language.Stronghold_Statistics_Espionage_Screen.SpiesLost
            },
            {
                StatisticType.TotalDefensesAgainstEnemyEspionage,
                Language.Stronghold_Statistics_Espionage_Screen.SuccessfulDefensesAgainstEnemyEspionage
            },
            {
                StatisticType.UnsuccessfulDefensesAgainstEnemyEspionage,
                Language.Stronghold_Statistics_Espionage_Screen.UnsuccessfulDefensesAgainstEnemyEspionage
            },
        };

    /// <summary>
    /// Passes "EmptyControl" to the base DynamicControl. Rows are added later, into the scroll made
    /// in CreateControls.
    /// </summary>
    public DetailWarStatistics()
        : base("EmptyControl")
    {
        // Lets the control stretch in both directions, so the scroll fills whatever space the
        // parent gives it.
        IsFlexibleHeight = IsFlexibleWidth = true;
    }

    /// <summary>
    /// Undoes the subscription made in CreateControls before the base cleanup runs.
    /// </summary>
    public override void Clean()
    {
        // Without this, HeroManager would keep a reference to this control and go on calling
        // HeroChangedHandler after the control is cleaned.
        Core.Game.HeroManager.HeroXpChanged -= HeroChangedHandler;
        base.Clean();
    }

    /// <summary>
    /// Builds the scroll and hooks the hero XP event; this pairs with Clean, which removes the same
    /// handler.
    /// </summary>
    protected override void CreateControls()
    {
        _scroll = new Scroll();
        // Subscribing here means XP changes rebuild whichever tab is showing, not only the Hero
        // tab.
        Core.Game.HeroManager.HeroXpChanged += HeroChangedHandler;
        AddChild(_scroll);
    }

    /// <summary>
    /// Rebuilds the list with the stored tab and _userStatistics. It depends on ShowStatistics
    /// having set both values before the event fires.
    /// </summary>
    private void HeroChangedHandler()
    {
        // The stored _warType is passed, so the same tab is redrawn. The hero level and experience
        // rows pick up the live values from the current city's hero.
        FillWarStatistics(_warType);
    }

    /// <summary>
    /// Entry point for callers. It records the tab and statistics for later rebuilds, then draws
    /// the list immediately.
    /// </summary>
    public void ShowStatistics(WarStatisticsType warType, Data.UserStatistic userStatistic)
    {
        // Both fields must be stored before FillWarStatistics runs, because HeroChangedHandler
        // reuses them on later XP changes.
        _warType = warType;
        _userStatistics = userStatistic;
        FillWarStatistics(warType);
    }

    /// <summary>
    /// Clears the scroll, then adds rows in order: hero bonus rows (Hero tab only), then, for each
    /// dictionary entry, a value row, and a ratio row when the key is a ratio denominator. Each row
    /// is followed by a 5-unit spacer.
    /// </summary>
    private void FillWarStatistics(WarStatisticsType warType)
    {
        // Removes the previous rows first, so repeated calls from ShowStatistics or XP events
        // replace the list instead of adding to it.
        _scroll.CleanChilds();

        // The switch below replaces this empty dictionary for every enum member. A value outside
        // the enum would leave it empty, and the tab would show no statistic rows.
        var statisticTypesDictionary = new Dictionary<StatisticType, string>();

        // Only the reference is switched; the shared readonly dictionaries are enumerated, never
        // modified.
        switch (warType)
        {
            case WarStatisticsType.Common:
                statisticTypesDictionary = _statisticTypesCommon;
                break;
            case WarStatisticsType.Attack:
                statisticTypesDictionary = _statisticTypesAttack;
                break;
            case WarStatisticsType.Defence:
                statisticTypesDictionary = _statisticTypesDefence;
                break;
            case WarStatisticsType.Spy:
                statisticTypesDictionary = _statisticTypesSpy;
                break;
            case WarStatisticsType.Reinforce:
                statisticTypesDictionary = _statisticTypesReinforce;
                break;
            case WarStatisticsType.Hero:
                statisticTypesDictionary = _statisticTypesHero;
                break;
        }

        // Hero rows are added before the statistic rows, so level, experience and skills appear at
        // the top of the Hero tab.
        if (warType == WarStatisticsType.Hero)
        {
            FillHeroBonusesStatistics();
        }

        // Declared outside the loop; TryGetValue overwrites it on each pass, so no value carries
        // over between rows.
        float value;

        // Rows follow the dictionary's enumeration order. The key is the statistic to read, and
        // the value is the caption to show.
        foreach (var statisticTypesItem in statisticTypesDictionary)
        {
            // A statistic missing from the user data leaves value at 0, so it shows as "0" rather
            // than being skipped.
            _userStatistics.Statistics.TryGetValue(statisticTypesItem.Key, out value);
            // Counts are formatted with 0 decimals and "," as the separator argument. Passing an
            // empty string as the last argument fills the level slot of the item with nothing.
            _scroll.AddChild(CreateItem(0, statisticTypesItem.Value,
                                        Helper.FormatNumberWithSeparator(value, 0, ","), string.Empty));
            _scroll.AddChild(new VBorderSpacingControl(5));

            // Looks up whether this row's key is the denominator of a ratio. A key that is not
            // found comes back as the zero sentinel.
            var ratio = CheckForRatio(statisticTypesItem.Key);

            // A key of 0 means "no ratio", so this check relies on no ratio denominator having the
            // underlying enum value 0.
            if (ratio.Key != 0)
            {
                // value1 is the numerator, read from the pair stored as the ratio's value; a
                // missing statistic reads as 0.
                float value1;
                _userStatistics.Statistics.TryGetValue(ratio.Value.Key, out value1);

                // value2 is the denominator, which is the current row's own key.
                float value2;
                _userStatistics.Statistics.TryGetValue(ratio.Key, out value2);

                // The ratio is shown only when both sides are positive; otherwise the row shows
                // "-", which also keeps the code from dividing by zero. For example, with
                // DestroyedEnemyForces 150 and Loses 60: 150 / 60 = 2.5, Math.Round to 2 places
                // gives 2.5, and it is formatted with 2 decimals. With Loses at 0 the row shows
                // "-".
                _scroll.AddChild(CreateItem(0, ratio.Value.Value,
                                            value1 > 0 && value2 > 0
                                                ? Helper.FormatNumberWithSeparator((float)Math.Round(value1 / value2, 2), 2, ",")
                                                : "-",
                                            string.Empty));
                // The same 5-unit spacer follows ratio rows, so spacing stays even whether or not
                // a row has a ratio under it.
                _scroll.AddChild(new VBorderSpacingControl(5));
            }
        }

        // Refreshes the scroll once, after all rows are added.
        _scroll.Update();
    }

    /// <summary>
    /// Linear search of _ratiosDictionary by key. On a match it returns the whole entry: the
    /// denominator key, plus a pair of numerator key and caption.
    /// </summary>
    private KeyValuePair<StatisticType, KeyValuePair<StatisticType, string>> CheckForRatio(StatisticType key)
    {
        foreach (var item in _ratiosDictionary)
        {
            // Keys are unique, so the first match is the only match.
            if (item.Key == key)
            {
                return item;
            }
        }

        // Not found: returns key 0 with a nested pair of 0 and an empty caption. FillWarStatistics
        // tests only the outer key, so the nested values are never read in this case.
        return new KeyValuePair<StatisticType, KeyValuePair<StatisticType, string>>(0,
                                                                                    new KeyValuePair
                                                                                        <StatisticType, string>(0,
                                                                                                                string.
                                                                                                                    Empty)
            );
    }


    /// <summary>
    /// Adds the hero header rows. Level and experience come from the live hero of the current city,
    /// while skills come from the stored _userStatistics, so the two sources can change at
    /// different times.
    /// </summary>
    private void FillHeroBonusesStatistics()
    {
        // Level is a whole number, shown with no decimals.
        _scroll.AddChild(CreateItem(0, Language.Stronghold_Statistics_AnyResourse_Screen.Level,
                                    Helper.FormatNumberWithSeparator(Core.Game.User.CurrentCity.Hero.Level, 0, ","),
                                    string.Empty));
        _scroll.AddChild(new VBorderSpacingControl(5));

        // Experience is shown with no decimals. This is the value whose change fires HeroXpChanged
        // and triggers a rebuild.
        _scroll.AddChild(CreateItem(0, Language.Common.Experience,
                                    Helper.FormatNumberWithSeparator(Core.Game.User.CurrentCity.Hero.Xp, 0, ","),
                                    string.Empty));
        _scroll.AddChild(new VBorderSpacingControl(5));

        // Each skill entry's key picks the skill and its value indexes that skill's level table.
        // That index must be within the Levels of the matching HeroSkill entry.
        foreach (var skill in _userStatistics.Hero.Skills)
        {
            DictionaryInfo.HeroSkill heroSkillInfo;
            // The skill info comes from the game dictionary by the same key. If the key is absent,
            // TryGetValue leaves heroSkillInfo at its default.
            Core.Game.Dictionary.HeroSkills.TryGetValue(skill.Key, out heroSkillInfo);

            // The caption fills SkillN with the localized skill name. The value is the bonus for
            // the hero's current level in that skill, with decimals chosen by Helper.GetDecimal
            // and a "%" suffix.
            _scroll.AddChild(CreateItem(0, string.Format(Language.Stronghold_Statistics_Common_Screen.SkillN, Language.Hero_Skills.Name[skill.Key]), Helper.FormatNumberWithSeparator(heroSkillInfo.Levels[skill.Value].Value, Helper.GetDecimal(heroSkillInfo.Levels[skill.Value].Value), ",") + "%", string.Empty));
            _scroll.AddChild(new VBorderSpacingControl(5));
        }
        // Refreshes the scroll after the hero rows. FillWarStatistics refreshes it again after
        // adding the statistic rows.
        _scroll.Update();
    }

    /// <summary>
    /// Every call here passes type 0 and an empty level, so all rows share one item style; the
    /// level parameter defaults to "" as well.
    /// </summary>
    private DetailTownStatisticsItem CreateItem(int type, string caption, string value, string level = "")
    {
        // Wraps DetailTownStatisticsItem so the rows built in this class share one constructor
        // call with its fixed trailing false.
        return new DetailTownStatisticsItem(type, caption, value, level, false);
    }
}
