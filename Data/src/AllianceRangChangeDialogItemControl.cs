/*
 * Selectable row in the position-change list, holding one member role. CreateControls sets the
 * localized title from Positions indexed by the role. It sets the icon string to 6 minus the
 * role's number, so a role with value 2 gets "4". Clicking flips IsActive and then passes the role
 * to OnClickEvent, so the listener sees the state after the toggle.
 */
using Braredex.Vikings.Server.API;

public class AllianceRangChangeDialogItemControl : DynamicControl
{
    private AllianceMemberRoleType _rang;

    public delegate void OnClick(AllianceMemberRoleType rang);

    /// <summary>
    /// Public delegate field that ClickTile invokes, so it needs a handler before the row is
    /// clicked.
    /// </summary>
    public OnClick OnClickEvent;

    public AllianceRangChangeDialogItemControl(AllianceMemberRoleType rang, bool isActive)
        : base("AlliancePanel/AllianceRangChangeDialogItemControl")
    {
        _rang = rang;
        IsActive = isActive;
    }

    private readonly EZData.Property<bool> _privateIsActiveProperty = new EZData.Property<bool>();
    public EZData.Property<bool> IsActiveProperty
    {
        get
        {
            return _privateIsActiveProperty;
        }
    }
    public bool IsActive
    {
        get
        {
            return IsActiveProperty.GetValue();
        }
        set
        {
            IsActiveProperty.SetValue(value);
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
            return TitleProperty.GetValue();
        }
        set
        {
            TitleProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<string> _privateRankIconProperty = new EZData.Property<string>();
    public EZData.Property<string> RankIconProperty
    {
        get
        {
            return _privateRankIconProperty;
        }
    }
    public string RankIcon
    {
        get
        {
            return RankIconProperty.GetValue();
        }
        set
        {
            RankIconProperty.SetValue(value);
        }
    }

    public void ClickTile()
    {
        IsActive = !IsActive;
        OnClickEvent(_rang);
    }

    public AllianceMemberRoleType Rang
    {
        get
        {
            return _rang;
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        Title = (string)Language.Alliance_PlayerIn_Dialog.Positions[(int)_rang];
        RankIcon = (6 - (int)_rang).ToString();
    }
}
