/*
 * Shows the clan store purchase history as a paged, scrollable list that fills itself from server
 * replies. On creation it builds a fixed header stack, subscribes to the alliance manager and asks
 * the server for the first page. RequestMore works out each page, and
 * AllianceMarketHistoryAddHandler passes the returned rows through SortAndAddItems and FillItems.
 * UpdateLoadMore and CheckNoMore swap the load-more button and the empty placeholder in and out.
 * _itemsCount and _currentStartIndex carry the paging state between these calls, and Clean must
 * undo both subscriptions made in CreateControls.
 */
using System;
using System.Collections.Generic;
using Data;
using UnityEngine;

public class AllianceMarketHistoryContent : DynamicControl
{
  private Scroll _scroll;
  private AllianceMarketHistoryInfoBlock _topBar;
  private MailLoadMore _loadMore;
  /// <summary>
  /// Number of history rows added to the scroll so far; compared with HistoryCount to decide
  /// whether a load-more button is shown.
  /// </summary>
  private int _itemsCount;
  /// <summary>
  /// Rows already requested by default paging, counted back from the end of the history.
  /// </summary>
  private int _currentStartIndex;
  protected DynamicControl _noHistory;

  /// <summary>
  /// Total history length held on the user object, not the number of rows loaded.
  /// </summary>
  private int HistoryCount
  {
    get
    {
      return Core.Game.User.AllianceMarketHistoryCount;
    }
  }

  public AllianceMarketHistoryContent()
    : base("EmptyControlWithBackground")
  {
    this._layoutType = LayoutType.Vertical;
  }

  public override Point PreferableSize
  {
    get
    {
      return new Point(768, 0, 0);
    }
  }

  public override void Clean()
  {
    Core.Game.AllianceManager.AllianceChanged -= new ParameterHandler<UpdateTypes>(this.AllianceChangedHandler);
    Core.Game.AllianceManager.AllianceMarketHistoryAdd -= new ParameterHandler<AllianceMarketHistoryEventData>(this.AllianceMarketHistoryAddHandler);
    base.Clean();
  }

  protected override void CreateControls()
  {
    base.CreateControls();
    this.AddChild(new VBorderSpacingControl(11), -1);
    this._topBar = new AllianceMarketHistoryInfoBlock();
    this.AddChild(this._topBar, -1);
    this.AddChild(new VBorderSpacingControl(3), -1);
    this.AddChild(new AllianceMarketHistoryListTitleBlock(), -1);
    this.AddChild(new VBorderSpacingControl(3), -1);
    this._scroll = this.AddChild<Scroll>();
    this.AddChild(new VBorderSpacingControl(11), -1);
    this._itemsCount = 0;
    Core.Game.AllianceManager.AllianceMarketHistoryAdd += new ParameterHandler<AllianceMarketHistoryEventData>(this.AllianceMarketHistoryAddHandler);
    Core.Game.AllianceManager.AllianceChanged += new ParameterHandler<UpdateTypes>(this.AllianceChangedHandler);
    this.RequestMore(-1, 0);
  }

  /// <summary>
  /// Pages backwards from the end: with HistoryCount 100 the first call asks for 70 rows from index
  /// 30 and the next for 30 rows from index 0, leaving _currentStartIndex at 100. A positive
  /// messagesCount fetches exactly that range from start, leaves the paging state alone and forces
  /// the load-more button away.
  /// </summary>
  protected void RequestMore(int start = -1, int messagesCount = 0)
  {
    if (this.CheckNoMore())
      return;
    int requestCount = messagesCount > 0 ? messagesCount : Mathf.Min(70, this.HistoryCount - this._currentStartIndex);
    Core.Server.Alliance.AllianceShopHistory(messagesCount > 0 ? start : this.HistoryCount - this._currentStartIndex - requestCount, requestCount);
    if (messagesCount == 0)
      this._currentStartIndex += requestCount;
    this.UpdateLoadMore(messagesCount != 0);
    if (this._loadMore == null)
      return;
    this._loadMore.IsWaiting = true;
  }

  protected bool CheckNoMore()
  {
    if (this.HistoryCount == 0)
    {
      if (this._noHistory == null)
        this._noHistory = this.AddChild(new NoBlock(Language.ClanStore_Dialog.YetWasntMadeAnyPurchase), -1);
      this._noHistory.IsFlexibleHeight = true;
      this._scroll.Visible = false;
      this.Update();
      return true;
    }
    if (this._noHistory != null)
    {
      this._noHistory.Clean();
      this._noHistory = null;
    }
    if (!this._scroll.Visible)
    {
      this._scroll.Visible = true;
      this._scroll.UpdatePosition();
      this._scroll.Update();
    }
    return false;
  }

  protected void UpdateLoadMore(bool forceUpdate = false)
  {
    // The button stays only while fewer rows are shown than the total; forceUpdate removes it
    // regardless.
    if (this.HistoryCount > this._itemsCount && !forceUpdate)
    {
      if (this._loadMore != null)
        return;
      this._loadMore = this._scroll.AddChild<MailLoadMore>();
      this._loadMore.Clicked += new EmptyHandler(this.LoadMoreHandler);
    }
    else
    {
      if (this._loadMore == null)
        return;
      this._loadMore.Clean();
      this._loadMore = null;
    }
    this.Update();
  }

  protected void LoadMoreHandler()
  {
    this.RequestMore(-1, 0);
  }

  protected virtual void FillItems(List<AllianceMarketHistoryData> list)
  {
    int absoluteYoffset = this._scroll.AbsoluteYOffset;
    this.LockUpdate(true);
    foreach (AllianceMarketHistoryData current in list)
    {
      this._scroll.AddChild(new AllianceMarketHistoryItem(current), this._loadMore);
      this._scroll.AddChild(new VBorderSpacingControl(3), -1);
      ++this._itemsCount;
    }
    this.UpdateLoadMore(false);
    if (this._loadMore != null)
      this._loadMore.IsWaiting = false;
    this.LockUpdate(false);
    this._scroll.ScrollToPosition(absoluteYoffset);
    this._scroll.Update();
  }

  protected void SortAndAddItems(List<AllianceMarketHistoryData> list)
  {
    if (this._loadMore != null)
    {
      this._loadMore.Clean();
      this._loadMore = null;
    }
    if (this._noHistory != null)
    {
      this._noHistory.Clean();
      this._noHistory = null;
    }
    // Newest first, but only within this batch; rows from earlier batches keep their place.
    list.Sort((x, y) => y.Date.CompareTo(x.Date));
    this.FillItems(list);
    this.UpdateLoadMore(false);
    this.CheckNoMore();
  }

  private void AllianceChangedHandler(UpdateTypes v)
  {
    if (v != UpdateTypes.Remove)
      return;
    PanelManager.CloseAll();
  }

  private void AllianceMarketHistoryAddHandler(AllianceMarketHistoryEventData v)
  {
    this.SortAndAddItems(v.Alliances);
  }
}
