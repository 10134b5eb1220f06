/*
 * Renders one dignity title as a bound UI item in one of two modes. In the full mode it is taller
 * and shows the holder's name, avatar and remaining time. In the selection mode it is a clickable
 * row that reports its dignity id through OnSelect. CreateControls fills the fixed texts, which
 * are the title name, the boost lines and the icon. FrameUpdate then recomputes the holder-related
 * fields on every frame from the same DignityInfoData, so timers and expiry show up without a
 * rebuild. Most members are EZData properties that the "WorldWonder/WorldWonderDignityItem" layout
 * binds to.
 */
using System.Collections.Generic;
using DictionaryInfo;
using EZData;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class DignityListItem : DynamicControl
{
    private bool _fullList;
    /// <summary>
    /// Tracks whether the avatar was already requested for the current holder, so FrameUpdate loads
    /// it once rather than on every frame. It is reset when the holder disappears.
    /// </summary>
    private bool _avatarLoaded;

    private Dignity _dignity;
    /// <summary>
    /// Holder data. It is null in selection mode, which leaves UserVisible false.
    /// </summary>
    private Data.DignityInfoData _dignityData;

    /// <summary>
    /// Invoked by DetailsClick with the dignity id, but only in selection mode.
    /// </summary>
    public ParameterHandler<int> OnSelect;

    public DignityListItem(Dignity dignity, Data.DignityInfoData dignityData = null, bool fullList = true)
        : base("WorldWonder/WorldWonderDignityItem")
    {
        IsFlexibleHeight = true;
        _fullList = fullList;
        _dignity = dignity;
        _dignityData = dignityData;
        // Kept equal to the height returned by PreferableSize, so the bound layout and the
        // parent's sizing agree: 195 in the full mode, 155 in the selection mode.
        ItemHeight = _fullList ? 195 : 155;
    }

    #region Binding properties

    private readonly EZData.Property<bool> _privateUserVisibleProperty = new EZData.Property<bool>();

    public EZData.Property<bool> UserVisibleProperty
    {
        get
        {
            return _privateUserVisibleProperty;
        }
    }

    public bool UserVisible
    {
        get
        {
            return this.UserVisibleProperty.GetValue();
        }
        set
        {
            this.UserVisibleProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<string> _privateTitleProperty = new EZData.Property<string>();

    public EZData.Property<string> TitleProperty
    {
        get
        {
            return _privateTitleProperty;
        }
    }

    public string Title
    {
        get
        {
            return this.TitleProperty.GetValue();
        }
        set
        {
            this.TitleProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<string> _privateBuffListProperty = new EZData.Property<string>();

    public EZData.Property<string> BuffListProperty
    {
        get
        {
            return _privateBuffListProperty;
        }
    }

    public string BuffList
    {
        get
        {
            return this.BuffListProperty.GetValue();
        }
        set
        {
            this.BuffListProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<UnityEngine.Texture2D> _privateUserAvatarProperty = new EZData.Property<UnityEngine.Texture2D>();

    public EZData.Property<UnityEngine.Texture2D> UserAvatarProperty
    {
        get
        {
            return _privateUserAvatarProperty;
        }
    }

    public UnityEngine.Texture2D UserAvatar
    {
        get
        {
            return this.UserAvatarProperty.GetValue();
        }
        set
        {
            this.UserAvatarProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<UnityEngine.Texture2D> _privateDignityIconProperty = new EZData.Property<UnityEngine.Texture2D>();

    public EZData.Property<UnityEngine.Texture2D> DignityIconProperty
    {
        get
        {
            return _privateDignityIconProperty;
        }
    }

    public UnityEngine.Texture2D DignityIcon
    {
        get
        {
            return this.DignityIconProperty.GetValue();
        }
        set
        {
            this.DignityIconProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<bool> _privateTimerVisibleProperty = new EZData.Property<bool>();

    public EZData.Property<bool> TimerVisibleProperty
    {
        get
        {
            return _privateTimerVisibleProperty;
        }
    }

    public bool TimerVisible
    {
        get
        {
            return this.TimerVisibleProperty.GetValue();
        }
        set
        {
            this.TimerVisibleProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<string> _privateTimeTextProperty = new EZData.Property<string>();

    public EZData.Property<string> TimeTextProperty
    {
        get
        {
            return _privateTimeTextProperty;
        }
    }

    public string TimeText
    {
        get
        {
            return this.TimeTextProperty.GetValue();
        }
        set
        {
            this.TimeTextProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<string> _privateAssignedToTextProperty = new EZData.Property<string>();

    public EZData.Property<string> AssignedToTextProperty
    {
        get
        {
            return _privateAssignedToTextProperty;
        }
    }

    public string AssignedToText
    {
        get
        {
            return this.AssignedToTextProperty.GetValue();
        }
        set
        {
            this.AssignedToTextProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<bool> _privateBottomVisibleProperty = new EZData.Property<bool>();

    public EZData.Property<bool> BottomVisibleProperty
    {
        get
        {
            return _privateBottomVisibleProperty;
        }
    }

    public bool BottomVisible
    {
        get
        {
            return this.BottomVisibleProperty.GetValue();
        }
        set
        {
            this.BottomVisibleProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<int> _privateItemHeightProperty = new EZData.Property<int>();

    public EZData.Property<int> ItemHeightProperty
    {
        get
        {
            return _privateItemHeightProperty;
        }
    }

    public int ItemHeight
    {
        get
        {
            return this.ItemHeightProperty.GetValue();
        }
        set
        {
            this.ItemHeightProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<bool> _privateClickEffectEnableProperty = new EZData.Property<bool>();

    public EZData.Property<bool> ClickEffectEnableProperty
    {
        get
        {
            return _privateClickEffectEnableProperty;
        }
    }

    public bool ClickEffectEnable
    {
        get
        {
            return this.ClickEffectEnableProperty.GetValue();
        }
        set
        {
            this.ClickEffectEnableProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<string> _privateTimerCaptionProperty = new EZData.Property<string>();

    public EZData.Property<string> TimerCaptionProperty
    {
        get
        {
            return _privateTimerCaptionProperty;
        }
    }

    public string TimerCaption
    {
        get
        {
            return this.TimerCaptionProperty.GetValue();
        }
        set
        {
            this.TimerCaptionProperty.SetValue(value);
        }
    }
    #endregion

    #region Event handlers
    /// <summary>
    /// The full list is read-only, so only selection-mode items react to taps.
    /// </summary>
    public void DetailsClick()
    {
        if (_fullList)
        {
            return;
        }
        else
        {
            if (OnSelect != null)
            {
                OnSelect(_dignity.Id);
            }
        }
    }

    public void PressStart()
    {
        // Only selection-mode items, which respond to taps, show the press effect.
        if (_fullList) return;
        ClickEffectEnable = true;
    }

    public void PressEnd()
    {
        if (_fullList) return;
        ClickEffectEnable = false;
    }

    /// <summary>
    /// Subscribes before sending the request so the reply is not missed. StatisticReceived
    /// unsubscribes itself, so each click opens the panel for one reply. It reads the holder's id
    /// from _dignityData.
    /// </summary>
    public void InfoBtnClick()
    {
        Core.Game.EnemyManager.StatisticReceived += StatisticReceived;
        Core.Game.EnemyManager.RequestStatistic(_dignityData.User.Id);
    }
    #endregion

    public override Point PreferableSize
    {
        get
        {
            return new Point(740, _fullList ? 195 : 155);
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        // The localized title is looked up by dignity id. The icon is taken from the game
        // dictionary by the same id.
        Title = Language.PlaceOfPower_Title_Dialog.Titles_Name[_dignity.Id].Value;
        AddBoosts();
        // The bottom area is shown only in the full list.
        BottomVisible = _fullList;
        UserVisible = _dignityData != null && _dignityData.User != null && _dignityData.User.Id > 0 && _dignityData.DignityLeftSeconds > 0; //additional check for data sync lags on dignity timer end
        // Starts as "not given" and is replaced with the holder's name when a valid holder exists.
        AssignedToText = string.Format("[DCA563]{0}[-]", Language.PlaceOfPower_Title_Dialog.TitleNotGiven);
        SetImage(DignityIconProperty, Core.Game.Dictionary.Dignities[_dignity.Id].Image);
        if (UserVisible)
        {
            LoadAvatar();
            AssignedToText = string.Format("[DCA563]{1} [-][FFE49C]{0}[-]", DataHelper.GetUserName(_dignityData.User), Language.PlaceOfPower_Title_Dialog.GivenTo);
        }
    }

    private void LoadAvatar()
    {
        // Three sources are possible. An empty photo string gets the default avatar. A string
        // containing "http" is fetched remotely straight into UserAvatarProperty. Anything else is
        // treated as a Resources path.
        if (_dignityData.User.Photo == string.Empty)
        {
            UserAvatar = Resources.Load<Texture2D>("GUI/Avatars/avatar_0");
        }
        else if (_dignityData.User.Photo.Contains("http"))
        {
            Helper.GetUserFBAvatar(_dignityData.User.Photo, UserAvatarProperty);
        }
        else
        {
            UserAvatar = Resources.Load<Texture2D>(_dignityData.User.Photo);
        }
        _avatarLoaded = true;
    }

    protected override void FrameUpdate()
    {
        base.FrameUpdate();
        // Recomputed every frame, so when the remaining seconds reach 0 the item switches to the
        // "not given" state on its own.
        UserVisible = _dignityData != null && _dignityData.User != null && _dignityData.User.Id > 0 && _dignityData.DignityLeftSeconds > 0; //additional check for data sync lags on dignity timer end
        if (UserVisible)
        {
            if (!_avatarLoaded) LoadAvatar();
            AssignedToText = string.Format("[DCA563]{1} [-][FFE49C]{0}[-]", DataHelper.GetUserName(_dignityData.User), Language.PlaceOfPower_Title_Dialog.GivenTo);
            TimerCaption = Language.PlaceOfPower_Title_Dialog.Duration;
            TimerVisible = true;
            TimeText = Helper.SecondsToString(_dignityData.DignityLeftSeconds, " ");
        }
        else
        {
            AssignedToText = string.Format("[DCA563]{0}[-]", Language.PlaceOfPower_Title_Dialog.TitleNotGiven);
            // Allows the avatar to be loaded again if a holder appears later.
            _avatarLoaded = false;
            TimerVisible = false;
            TimeText = string.Empty;
            TimerCaption = string.Empty;
        }
    }

    private void AddBoosts()
    {
        // BuffList starts empty and gets one formatted line per boost, each ending with a newline.
        // It is filled once, in CreateControls.
        foreach (var boost in _dignity.Boosts)
            BuffList += FormatBoostValue(boost.Value) + "\n";
    }

    private void StatisticReceived(Data.UserStatistic v)
    {
        Core.Game.EnemyManager.StatisticReceived -= StatisticReceived;
        PanelData data = new PanelData();
        data.Set("user", v);
        PanelManager.Instance.OpenPanel(typeof(EnemyPlayerPanel), data, -1);
    }

    private string FormatBoostValue(VipLevelBoostData boost)
    {
        // Boost types in this list are shown with a minus sign. All other types are shown with a
        // plus sign.
        var negatives = new List<BoostType>
        {
            (BoostType)44,
            BoostType.IncreaseDefenseArea,
            BoostType.ScoutSearchIntervalCoef,
            BoostType.DecreaseResultPrisonersKilled,
            BoostType.IncreaseTimePoisoningForBuffer,
            BoostType.IncreaseTimePreparingSearchForBuffer,
            BoostType.IncreaseTimeToRestoreToRaidPointForBuffer,
            BoostType.TransitionCooldownCoef
        };

        string sign = negatives.Contains(boost.BoostType) ? "[8D0802]-" : "[4d730f]+";
        // The localized description for the boost type is used as a format string. Its {0}
        // receives the colored signed percentage. For example, a value of 10 for a type that is
        // not in the list becomes "+10%" wrapped in its color tag, inside the description's own
        // color markup.
        return string.Format("[553615]" + (string)Language.Boosts.BoostsDescription[(int)boost.BoostType] + "[-]",
                             string.Format("{0}{1}%[-]", sign, boost.BoostValue));
    }
}
