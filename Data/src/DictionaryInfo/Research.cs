/*
 * Describes one research line. The constructor reads its type, enabled flag, name, icon and class.
 * It then builds each entry of the levels array into a ResearchLevel, keyed by that level's Id.
 */
using System.Collections.Generic;
using System;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;
namespace DictionaryInfo
{
    public class Research
    {
        public readonly Dictionary<int, ResearchLevel> Levels = new Dictionary<int, ResearchLevel>();

        public Research(JSONNode node)
        {
            Type = (ResearchType)node["researchType"].AsInt;
            Enabled = node["enabled"].AsBool;
            Name = node["name"].Value;
            Icon = node["icon"].Value;
            Class = (ResearchClass)node["researchClass"].AsInt;

            var levels = node["levels"].AsArray;

            for (int i = 0, count = levels.Count; i < count; ++i)
            {
                var level = new ResearchLevel(levels[i]);
                // A later level with the same Id replaces the earlier one.
                Levels[level.Id] = level;
                // MaxLevel is the largest Id seen, not the number of levels: ids 1, 2 and 5 give
                // 5. With an empty array it stays at 0.
                MaxLevel = Math.Max(MaxLevel, level.Id);
            }
        }

        public ResearchType Type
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

        public string Icon
        {
            get;
            private set;
        }

        public ResearchClass Class
        {
            get;
            private set;
        }

        public int MaxLevel
        {
            get;
            private set;
        }
    }
}
