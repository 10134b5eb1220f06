/*
 * Parses an entry's obtain conditions into at most one real and one virtual Condition. Parse looks
 * for the obtains array under a container key and falls back to a top-level obtains key. It passes
 * each matching entry to Condition.Create.
 */
using SimpleJson;
using Braredex.Vikings.Server.API.Dictionary;

namespace DictionaryInfo
{
    public class Obtains
    {
        public Obtains(Condition r, Condition v)
        {
            Real = r;
            Virtual = v;
        }

        public static Obtains Parse(JSONNode data, string key = "obtainsContainer")
        {
            var tmp = default(JSONNode);
            var container = data[key];

            // The container is tried first; the top-level obtains array is used only when the
            // container gives nothing.
            if (container != null)
                tmp = container["obtains"];

            if (tmp == null)
                tmp = data["obtains"];

            // Returns null rather than an empty Obtains when no array is found, so callers must
            // check.
            if (tmp == null)
                return null;

            var obtains = tmp.AsArray;

            if (obtains == null)
                return null;

            var real = default(Condition);
            var virt = default(Condition);

            for (int i = 0, count = obtains.Count; i < count; ++i)
            {
                var obtain = obtains[i];
                var type = (ObtainType)obtain["obtainType"].AsInt;

                // Only the first entry of each obtain type is kept. Later entries of the same type
                // are skipped, and entries of any other type are ignored.
                if (type == ObtainType.Virtual && virt == null)
                    virt = Condition.Create(obtain);
                if (type == ObtainType.Real && real == null)
                    real = Condition.Create(obtain);
            }

            return new Obtains(real, virt);
        }

        public Condition Real
        {
            get;
            private set;
        }

        public Condition Virtual
        {
            get;
            private set;
        }

        public const int VIRTUAL = 1;
        public const int REAL = 2;

        public override string ToString()
        {
            return string.Format("Obtains:\n    real='{0}',\n    virtual='{1}'",
                Real, Virtual);
        }
    }
}
