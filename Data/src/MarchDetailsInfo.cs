/*
 * Shows the header of the march details panel: a description line, a clickable position, a toggle
 * for the other user's info and Cancel and Speed up buttons. Position and InfoVisibility wrap
 * EZData properties that the prefab binds to. The base class calls UpdateData, UpdateButtonState
 * and the Get*Description overrides, and this class picks the text from the march direction and
 * whether the march is the player's own. InfoVisibility is decided only once, in the constructor.
 */
using System;
using EZData;
using UnityEngine;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

public class MarchDetailsInfo : MarchInfoBase
{
    private CommonButton _cancelButton;
    private CommonButton _speedupButton;
    private DynamicControl _buttonSpacing;
    private Data.MarchBaseData _march;
    /// <summary>
    /// Backing EZData properties exposed through PositionProperty and InfoVisibilityProperty for
    /// prefab binding.
    /// </summary>
    private readonly Property<string> _privatePositionProperty = new Property<String>();
    private readonly Property<bool> _privateInfoVisibilityProperty = new Property<Boolean>();

    public MarchDetailsInfo(Data.MarchBaseData march) : base(march, "BuildingsPanel/CommandCenter/MarchDetail/Info")
    {
        _descriptionColor = "553615";
        _locationNameColor = "8E0802";
        _march = march;

        // User info is hidden when there is no user or the user Id is 0.
        if (march.User == null || march.User.Id == 0)
        {
            InfoVisibility = false;
        }
        else
        {
            InfoVisibility = true;
        }

        // RightUnknownVisible overrides the check above and hides the info even when a user is
        // known.
        if (RightUnknownVisible)
        {
            InfoVisibility = false;
        }
    }

    public Property<string> PositionProperty
    {
        get
        {
            return _privatePositionProperty;
        }
    }
    public String Position
    {
        get
        {
            return PositionProperty.GetValue();
        }
        set
        {
            PositionProperty.SetValue(value);
        }
    }

    public Property<bool> InfoVisibilityProperty
    {
        get
        {
            return _privateInfoVisibilityProperty;
        }
    }
    public bool InfoVisibility
    {
        get
        {
            return InfoVisibilityProperty.GetValue();
        }
        set
        {
            InfoVisibilityProperty.SetValue(value);
        }
    }

    protected override Transform ContentTransform
    {
        get
        {
            return Instance.transform.Find("content");
        }
    }

    public override Point PreferableSize
    {
        get
        {
            Point size = base.PreferableSize;

            // Height depends on whether any child is visible at all: 318 if at least one is, 247
            // if every child is hidden.
            bool exist = false;
            for (int i = 0; i < ChildCount; i++)
            {
                exist |= GetChild(i).Visible;
            }

            size.Y = exist ? 318 : 247;
            size.X = 742;

            return size;
        }
    }

    public void DetailBtnClick()
    {
        // No request is sent without a user; a user with Id 0 is still requested.
        if (_march.User != null)
        {
            Core.Game.EnemyManager.RequestStatistic(_march.User.Id);
        }
    }

    public void GoToPoint()
    {
        // Navigates to the march location, which for an incoming march differs from the city point
        // that UpdatePosition displays.
        Core.Game.KingdomManager.NavigateToLocation(MarchBase.Location.Point, true);
    }

    protected override void CreateControls()
    {
        // Buttons are added left to right as Cancel, spacing, Speed up, before the base adds its
        // own children.
        _layoutType = LayoutType.Horizontal;

        _cancelButton = AddChild(new CommonButton("Common/GreyBigButton", Language.Common.Cancel)) as CommonButton;
        _cancelButton.Clicked += CancelClick;

        _buttonSpacing = AddChild(new SpacingControl(67));

        _speedupButton = AddChild(new CommonButton("Common/RedBigButton", Language.Common.SpeedUp)) as CommonButton;
        _speedupButton.Clicked += SpeedupClick;

        base.CreateControls();
    }

    protected override void UpdateData()
    {
        base.UpdateData();
        // Runs after base.UpdateData so the position reflects the refreshed march data.
        UpdatePosition();
    }

    private void UpdatePosition()
    {        
        Point position = MarchBase.Location.Point;

        // For a march that is not the player's own, the shown point is the player's city; a point
        // of 120, 45 becomes "[u]x: 120, y: 45[/u]".
        if (!IsMyMarch)
        {
            position = Data.City.Point;
        }
        Position = string.Format("[u]x: {0}, y: {1}[/u]", position.X, position.Y);
    }

    protected override void UpdateButtonState()
    {
        base.UpdateButtonState();

        _cancelButton.Visible = CancelVisible;
        _speedupButton.Visible = SpeedupVisible;
        // The gap is shown only when both buttons are visible, so a lone button has no spacing
        // beside it.
        _buttonSpacing.Visible = SpeedupVisible && CancelVisible;

        // Relayout is needed because PreferableSize depends on which children are visible.
        Update();
    }

    protected override string GetAttackDescription()
    {
        // For a march that is not the player's own, the attacker's name is hidden unless the
        // Direction value may be shown.
        if (!IsMyMarch)
        {
            if (!DataHelper.CanShowMarchValue(MarchBase, MarchInfoBlockTypes.Direction))
            {
                return String.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.YourLocationNAttacksUnknownJarl), GetMyLocationName());
            }
            return String.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.YourLocationNAttacksJarlN), GetMyLocationName(), GetOtherUserName());
        }
        // START and END share one text; isCity picks the city or plain location wording for them
        // and for ROLLBACK.
        bool isCity = MarchBase.Location.Type == LocationType.CITY;
        switch (MarchBase.Direction)
        {
            case MarchDirection.START:
            case MarchDirection.END:
                if (isCity)
                {
                    return String.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.YouAttackCityOfJarlN), GetOtherLocationName());
                }
                return String.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.YouAttackLocationN), GetOtherLocationName());

            case MarchDirection.START_ASSISTING:
                return String.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.ResourceProductionInLocationNInProgress), GetOtherLocationName());

            case MarchDirection.ROLLBACK:
                if (isCity)
                {
                    return String.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.TroopReturnsFromCityJarlN), GetOtherLocationName());
                }
                return String.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.TroopReturnsFromLocationN), GetOtherLocationName());

            default:
                return "TODO";
        }
    }

    protected override string GetReinforceDescription()
    {
        // For START and END, the player's own march names the receiving user; another user's march
        // names the sender and the player's location.
        switch (MarchBase.Direction)
        {
            case MarchDirection.START:
            case MarchDirection.END:
                if (IsMyMarch)
                {
                    return String.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.YouSentReinforcementsToJarlN), GetOtherUserName());
                }
                return String.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.JarlNSentReinforcementToLocationN), GetOtherUserName(), GetMyLocationName());

            case MarchDirection.ROLLBACK:
                // Unlike the other ROLLBACK cases, this one fills the template with the other
                // user's name rather than the location name.
                return String.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.TroopReturnsFromCityJarlN), GetOtherUserName());

            default:
                return "TODO";
        }
    }

    protected override string GetSpyDescription()
    {
        // START_ASSISTING shares the START and END text here, unlike in the attack description.
        switch (MarchBase.Direction)
        {
            case MarchDirection.START:
            case MarchDirection.END:
            case MarchDirection.START_ASSISTING:
                return String.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.YouSentEspionageIntoCityJarlN), GetOtherLocationName());

            case MarchDirection.ROLLBACK:
                return String.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.TroopReturnsFromCityJarlN), GetOtherLocationName());

            default:
                return "TODO";
        }
    }

    protected override string GetSupportDescription()
    {
        // For START and END, the player's own march names the receiving user and city; another
        // user's march names only the sender.
        switch (MarchBase.Direction)
        {
            case MarchDirection.START:
            case MarchDirection.END:
                if (IsMyMarch)
                {
                    return String.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.YouSentResourcesToJarlNInCityN), GetOtherUserName(), GetOtherLocationName());
                }
                return String.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.JarlNSentYouResources), GetOtherUserName());

            case MarchDirection.ROLLBACK:
                return String.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.TroopReturnsFromCityJarlN), GetOtherLocationName());

            default:
                return "TODO";
        }
    }
}
