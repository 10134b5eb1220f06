/*
 * Shows the user's name, avatar, power and a days-in-game count, with buttons to change the name,
 * change the avatar or delete the profile. CreateControls fills every property from
 * Core.Game.User, the language tables and the UserStatistic given to the constructor, then
 * subscribes to UserManager.UserChanged. That handler refreshes only the name and avatar, and
 * Clean unsubscribes it. Power and the day count stay as computed at creation.
 */
using System;
using Data;
using EZData;
using Braredex.Vikings.Server.API;
using UnityEngine;

public class ProfileInfoBlock : DynamicControl
{
    readonly Property<string> _privateUserNameProperty = new Property<string>();
    readonly Property<string> _privatePowerLabelProperty = new Property<string>();
    readonly Property<string> _privateDaysInGameLabelProperty = new Property<string>();
    readonly Property<string> _privatePowerProperty = new Property<string>();
    readonly Property<string> _privateDaysInGameProperty = new Property<string>();
    readonly Property<string> _privateChangeNameLabelProperty = new Property<string>();
    readonly Property<string> _privateChangeAvatarLabelProperty = new Property<string>();
    readonly Property<string> _privateDeleteProfileLabelProperty = new Property<string>();
    readonly Property<Texture2D> _privateImageProperty = new Property<Texture2D>();
    /// <summary>
    /// Must hold a Statistics entry for StatisticType.DaysPlayed by the time CreateControls runs,
    /// because that entry is read directly by key.
    /// </summary>
    private UserStatistic _userStatistics;

    public ProfileInfoBlock(UserStatistic userStatistic, string prefab = null)
        : base(!string.IsNullOrEmpty(prefab) ? prefab : "BuildingsPanel/Castle/ProfileUserName")
    {
        _userStatistics = userStatistic;
    }

    public Property<string> UserNameProperty
    {
        get { return _privateUserNameProperty; }
    }

    public string UserName
    {
        get { return UserNameProperty.GetValue(); }
        set { UserNameProperty.SetValue(value); }
    }

    public Property<string> PowerLabelProperty
    {
        get { return _privatePowerLabelProperty; }
    }

    public string PowerLabel
    {
        get { return PowerLabelProperty.GetValue(); }
        set { PowerLabelProperty.SetValue(value); }
    }

    public Property<string> DaysInGameLabelProperty
    {
        get { return _privateDaysInGameLabelProperty; }
    }

    public string DaysInGameLabel
    {
        get { return DaysInGameLabelProperty.GetValue(); }
        set { DaysInGameLabelProperty.SetValue(value); }
    }

    public Property<string> PowerProperty
    {
        get { return _privatePowerProperty; }
    }

    public string Power
    {
        get { return PowerProperty.GetValue(); }
        set { PowerProperty.SetValue(value); }
    }

    public Property<string> DaysInGameProperty
    {
        get { return _privateDaysInGameProperty; }
    }

    public string DaysInGame
    {
        get { return DaysInGameProperty.GetValue(); }
        set { DaysInGameProperty.SetValue(value); }
    }

    public Property<string> ChangeNameLabelProperty
    {
        get { return _privateChangeNameLabelProperty; }
    }

    public string ChangeNameLabel
    {
        get { return ChangeNameLabelProperty.GetValue(); }
        set { ChangeNameLabelProperty.SetValue(value); }
    }

    public Property<string> ChangeAvatarLabelProperty
    {
        get { return _privateChangeAvatarLabelProperty; }
    }

    public string ChangeAvatarLabel
    {
        get { return ChangeAvatarLabelProperty.GetValue(); }
        set { ChangeAvatarLabelProperty.SetValue(value); }
    }

    public Property<string> DeleteProfileLabelProperty
    {
        get { return _privateDeleteProfileLabelProperty; }
    }

    public string DeleteProfileLabel
    {
        get { return DeleteProfileLabelProperty.GetValue(); }
        set { DeleteProfileLabelProperty.SetValue(value); }
    }

    public Property<Texture2D> ImageProperty
    {
        get { return _privateImageProperty; }
    }

    public Texture2D Image
    {
        get { return ImageProperty.GetValue(); }
        set { ImageProperty.SetValue(value); }
    }

    public void ClickChangeName()
    {
        // Both change buttons play the same click sound and open their panel with an empty
        // PanelData.
        SoundManager.Instance.PlaySoundByName("click_base");
        PanelManager.Instance.OpenPanel(typeof (ChangePlayerNamePanel), new PanelData());
    }

    public void ClickChangeAvatar()
    {
        SoundManager.Instance.PlaySoundByName("click_base");
        PanelManager.Instance.OpenPanel(typeof (ChangePlayerAvatarPanel), new PanelData());
    }

    public override void Clean()
    {
        base.Clean();
        Core.Game.UserManager.UserChanged -= UserChangedHandler;
    }

    /// <summary>
    /// Plays the click sound and hands deletion straight to PanelManager.DeleteUserProfile; this
    /// method asks for no confirmation itself.
    /// </summary>
    public void ClickDeleteProfile()
    {
        SoundManager.Instance.PlaySoundByName("click_base");
        PanelManager.DeleteUserProfile(0);
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        SetUserAvatar();

        UserName = Core.Game.User.Name;

        PowerLabel = Language.Stronghold_Dialog.Power + ":";
        Power = Core.Game.User.Power.FormatNumberWithSeparator();

        DaysInGameLabel = Language.Stronghold_Dialog.DaysInGame;
        // Divides the stored value by 86400 as a float and rounds up with Mathf.CeilToInt, so
        // 90000 gives 2, 86400 gives 1 and 0 gives 0.
        DaysInGame = Mathf.CeilToInt(_userStatistics.Statistics[StatisticType.DaysPlayed] / 86400f).ToString();

        ChangeNameLabel = Language.Stronghold_Dialog.Connected_Win_Name_ChangeName;

        ChangeAvatarLabel = Language.Common.ChangeIcon;

        DeleteProfileLabel = Language.Common.DeleteProfile;

        // Subscribed last, after every property is filled, so a UserChanged event can only reach a
        // populated block.
        Core.Game.UserManager.UserChanged += UserChangedHandler;
    }

    /// <summary>
    /// Any Avatar containing "http" anywhere is treated as remote and handed, with ImageProperty,
    /// to Helper.GetUserFBAvatar. Any other value is used as a Resources path; Resources.Load
    /// returns null when nothing is found there, which leaves Image null.
    /// </summary>
    void SetUserAvatar()
    {
        //sets the user avatar
        if (Core.Game.User.Avatar.IndexOf("http") >= 0)
            Helper.GetUserFBAvatar(Core.Game.User.Avatar, ImageProperty);
        else
            Image = Resources.Load<Texture2D>(Core.Game.User.Avatar);
    }

    private void UserChangedHandler()
    {
        UserName = Core.Game.User.Name;
        SetUserAvatar();
    }
}
