using System.Collections.Generic;
using Data;
using static Language;
using EZData;
using UnityEngine;
using Braredex.Vikings.Server.API;

/// <summary>
/// Class AlliancesListControl.
/// Implements the <see cref="DynamicControl" />
/// </summary>
public class AlliancesListControl : DynamicControl
{
	/// <summary>
	/// The alliances per page
	/// </summary>
	private const int ALLIANCES_PER_PAGE = 20;

    /// <summary>
    /// The with requests
    /// </summary>
    private readonly bool _withRequests;

	/// <summary>
	/// The alliance search control
	/// </summary>
	private AllianceSearchControl _allianceSearchControl;

	/// <summary>
	/// The scroll
	/// </summary>
	private Scroll _scroll;

	/// <summary>
	/// The alliance name
	/// </summary>
	private string _allianceName;

	/// <summary>
	/// The requests list
	/// </summary>
	private List<int> _requestsList;

	/// <summary>
	/// The alliances blocks
	/// </summary>
	private Dictionary<int, AllianceSearchItemControl> _alliancesBlocks;

	/// <summary>
	/// The load more
	/// </summary>
	private AllianceLoadMoreControl _loadMore;

	/// <summary>
	/// The current start index
	/// </summary>
	private int _currentStartIndex;

    /// <summary>
    /// The alliances count
    /// </summary>
    private int _alliancesCount;
    /// <summary>
    /// The searched
    /// </summary>
    private bool _searched;

    /// <summary>
    /// Initializes a new instance of the <see cref="AlliancesListControl"/> class.
    /// </summary>
    /// <param name="withRequests">if set to <c>true</c> [with requests].</param>
    public AlliancesListControl(bool withRequests) : base("EmptyControlWithBackground")
    {
        // Decides whether CreateControls fetches the user's pending join requests before the first
        // list load.
        _withRequests = withRequests;
    }

    /// <summary>
    /// Cleans this instance.
    /// </summary>
    public override void Clean()
    {
        // Clearing the saved scroll position here lets a reopened list start from the position the
        // next load restores.
        if(_scroll != null)
        {
            _scroll.SavePosition(string.Empty);
        }

        if(Data != null)
        {
            // Saves how many clans were requested so a reopened list can ask for them in one call;
            // Initialize reads this back.
            Data.Set("allianceSearchCount", _currentStartIndex);
        }

        // Every server handler is unsubscribed, including ones that may never have been added, so
        // a cleaned control gets no further callbacks.
        Core.Server.Alliance.RequestsInfo -= UserRequestsInfoHandler;
        Core.Server.Alliance.AllianceList -= AllianceListHandler;
        Core.Server.Alliance.Requests -= AllianceRequestsHandler;

        if(_allianceSearchControl != null)
        {
            _allianceSearchControl.OnClickEvent -= AllianceSearchHandler;
            _allianceSearchControl.OnChangedEvent -= AllianceSearchChangedHandler;
            _allianceSearchControl = null;
        }

        base.Clean();
    }

    /// <summary>
    /// Creates the controls.
    /// </summary>
    protected override void CreateControls()
	{
		base.CreateControls();

		IsFlexibleHeight = IsFlexibleWidth = true;
        _allianceName = string.Empty;
        _searched = false;

		_alliancesCount = 0;
        _alliancesBlocks = new Dictionary<int, AllianceSearchItemControl>();

		AddChild(new VBorderSpacingControl(14));
        AddSearchControl();

        _scroll = AddChild<Scroll>();
	    _scroll.Sticked = false;
        _scroll.ItemVisibleChanged += ItemVisibleChangedHandler;
        _scroll.DisableInvisibleItems = true;
		AddChild(new VBorderSpacingControl(14));

        // With requests on, the list load waits for UserRequestsInfoHandler so _requestsList is
        // filled before any item is built.
        if(_withRequests)
        {
            Core.Server.Alliance.RequestsInfo += UserRequestsInfoHandler;
            Core.Server.Alliance.GetUserRequests();
        }
        else
        {
            Initialize();
        }
	}

    /// <summary>
    /// Initializes the list.
    /// </summary>
    private void Initialize()
    {
        Core.Server.Alliance.AllianceList += AllianceListHandler;

        _loadMore = _scroll.AddChild<AllianceLoadMoreControl>();
        _loadMore.IsWaiting = true;

        // A saved search term takes priority over the saved page count when the screen is
        // reopened.
        string allianceName = Data.Get<string>("allianceSearchValue");

        if(string.IsNullOrEmpty(allianceName))
        {
            int searchCount = Data.Get<int>("allianceSearchCount");
            // A stored count of 0 means nothing was saved, so one page is requested instead.
            if(searchCount == 0)
            {
                searchCount = ALLIANCES_PER_PAGE;
            }

            Core.Server.Alliance.AlliancesList(0, searchCount, LanguageInitializer.currentLang);
        }
        else
        {
            AllianceSearchHandler(allianceName);
        }
    }

    /// <summary>
    /// Adds the search control.
    /// </summary>
    private void AddSearchControl()
    {
        _allianceSearchControl = new AllianceSearchControl();
        _allianceSearchControl.OnClickEvent += AllianceSearchHandler;
        _allianceSearchControl.OnChangedEvent += AllianceSearchChangedHandler;
		AddChild(_allianceSearchControl);

        if(Data.Contain("allianceSearchText"))
        {
            _allianceSearchControl.AllyName = Data.Get<string>("allianceSearchText");
        }
    }

    /// <summary>
    /// Requests the more.
    /// </summary>
    private void RequestMore()
    {
        // Before the first list response the total is unknown, so nothing is requested.
        if(_alliancesCount == 0)
        {
            return;
        }
        

		// The last page is cut to what is left: with 45 clans and 40 already requested, only 5 are
		// asked for.
		int requestCount = Mathf.Min(ALLIANCES_PER_PAGE, _alliancesCount - _currentStartIndex);
        Core.Server.Alliance.AlliancesList(_currentStartIndex, requestCount, LanguageInitializer.currentLang);

		// The index moves forward when the request is sent, not when its answer arrives.
		_currentStartIndex += requestCount;
        UpdateLoadMore(true);
		_loadMore.IsWaiting = true;
    }

    /// <summary>
    /// Updates the load more.
    /// </summary>
    /// <param name="forceCreate">if set to <c>true</c> [force create].</param>
    private void UpdateLoadMore(bool forceCreate = false)
    {
        // forceCreate keeps the load-more control on screen while a request is pending, even when
        // the index has reached the total.
        if(_currentStartIndex < _alliancesCount || forceCreate)
        {
            if(_loadMore != null)
            {
                return;
            }

            _loadMore = _scroll.AddChild<AllianceLoadMoreControl>();
            _loadMore.Clicked += LoadMoreHandler;
        }
        else
        {
            if(_loadMore == null)
            {
                return;
            }

            _loadMore.Clean();
            _loadMore = null;
        }
    }

    /// <summary>
    /// Alliances the list handler.
    /// </summary>
    /// <param name="data">The data.</param>
    private void AllianceListHandler(AllianceEventData data)
    {
        _alliancesCount = data.AlliancesCountInGame;

		// The first response covers at least the first page, so the index starts at the larger of
		// 20 and the received count, capped by the total, and the next request begins after it.
		if(_currentStartIndex == 0)
		{
			_currentStartIndex += Mathf.Min(Mathf.Max(ALLIANCES_PER_PAGE, data.Alliances.Count), _alliancesCount - _currentStartIndex);
		}

        LockUpdate(true);
			
        if(_loadMore != null)
		{
            _loadMore.Clean();
			_loadMore = null;
		}

        // A search response replaces the list instead of adding a page to it.
        if(_searched)
        {
            _scroll.CleanChilds();
        }
        
        // Clans are shown with the strongest Power first.
        data.Alliances.Sort((AllianceData x, AllianceData y) => y.Power.CompareTo(x.Power));

		for(int i = 0; i < data.Alliances.Count; i++)
		{
			AllianceData allianceData = data.Alliances[i];

            // The filter compares against the lowercased search term; an empty term matches every
            // name. A name that does not match is skipped.
            if(!allianceData.Name.ToLower().Contains(_allianceName))
            {
                continue;
            }

			bool hasRequest = false;

            if(_withRequests)
            {
    			for(int j = 0; j < _requestsList.Count; j++)
    			{
    				int request = _requestsList[j];

    				if(request != allianceData.Id)
    				{
    					continue;
    				}

    				hasRequest = true;
    				break;
    			}
            }

			AllianceSearchItemControl itemControl = new AllianceSearchItemControl(allianceData, hasRequest);
			// Indexed by clan id so request updates can find each row; a repeated id replaces the
			// earlier entry.
			_alliancesBlocks[allianceData.Id] = itemControl;
			_scroll.AddChild(itemControl);
		}

		_allianceSearchControl.SetFindedAlliances(_scroll.ChildCount);

        UpdateLoadMore(false);
		if(_loadMore != null)
		{
			_loadMore.IsWaiting = false;
		}

		LockUpdate(false);

        // The saved position is applied once and then erased, so later pages do not jump back to
        // it.
        _scroll.RestorePosition(string.Empty);
        _scroll.ErasePosition(string.Empty);
    }

    /// <summary>
    /// Userses the requests info handler.
    /// </summary>
    /// <param name="data">The data.</param>
    private void UserRequestsInfoHandler(AllianceRequestEventData data)
    {
        // Request updates are only handled after the initial request list exists, so the id
        // lookups always have data.
        Core.Server.Alliance.Requests += AllianceRequestsHandler;
        Core.Server.Alliance.RequestsInfo -= UserRequestsInfoHandler;
        _requestsList = new List<int>();

        foreach(var requestData in data.List)
        {
            // A request can point to the clan directly or through the user's clan; entries with
            // neither are skipped.
            if(requestData.Alliance != null)
            {
                _requestsList.Add(requestData.Alliance.Id);
            }
            else if(requestData.User != null && requestData.User.Alliance != null)
            {
                _requestsList.Add(requestData.User.Alliance.Id);
            }
        }

        Initialize();
    }

    /// <summary>
    /// Alliances the search handler.
    /// </summary>
    /// <param name="allianceName">Name of the alliance.</param>
    private void AllianceSearchHandler(string allianceName)
	{
	    Data.Set("allianceSearchValue", allianceName);

	    _searched = true;

		// Terms of 3 or more characters go to the server. Shorter non-empty terms clear the list
		// and show a hint. An empty term does nothing here; AllianceSearchChangedHandler handles
		// it.
		if(allianceName.Length > 2)
		{
			// The same term again, ignoring case, sends no second search.
			if(_allianceName.Equals(allianceName.ToLower()))
			{
				return;
			}
			
            _scroll.ResetPosition(Vector2.zero);
			_allianceName = allianceName.ToLower();
			Core.Server.Alliance.SearchAlliances(_allianceName);
        }
        else if(allianceName.Length > 0)
        {
            _allianceName = string.Empty;
            _scroll.CleanChilds();
			_allianceSearchControl.SetMessage(Message.YouHaveToEnterAtLeast3Symbols);
        }
	}

    /// <summary>
    /// Alliances the search changed handler.
    /// </summary>
    /// <param name="allianceName">Name of the alliance.</param>
    private void AllianceSearchChangedHandler(string allianceName)
    {
        Data.Set("allianceSearchText", allianceName);

        // Only clearing the text resets the list; typing alone just saves the text.
        if(allianceName.Length > 0)
        {
            return;
        }

        Data.Remove("allianceSearchValue");

        _scroll.CleanChilds();
        _scroll.ResetPosition(Vector2.zero);

        _loadMore = _scroll.AddChild<AllianceLoadMoreControl>();
        _loadMore.IsWaiting = true;
        Update();

        _allianceName = string.Empty;
        _searched = false;

        // Resets paging so the next response is handled as a fresh first page.
        _currentStartIndex = 0;
        _alliancesCount = 0;
		Core.Server.Alliance.AlliancesList(0, ALLIANCES_PER_PAGE, LanguageInitializer.currentLang);
    }

    /// <summary>
    /// Alliances the requests handler.
    /// </summary>
    /// <param name="type">Тип нотификации.</param>
    /// <param name="data">The data.</param>
    private void AllianceRequestsHandler(UpdateTypes type, AllianceShortRequestEventData data)
	{
	    // A missing Cancel or Accept entry counts as an empty id list.
	    List<int> alliances = data.Dictionary.ContainsKey(MessageType.Cancel) ? data.Dictionary[MessageType.Cancel].Alliances : new List<int>();
        List<int> alliancesAccept = data.Dictionary.ContainsKey(MessageType.Accept) ? data.Dictionary[MessageType.Accept].Alliances : new List<int>();

	    foreach(var request in _alliancesBlocks)
	    {
            // A row's send-request button is blocked when its clan id is in either the Cancel or
            // the Accept list.
            request.Value.BlockSendRequest(alliances.Contains(request.Key) || alliancesAccept.Contains(request.Key));
	    }
	}

    /// <summary>
    /// Loads the more handler.
    /// </summary>
    private void LoadMoreHandler()
    {
        RequestMore();
    }

    /// <summary>
    /// Items the visible changed handler.
    /// </summary>
    /// <param name="control">The control.</param>
    /// <param name="isVisible">if set to <c>true</c> [is visible].</param>
    private void ItemVisibleChangedHandler(DynamicControl control, bool isVisible)
    {
        var allianceItemControl = control as AllianceSearchItemControl;
        if(allianceItemControl == null)
        {
            return;
        }

        if(isVisible)
        {
            // The emblem is loaded only when a row scrolls into view.
            allianceItemControl.LoadGerb();
        }
    }
}
