/*
 * Collects quest ids from a quest socket event, reading qsd when isClosedQuests is true and qsc
 * otherwise; a missing array leaves QuestIds empty.
 */
using Braredex.Vikings.Server.API.Dictionary;
using System.Collections.Generic;
using Server;
using SimpleJson;

namespace Data
{
	public class QuestEventData
	{
		public readonly List<int> QuestIds = new List<int>();

		public QuestEventData(SocketEventData data, bool isClosedQuests = false)
		{
			JSONArray array = data.GetArray(isClosedQuests ? "qsd" : "qsc");

			if (array != null)
			{
				foreach (JSONNode node in array)
				{
					var questId = node["qid"].AsInt;
					QuestIds.Add(questId);
				}
			}
		}
	}
}
