/*
 * Builds a hero skill from one dictionary JSON node: the id, the skill type cast from an int, the
 * icon, then each entry of the levels array parsed as a HeroLevel and stored by its id.
 */
using System;
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

namespace DictionaryInfo
{
    /// <summary>
    /// Hero skill definition with its levels keyed by level id.
    /// </summary>
    public class HeroSkill
    {
        public readonly Dictionary<int, HeroLevel> Levels = new Dictionary<int, HeroLevel>();

        public HeroSkill(JSONNode data)
        {
            Id = data["_id"].AsInt;
            Type = (HeroSkillsType)data["skillType"].AsInt;
            Icon = data["icon"].Value;

            foreach (JSONNode node in data["levels"].AsArray)
            {
                HeroLevel level = new HeroLevel(node);
                Levels[level.Id] = level;
                // MaxLevel is the highest level id.
                MaxLevel = Math.Max(MaxLevel, level.Id);
            }
        }

        public int Id { get; private set; }

        public HeroSkillsType Type { get; private set; }

        public string Icon { get; private set; }

        /// <summary>
        /// Starts at 0, so it stays 0 when the levels array is empty or no level id is above 0.
        /// </summary>
        public int MaxLevel { get; private set; }
    }
}
