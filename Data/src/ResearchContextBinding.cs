/*
 * Drives one research node of an NGUI research tree inside a scroll view: icon, title, level,
 * progress bar, learned and can-research markers, queue timer, and colour or greyscale shaders on
 * its skin, arrows and labels. Start measures the skin and arrow bounds in scroll-view space.
 * Update then shows or hides those blocks as the view scrolls and runs Init the first time the
 * node becomes visible. Init caches dictionary data, builds the view and subscribes to research
 * and queue changes, which rebuild it through UpdateView. OnDestroy unsubscribes and releases the
 * loaded icon.
 */
using UnityEngine;

using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using System.Collections.Generic;
using DictionaryInfo;
using Data;

public class ResearchContextBinding : NguiCommandBinding 
{
	public int ResearchId;

	public ResearchType ResearchType;

	public UITexture Icon;

	public UILabel Title;

	public UILabel LevelCaption;

	public UILabel Level;

	public GameObject IsLearnedSmall;

	public GameObject IsLearnedBig;

	public GameObject NotLearned;

	public GameObject CanBeResearched;

	public AnimatedProgressBar Progress;

	public GameObject TimerContainer;

	public UILabel TimerValue;

	public GameObject ClickEffect;

	private DictionaryInfo.Research _dictionaryResearch;

	private ResearchData _rqdata;

	private UILabel[] _labels;

	private string _lastIconPath;

	private GameObject _waitObject;

	/// <summary>
	/// Spinner prefab, loaded on first use and then shared by every instance.
	/// </summary>
	private static GameObject _resourceWaitAnimation;

	/// <summary>
	/// Becomes true in Init. Until then the dictionary entry, view and event handlers are not set
	/// up, and Update calls Init once the node is visible.
	/// </summary>
	private bool _inited = false;

	private UIScrollView _scrollView;

	private Transform _researchBlock; //"Skin" child of this gameObject

	/// <summary>
	/// Block edges are in the scroll view's local space; InitScrollableParameters computes them
	/// once and Update compares them with IsPointVisible.
	/// </summary>
	private int _researchBlockTop;

	/// <summary>
	/// MinValue makes the first Update see a large change, so it runs the visibility check.
	/// </summary>
	private float _lastScrollParameter = float.MinValue;

	private int _researchBlockBottom;

	private Transform _arrowBlock; //"Arrows" child of this gameObject

	private int _arrowBlockTop;

	private int _arrowBlockBottom;

	private int _arrowBlockMiddle;

	public int ResearchLevel { get { return DataHelper.GetUserResearchLevel(ResearchType); } }

	public override void Start()
	{
		base.Start();

		// Nodes of Undefined type skip measuring, so _scrollView stays null and Update never runs
		// the visibility logic or Init for them.
		if (ResearchType == ResearchType.Undefined)
		{
			return;
		}
		InitScrollableParameters();
	}

	private void InitScrollableParameters()
	{
		_researchBlock = transform.FindChild("Skin");
		_arrowBlock = transform.FindChild("Arrows");

		// Expects the hierarchy node, then grid, then scroll view; the grid's y offset moves node
		// positions into scroll-view coordinates.
		var gridTransform = transform.parent;
		var scrollViewTransform = gridTransform.parent;
		var listScrollingAreaOffsetY = gridTransform.localPosition.y;

		_scrollView = scrollViewTransform.GetComponent<UIScrollView>();

		// Processing the Research block
		var researchBoxCollider = GetComponent<BoxCollider>();
		// The collider height stands in for the block height. Example: node at y -200, height 120,
		// grid offset 50 gives top -200 + 60 + 50 = -90 and bottom -210.
		var researchBlockHeight = (int)researchBoxCollider.size.y;

		// Top and bottom of the research block
        _researchBlockTop = (int)(transform.localPosition.y + researchBlockHeight / 2f + listScrollingAreaOffsetY);
        _researchBlockBottom = _researchBlockTop - researchBlockHeight;

        
		// Processing the Arrows block
		if (_arrowBlock == null)
        {
            return;
		}

		var arrowBlockBounds = NGUIMath.CalculateRelativeWidgetBounds(_arrowBlock);
		// Arrows start hidden; Update turns them on when one of their three points is visible.
		_arrowBlock.gameObject.SetActive(false);

		// Arrow bounds are relative to the arrow block, so the block's own local y plus the node's
		// local y gives a common base for top and bottom.
		_arrowBlockTop = _arrowBlockBottom = (int)(_arrowBlock.transform.localPosition.y + transform.localPosition.y);

		// Top, bottom and middle of the arrows block
		_arrowBlockTop += (int)(arrowBlockBounds.max.y + listScrollingAreaOffsetY);
		_arrowBlockBottom += (int)(arrowBlockBounds.min.y + listScrollingAreaOffsetY);
		_arrowBlockMiddle = (_arrowBlockTop + _arrowBlockBottom) / 2;
	}

	private void Init()
	{
		_inited = true;
		// Cached here because UpdateLevel and UpdateProgress read MaxLevel from it, so both depend
		// on Init having run.
		_dictionaryResearch = Core.Game.Dictionary.Research[ResearchType];

		LevelCaption.text = Language.Researches_Dialog.Level + ":";

		if (ClickEffect != null)
		{
			ClickEffect.SetActive(false);
		}

		UpdateView();

		Core.Game.ResearchManager.Changed += ChangedHandler;
		Core.Game.ResearchManager.QueueChanged += QueueChangedHandler;
	}

	protected override void OnDestroy()
	{
		// Removing a handler that was never added, as for a node that never became visible, has no
		// effect on a C# event.
		Core.Game.ResearchManager.Changed -= ChangedHandler;
		Core.Game.ResearchManager.QueueChanged -= QueueChangedHandler;

		Bundles.Textures.UnloadAsset(_lastIconPath);
		_lastIconPath = null;

		base.OnDestroy();
	}
	
	private void OnClick()
	{
		// _command comes from the NguiCommandBinding base and is invoked with this node's research
		// type.
		if (_command == null)
		{
			return;
		}
		_command.DynamicInvoke(ResearchType);
	}

 	private void OnPress(bool pressed)
	{
		if (!ClickEffect)
		{
			return;
		}

		if (pressed)
		{
			ClickEffect.SetActive(true);
		}
		else
		{
			ClickEffect.SetActive(false);
		}
	}

	private void UpdateView()
	{
		var userHasResearch = ResearchLevel > 0;
		var research = Core.Game.Dictionary.Research[ResearchType];
		
		// Checks requirements for the next level, capped at MaxLevel: level 2 of 5 checks level 3,
		// and level 5 of 5 checks level 5.
		var problems = DataHelper.GetUpgradeProblems(ResearchType, ResearchLevel >= research.MaxLevel ? research.MaxLevel : ResearchLevel + 1, -1);

		// Fetched again on each update so the timer and markers follow queue changes.
		_rqdata = ResearchManager.FindResearchQueueByType(ResearchType);

		UpdateCanBeResearched(research.MaxLevel, problems);

		UpdateIcon();
		UpdateLevel();
		UpdateCaption();
		UpdateProgress();
		UpdateIsLearned(userHasResearch);
		UpdateSkinAndArrows(userHasResearch, research);
		UpdateLabels(userHasResearch);
	}

	private void UpdateCanBeResearched(int maxLevel, Condition problems)
	{
		if (CanBeResearched == null)
		{
			return;
		}

		// The marker shows only below MaxLevel and with nothing blocking; UpdateIsLearned hides it
		// again while the research is queued.
		CanBeResearched.SetActive(ResearchLevel < maxLevel && (problems == null || problems.Requirements.Count == 0));
	}

	private void UpdateIcon()
	{
		if (Icon == null)
		{
			return;
		}

		var curIconPath = Core.Game.Dictionary.Research[ResearchType].Icon;
		// Skips reloading while the dictionary path is unchanged. Otherwise the previous asset is
		// unloaded before the new one is requested, so each node holds at most one loaded icon.
		if (curIconPath == _lastIconPath)
		{
			return;
		}

		Bundles.Textures.UnloadAsset(_lastIconPath);
		_lastIconPath = curIconPath;
		// The load callback stops any running spinner before showing the texture.
		Bundles.Textures.Load(new LoadWaiter<Texture2D> {
			sender = this,
			Callback = (tex) => { StopWaitAnimation(); Icon.mainTexture = tex; }
		}, _lastIconPath);
	}

	/// <summary>
	/// Places the spinner under the icon at the icon's depth, shifted by half the icon's size
	/// according to its anchor. Icons 100 pixels or smaller in either dimension get a 50-pixel
	/// spinner.
	/// </summary>
	private void StartWaitAnimation()
	{
		if (_resourceWaitAnimation == null)
		{
			_resourceWaitAnimation = Resources.Load<GameObject>("GUI/Prefabs/ResourceWaitAnimation");
		}

		var icon = Icon;
		var offsetPos = Vector3.zero;

		if (Helper.IsLeftAnchor(icon))
		{
			offsetPos.x += icon.width / 2;
		}
		else if (Helper.IsRightAnchor(icon))
		{
			offsetPos.x -= icon.width / 2;
		}

		if (Helper.IsTopAnchor(icon))
		{
			offsetPos.y -= icon.height / 2;
		}
		else if (Helper.IsBottomAnchor(icon))
		{
			offsetPos.y += icon.height / 2;
		}

		_waitObject = Instantiate(_resourceWaitAnimation);
		_waitObject.transform.parent = Icon.transform;
		_waitObject.transform.localPosition = offsetPos;
		_waitObject.transform.localScale = Vector3.one;

		var widget = _waitObject.GetComponent<UIWidget>();
		if (widget)
		{
			widget.depth = icon.depth;
		}
		if (icon.width <= 100 || icon.height <= 100)
		{
			widget.width = widget.height = 50;
		}
	}

	private void StopWaitAnimation()
	{
		if (_waitObject)
		{
			DestroyObject(_waitObject);
		}
		_waitObject = null;
	}

	private void UpdateLevel()
	{
		if (Level == null)
		{
			return;
		}

		Level.text = string.Format("{0}/{1}", ResearchLevel.ToString(), _dictionaryResearch.MaxLevel.ToString());
	}

	private void UpdateCaption()
	{
		if (Title != null)
		{
			Title.text = Language.Researches.Name[(int)ResearchType];
		}
	}

	private void UpdateProgress()
	{
		if (Progress == null)
		{
			return;
		}

		Progress.value = ResearchLevel / (float)_dictionaryResearch.MaxLevel;
	}

	private void UpdateIsLearned(bool userHasResearch)
	{
		if (NotLearned == null || IsLearnedSmall == null || IsLearnedBig == null)
		{
			return;
		}

		if (userHasResearch)
		{
			NotLearned.SetActive(false);
			// A learned research shows the big marker while queued and the small one otherwise;
			// the block below applies the queued state even when the research is not learned.
			IsLearnedSmall.SetActive(_rqdata == null);
			IsLearnedBig.SetActive(_rqdata != null);
		}
		else
		{
			NotLearned.SetActive(true);
			IsLearnedSmall.SetActive(false);
			IsLearnedBig.SetActive(false);
		}

		// While queued, the can-research marker is hidden and the timer shows the remaining time.
		if (_rqdata != null)
		{
			IsLearnedSmall.SetActive(false);
			IsLearnedBig.SetActive(true);

			if (CanBeResearched != null)
			{
				CanBeResearched.SetActive(false);
			}
			TimerContainer.SetActive(true);
			TimerValue.text = Helper.SecondsToString(_rqdata.RemainingTime, " ");
		}
		else
		{
			TimerContainer.SetActive(false);
		}
	}

	/// <summary>
	/// Learned research gets the colour shader and unlearned research the greyscale one. Arrows go
	/// grey only when the research-requirement check for the checked level returns true and the
	/// research is not learned.
	/// </summary>
	private void UpdateSkinAndArrows(bool userHasResearch, DictionaryInfo.Research research)
	{
		// skin
		var skin = transform.Find("Skin");
		if (skin != null)
		{
			var texs = skin.GetComponentsInChildren<UITexture>(true);
			var sh = userHasResearch ? Shader.Find("Unlit/Transparent Colored") : Shader.Find("Unlit/BW");

			for (var i = 0; i < texs.Length; i++)
			{
				var tex = texs[i];

				// Textures are switched in order until one already uses the target shader, and the
				// loop ends there.
				if (tex.shader && (tex.shader).name == sh.name)
				{
					break;
				}

				texs[i].shader = sh;
			}
		}

		// arrows
		var arrows = transform.Find("Arrows");
		if (arrows != null)
		{
			var showAllArrowes = DataHelper.GetUpgradeResearchesRequirementProblems(ResearchType, ResearchLevel >= research.MaxLevel ? research.MaxLevel : ResearchLevel + 1, -1);
			var sh = showAllArrowes && !userHasResearch ? Shader.Find("Unlit/BW") : Shader.Find("Unlit/Transparent Colored");

			var texs = arrows.GetComponentsInChildren<UITexture>(true);
			for (var i = 0; i < texs.Length; i++)
			{
				var tex = texs[i];

				if (tex.shader && (tex.shader).name == sh.name)
				{
					break;
				}

				texs[i].shader = sh;
			}
		}
	}

	/// <summary>
	/// The label list is gathered once and reused. Each call builds a new material with the text or
	/// greyscale-text shader and assigns it in order until a label already using that shader is
	/// reached.
	/// </summary>
	private void UpdateLabels(bool learned)
	{
		if (_labels == null)
		{
			_labels = GetComponentsInChildren<UILabel>(true);
		}

		var material = new UnityEngine.Material(learned ? Shader.Find("Unlit/Text") : Shader.Find("Unlit/BW Text"));

		for (var i = 0; i < _labels.Length; i++)
		{
			var label = _labels[i];

			if (label.material && label.material.shader && (label.material.shader).name == material.shader.name)
			{
				break;
			}

			_labels[i].material = material;
		}
	}

	private void Update()
	{
		// The timer text updates every frame while queued; the visibility code below runs only for
		// a node that was measured in Start.
		if (_rqdata != null)
		{
			TimerValue.text = Helper.SecondsToString(_rqdata.RemainingTime, " ");
		}

		// Scrolling workaround
		if (!_scrollView || _scrollView.panel == null || (int)_scrollView.panel.height == 1984)
		{
			return;
		}

		// Visibility is rechecked only when the panel's clip offset has moved by 0.1 or more since
		// the last check.
		var currentScrollParameter = _scrollView.panel.clipOffset.y;
		var delta = Mathf.Abs(currentScrollParameter - _lastScrollParameter);
		if (delta < 0.1f)
		{
			return;
		}

		_lastScrollParameter = currentScrollParameter;

		// Detection the Skin of this research block
		var rowVisibility = _scrollView.IsPointVisible(_researchBlockTop) || _scrollView.IsPointVisible(_researchBlockBottom);
		// The skin is visible if its top or bottom edge is inside the view.
		_researchBlock.gameObject.SetActive(rowVisibility);

		// Detection the Arrows block
		if (_arrowBlock != null)
		{
			// The arrows count as visible if the skin is, or if their middle, top or bottom point
			// is; this combined value also decides whether Init runs.
			rowVisibility |= _scrollView.IsPointVisible(_arrowBlockMiddle) || _scrollView.IsPointVisible(_arrowBlockTop) || _scrollView.IsPointVisible(_arrowBlockBottom);
			_arrowBlock.gameObject.SetActive(rowVisibility);
		}

		// Initialization of a newly visible item
		if (rowVisibility && !_inited)
		{
			// Runs once; later visibility changes only toggle the blocks.
			Init();
		}
	}

	/// <summary>
	/// Research changes and queue changes both rebuild the whole view.
	/// </summary>
	private void ChangedHandler(UpdateTypes type, List<ResearchType> list)
	{
		UpdateView();
	}

	private void QueueChangedHandler(UpdateTypes type, List<int> list)
	{
		UpdateView();
	}
}
