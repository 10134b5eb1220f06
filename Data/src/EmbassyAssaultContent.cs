/*
 * Hosts the embassy's list of assault teams and sends a click on a team to the reinforcement
 * details panel, after playing a click sound. The list is created in CreateControls with
 * showAssaultTeams set. The optional tab control only has its tab visibility switched.
 */
using Data;

public class EmbassyAssaultContent : BuildingContentControl
{
	private TabControl _tabControl = null;
	
	private EmbassyClassListContent _listClass = null;
	private EmbassyItemSelectedContent _selectedDefence = null;
	
	private CaptionPanel CaptionPanel { get { return ParentPanel as CaptionPanel; } }
	
	public EmbassyAssaultContent (TabControl tabControl)
		: base ("EmptyControlWithBackground")
	{
		_tabControl = tabControl;
	}

	#region BuildingContentControl methods
	/// <summary>
	/// When no selected-defence view is open, the tabs are restored and false is returned, so the
	/// caller handles the back step itself. Otherwise the view is cleaned, the list is shown again
	/// and true reports the step as handled.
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
		PanelManager.OpenEmbassyReinforceDetails(reinforce, true);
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
		
		_listClass = new EmbassyClassListContent(true);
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
