/*
 * Hosts the research screen inside a building panel as three nested views: a class list, one
 * class's research tree and one research's detail view. SelectClass and SelectResearch step deeper
 * and Back steps out one level. Each step toggles visibility of the existing views, switches the
 * parent tab strip and refreshes the caption. _researchClass and _researchContent mark the current
 * depth, and Data.ResearchType carries the selected research.
 */
using System;
using Data;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class ResearchContent : BuildingContentControl
{
	private readonly TabControl _tabControl;

	private ResearchClassListContent _listClass;
	private ResearchClass _researchClass;
	private ResearchTreeContent _treeResearch;
	private ResearchItemContent _researchContent;
	
	public ResearchContent(TabControl tabControl) : base("EmptyControlWithBackground")
	{
		_tabControl = tabControl;
	}

	public event ParameterHandler<ResearchTreeContent> ClassSelected;
	public event ParameterHandler<ResearchItemContent> ResearchSelected;
	
	/// <summary>
	/// From the detail view it returns to the tree, rebuilding the tree if only the class is known.
	/// From the tree it clears the class and returns to the list. It returns false when nothing is
	/// open, so the caller handles back itself.
	/// </summary>
	public override bool Back()
	{
		if (_researchContent == null  && _researchClass == ResearchClass.None)
		{
			SetTabsVisibility(true);
			return false;
		}

		// When a previous panel exists and is not the main menu, this returns false without
		// changing any view.
		var prevPanel = PanelManager.Instance.GetPrevPanel();
		if (prevPanel != null && !(prevPanel is MainMenuPanel))
			return false;
		
		if (_researchContent != null)
		{
			_researchContent.Clean();
			_researchContent = null;

			if(_treeResearch != null)
			{
				_treeResearch.Visible = true;
			}
			else if (_researchClass != ResearchClass.None)
			{
				CreateResearchTree();
				ShowResearchTree();
			}else
			{
				return false;
			}
		}
		else if (_treeResearch != null)
		{
			_treeResearch.Clean();
			_treeResearch = null;
			_researchClass = ResearchClass.None;
			
			SetTabsVisibility(true);
			if (_listClass != null)
			{
				_listClass.Visible = true;
			}
			else
			{
				CreateResearchList();
			}
		}
		
		UpdateCaption();
		
		return true;
	}

	/// <summary>
	/// Ignored while a class is already selected, so Back must clear it first. A weak selection
	/// only records the class and hides the list, and the tree is built later by Back. Otherwise
	/// the tree is built hidden and shown at once or two frames later.
	/// </summary>
	public void SelectClass(ResearchClass researchClass, bool showNow = false, bool weak = false)
	{
		if (_researchClass != ResearchClass.None)
			return;
		
		_researchClass = researchClass;

		if(weak)
		{
			if (_listClass != null)
			{
				_listClass.Visible = false;
			}
			return;
		}
		
		CreateResearchTree();

		// The delayed action rechecks the class and the panel state, since Back or panel cleanup
		// may run during the wait.
		var showAction = new Action(() =>
		{
			if(_researchClass == ResearchClass.None)
				return;
			
			if (IsPanelCleaning || ParentPanel == null) return;

			ParentPanel.LockUpdate(true);
			ShowResearchTree();
			ParentPanel.LockUpdate(false);
            
			
			if (ClassSelected != null)
			{
				ClassSelected(_treeResearch);
			}
		}
		);

		if(showNow)
		{
			showAction();
		}
		else
		{
			Helper.WaitFrame(2, showAction);
		}
	}

	/// <summary>
	/// Adds a new detail view and hides the tree. ResearchSelected fires two frames later with
	/// whatever _researchContent holds at that time.
	/// </summary>
	public void SelectResearch(ResearchType researchType)
	{
		SetTabsVisibility(false);

		_researchContent = new ResearchItemContent(researchType);
		AddChild(_researchContent);
		if (_treeResearch != null)
		{
			_treeResearch.Visible = false;
		}
		
		UpdateCaption();
		Data.ResearchType = researchType;
		
		Helper.WaitFrame(2, () =>
		{
			if (ResearchSelected != null)
			{
				ResearchSelected(_researchContent);
			}
		});
	}

	private CaptionPanel CaptionPanel
	{
		get {
			return ParentPanel as CaptionPanel;
		}
	}

	/// <summary>
	/// The caption follows the deepest open view: the research name, the class name, or the
	/// building name from data, where "buildingData" wins over "building". It falls back to the
	/// window name. Nothing happens when the parent panel is not a CaptionPanel.
	/// </summary>
	public void UpdateCaption()
	{
		var captionPanelLeo = CaptionPanel;
		if (captionPanelLeo == null)
			return;
		
		if (_researchContent != null)
		{
			captionPanelLeo.Caption = (string)Language.Researches.Name[(int)_researchContent.ResearchType];
		}
		else if (_treeResearch != null)
		{
			captionPanelLeo.Caption = (string)Language.Researches_Dialog.ResearchClassName[(int)_treeResearch.ResearchClass];
		}
		else
		{
			var buildingData = Data.Get<BuildingData>("buildingData");
			DictionaryInfo.Building building = Data.Get<DictionaryInfo.Building>("building");
			if (buildingData != null)
				building = buildingData.Building;

			captionPanelLeo.Caption = building != null ? Language.BuildingInfo.Building +": " + (string)Language.Buildings.Name[building.Id] : Language.Researches_Dialog.Window_Name;
		}
	}
	
	#region Overrides of BuildingContentControl

	/// <summary>
	/// With a preset research type the screen opens straight at that research through a weak class
	/// selection followed by the detail view, so no list or tree is created yet.
	/// </summary>
	protected override void CreateControls()
	{
		base.CreateControls();

		IsFlexibleWidth = IsFlexibleHeight = true;
		
		var researchType = Data.ResearchType;
		var researchInfo = researchType != ResearchType.Nothing ? DataHelper.GetResearch(Data.ResearchType) : null;
		if (researchInfo == null)
		{
			CreateResearchList();
		}
		else
		{
			SelectClass(researchInfo.Class, true, true);
			SelectResearch(researchInfo.Type);
		}
	}
	#endregion

	private void ClassClickedHandler(ResearchClass researchClass)
	{
		SoundManager.Instance.PlaySoundByName(SoundName.click_base, false);
		SelectClass(researchClass);
	}
	
	private void ResearchClickedHandler(ResearchType researchType){
		SelectResearch(researchType);
	}

	private void SetTabsVisibility(bool value)
	{
		if (_tabControl != null){
			_tabControl.SetTabsVisibility(value);
		}
	}
	
	/// <summary>
	/// Each call creates a new list and subscribes ClassClickedHandler to it.
	/// </summary>
	private void CreateResearchList()
	{
		_listClass = new ResearchClassListContent();
		_listClass.Clicked += ClassClickedHandler;
		
		AddChild(_listClass);

		Update();
	}

	private void CreateResearchTree()
	{
		_treeResearch = new ResearchTreeContent(_researchClass);
		_treeResearch.Clicked += ResearchClickedHandler;
		// The tree starts hidden; ShowResearchTree or Back makes it visible.
		_treeResearch.Visible = false;
        
		AddChild(_treeResearch);
	}

	private void ShowResearchTree()
	{
		SetTabsVisibility(false);

		if (_listClass != null)
		{
			_listClass.Visible = false;
		}

		if (_treeResearch != null)
		{
			_treeResearch.Visible = true;
		}
		
		UpdateCaption();
	}
}
