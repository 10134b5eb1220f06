/*
 * Builds one quest row from a dictionary quest and handles its clicks. The constructor fills the
 * title and description from localization tables keyed by quest id. In full mode it then sets the
 * type flags and the icon. QuestClick sends a statistic and opens the quest's panel. AwardClick
 * asks the server to close the quest, at most once per row. Both handlers do nothing while a
 * server command is pending or the list's change coroutine is still running. The press handlers
 * switch the highlight effect on and off.
 */
using System;
using EZData;
using UnityEngine;
using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// Quest list row in a full or short prefab. The short one skips the type flags and the icon.
/// </summary>
public class QuestListItem : DynamicControl
{
	/// <summary>
	/// Set on the first claim, so further award clicks do nothing while the list refreshes.
	/// </summary>
	private bool _isClosed;

	private readonly Property<string> _privateTextProperty = new Property<string>();

	private readonly Property<string> _privateDescriptionProperty = new Property<string>();

	private readonly Property<bool> _privateShowAwardButtonProperty = new Property<bool>();

	private readonly Property<GameObject> _privateAwardButtonGameObjectProperty = new Property<GameObject>();

	private readonly Property<GameObject> _privateTutorialRectGameObjectProperty = new Property<GameObject>();

	private readonly Property<Texture2D> _privateImageProperty = new Property<Texture2D>();

	private readonly Property<bool> _privateUberEffectEnableProperty = new Property<bool>();

	private readonly Property<bool> _privateIsUnitProperty = new Property<bool>();

	private readonly Property<bool> _privateIsBuildingProperty = new Property<bool>();

	private readonly Property<bool> _privateIsResearchProperty = new Property<bool>();

	public Property<string> TextProperty
	{
		get
		{
			return this._privateTextProperty;
		}
	}

	public string Text
	{
		get
		{
			return this.TextProperty.GetValue();
		}
		set
		{
			this.TextProperty.SetValue(value);
		}
	}

	public Property<string> DescriptionProperty
	{
		get
		{
			return this._privateDescriptionProperty;
		}
	}

	public string Description
	{
		get
		{
			return this.DescriptionProperty.GetValue();
		}
		set
		{
			this.DescriptionProperty.SetValue(value);
		}
	}

	public Property<bool> ShowAwardButtonProperty
	{
		get
		{
			return this._privateShowAwardButtonProperty;
		}
	}

	public bool ShowAwardButton
	{
		get
		{
			return this.ShowAwardButtonProperty.GetValue();
		}
		set
		{
			this.ShowAwardButtonProperty.SetValue(value);
		}
	}

	public Property<GameObject> AwardButtonGameObjectProperty
	{
		get
		{
			return this._privateAwardButtonGameObjectProperty;
		}
	}

	public GameObject AwardButtonGameObject
	{
		get
		{
			return this.AwardButtonGameObjectProperty.GetValue();
		}
		set
		{
			this.AwardButtonGameObjectProperty.SetValue(value);
		}
	}

	public Property<GameObject> TutorialRectGameObjectProperty
	{
		get
		{
			return this._privateTutorialRectGameObjectProperty;
		}
	}

	public GameObject TutorialRectGameObject
	{
		get
		{
			return this.TutorialRectGameObjectProperty.GetValue();
		}
		set
		{
			this.TutorialRectGameObjectProperty.SetValue(value);
		}
	}

	public Property<Texture2D> IconImageProperty
	{
		get
		{
			return this._privateImageProperty;
		}
	}

	public Texture2D IconImage
	{
		get
		{
			return this.IconImageProperty.GetValue();
		}
		set
		{
			this.IconImageProperty.SetValue(value);
		}
	}

	public Property<bool> UberEffectEnableProperty
	{
		get
		{
			return this._privateUberEffectEnableProperty;
		}
	}

	public bool UberEffectEnable
	{
		get
		{
			return this.UberEffectEnableProperty.GetValue();
		}
		set
		{
			this.UberEffectEnableProperty.SetValue(value);
		}
	}

	public Property<bool> IsUnitProperty
	{
		get
		{
			return this._privateIsUnitProperty;
		}
	}

	public bool IsUnit
	{
		get
		{
			return this.IsUnitProperty.GetValue();
		}
		set
		{
			this.IsUnitProperty.SetValue(value);
		}
	}

	public Property<bool> IsBuildingProperty
	{
		get
		{
			return this._privateIsBuildingProperty;
		}
	}

	public bool IsBuilding
	{
		get
		{
			return this.IsBuildingProperty.GetValue();
		}
		set
		{
			this.IsBuildingProperty.SetValue(value);
		}
	}

	public Property<bool> IsResearchProperty
	{
		get
		{
			return this._privateIsResearchProperty;
		}
	}

	public bool IsResearch
	{
		get
		{
			return this.IsResearchProperty.GetValue();
		}
		set
		{
			this.IsResearchProperty.SetValue(value);
		}
	}

	/// <summary>
	/// Set only by the constructor; the click handlers read its Id for server calls and pass the
	/// whole quest when opening its panel.
	/// </summary>
	public DictionaryInfo.QuestBase Quest
	{
		get;
		private set;
	}

	/// <summary>
	/// Picks the short or full prefab from shortMode, then sets the bound values for that prefab.
	/// </summary>
	public QuestListItem(DictionaryInfo.QuestBase quest, bool shortMode, bool showAwardButton = false) : base(shortMode ? "Quest/ListShortItem" : "Quest/ListItem")
	{
		this.Quest = quest;
		// A quest with no localized name or description keeps the empty labels.
		if (Language.Quests.QuestsName[this.Quest.Id] != null)
		{
			this.Text = Helper.LocalizedToNGUIString((string)Language.Quests.QuestsName[this.Quest.Id]);
		}
		if (Language.Quests.Quests_Description[this.Quest.Id] != null)
		{
			this.Description = Helper.LocalizedToNGUIString((string)Language.Quests.Quests_Description[this.Quest.Id]);
		}
		// The award button stays hidden unless the caller passes true.
		this.ShowAwardButton = showAwardButton;
		this.UberEffectEnable = false;
		if (shortMode)
		{
			return;
		}
		// Only research quests set IsResearch; the other branches never reset it, so it keeps
		// whatever value it already had.
		switch (quest.Type)
		{
		case QuestType.Train:
			this.IsBuilding = false;
			this.IsUnit = true;
			break;
		case QuestType.ResearchLevel:
			// Research quests set both the research and building flags.
			this.IsResearch = true;
			this.IsBuilding = true;
			this.IsUnit = false;
			break;
		// Every type other than Train and ResearchLevel gets the building flags, so the row shows
		// a building-style icon.
		default:
			this.IsBuilding = true;
			this.IsUnit = false;
			break;
		}
		// The icon loads only in full mode, after the flags are set.
		base.SetImage(this.IconImageProperty, this.Quest.Icon);
	}

	/// <summary>
	/// A tap on the row records a statistic for this quest id, then opens the quest's own panel.
	/// </summary>
	public void QuestClick()
	{
		if (Server.BasePlugin.IsWaitCommand)
		{
			return;
		}
		// Clicks are ignored while the quest list is still rebuilding after a change.
		if (Helper.IsWaitCoroutine("QuestListPanel.QuestManagerOnChanged"))
		{
			return;
		}
		// The statistic is sent first, before the panel opens and the click sound plays.
		Core.Server.Quest.QuestStatictics(this.Quest.Id, 1, 2);
		PanelManager.OpenQuest(this.Quest);
		SoundManager.Instance.PlaySoundByName("click_base", false);
	}

	/// <summary>
	/// Claims this row's completed quest through the server by its id.
	/// </summary>
	public void AwardClick()
	{
		if (Server.BasePlugin.IsWaitCommand || this._isClosed)
		{
			return;
		}
		if (Helper.IsWaitCoroutine("QuestListPanel.QuestManagerOnChanged"))
		{
			return;
		}
		// Set before the server call, so a second click cannot close the quest twice.
		this._isClosed = true;
		// Nothing in this class clears _isClosed, so a row claims its quest only once.
		Core.Server.Quest.Close(this.Quest.Id);
		SoundManager.Instance.PlaySoundByName("pick_up_award", false);
	}

	public void PressStart()
	{
		// The highlight lasts only while the press is held.
		this.UberEffectEnable = true;
	}

	/// <summary>
	/// Pairs with PressStart; it clears the highlight even if it was never set.
	/// </summary>
	public void PressEnd()
	{
		this.UberEffectEnable = false;
	}
}
