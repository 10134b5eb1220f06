using System;
using Data;
using EZData;
using UnityEngine;

public class MailMessageBlock : ControlWithAvatar
{
    public enum MessageType
    {
        Normal,
        IsEnemyDialog,
        IsNotEnemyDialog
    }

    private int _messageHeight;
    private readonly UserData _user;
    private readonly MailDirection _direction;
    
    /// <summary>
    /// Chooses the outgoing or incoming prefab by message direction. Outgoing messages show the
    /// player's own avatar, and incoming ones show the other user's photo.
    /// </summary>
    public MailMessageBlock(MailMessageData msg, UserData user)
        : base(msg.Direction == MailDirection.Out ? "EnemyPlayerPanel/OutMessageBlock" : "EnemyPlayerPanel/InMessageBlock")
    {
        Type = MessageType.Normal;

        Message = msg.Message;
        _user = user;
        _direction = msg.Direction;

        var time = msg.Date.ToLocalTime();

        // Both strings use local time. Time is 24-hour, so a message at quarter past two in the
        // afternoon reads "14:15".
        Date = string.Format("{0:dd}/{0:MM}/{0:yyyy}", time);
        Time = string.Format("{0:HH}:{0:mm}", time);

        InitAvatar(msg.Direction == MailDirection.Out
            ? Core.Game.User.Avatar
            : _user.Photo);
    }

    /// <summary>
    /// Message, Date and Time are stored in EZData properties so the prefab can bind to them.
    /// </summary>
    private readonly Property<string> _privateMessageProperty = new Property<string>();
    
    public Property<string> MessageProperty
    {
        get { return _privateMessageProperty; }
    }
    
    public string Message
    {
        get { return MessageProperty.GetValue(); }
        set
        {
            MessageProperty.SetValue(value);
            _messageHeight = -1;
        }
    }

    private readonly Property<string> _privateDateProperty = new Property<string>();
    
    public Property<string> DateProperty
    {
        get { return _privateDateProperty; }
    }
    
    public string Date
    {
        get { return DateProperty.GetValue(); }
        set { DateProperty.SetValue(value); }
    }

    private readonly Property<string> _privateTimeProperty = new Property<string>();
    
    public Property<string> TimeProperty
    {
        get { return _privateTimeProperty; }
    }
    
    public string Time
    {
        get { return TimeProperty.GetValue(); }
        set { TimeProperty.SetValue(value); }
    }

    /// <summary>
    /// Only incoming messages react. In a normal dialog the click requests the sender's statistics;
    /// PrivateMailMessageList opens the enemy panel when they arrive. In an enemy dialog it reuses
    /// the "user" statistics already held, goes back and reopens EnemyPlayerPanel. IsNotEnemyDialog
    /// does nothing.
    /// </summary>
    public void AvatarClick()
    {
        if (_direction != MailDirection.In)
        {
            return;
        }

        switch (Type)
        {
            case MessageType.Normal:
                Core.Game.EnemyManager.RequestStatistic(_user.Id);
                break;
            case MessageType.IsEnemyDialog:
                var statistic = GetData<UserStatistic>("user");
                if (statistic == null)
                {
                    return;
                }

                PanelManager.Back();
                var data = new PanelData();
                data.Set("user", statistic);
                PanelManager.Instance.OpenPanel(typeof(EnemyPlayerPanel), data);
                break;
        }
    }

    /// <summary>
    /// Treats the clicked element as a map position and navigates there. Parameters that yield no
    /// point are ignored.
    /// </summary>
    public void ElementClick(object cmd, object param)
    {
        var position = DataHelper.GetPointFromMessage(param);
        if (position == null)
        {
            return;
        }
        
        Core.Game.KingdomManager.NavigateToLocation(position);
    }
    
    public override Point PreferableSize
    {
        get
        {
            // Before the prefab instance exists there is nothing to measure, so the base size is
            // used.
            if (!Instance)
            {
                return base.PreferableSize;
            }

            var target = Instance.transform.Find("bg/messageEx");
            var bounds = NGUIMath.CalculateRelativeWidgetBounds(target);
            
            _messageHeight = (int)bounds.size.y;

            // Adds 52 to the measured text height and never goes below 184. A 100-pixel text gives
            // 184, and a 200-pixel text gives 252.
            var height = Math.Max(184, _messageHeight + 52);

            return new Point(0, height);
        }
    }
    
    public MessageType Type { get; set; }
}
