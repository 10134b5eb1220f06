/*
 * Holds a material type and per-class counts from the "cls" array, rebuilt into Classes at
 * construction and after each Update. MaterialEventData wraps each entry of a socket event's "mat"
 * array.
 */
using Braredex.Vikings.Server.API.Dictionary;
using Braredex.Vikings.Server.API;
using Server;
using SimpleJson;
using System.Collections.Generic;

namespace Data
{
    public class MaterialData : BaseData
    {
        public readonly Dictionary<MaterialClassType, int> Classes = new Dictionary<MaterialClassType, int>();

        public MaterialData(JSONNode data) : base(data)
        {
            UpdateData();
        }

        public MaterialType Type
        {
            get { return (MaterialType) GetCachedInt("mid"); }
        }

        public override void Update(BaseData data)
        {
            base.Update(data);
            UpdateData();
        }

        private void UpdateData()
        {
            var array = GetJsonNode("cls").AsArray;
            if (array == null)
                return;

            // Entries are written over existing ones and never removed: a class missing from an
            // update keeps its old count, and a repeated class id keeps the last count.
            foreach (var node in array)
            {
                Classes[(MaterialClassType) node["cid"].AsInt] = node["c"].AsInt;
            }
        }
    }

    public class MaterialEventData
    {
        public readonly List<MaterialData> List = new List<MaterialData>();

        public MaterialEventData(SocketEventData data)
        {
            var array = data.GetArray("mat");
            if (array == null)
                return;

            foreach (var node in array)
            {
                List.Add(new MaterialData(node));
            }
        }
    }
}
