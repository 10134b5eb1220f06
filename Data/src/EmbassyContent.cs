/*
 * Hosts the embassy's list of ordinary defence reinforcements (not assault teams) for a city, or
 * for a world wonder when isWonderPanel is set. A click plays a sound and opens the reinforcement
 * details panel, passing the wonder flag on. The optional tab control only has its tab visibility
 * switched.
 */
using Data;

public class EmbassyContent : BuildingContentControl
{
	private TabControl _tabControl = null;
	
	private EmbassyClassListContent _listClass = null;
	private EmbassyItemSelectedContent _selectedDefence = null;
	private bool _isWonderPanel = false;
	
	private CaptionPanel CaptionPanel { get { return ParentPanel as CaptionPanel; } }
	
	public EmbassyContent (TabControl tabControl, bool isWonderPanel = false)
		: base ("EmptyControlWithBackground")
	{
		_tabControl = tabControl;
		_isWonderPanel = isWonderPanel;
	}

	#region BuildingContentControl methods
	/// <summary>
	/// When no selected-defence view is open, the tabs are restored and false tells the caller that
	/// the back step is not handled here. Otherwise the view is cleaned, the list is shown again
	/// and true is returned.
	/// </summary>
	public override bool Back()
	{
		// Clean Up panel
		if (_selectedDefence == null)
		{
			SetTabsVisibility(true);
			return false;
		}
		else
		{
			if (_selectedDefence != null)
			{
				_selectedDefence.Clean();
				_selectedDefence = null;
				SetTabsVisibility (true);
				_listClass.Visible = true;
			}
		}
		
		UpdateCaption ();
		
		return true;
	}
	#endregion
		
	/// <summary>
	/// Select defence
	/// </summary>
	public void SelectDefence (ReinforceData reinforce)
	{
		PanelManager.OpenEmbassyReinforceDetails(reinforce, true, _isWonderPanel);
	}
	
	public void UpdateCaption ()
	{
		CaptionPanel captionPanel = CaptionPanel;
		
		if (captionPanel == null)
			return;
		
		if (_selectedDefence != null)
			captionPanel.Caption = Language.Embassy_Dialog.Connected_Win_Name;
	}
	
	protected override void CreateControls()
	{
		base.CreateControls();
		
		IsFlexibleWidth = IsFlexibleHeight = true;
		
		// False selects ordinary defences rather than assault teams.
		_listClass = new EmbassyClassListContent(false, _isWonderPanel);
		_listClass.Clicked += DefenceClickedHandler;
		AddChild(_listClass);
		
		UpdateCaption();
	}
	
	private void DefenceClickedHandler(ReinforceData reinforce)
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		SelectDefence(reinforce);
	}
	
	private void SetTabsVisibility(bool value)
	{
		if (_tabControl != null)
			_tabControl.SetTabsVisibility(value);
	}
}
