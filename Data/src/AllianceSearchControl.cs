/*
 * Provides the alliance search bar: a name input, a search button and an info line. SearchClick
 * checks the name length and raises OnClickEvent with the name. Edits to the inner UIInputEx are
 * forwarded as OnChangedEvent with the current text. SetFindedAlliances and SetMessage replace the
 * info line. Clean drops all subscribers and the input hook.
 */
using EZData;
using UnityEngine;

public class AllianceSearchControl : DynamicControl
{
    /// <summary>
    /// Found in CreateControls. It stays null if the prefab has no UIInputEx, and both
    /// ChangedHandler and Clean rely on that subscription.
    /// </summary>
    private UIInputEx _input;

    #region Properties
    private readonly Property<string> _privateAllyNameProperty = new Property<string>();
    public Property<string> AllyNameProperty
    {
        get { return _privateAllyNameProperty; }
    }
    
    public string AllyName
    {
        get
        {
            return AllyNameProperty.GetValue();
        }
        set
        {
            AllyNameProperty.SetValue(value);
        }
    }
    
    private readonly Property<string> _privateInfoTitleProperty = new Property<string>();
    public Property<string> InfoTitleProperty
    {
        get { return _privateInfoTitleProperty; }
    }
    public string InfoTitle
    {
        get
        {
            return InfoTitleProperty.GetValue();
        }
        set
        {
            InfoTitleProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateSearchBtnTitleProperty = new Property<string>();
    public Property<string> SearchBtnTitleProperty
    {
        get { return _privateSearchBtnTitleProperty; }
    }
    public string SearchBtnTitle
    {
        get
        {
            return SearchBtnTitleProperty.GetValue();
        }
        set
        {
            SearchBtnTitleProperty.SetValue(value);
        }
    }
    #endregion
    public AllianceSearchControl()
        : base("AlliancePanel/AllianceSearchControl")
	{
    }

    public event ParameterHandler<string> OnClickEvent;
    public event ParameterHandler<string> OnChangedEvent;

    public void SearchClick()
    {
        // An empty name, or one longer than 20 characters, opens an alert whose button goes back.
        // A name of 1 to 20 characters is passed to OnClickEvent.
        if (AllyName.Length < 1 || AllyName.Length > 20)
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.YouHaveToEnterAtLeast3Symbols, PanelManager.Back, Language.Common.Close);
        }
        else
        {
            if (OnClickEvent != null) OnClickEvent(AllyName);
        }
    }

    public override Point PreferableSize
    {
        get
        {
            const int width = 768;
            const int height = 148;

            return new Point(width, height);
        }
    }
    
	public override void Clean()
	{
		base.Clean();

        // Setting the events to null drops every outside subscriber at once, so a released control
        // cannot call back into its owners.
        OnClickEvent = null;
        OnChangedEvent = null;

        // The null check covers the case where CreateControls found no input, so there is nothing
        // to detach.
        if (_input != null) _input.Changed -= ChangedHandler;
    }

    public void SetFindedAlliances(int count)
    {
        // Puts the count, wrapped in NGUI color markup, into the localized template's first
        // placeholder. A count of 12, for example, is inserted as a colored "12".
        InfoTitle = string.Format(Language.Alliance_PlayerNotIn_Dialog.DataClanAreUpdatedEveryHourFoundClan, "[fffaad]" + count + "[-]");
    }

    public void SetMessage(string message)
    {
        InfoTitle = "[fffaad]" + message + "[-]";
    }


    protected override void CreateControls()
    {
        base.CreateControls();
        
        // Starts the info line with a count of 0 until the first search result arrives.
        InfoTitle = string.Format(Language.Alliance_PlayerNotIn_Dialog.DataClanAreUpdatedEveryHourFoundClan, "[fffaad]" + 0 + "[-]");
        SearchBtnTitle = Language.Common.Search;
        // Starting with an empty string keeps AllyName.Length in SearchClick from being read on a
        // null value.
        AllyName = string.Empty;
        
        // The control's own input; without one, change notifications are never raised.
        _input = Instance.GetComponentInChildren<UIInputEx>();
        if (_input == null) return;
        _input.Changed += ChangedHandler;
    }

    private void ChangedHandler(object sender, System.EventArgs e)
    {
        // Forwards the input's current value rather than AllyName. The bound property may not have
        // been updated yet when the event fires.
        if (OnChangedEvent != null) OnChangedEvent(_input.value);
    }


    
}
