using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using SimpleJson;

namespace Data
{
    /// <summary>
    /// A city's hero: name, look, level and xp, skill levels ("skl": pairs of skill id "k" and
    /// level "v"), worn armors and state. HeroStateChangeEvent is raised when an update changes
    /// the state.
    /// </summary>
    public class HeroData : BaseData
    {
        public event ParameterHandler<HeroStateType> HeroStateChangeEvent;

        public HeroData(JSONNode data) : base(data)
        {
        }

        public int Id => GetCachedInt("hid");
        public string Name => GetCachedString("n");
        public int SkinId => GetCachedInt("sid");
        public int Level => GetCachedInt("l");
        public int Xp => GetCachedInt("xp");
        public int ReceiveXp => GetCachedInt("rxp");
        public int FreePoints => GetCachedInt("fp");
        public HeroStateType State => (HeroStateType)GetCachedInt("st");
        public ArrayData<ArmorData> Armors => GetCached<ArrayData<ArmorData>>("arm");

        public Dictionary<int, int> Skills
        {
            get
            {
                var skills = new Dictionary<int, int>();
                if (Contains("skl"))
                {
                    foreach (JSONNode node in GetJsonNode("skl").AsArray)
                        skills[node["k"].AsInt] = node["v"].AsInt;
                }
                return skills;
            }
        }

        public override void Update(BaseData data)
        {
            HeroStateType oldState = State;
            base.Update(data);
            if (State != oldState && HeroStateChangeEvent != null)
                HeroStateChangeEvent(State);
        }
    }
}
