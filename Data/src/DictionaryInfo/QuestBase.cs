/*
 * Builds quest definitions from JSON. Create reads questType and picks a class. Each subclass
 * first runs this constructor for the shared fields, awards and prerequisite ids, then reads its
 * own keys. Awards hold an optional PowerAward followed by the presents that AwardBase.Create can
 * build.
 */
using SimpleJson;
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;

namespace DictionaryInfo
{
    public class QuestBase
    {
        public static QuestBase Create(JSONNode data)
        {
            // The same questType key is read again in the constructor, so Type always agrees with
            // the class chosen here.
            var type = (QuestType)data["questType"].AsInt;

            switch (type)
            {
                case QuestType.Train:
                    return new TrainQuest(data);
                case QuestType.BuildingBuild:
                    return new BuildQuest(data);
                case QuestType.BuildingUpgrade:
                    return new UpgradeQuest(data);
                case QuestType.BuildingMultiUpgrade:
                    return new MultiUpgrade(data);
                case QuestType.TaskComplete:
                    return new QuestBase(data);
                case QuestType.ResearchLevel:
                    return new ResearchQuest(data);
                case QuestType.ResourceProduction:
                    return new ResourceProductionQuest(data);
                // These types, and any unknown code through default, get a plain QuestBase with
                // only the shared fields, just as TaskComplete does above.
                case QuestType.HeroLevel:
                case QuestType.AllianceJoin:
                case QuestType.CityRename:
                case QuestType.HeroRename:
                case QuestType.RouletteUse:
                case QuestType.BattleWinCity:
                case QuestType.BattleSpyCity:
                case QuestType.BattleUnitsKill:
                case QuestType.CraftArmor:
                case QuestType.CraftMaterial:
                default:
                    return new QuestBase(data);
            }
        }

        /// <summary>
        /// The list is filled only by the constructor; readonly fixes the reference, not the
        /// contents.
        /// </summary>
        public readonly List<AwardBase> Awards = new List<AwardBase>();
        public readonly List<int> RequirementQuests = new List<int>();

        public QuestBase(JSONNode data)
        {
            Id = data["_id"].AsInt;
            SortId = data["sortId"].AsInt;
            RecommendedSortId = data["recommendedSortId"].AsInt;
            Category = (QuestCategory)data["category"].AsInt;
            Type = (QuestType)data["questType"].AsInt;
            Power = data["power"].AsInt;
            Value = data["value"].AsInt;
            Enabled = data["isEnabled"].AsBool;
            Name = data["name"].Value;
            Icon = data["icon"].Value;

            // A positive power becomes the first award, ahead of the presents; zero or negative
            // power adds nothing. For example, power 50 with two buildable presents gives three
            // awards, with the PowerAward first.
            if (Power > 0)
                Awards.Add(new PowerAward(Power));

            // Both the presents and requiredQuestIds arrays are optional. When a key is absent,
            // its list stays empty.
            if (data.ContainsKey("presents"))
            {
                var presents = data["presents"].AsArray;

                for (int i = 0, count = presents.Count; i < count; ++i)
                {
                    var present = presents[i];
                    var award = AwardBase.Create(present);

                    // Presents of a type that AwardBase.Create does not handle come back null and
                    // are dropped here.
                    if (award != null)
                        Awards.Add(award);
                }
            }

            if (data.ContainsKey("requiredQuestIds"))
            {
                var requiredQuestIds = data["requiredQuestIds"].AsArray;

                for (int i = 0, count = requiredQuestIds.Count; i < count; ++i)
                {
                    var questId = requiredQuestIds[i];
                    // Each entry is kept as a raw int quest id; nothing here resolves it to a
                    // quest object.
                    RequirementQuests.Add(questId.AsInt);
                }
            }
        }

        public int Id
        {
            get;
            private set;
        }

        public int SortId
        {
            get;
            private set;
        }

        public int RecommendedSortId
        {
            get;
            private set;
        }

        public QuestCategory Category
        {
            get;
            private set;
        }

        public QuestType Type
        {
            get;
            private set;
        }

        public int Value
        {
            get;
            private set;
        }

        public string Icon
        {
            get;
            private set;
        }

        public int Power
        {
            get;
            private set;
        }

        public bool Enabled
        {
            get;
            private set;
        }

        public string Name
        {
            get;
            private set;
        }
    }
}
