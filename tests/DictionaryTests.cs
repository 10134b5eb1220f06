/*
 * Checks the game's shipped dictionary data, parsed from JSON files copied under the test output's
 * Resources folder. Each test first loads the English localization, then installs a fresh Game
 * with an empty Dictionary into Core, and then parses the dictionary export into it. After that,
 * the tests assert sample values from the resulting tables: buildings, units, items, hero and VIP
 * levels, boosts, constants and client settings.
 */
using System;
using System.IO;
using System.Linq;
using Braredex.Vikings.Server.API.Dictionary;
using DictionaryInfo;
using UnityEngine;
using Xunit;

public class DictionaryTests
{
    /// <summary>
    /// Builds a path under the test binaries' Resources folder: ("bundles", "localization",
    /// "en.unity3d.json") becomes BaseDirectory/Resources/bundles/localization/en.unity3d.json.
    /// </summary>
    private static string ResourcePath(params string[] parts)
    {
        return Path.Combine(new[] { AppContext.BaseDirectory, "Resources" }.Concat(parts).ToArray());
    }

    /// <summary>
    /// Parses the shipped game dictionary as the game does: the language is loaded first (names
    /// come from it) and the dictionary is the game's own (boost types look their categories up in
    /// it while they are parsed).
    /// </summary>
    private static DictionaryInfo.Dictionary ParseShippedDictionary()
    {
        Language.initialize(File.ReadAllText(ResourcePath("bundles", "localization", "en.unity3d.json")));

        var game = new GameObject("Game").AddComponent<Game>();
        // The target is null because Game is a static property of Core; each call replaces
        // whatever Game an earlier test installed.
        typeof(Core).GetProperty("Game").SetValue(null, game);
        // A new, empty Dictionary is set before Parse, so every test parses into its own instance.
        typeof(Game).GetProperty("Dictionary").SetValue(game, new DictionaryInfo.Dictionary());

        game.Dictionary.Parse(File.ReadAllBytes(ResourcePath("bundles", "dictionary", "vikings.dictionary.export.unity3d.json")));
        return game.Dictionary;
    }

    [Fact]
    public void ShippedDictionaryGivesBuildingLevelPricesAndRequirements()
    {
        var dictionary = ParseShippedDictionary();

        // Buildings is indexed by the enum's integer value, not by the enum itself.
        Building castle = dictionary.Buildings[(int)BuildingType.Castle];
        Assert.Equal(BuildingType.Castle, castle.Type);
        Assert.Equal(3, castle.MaxLevel);

        Obtains obtains = castle.Levels[2].Obtains;
        Assert.Equal(60, obtains.Virtual.Time);
        // Single fails unless exactly one wood price exists, so this also checks that wood is not
        // listed twice.
        var wood = obtains.Virtual.Prices.OfType<ResourcePrice>().Single(p => p.ResourceType == ResourceType.Wood);
        Assert.Equal(300, wood.Value);
        // Assert.Single requires exactly one requirement, and IsType then requires it to be a
        // BuildingRequirement.
        var requirement = Assert.IsType<BuildingRequirement>(Assert.Single(obtains.Virtual.Requirements));
        Assert.Equal((int)BuildingType.Wood, requirement.BuildingId);
        Assert.Equal(1, requirement.Level);
        Assert.Equal(15, obtains.Real.Prices.OfType<MoneyPrice>().Single().Value);

        Assert.Equal("city/buildings/castle_02_dc.unity3d", castle.Levels[2].Skin);
        Assert.Equal(2000f, dictionary.Buildings[(int)BuildingType.Storage].Levels[1].Bonuses[BuildingBonusType.ResourceCapacityWood]);
    }

    [Fact]
    public void ShippedDictionaryGivesUnitsItemsHeroAndVipTables()
    {
        var dictionary = ParseShippedDictionary();

        // Units is keyed by UnitId directly, unlike Buildings and Items, which take cast integers.
        Unit warrior = dictionary.Units[UnitId.Warrior1];
        Assert.Equal(UnitType.Melee, warrior.Type);
        Assert.Equal(30, warrior.Obtains.Virtual.Prices.OfType<ResourcePrice>().Single(p => p.ResourceType == ResourceType.Food).Value);

        Item destroy = dictionary.Items[(int)ItemType.BuildingDestroy];
        Assert.Equal(ItemType.BuildingDestroy, destroy.Type);
        Assert.Equal(2, dictionary.Items[103].ChestItems[24]);

        Assert.Equal(10, dictionary.HeroLevels.Count);
        Assert.Equal(400, dictionary.HeroLevels[2].Xp);
        Assert.True(dictionary.VipLevels.ContainsKey(10));
        Assert.Equal(BoostCategory.Boost, dictionary.BoostTypes[BoostType.ProductionFood].Category);
        Assert.Equal(500, dictionary.GetConstant(CommonConstants.AllianceCreatePrice));
        Assert.Equal("GUI/Icons/wood", dictionary.ClientSettings.GetResourceIconPath(ResourceType.Wood));
        Assert.Equal("1", dictionary.Version);
    }
}
