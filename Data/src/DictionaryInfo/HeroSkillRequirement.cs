/*
 * Requirement on a hero skill: after the base reads the requirement type, this reads the skill id
 * and the level. SkillId has a public setter, unlike Level.
 */
using SimpleJson;
using Braredex.Vikings.Server.API.Dictionary;

namespace DictionaryInfo
{
    public class HeroSkillRequirement : RequirementBase
    {
        public HeroSkillRequirement(JSONNode data)
            : base(data)
        {
            SkillId = data["skillId"].AsInt;
            Level = data["level"].AsInt;
        }

        public int SkillId
        {
            get;
            set;
        }

        public int Level
        {
            get;
            private set;
        }
    }
}
