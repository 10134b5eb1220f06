/*
 * Reads a roulette result: award id at top level, set id and free tries from the nested rlt
 * record.
 */
using SimpleJson;

namespace Data
{
	public class RouletteData : BaseData
	{

		public RouletteData(JSONNode data) : base(data)
		{
		}

		public int AwardId => GetCachedInt("aid");

		public int SetId => GetJsonNode("rlt")["sid"].AsInt;

		public int FreeTries => GetJsonNode("rlt")["ft"].AsInt;

	}
}
