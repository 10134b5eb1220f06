/*
 * Drives one skill node inside a scrollable skill tree. Start records the vertical extents of the
 * node's research block and optional arrow block in scroll-view coordinates. Each Update, once the
 * panel's clip offset moves by at least 0.1, it shows or hides those blocks by visibility and runs
 * Init the first time either becomes visible. Init reads the hero's level for SkillId and the
 * dictionary entry, refreshes the view and subscribes to hero changes; OnDestroy removes those
 * subscriptions and unloads the icon. UpdateView fills the icon, level, caption, progress and
 * learned markers, and greys out unlearned nodes through shaders.
 */
using System;
using System.Collections.Generic;
using Data;
using DictionaryInfo;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class SkillContextBinding : NguiCommandBinding
{
	public SkillContextBinding()
	{
	}

	public int SkillId;
	public UITexture Icon;
    public UILabel Level;
	public UILabel Caption;
	public UILabel LevelCaption;
	public GameObject NotLearned;
	public GameObject IsLearned;
	public AnimatedProgressBar Progress;

	HeroSkillsType _skillType;
	HeroData _hero;
	DictionaryInfo.HeroSkill _dictionarySkill;
	/// <summary>
	/// Stays 0 when the hero does not have the skill, because TryGetValue writes the default.
	/// </summary>
	int _heroSkillLevel = 0;

	bool _learned;
	UITexture[] _widgets;
	UILabel[] _labels;

	string _skillIconPath;

	bool _inited;
	UIScrollView _scrollView;
	/// <summary>
	/// Starts at MinValue so the first Update always passes the movement check.
	/// </summary>
	float _lastScrollParameter = float.MinValue;
	Transform _researchBlock;
	int _researchBlockTop;
	int _researchBlockBottom;
	Transform _arrowBlock;
	int _arrowBlockTop;
	int _arrowBlockBottom;

	public override void Start()
	{
		base.Start();

		LevelCaption.text = Language.Researches_Dialog.Level + ":";

		// With no valid SkillId, _scrollView stays null, so Update returns early and Init never
		// runs.
		if (SkillId <= 0)
			return;

		InitScrollableParameters();
	}

	void InitScrollableParameters()
	{
		_researchBlock = transform.FindChild("ResearchBlockSkin");
		_arrowBlock = transform.FindChild("Arrows");

		var scrollViewObj = transform.parent;	//$skillsScrollView
		var panelObj = scrollViewObj.parent;	//$skillsScrollView/$MainPanel
		
		var scrollViewBottom = scrollViewObj.localPosition.y;

		_scrollView = panelObj.GetComponent<UIScrollView>();

		var boxCollider = GetComponent<BoxCollider>();
		var height = (int)boxCollider.size.y;

		// Top is the node's local y plus half the collider height plus the scroll view's y. For y
		// 100, height 80 and offset -20, top is 120 and bottom is 40.
		_researchBlockTop = (int)(transform.localPosition.y + height / 2f + scrollViewBottom);
		_researchBlockBottom = _researchBlockTop - height;

		if(_arrowBlock == null)
			return;

		var arrowBlockBounds = NGUIMath.CalculateRelativeWidgetBounds(_arrowBlock);
		// Arrows start hidden; Update turns them on when they come into view.
		_arrowBlock.gameObject.SetActive(false);

		// Both arrow bounds start at the arrow's y plus the node's y, then add the widget bounds'
		// max and min plus the scroll view offset.
		_arrowBlockTop = _arrowBlockBottom = (int)(_arrowBlock.transform.localPosition.y + transform.localPosition.y);
		_arrowBlockTop += (int)(arrowBlockBounds.max.y + scrollViewBottom);
		_arrowBlockBottom += (int)(arrowBlockBounds.min.y + scrollViewBottom);
	}

	void Init()
	{
		_inited = true;
		_hero = Core.Game.User.CurrentCity.Hero;
		_hero.Skills.TryGetValue(SkillId, out _heroSkillLevel);

		// Without a dictionary entry, the view is never filled and no hero events are subscribed.
		if(!Core.Game.Dictionary.HeroSkills.TryGetValue(SkillId, out _dictionarySkill))
		{
			Debug.Log("! -- SkillContextBInding: missing SkillType = " + _skillType);
			return;
		}

		_skillType = _dictionarySkill.Type;
		UpdateView();

		Core.Game.HeroManager.HeroChanged += HeroChangedHandler;
		Core.Game.HeroManager.HeroLevelChanged += HeroChangedHandler;
	}

	void HeroChangedHandler(int v)
	{
		_hero = Core.Game.User.CurrentCity.Hero;
		_hero.Skills.TryGetValue(SkillId, out _heroSkillLevel);
		UpdateView();
	}

	void Update()
	{
		if (!_scrollView || _scrollView.panel == null || (int)_scrollView.panel.height == 1984)
			return;

		var viewport = _scrollView.panel.clipOffset.y;
		
		var delta = Mathf.Abs(viewport - _lastScrollParameter);
		// Scroll movements smaller than 0.1 are ignored to avoid toggling objects every frame.
		if (delta < 0.1f)
			return;

		_lastScrollParameter = viewport;

		var visible = _scrollView.IsPointVisible(_researchBlockTop) || _scrollView.IsPointVisible(_researchBlockBottom);
		_researchBlock.gameObject.SetActive(visible);

		if (_arrowBlock != null)
		{
			// The flag is OR'd, so arrows stay on whenever the research block is visible, and
			// visible arrows alone can also trigger Init.
			visible |= _scrollView.IsPointVisible(_arrowBlockTop) || _scrollView.IsPointVisible(_arrowBlockBottom);

			_arrowBlock.gameObject.SetActive(visible);
		}

		// Init runs once, on first visibility.
		if (visible && !_inited)
			Init();
	}

	protected override void OnDestroy()
	{
		Core.Game.HeroManager.HeroChanged -= HeroChangedHandler;
		Core.Game.HeroManager.HeroLevelChanged -= HeroChangedHandler;

		Bundles.Textures.UnloadAsset(_skillIconPath, false);
		_skillIconPath = null;

		base.OnDestroy();
	}

	void OnClick()
	{
		if(_command == null)
			return;

		_command.DynamicInvoke(SkillId);
	}

	void UpdateView()
	{
		_learned = _heroSkillLevel > 0;

		// At level 0 the node still counts as learned when the level-1 requirement check reports
		// no problems.
		if (_heroSkillLevel < 1)
			_learned = !DataHelper.GetHeroSkillRequirementProblems(SkillId, 1, _hero);
		
		UpdateIcon();
		UpdateLevel();
		UpdateCaption();
		UpdateProgress();
		UpdateIsLearned(_learned);

		UpdateWidgets(_learned);
		UpdateLabels(_learned);
	}

	void UpdateIcon()
	{
		if(Icon == null)
			return;

		var skill = Core.Game.Dictionary.HeroSkills[SkillId];
		// The bundle path is the dictionary icon with ".png" swapped for ".unity3d"; an unchanged
		// path skips reloading.
		var iconPath = skill.Icon.Replace(".png", ".unity3d");

		if(iconPath == _skillIconPath)
			return;

		// The previous icon is unloaded before the new one is requested, so only one icon is held
		// at a time.
		Bundles.Textures.UnloadAsset(_skillIconPath, false);
		_skillIconPath = iconPath;
		
		Bundles.Textures.Load(new LoadWaiter<Texture2D> {
			sender = this,
			Callback = tex =>
			{
				Icon.mainTexture = tex;
			}
		}, _skillIconPath, false, 1);
	}

	void UpdateCaption()
	{
		if (Caption != null)
		{
			Caption.text = Language.Hero_Skills.Name[SkillId];
		}
	}

	void UpdateProgress()
	{
		if (Progress)
		{
			// Fill is the current level over the maximum level, so 3 of 5 gives 0.6.
			Progress.value = Convert.ToSingle(_heroSkillLevel) / Convert.ToSingle(_dictionarySkill.MaxLevel);
		}
	}

	void UpdateLevel()
	{
		if (Level != null)
		{
            // Uses NGUI color tags: the current level is in one color, and the slash and maximum
            // are in another.
            Level.text = "[FF0000]" + _heroSkillLevel + "[-][DCA563]/" + _dictionarySkill.MaxLevel + "[-]";
		}
	}

	void UpdateIsLearned(bool learned)
	{
		if (IsLearned != null)
		{
			IsLearned.SetActive(learned);
		}

		if (NotLearned != null)
		{
			NotLearned.SetActive(!learned);
		}
	}

	void UpdateWidgets(bool learned)
	{
		// Includes inactive children, so hidden textures also get the right shader.
		_widgets = GetComponentsInChildren<UITexture>(true);
		var shader = learned ? Shader.Find("Unlit/Transparent Colored") : Shader.Find("Unlit/BW");

		for (int i = 0; i < _widgets.Length; i++)
			_widgets[i].shader = shader;
	}

	void UpdateLabels(bool learned)
	{
		_labels = GetComponentsInChildren<UILabel>(true);
		var shader = learned ? Shader.Find("Unlit/Text") : Shader.Find("Unlit/BW Text");

		// One new material is built per call and shared by every label.
		var material = new UnityEngine.Material(shader);

		for (int i = 0; i < _labels.Length; i++)
			_labels[i].material = material;
	}
}
