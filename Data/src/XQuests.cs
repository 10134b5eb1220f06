/*
 * Partial class holding quest text arrays and a property that returns one localized string looked
 * up by key.
 */
using SimpleJson;

public partial class XQuests
{
	private JSONArray _Screen_QuestsName;
	private JSONArray _Quests_Description;
	private JSONArray _QuestsName;

	public XQuests()
	{

	}

	public string TemporaryText_AllQuestsMade
	{
		get
		{
			return (string)Language.listId["id7450"];

		}
	}
}
