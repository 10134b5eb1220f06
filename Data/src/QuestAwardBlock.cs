/*
 * Lays out the award icons for one quest and drives its two buttons. CreateControls looks up the
 * quest by Data.QuestKey and arranges its awards in centered rows of up to four QuestAwardItem
 * controls. It then enables the award button or the take-quest button from the user's quest
 * status. TakeQuestClick points the matching tutorial advisor at the quest, reports statistics and
 * closes all panels. AwardClick asks the server to close the quest and goes back, and
 * PreferableSize reserves extra height while either button is enabled.
 */
using System;
using Braredex.Vikings.Server.API.Dictionary;
using EZData;
using UnityEngine;

public class QuestAwardBlock : DynamicControl
{
	/// <summary>
	/// Resolved from Data.QuestKey in CreateControls; TakeQuestClick reads its Type to choose an
	/// advisor.
	/// </summary>
	private DictionaryInfo.QuestBase _quest;

	private readonly Property<bool> _privateAwardEnabledProperty = new Property<bool>();

	private readonly Property<bool> _privateTakeQuestEnabledProperty = new Property<bool>();

	private readonly Property<GameObject> _privateTakeQuestButtonGameObjectProperty = new Property<GameObject>();

	public QuestAwardBlock() : base("Quest/AwardBlock")
	{
	}

	public Property<bool> AwardEnabledProperty
	{
		get
		{
			return this._privateAwardEnabledProperty;
		}
	}

	public bool AwardEnabled
	{
		get
		{
			return this.AwardEnabledProperty.GetValue();
		}
		set
		{
			this.AwardEnabledProperty.SetValue(value);
		}
	}

	public Property<bool> TakeQuestEnabledProperty
	{
		get
		{
			return this._privateTakeQuestEnabledProperty;
		}
	}

	public bool TakeQuestEnabled
	{
		get
		{
			return this.TakeQuestEnabledProperty.GetValue();
		}
		set
		{
			this.TakeQuestEnabledProperty.SetValue(value);
		}
	}

	public Property<GameObject> TakeQuestButtonGameObjectProperty
	{
		get
		{
			return this._privateTakeQuestButtonGameObjectProperty;
		}
	}

	public GameObject TakeQuestButtonGameObject
	{
		get
		{
			return this.TakeQuestButtonGameObjectProperty.GetValue();
		}
		set
		{
			this.TakeQuestButtonGameObjectProperty.SetValue(value);
		}
	}

	/// <summary>
	/// Does nothing while the button is disabled, while a server command is pending, or while the
	/// panel is being cleaned.
	/// </summary>
	public void TakeQuestClick()
	{
		if (!this.TakeQuestEnabled || Server.BasePlugin.IsWaitCommand || this.IsPanelCleaning)
		{
			return;
		}
		// Each branch runs only after the forced tutorial is finished. It casts _quest to the
		// subtype that matches its Type and gives that advisor its target before activating it.
		if (this._quest.Type == QuestType.BuildingBuild && TutorialManager.Instance.ForceTutorialFinished)
		{
			DictionaryInfo.BuildQuest buildQuest = this._quest as DictionaryInfo.BuildQuest;
			TutorialManager.BuildAdvisor.BuildQuest = buildQuest;
			TutorialManager.Instance.SetActiveAdvisor(TutorialManager.BuildAdvisor);
		}
		if (this._quest.Type == QuestType.Train && TutorialManager.Instance.ForceTutorialFinished)
		{
			DictionaryInfo.TrainQuest trainQuest = this._quest as DictionaryInfo.TrainQuest;
			TutorialManager.TrainAdvisor.Unit = trainQuest.Unit;
			TutorialManager.Instance.SetActiveAdvisor(TutorialManager.TrainAdvisor);
		}
		if (this._quest.Type == QuestType.BuildingMultiUpgrade && TutorialManager.Instance.ForceTutorialFinished)
		{
			DictionaryInfo.MultiUpgrade multiUpgrade = this._quest as DictionaryInfo.MultiUpgrade;
			TutorialManager.BuildingMultiUpgradeAdvisor.BuildingMultiUpgradeQuest = multiUpgrade;
			TutorialManager.Instance.SetActiveAdvisor(TutorialManager.BuildingMultiUpgradeAdvisor);
		}
		if (this._quest.Type == QuestType.ResearchLevel && TutorialManager.Instance.ForceTutorialFinished)
		{
			DictionaryInfo.ResearchQuest researchQuest = this._quest as DictionaryInfo.ResearchQuest;
			// A research quest stores only a key, so the Research entry is looked up in the
			// dictionary here.
			DictionaryInfo.Research research = Core.Game.Dictionary.Research[researchQuest.Research];
			TutorialManager.ResearchAdvisor.Research = research;
			TutorialManager.Instance.SetActiveAdvisor(TutorialManager.ResearchAdvisor);
		}
		// Runs for every quest type, whether or not an advisor was set, before all panels close.
		Core.Server.Quest.QuestStatictics(this._quest.Id, 1, 3);
		SoundManager.Instance.PlaySoundByName("task_start", "\0");
		PanelManager.CloseAll();
	}

	public void AwardClick()
	{
		// Uses the same three guards as TakeQuestClick.
		if (!this.AwardEnabled || Server.BasePlugin.IsWaitCommand || this.IsPanelCleaning)
		{
			return;
		}
		SoundManager.Instance.PlaySoundByName("pick_up_award", "\0");
		Core.Server.Quest.Close(this.Data.QuestKey);
		PanelManager.Back();
	}

	protected override Transform ContentTransform
	{
		get
		{
			// Null until the prefab instance exists; PreferableSize then returns a 1x1 size.
			return base.Instance ? base.Instance.transform.Find("content") : null;
		}
	}

	public override Point PreferableSize
	{
		get
		{
			Transform contentTransform = this.ContentTransform;
			if (!contentTransform)
			{
				return new Point(1, 1);
			}
			Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(contentTransform);
			// The height is the measured content height plus 160 while a button is enabled,
			// otherwise plus 95, so content 200 tall with an active quest gives 360; the width is
			// 0. The quest status is queried fresh here rather than read from the cached flags.
			return new Point(0, Mathf.RoundToInt(bounds.size.y) + ((this.GetAwardEnabled() || this.GetTakeQuestEnabled()) ? 160 : 95));
		}
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		// With an unknown quest key, no rows are built and the button flags keep their previous
		// values.
		if (!Core.Game.Dictionary.Quests.TryGetValue(this.Data.QuestKey, out this._quest))
		{
			return;
		}
		int awardCount = this._quest.Awards.Count;
		// Rounds up in groups of four: 1–4 awards give 1 row, 5–8 give 2 and 9 give 3. Zero awards
		// give (−1)/4 + 1 = 1 row that stays empty.
		int rowCount = (awardCount - 1) / 4 + 1;
		int awardIndex = 0;
		for (int i = 1; i <= rowCount; i++)
		{
			DynamicControl row = base.AddChild(new HorizontalLayout(HorizontalAnchor.Center));
			base.AddChild(new SpacingControl(2, 10));
			// Full rows hold 4 and the last row holds the remainder: 9 awards give 4, 4, 1, while
			// 8 give 4, 4 because a remainder of 0 means a full row.
			int rowSize = 4;
			if (awardCount <= 4)
			{
				rowSize = awardCount;
			}
			else if (i == rowCount)
			{
				rowSize = awardCount % 4;
				if (rowSize == 0)
				{
					rowSize = 4;
				}
			}
			for (int j = 0; j < rowSize; j++)
			{
				DictionaryInfo.AwardBase award = this._quest.Awards[awardIndex];
				row.AddChild(new QuestAwardItem(award));
				// Spacers go only between items, never after the last one.
				if (j != rowSize - 1)
				{
					row.AddChild(new SpacingControl(7, 2));
				}
				awardIndex++;
			}
		}
		// Cached in bound properties for the buttons and the click guards.
		this.AwardEnabled = this.GetAwardEnabled();
		this.TakeQuestEnabled = this.GetTakeQuestEnabled();
	}

	private bool GetAwardEnabled()
	{
		return Core.Game.User.Quests.GetQuestStatus(this.Data.QuestKey) == QuestStatus.Completed;
	}

	private bool GetTakeQuestEnabled()
	{
		return Core.Game.User.Quests.GetQuestStatus(this.Data.QuestKey) == QuestStatus.Active;
	}
}
