/*
 * Shows the alliance's battle reports as a paged, newest-first scroll list and raises Clicked when
 * one is selected. CreateControls shows a waiting indicator and asks the server for the total
 * count. The one-shot count handler then shows an empty-state block or requests the most recent
 * page of up to 50 reports, and only after that does it subscribe to the add and remove events.
 * Each add batch replaces the placeholders, appends items, raises the loaded total and decides
 * whether a load-more control is needed; each click on that control asks for the next older page.
 * GetPrev and GetNext let a details view step through the items in on-screen order.
 */
using System.Collections.Generic;
using Data;
using UnityEngine;
using static Language;

/// <summary>
/// Class AllianceBattleMailList.
/// Implements the <see cref="DynamicControl" />
/// </summary>
public class AllianceBattleMailList : DynamicControl
{
    #region Constants

    /// <summary>
    /// The request count
    /// </summary>
    private const int REQUEST_COUNT = 50;

    #endregion

    #region Private variable

    /// <summary>
    /// The _bg
    /// </summary>
    private BackgroundControl _bg;
    /// <summary>
    /// The _scroll
    /// </summary>
    private Scroll _scroll;
    /// <summary>
    /// The _no mail
    /// </summary>
    private NoBlock _noMail;
    /// <summary>
    /// The _load more
    /// </summary>
    private MailLoadMore _loadMore;
    /// <summary>
    /// The _is loading
    /// </summary>
    private MailLoadMore _isLoading;
    /// <summary>
    /// The _mail count
    /// </summary>
    private int _mailCount;
    /// <summary>
    /// The _loaded mail
    /// </summary>
    private int _loadedMail;
    #endregion

    /// <summary>
    /// Клик по сообщению
    /// </summary>
    public event ParameterHandler<MailData> Clicked;

    /// <summary>
    /// Initializes a new instance of the <see cref="AllianceBattleMailList" /> class.
    /// </summary>
    public AllianceBattleMailList() : base(null)
    {
    }

    /// <summary>
    /// Cleans this instance.
    /// </summary>
    public override void Clean()
    {
        base.Clean();

        // All three server handlers are detached on cleanup, whether or not the count reply has
        // arrived yet.
        Core.Server.Alliance.AllianceMailBattleQuantity -= AllianceMailBattleQuantityHandler;
        Core.Server.Alliance.BattleMailAdd -= BattleMailAddHandler;
        Core.Server.Alliance.BattleMailRemove -= BattleMailRemoveHandler;

        if(_loadMore != null)
        {
            _loadMore.Clicked -= LoadMoreHandler;
            _loadMore.Clean();
            _loadMore = null;
        }
    }

    /// <summary>
    /// Gets the prev.
    /// </summary>
    /// <param name="current">The current.</param>
    /// <returns>MailData.</returns>
    public MailData GetPrev(MailData current)
    {
        // res trails one step behind the loop and holds the last report item seen before the
        // current one. Children that are not report items, such as the load-more control, are
        // skipped, so they never count as a neighbour.
        MailData res = null;

        for(int i = 0; i < _scroll.ChildCount; i++)
        {
            AllianceBattleMailListItem item = _scroll.GetChild(i) as AllianceBattleMailListItem;

            if(item == null)
            {
                continue;
            }

            if(item.Mail.Key == current.Key)
            {
                // Returns the trailing item, which is null when the current report is the first
                // item.
                return res;
            }

            res = item.Mail;
        }

        // Reached only when no item has the current key.
        return null;
    }

    /// <summary>
    /// Gets the next.
    /// </summary>
    /// <param name="current">The current.</param>
    /// <returns>MailData.</returns>
    public MailData GetNext(MailData current)
    {
        // Set once the current report is found; the first report item after it is returned, so the
        // last item or an unknown key yields null.
        bool searchNext = false;

        for(int i = 0; i < _scroll.ChildCount; i++)
        {
            AllianceBattleMailListItem item = _scroll.GetChild(i) as AllianceBattleMailListItem;

            if(item == null)
            {
                continue;
            }

            if(item.Mail.Key != current.Key)
            {
                if(searchNext)
                {
                    return item.Mail;
                }
            }
            else
            {
                searchNext = true;
            }
        }

        return null;
    }

    /// <summary>
    /// Creates the controls.
    /// </summary>
    protected override void CreateControls()
    {
        IsFlexibleWidth = IsFlexibleHeight = true;
        base.CreateControls();

        _bg = AddChild(new BackgroundControl(12)) as BackgroundControl;
        
        _bg.AddChild(new VBorderSpacingControl(16));

        // Until the first batch arrives, a MailLoadMore in waiting state serves as the loading
        // indicator; the add handler removes it.
        _isLoading = _bg.AddChild<MailLoadMore>();
        _isLoading.LoadingText = Mail_Dialog.LoadingMessages;
        _isLoading.IsWaiting = true;
        Update();

        // The handler is attached before the request is sent so the reply has a listener.
        Core.Server.Alliance.AllianceMailBattleQuantity += AllianceMailBattleQuantityHandler;
        Core.Server.Alliance.RequestAllianceMailBattleQuantity();
    }

    /// <summary>
    /// Handles the <see cref="E:AllianceMailBattleQuantity" /> event.
    /// </summary>
    /// <param name="count">The count.</param>
    private void AllianceMailBattleQuantityHandler(int count)
    {
        // Detaches itself, so the total is read once per control and later changes to it are not
        // tracked here.
        Core.Server.Alliance.AllianceMailBattleQuantity -= AllianceMailBattleQuantityHandler;

        _mailCount = count;

        // With zero reports no read is sent, but the add handler is still attached below, and a
        // later batch removes this empty-state block.
        if(_mailCount == 0)
        {
            _noMail = _bg.AddChild(new NoBlock(Mail_Dialog.NoLetters)) as NoBlock;
            _noMail.IsFlexibleHeight = true;
            _bg.AddChild(new VBottomBorderSpacingControl(16));

            Update();
        }
        else if(_mailCount > REQUEST_COUNT)
        {
            // Asks for the last 50 of the range: with 120 reports this reads 50 starting at offset
            // 70.
            Core.Server.Alliance.ReadBattleMail(_mailCount - REQUEST_COUNT, REQUEST_COUNT);
        }
        else
        {
            Core.Server.Alliance.ReadBattleMail(0, _mailCount);
        }

        Core.Server.Alliance.BattleMailAdd += BattleMailAddHandler;
        Core.Server.Alliance.BattleMailRemove += BattleMailRemoveHandler;
    }

    /// <summary>
    /// Handles the <see cref="E:BattleMailAdd" /> event.
    /// </summary>
    /// <param name="data">The data.</param>
    private void BattleMailAddHandler(AllianceBattleMailEventData data)
    {
        if(_isLoading != null)
        {
            _isLoading.Clean();
            _isLoading = null;
        }

        if(_noMail != null)
        {
            _noMail.Clean();
            _noMail = null;
        }

        // The first batch builds the real layout. CleanChilds drops the original background
        // together with the waiting indicator or empty block, and a new background holds the
        // scroll between spacers. Later batches skip this because _scroll is then set.
        if(_scroll == null)
        {
            CleanChilds();

            _bg = AddChild(new BackgroundControl(12)) as BackgroundControl;
            
            _bg.AddChild(new VBorderSpacingControl(16));

            _scroll = _bg.AddChild<Scroll>();
            _bg.AddChild(new VBottomBorderSpacingControl(16));
        }

        // Each batch is sorted newest first by date before its items are added.
        data.List.Sort((ReportMailData x, ReportMailData y) => y.Date.CompareTo(x.Date));
        foreach(var mail in data.List)
        {
            AddMailItem(mail);
        }

        // The loaded total counts what the server sent, not what was requested; it drives
        // UpdateLoadMore and the next page offset.
        _loadedMail += data.List.Count;
        if(_loadMore != null)
        {
            // Clears the waiting state that LoadMoreHandler set.
            _loadMore.IsWaiting = false;
        }

        UpdateLoadMore();

        _scroll.Update();
        Update();
    }

    /// <summary>
    /// Обработка удаления письма
    /// </summary>
    /// <param name="data"></param>
    private void BattleMailRemoveHandler(AllianceBattleMailEventData data)
    {
        Core.LogWarning("BattleMailRemoveHandler: no handler");
    }

    /// <summary>
    /// Adds the mail item.
    /// </summary>
    /// <param name="mail">ReportMailData</param>
    private void AddMailItem(ReportMailData mail)
    {
        var item = new AllianceBattleMailListItem(mail);
        item.MailSelected += MailSelectedHandler;
        _scroll.AddChild(item, _loadMore);
    }

    /// <summary>
    /// Обработка сообщения о выборе письма
    /// </summary>
    /// <param name="data"></param>
    private void MailSelectedHandler(MailData data)
    {
        // Null selections are dropped; any other selection is passed to Clicked subscribers, if
        // there are any.
        if(data == null)
        {
            return;
        }

        if(Clicked != null)
        {
            Clicked(data);
        }
    }

    /// <summary>
    /// Updates the load more.
    /// </summary>
    protected void UpdateLoadMore()
    {
        // Adds a load-more control while reports remain unloaded and removes it once all are
        // loaded. Update runs only when the control is actually added or removed.
        if(_mailCount > _loadedMail)
        {
            if(_loadMore != null)
            {
                return;
            }

            _loadMore = _scroll.AddChild<MailLoadMore>();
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

        Update();
    }

    /// <summary>
    /// Loads the more handler.
    /// </summary>
    private void LoadMoreHandler()
    {
        if(_loadedMail >= _mailCount)
        {
            return;
        }

        // Continues paging backward: with 120 total and 50 loaded, 70 remain, so it reads 50 from
        // offset 20. The next click finds 20 remaining and reads them from offset 0.
        if(_mailCount - _loadedMail > REQUEST_COUNT)
        {
            Core.Server.Alliance.ReadBattleMail(_mailCount - _loadedMail - REQUEST_COUNT, REQUEST_COUNT);
        }
        else
        {
            Core.Server.Alliance.ReadBattleMail(0, _mailCount - _loadedMail);
        }

        if(_loadMore != null)
        {
            // The waiting state stays on until the add handler receives the batch.
            _loadMore.IsWaiting = true;
        }
    }
}
