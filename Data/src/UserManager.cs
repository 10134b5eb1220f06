/*
 * Copies server-pushed user state (level, experience, money, loyalty points, power, profile,
 * boosts, roulette and bookmarks) into the game's user object and raises change events for
 * listeners. Scalar updates all go through FireUserChanged. Collection updates apply Add, Update
 * or Remove to each item and report the affected keys once per batch. A rate-us request starts a
 * coroutine that checks each frame until no view switch or new-hero-level panel is showing, then
 * opens the dialog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;

public class UserManager : BaseManager
{
    #region Constants
    /// <summary>
    /// Used whenever the profile's photo is null or empty.
    /// </summary>
    public const string DEFAULT_USER_AVATAR = "GUI/Avatars/avatar_0";
    #endregion

    #region Events
    public event EmptyHandler UserChanged;
    public event UpdateHandler<List<BoostType>> BoostChanged;
    public event EmptyHandler RouletteAward;
    public event EmptyHandler RouletteChanged;
    public event UpdateHandler<List<int>> BookmarkChanged;
    #endregion

    public UserManager()
    {
        Core.Server.User.LevelChanged += LevelChangedHandler;
        Core.Server.User.XpChanged += XpChangedHandler;
        Core.Server.User.MoneyChanged += MoneyChangedHandler;
        Core.Server.User.LoyaltyPointsChanged += LoyaltyPointsChangedHandler;
        Core.Server.User.BoostChanged += BoostChangedHandler;
        Core.Server.User.UserProfileChanged += UserProfileChangedHandler;
        Core.Server.User.PowerChanged += PowerChangedHandler;
        Core.Server.User.RouletteAward += RouletteAwardHandler;
        Core.Server.User.RouletteUpdate += RouletteUpdateHandler;
        Core.Server.User.BookmarkChanged += BookmarkChangedHandler;
        Core.Server.User.BookmarkQuantityUpdate += BookmarkQuantityUpdateHandler;
        Core.Server.User.RateUsRequired += RateUsRequiredHandler;
    }

    /// <summary>
    /// Does nothing when no user is loaded or the payload is null. Power is taken from PowerTotal.
    /// </summary>
    private void UserProfileChangedHandler(Data.UserData data)
    {
        if (User == null || data == null)
            return;
        User.Name = data.Name;
        User.Power = data.PowerTotal;
        User.Avatar = String.IsNullOrEmpty(data.Photo) ? DEFAULT_USER_AVATAR : data.Photo;
        FireUserChanged();
    }

    private void MoneyChangedHandler(int v)
    {
        Core.Game.User.Money = v;
        FireUserChanged();
    }	

    private void LoyaltyPointsChangedHandler(int v)
    {
        Core.Game.User.LoyaltyPoints = v;
        FireUserChanged();
    }

    /// <summary>
    /// Sets overall and quest power before a single notification, so listeners see both new values
    /// together.
    /// </summary>
    private void PowerChangedHandler(int v, int qp)
    {
        Core.Game.User.Power = v;
        Core.Game.User.QuestPower = qp;
        FireUserChanged();
    }

    private void LevelChangedHandler(int v)
    {
        Core.Game.User.Level = v;
        FireUserChanged();
    }

    private void XpChangedHandler(int v)
    {
        Core.Game.User.Xp = v;
        FireUserChanged();
    }

    /// <summary>
    /// One event covers every scalar field, so listeners cannot tell which field changed.
    /// </summary>
    private void FireUserChanged()
    {
        if (UserChanged != null)
            UserChanged();
    }

    /// <summary>
    /// Add registers a timer and stores the boost by type, overwriting any existing one. Update
    /// ignores unknown types. Remove unregisters the stored instance's timer before dropping it.
    /// </summary>
    private void BoostChangedHandler(UpdateTypes type, Data.ArrayData<Data.BoostData> data)
    {
        List<BoostType> ids = new List<BoostType>();

        foreach (Data.BoostData boostData in data.List)
        {
            switch (type)
            {
                case UpdateTypes.Add:
                    AddTimer(boostData);
                    User.Boosts[boostData.Id] = boostData;
                    break;
                case UpdateTypes.Update:
                    if (User.Boosts.ContainsKey(boostData.Id))
                    {
                        User.Boosts[boostData.Id].Update(boostData);
                    }
                    break;
                case UpdateTypes.Remove:
                    if (User.Boosts.ContainsKey(boostData.Id))
                    {
                        RemoveTimer(User.Boosts[boostData.Id]);
                        User.Boosts.Remove(boostData.Id);
                    }
                    break;
            }
            ids.Add(boostData.Id);
        }

        if (BoostChanged != null)
            BoostChanged(type, ids);
    }

    /// <summary>
    /// Both roulette handlers merge into the same existing object; they differ only in which event
    /// is raised afterwards.
    /// </summary>
    private void RouletteAwardHandler(Data.RouletteData v)
    {
        User.Roulette.Update(v);
        if (RouletteAward != null)
            RouletteAward();
    }

    private void RouletteUpdateHandler(Data.RouletteData v)
    {
        User.Roulette.Update(v);
        if (RouletteChanged != null)
            RouletteChanged();
    }

    /// <summary>
    /// Bookmarks are indexed twice, by key and by point, and every branch keeps both maps in step.
    /// </summary>
    private void BookmarkChangedHandler(UpdateTypes type, Data.BookmarkEventData data)
    {
        List<int> keys = new List<int>();
        foreach (Data.BookmarkData bookmarkData in data.List)
        {
            switch (type)
            {
                case UpdateTypes.Add:
                    User.Bookmarks[bookmarkData.Key] = bookmarkData;
                    User.BookmarksByPoint[bookmarkData.Point] = bookmarkData;
                    break;
                case UpdateTypes.Update:
                    // Merges into whatever entries the key and the point each find. Both lookups
                    // can return the same object, which is then updated twice.
                    Data.BookmarkData includedBookmark = null;
                    if (User.Bookmarks.TryGetValue(bookmarkData.Key, out includedBookmark))
                    {
                        includedBookmark.Update(bookmarkData);
                    }
                    if (User.BookmarksByPoint.TryGetValue(bookmarkData.Point, out includedBookmark))
                    {
                        includedBookmark.Update(bookmarkData);
                    }
                    break;
                case UpdateTypes.Remove:
                    // The point comes from the stored bookmark, so the point-index entry is
                    // removed under the point it was indexed with.
                    Data.BookmarkData willRemoved = null;
                    if (User.Bookmarks.TryGetValue(bookmarkData.Key, out willRemoved))
                    {
                        User.BookmarksByPoint.Remove(willRemoved.Point);                        
                    }
                    User.Bookmarks.Remove(bookmarkData.Key);
                    break;
            }
            keys.Add(bookmarkData.Key);
        }
        if (BookmarkChanged != null)
            BookmarkChanged(type, keys);
    }

    /// <summary>
    /// Stores the value without raising any event.
    /// </summary>
    private void BookmarkQuantityUpdateHandler(int quantity)
    {
        User.BookmarkQuantity = quantity;
    }
    
    /// <summary>
    /// Non-null while a rate-us dialog is pending. Requests that arrive in that time are dropped,
    /// along with their reason.
    /// </summary>
    private IEnumerator _rateUsCoroutine = null;
    private void RateUsRequiredHandler(int reason)
    {
        if (_rateUsCoroutine != null)
        {
            return;
        }
        // The field is assigned before StartCoroutine runs the first step, so a request made
        // during that step is already blocked.
        Core.Game.StartCoroutine(_rateUsCoroutine = RateUsCoroutine(reason));
    }
    
    private IEnumerator RateUsCoroutine(int reason)
    {
        while (true)
        {
            // Yields before checking, so the dialog opens no earlier than the next frame.
            yield return null;
            if (ViewSwitcher.Instance.IsSwitching
                || Ngui.gui.NewHeroLevel.Visible)
            {
                continue;
            }
            PanelManager.ShowRateUsDialog(reason);
            break;
        }
        // Cleared only after the dialog is shown, which allows the next request to start a new
        // coroutine.
        _rateUsCoroutine = null;
    }
}
