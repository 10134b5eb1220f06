/*
 * Turns one JSON award entry into a typed award. Create reads the type code and builds the
 * matching subclass. Each subclass constructor chains into the protected base constructor, which
 * stores Type and reads the amount into Value from a key the subclass picks. Subclasses supply the
 * display text and icon path.
 */
using System;
using SimpleJson;

namespace DictionaryInfo
{
    public abstract class AwardBase
    {
        public static AwardBase Create(JSONNode data)
        {
            // The type code comes from presentType when that key exists, otherwise from type. The
            // base constructor repeats this rule, so Type always matches the subclass chosen here.
            var type = (AwardType)data[data.ContainsKey("presentType") ? "presentType" : "type"].AsInt;

            switch (type)
            {
                case AwardType.Item:
                    return new ItemAward(data);
                case AwardType.Material:
                    return new MaterialAward(data);
                case AwardType.Money:
                    return new MoneyAward(data);
                case AwardType.Resource:
                    return new ResourceAward(data);
                case AwardType.Unit:
                    return new UnitAward(data);
                case AwardType.Xp:
                    return new XpAward(data);
                case AwardType.VipPoint:
                    return new VipAward(data);
            }

            // Any type code not listed above yields null, so callers must check the result.
            return null;
        }

        public abstract string GetLocalizedDescription();
        public abstract string GetIconPath();

        protected AwardBase(JSONNode data, string valueName)
        {
            // A null node, as PowerAward passes, skips all parsing and leaves Type and Value at
            // their defaults.
            if (data == null)
                return;

            Type = (AwardType)data[data.ContainsKey("presentType") ? "presentType" : "type"].AsInt;

            if (string.IsNullOrEmpty(valueName) == false)
                Value = data[valueName].AsFloat;
        }

        public AwardType Type
        {
            get;
            private set;
        }

        public float Value
        {
            get;
            protected set;
        }

    }
}
