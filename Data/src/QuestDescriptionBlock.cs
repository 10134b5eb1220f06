/*
 * Fills a shared description block with a quest's icon, localized name and description each time
 * the quest updates, and switches the block into unit or research mode by quest type.
 */
using System;
using Braredex.Vikings.Server.API.Dictionary;

public class QuestDescriptionBlock : DescriptionBlock
{
	private DictionaryInfo.QuestBase _quest;

	public QuestDescriptionBlock() : base("Quest/DescriptionBlock", false)
	{
	}

	protected override void QuestUpdated()
	{
		base.QuestUpdated();
		// Leaves the block untouched when the key is not in the dictionary.
		if (!Core.Game.Dictionary.Quests.TryGetValue(this.Data.QuestKey, out this._quest))
		{
			return;
		}
		if (this._quest.Type == QuestType.Train)
		{
			this.IsUnit = true;
			this.IsBuilding = false;
		}
		else if (this._quest.Type == QuestType.ResearchLevel)
		{
			this.IsResearch = true;
		}
		base.SetImage(this.BuildingImageProperty, this._quest.Icon);
		this.IsLock = false;
		this.AdditionalInfo = Helper.LocalizedToNGUIString((string)Language.Quests.QuestsName[this.Data.QuestKey]);
		this.Description = Helper.LocalizedToNGUIString((string)Language.Quests.Quests_Description[this.Data.QuestKey]);
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		// Applies unit mode again for train quests when a quest was already resolved before the
		// controls were built.
		if (this._quest == null || this._quest.Type != QuestType.Train)
		{
			return;
		}
		this.IsUnit = true;
		this.IsBuilding = false;
	}
}
