/*
 * Passes mail counter updates from the server into User.MailCounters and raises CounterChanged for
 * each one. It also sends messages through the server and raises BookmarkSelected for a chosen
 * bookmark position. OpenedDialogGroup and OpenedDialogKey are held here for callers to set and
 * read.
 */
using System.Collections.Generic;
using Data;
using Braredex.Vikings.Server.API;

public class MailManager : BaseManager
{
    #region Consts

    public const int DIALOG_PAGE = 20;
    public const int MESSAGE_PAGE = 10;

    #endregion

    #region Events

    public event ParameterHandler<MailCounterData> CounterChanged;

    public event ParameterHandler<Point> BookmarkSelected;

    #endregion
    
    #region Properties

    public MailGroup OpenedDialogGroup { get; set; }

    public int OpenedDialogKey { get; set; }

    #endregion

    public MailManager()
    {
        Core.Server.Mail.CounterChanged += CounterChangedHandler;
    }

    public void SelectBookmark(Point bookmarkPosition)
    {
        if (BookmarkSelected != null)
        {
            BookmarkSelected(bookmarkPosition);
        }
    }

    public void SendMessage(int userId, string title, string message)
    {
        Core.Server.Mail.SendMessage(userId, title, message);
    }

    private void CounterChangedHandler(MailCounterEventData data)
    {
        UpdateCounters(data);
    }

    /// <summary>
    /// The first counter received for a group is stored as it is, and later ones are merged into it
    /// through Update; each listener gets the stored instance, once per entry in the list.
    /// </summary>
    private void UpdateCounters(MailCounterEventData data)
    {
        foreach (var v in data.List)
        {
            if (!User.MailCounters.ContainsKey(v.Group))
            {
                User.MailCounters[v.Group] = v;
            }
            else
            {
                User.MailCounters[v.Group].Update(v);
            }

            if (CounterChanged != null)
            {
                CounterChanged(User.MailCounters[v.Group]);
            }
        }
    }
}
