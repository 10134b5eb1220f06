using SimpleJson;

namespace DictionaryInfo
{
    /// <summary>
    /// A hero level (the xp it needs, the skill points, gold and power it gives) or a hero skill
    /// level (the bonus value it gives).
    /// </summary>
    public class HeroLevel : Level
    {
        public HeroLevel(JSONNode data)
            : base(data)
        {
            Value = data["value"].AsFloat;
            Points = data["points"].AsInt;
            Money = data["money"].AsInt;
        }

        public float Value { get; private set; }

        public int Points { get; private set; }

        public int Money { get; private set; }
    }
}
