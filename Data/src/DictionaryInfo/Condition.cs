/*
 * Describes what an action costs and needs: a duration, a list of prices and a list of
 * requirements. Create reads a JSON node and turns each price or requirement entry into a concrete
 * class, chosen by the entry's integer "type" field and built from that same entry. It then passes
 * both lists and "time" to the constructor.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

namespace DictionaryInfo
{
    /// <summary>
    /// Time, prices and requirements needed for an action.
    /// </summary>
    public class Condition
    {
        /// <summary>
        /// Public mutable fields holding the list instances passed in, so any change a caller makes
        /// to those lists shows here too.
        /// </summary>
        public List<PriceBase> Prices;
        public List<RequirementBase> Requirements;

        /// <summary>
        /// Lists are stored as given with no null check; Time can only be set here because its
        /// setter is private.
        /// </summary>
        public Condition(int time, List<PriceBase> prices, List<RequirementBase> requirements)
        {
            Time = time;
            Prices = prices;
            Requirements = requirements;
        }

        public int Time { get; private set; }

        /// <summary>
        /// Builds a Condition from the "prices", "requirements" and "time" nodes.
        /// </summary>
        public static Condition Create(JSONNode data)
        {
            List<PriceBase> prices = new List<PriceBase>();
            List<RequirementBase> requirements = new List<RequirementBase>();

            JSONArray types = data["prices"].AsArray;
            for (int i = 0, count = types.Count; i < count; i++)
            {
                SimpleJson.JSONNode price = types[i];
                // For example, an entry whose "type" equals PriceType.Money's numeric value
                // becomes one MoneyPrice, which receives the whole entry node and reads its own
                // fields from it.
                int type = price["type"].AsInt;
                // Price types without a case here are skipped silently.
                switch ((PriceType) type)
                {
                    case PriceType.Item:
                        prices.Add(new ItemPrice(price));
                        break;
                    case PriceType.Money:
                        prices.Add(new MoneyPrice(price));
                        break;
                    case PriceType.Resource:
                        prices.Add(new ResourcePrice(price));
                        break;
                    case PriceType.Material:
                        prices.Add(new MaterialPrice(price));
                        break;
                }
            }
            //REQUIREMENTS
            types = data["requirements"].AsArray;
            // The same variable now holds the requirements array, and the output keeps the array's
            // order, minus skipped entries.
            for (int i = 0, count = types.Count; i < count; i++)
            {
                SimpleJson.JSONNode requirement = types[i];
                int type = requirement["type"].AsInt;
                // Requirement types without a case here are skipped silently.
                switch ((RequirementType) type)
                {
                    case RequirementType.Building:
                        requirements.Add(new BuildingRequirement(requirement));
                        break;
                    case RequirementType.Research:
                        requirements.Add(new ResearchRequirement(requirement));
                        break;
                    case RequirementType.HeroSkill:
                        requirements.Add(new HeroSkillRequirement(requirement));
                        break;
                }
            }
            // Time is read last and does not depend on the lists above.
            return new Condition(data["time"].AsInt, prices, requirements);
        }
    }
}
