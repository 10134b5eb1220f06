/*
 * Holds the game's static definitions in lookup tables, one per kind, keyed by each definition's
 * own id or type. Parse fills them in a fixed order from one parsed JSON object, then hands that
 * same object to ClientSettings. Parse never clears a table, so a second call adds to what the
 * first left and overwrites entries whose keys repeat. Within one call, a definition whose key
 * appears twice keeps only the later node. Constants are read through GetConstant, which gives a
 * default instead of failing on a missing id.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

namespace DictionaryInfo
{
    /// <summary>
    /// The game dictionary: every definition the client reads, parsed from one JSON object whose
    /// keys each hold a list of definitions. A missing key leaves its table empty.
    /// </summary>
    public class Dictionary
    {
        /// <summary>
        /// The fields are readonly but the tables themselves stay mutable; Parse writes every entry
        /// through the indexer, never Add, so a duplicate key replaces the entry rather than
        /// throwing.
        /// </summary>
        public readonly Dictionary<int, Building> Buildings = new Dictionary<int, Building>();
        public readonly Dictionary<int, BuildingPlacement> BuildingsPlacement = new Dictionary<int, BuildingPlacement>();
        public readonly Dictionary<UnitId, Unit> Units = new Dictionary<UnitId, Unit>();
        public readonly Dictionary<ResearchType, Research> Research = new Dictionary<ResearchType, Research>();
        public readonly Dictionary<int, Item> Items = new Dictionary<int, Item>();
        public readonly Dictionary<MaterialType, Material> Materials = new Dictionary<MaterialType, Material>();
        public readonly Dictionary<int, Armor> Armors = new Dictionary<int, Armor>();
        public readonly Dictionary<int, QuestBase> Quests = new Dictionary<int, QuestBase>();
        public readonly Dictionary<int, HeroSkill> HeroSkills = new Dictionary<int, HeroSkill>();
        public readonly Dictionary<int, HeroLevel> HeroLevels = new Dictionary<int, HeroLevel>();
        public readonly Dictionary<int, HeroSkin> HeroSkins = new Dictionary<int, HeroSkin>();
        public readonly Dictionary<int, VipLevel> VipLevels = new Dictionary<int, VipLevel>();
        /// <summary>
        /// BoostCategories and Bonuses store a category enum cast straight from the node's integer,
        /// with no definition object behind it.
        /// </summary>
        public readonly Dictionary<BoostType, BoostCategory> BoostCategories = new Dictionary<BoostType, BoostCategory>();
        public readonly Dictionary<BoostType, BoostTypeInfo> BoostTypes = new Dictionary<BoostType, BoostTypeInfo>();
        public readonly Dictionary<BonusType, BonusCategory> Bonuses = new Dictionary<BonusType, BonusCategory>();
        public readonly Dictionary<CommonConstants, Constant> Commons = new Dictionary<CommonConstants, Constant>();
        public readonly Dictionary<int, Dignity> Dignities = new Dictionary<int, Dignity>();
        public readonly Dictionary<int, Wonder> Wonders = new Dictionary<int, Wonder>();
        public readonly Dictionary<LocationType, Location> Location = new Dictionary<LocationType, Location>();
        public readonly Dictionary<UnitType, AttackPriority> AttackPriorities = new Dictionary<UnitType, AttackPriority>();
        /// <summary>
        /// Plain pairs of timer id and the raw "time" integer from each node.
        /// </summary>
        public readonly Dictionary<int, int> AssaultTimers = new Dictionary<int, int>();
        /// <summary>
        /// Login awards and general awards share one type but live in separate tables, so the same
        /// id can mean a different award in each.
        /// </summary>
        public readonly Dictionary<int, RouletteAward> LoginAwards = new Dictionary<int, RouletteAward>();
        public readonly Dictionary<int, RouletteAward> Awards = new Dictionary<int, RouletteAward>();
        /// <summary>
        /// Both crest tables store values as ICrest; the Crests&lt;T&gt; indexer gives them back as
        /// their own kind.
        /// </summary>
        public readonly Crests<CrestIcon> AllianceCrestsIcons = new Crests<CrestIcon>();
        public readonly Crests<CrestColor> AllianceCrestsColors = new Crests<CrestColor>();
        public readonly Dictionary<ProtectionType, string> ProtectionsIcons = new Dictionary<ProtectionType, string>();
        /// <summary>
        /// Keyed by each node's "_id" from the "alliancePositionsIcons" list; the values are the
        /// icon strings as sent.
        /// </summary>
        public readonly Dictionary<int, string> AlliancePositinsIcons = new Dictionary<int, string>();
        /// <summary>
        /// Created together with the dictionary; it is filled at the very end of Parse.
        /// </summary>
        public readonly ClientSettings ClientSettings = new ClientSettings();

        /// <summary>
        /// Version of the parsed dictionary; the balancer login sends it back to the server.
        /// </summary>
        public string Version { get; private set; }

        /// <summary>
        /// Crests keyed by id; the indexer gives the crest as its own kind, while the table can
        /// still be read as crests of any kind.
        /// </summary>
        public class Crests<T> : Dictionary<int, ICrest> where T : ICrest
        {
            /// <summary>
            /// This indexer hides the base one only when it is called through a Crests&lt;T&gt;
            /// reference; through a Dictionary&lt;int, ICrest&gt; reference the value comes back as
            /// ICrest, with no cast.
            /// </summary>
            public new T this[int id]
            {
                // A value of another ICrest kind stored through the base table throws
                // InvalidCastException here, and an id that is not present throws
                // KeyNotFoundException, as with any Dictionary.
                get { return (T)base[id]; }
                // The setter accepts only T, so every crest added this way can be cast back on
                // read.
                set { base[id] = value; }
            }
        }

        /// <summary>
        /// Value of a common constant, 0 when the dictionary has none.
        /// </summary>
        public int GetConstant(CommonConstants id)
        {
            Constant constant;
            // An absent constant and a constant whose value is 0 both give 0; for example, an id
            // missing from "commons" returns 0.
            return Commons.TryGetValue(id, out constant) ? constant.Value : 0;
        }

        /// <summary>
        /// Parses the dictionary from UTF-8 JSON bytes. The language must be loaded first: some
        /// definitions take their names from it.
        /// </summary>
        public void Parse(byte[] bytes)
        {
            JSONNode json = JSON.Parse(bytes);

            // Version is set before any definition is built, so it stays set even if a later
            // constructor throws partway through.
            Version = json["version"].Value;

            foreach (JSONNode node in json["buildings"].AsArray)
            {
                Building building = new Building(node);
                // Buildings are keyed by their own Id; two nodes with the same Id leave only the
                // later one.
                Buildings[building.Id] = building;
            }
            foreach (JSONNode node in json["buildingsPlacement"].AsArray)
            {
                BuildingPlacement placement = new BuildingPlacement(node);
                BuildingsPlacement[placement.Id] = placement;
            }
            foreach (JSONNode node in json["units"].AsArray)
            {
                Unit unit = new Unit(node);
                Units[unit.Id] = unit;
            }
            foreach (JSONNode node in json["researches"].AsArray)
            {
                Research research = new Research(node);
                // Inside this class the name Research means the field when it is assigned and the
                // type in the declaration; the same holds for Location further down.
                Research[research.Type] = research;
            }
            foreach (JSONNode node in json["items"].AsArray)
            {
                Item item = new Item(node);
                Items[item.Id] = item;
            }
            foreach (JSONNode node in json["materials"].AsArray)
            {
                Material material = new Material(node);
                Materials[material.Type] = material;
            }
            foreach (JSONNode node in json["armors"].AsArray)
            {
                Armor armor = new Armor(node);
                Armors[armor.Id] = armor;
            }
            foreach (JSONNode node in json["quests"].AsArray)
            {
                // Quests are built through QuestBase.Create rather than a constructor, and are
                // keyed by the Id of the object it returns.
                QuestBase quest = QuestBase.Create(node);
                Quests[quest.Id] = quest;
            }
            foreach (JSONNode node in json["heroSkills"].AsArray)
            {
                HeroSkill skill = new HeroSkill(node);
                HeroSkills[skill.Id] = skill;
            }
            foreach (JSONNode node in json["heroLevels"].AsArray)
            {
                HeroLevel level = new HeroLevel(node);
                HeroLevels[level.Id] = level;
            }
            foreach (JSONNode node in json["heroSkins"].AsArray)
            {
                HeroSkin skin = new HeroSkin(node);
                HeroSkins[skin.Id] = skin;
            }
            foreach (JSONNode node in json["vipLevels"].AsArray)
            {
                VipLevel vipLevel = new VipLevel(node);
                VipLevels[vipLevel.Id] = vipLevel;
            }
            // Categories come before the boost types, which look theirs up while they are parsed.
            foreach (JSONNode node in json["boostCategories"].AsArray)
                BoostCategories[(BoostType)node["boostType"].AsInt] = (BoostCategory)node["category"].AsInt;
            foreach (JSONNode node in json["boostTypes"].AsArray)
            {
                BoostTypeInfo boostType = new BoostTypeInfo(node);
                // Boost types are keyed by their Type; this loop runs after the categories, as the
                // ordering above requires.
                BoostTypes[boostType.Type] = boostType;
            }
            foreach (JSONNode node in json["bonuses"].AsArray)
                Bonuses[(BonusType)node["_id"].AsInt] = (BonusCategory)node["category"].AsInt;
            foreach (JSONNode node in json["commons"].AsArray)
            {
                Constant constant = new Constant(node);
                // This table is what GetConstant reads; a constant missing from the list reads as
                // 0 there.
                Commons[constant.Id] = constant;
            }
            foreach (JSONNode node in json["dignities"].AsArray)
            {
                Dignity dignity = new Dignity(node);
                Dignities[dignity.Id] = dignity;
            }
            foreach (JSONNode node in json["wonders"].AsArray)
            {
                Wonder wonder = new Wonder(node);
                Wonders[wonder.Id] = wonder;
            }
            foreach (JSONNode node in json["locations"].AsArray)
            {
                Location location = new Location(node);
                // Locations are keyed by their Type, so there is at most one location definition
                // per location type.
                Location[location.Type] = location;
            }
            foreach (JSONNode node in json["attackPriorities"].AsArray)
            {
                AttackPriority priority = new AttackPriority(node);
                AttackPriorities[priority.Type] = priority;
            }
            foreach (JSONNode node in json["assaultTimers"].AsArray)
                AssaultTimers[node["_id"].AsInt] = node["time"].AsInt;
            foreach (JSONNode node in json["loginAwards"].AsArray)
            {
                RouletteAward award = new RouletteAward(node);
                LoginAwards[award.Id] = award;
            }
            foreach (JSONNode node in json["awards"].AsArray)
            {
                RouletteAward award = new RouletteAward(node);
                // General awards go into their own table, separate from the login awards, even
                // when the ids overlap.
                Awards[award.Id] = award;
            }
            foreach (JSONNode node in json["allianceCrestsIcons"].AsArray)
            {
                CrestIcon icon = new CrestIcon(node);
                // The typed setter stores each icon as an ICrest in the shared base table.
                AllianceCrestsIcons[icon.Id] = icon;
            }
            foreach (JSONNode node in json["allianceCrestsColors"].AsArray)
            {
                CrestColor color = new CrestColor(node);
                AllianceCrestsColors[color.Id] = color;
            }
            foreach (JSONNode node in json["protectionsIcons"].AsArray)
                ProtectionsIcons[(ProtectionType)node["_id"].AsInt] = node["icon"].Value;
            foreach (JSONNode node in json["alliancePositionsIcons"].AsArray)
                AlliancePositinsIcons[node["_id"].AsInt] = node["icon"].Value;

            // ClientSettings is given the root object, not a sub-node, and runs after every table
            // has been filled.
            ClientSettings.Parse(json);
        }
    }
}
