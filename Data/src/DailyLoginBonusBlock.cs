/*
 * Shows today's login reward as two bonus entries, each with an icon, a "+count" text and a
 * localized description, plus a title naming the day. CreateControls takes the manager's current
 * bonus id, looks up that reward in the login awards dictionary, and fills the bindable properties
 * from the first two entries of its list. Click claims the bonus, plays a pickup sound and closes
 * the panel. Each value is exposed both as a Property for binding and as a plain get/set wrapper
 * over it.
 */
using EZData;

public class DailyLoginBonusBlock : DynamicControl
{
    private int _id;

    public DailyLoginBonusBlock()
        : base("DailyLoginBonusPanel/DailyLoginBonusPanel")
    {
    }

    public Property<string> FirstBonusCountProperty { get; } = new Property<string>();

    public string FirstBonusCount
    {
        get { return FirstBonusCountProperty.GetValue(); }
        set { FirstBonusCountProperty.SetValue(value); }
    }

    public Property<string> SecondBonusCountProperty { get; } = new Property<string>();

    public string SecondBonusCount
    {
        get { return SecondBonusCountProperty.GetValue(); }
        set { SecondBonusCountProperty.SetValue(value); }
    }

    public Property<UnityEngine.Texture2D> FirstTextureProperty { get; } = new Property<UnityEngine.Texture2D>();

    public UnityEngine.Texture2D FirstTexture
    {
        get { return FirstTextureProperty.GetValue(); }
        set { FirstTextureProperty.SetValue(value); }
    }

    public Property<UnityEngine.Texture2D> SecondTextureProperty { get; } = new Property<UnityEngine.Texture2D>();

    public UnityEngine.Texture2D SecondTexture
    {
        get { return SecondTextureProperty.GetValue(); }
        set { SecondTextureProperty.SetValue(value); }
    }

    public Property<string> DaysCountTitleProperty { get; } = new Property<string>();

    public string DaysCountTitle
    {
        get { return DaysCountTitleProperty.GetValue(); }
        set { DaysCountTitleProperty.SetValue(value); }
    }

    public Property<string> SecondBonusNameProperty { get; } = new Property<string>();

    public string SecondBonusName
    {
        get { return SecondBonusNameProperty.GetValue(); }
        set { SecondBonusNameProperty.SetValue(value); }
    }

    public Property<string> FirstBonusNameProperty { get; } = new Property<string>();

    public string FirstBonusName
    {
        get { return FirstBonusNameProperty.GetValue(); }
        set { FirstBonusNameProperty.SetValue(value); }
    }

    public void Click()
    {
        // The bonus is claimed before the sound plays and the panel is closed.
        Core.Game.DailyBonusManager.GetDailyLoginBonus();
        SoundManager.Instance.PlaySoundByName("pick_up_award");
        PanelManager.Back();
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        _id = Core.Game.DailyBonusManager.DailyLoginBonusID;
        // An id that is not a key falls back to Count - 1; for example, with 7 awards an unknown
        // id becomes 6, which must itself be a key for the lookup below to succeed.
        if (!Core.Game.Dictionary.LoginAwards.ContainsKey(_id)) 
            _id = Core.Game.Dictionary.LoginAwards.Count - 1;
        var reward = Core.Game.Dictionary.LoginAwards[_id];
        // The reward's List needs at least two entries, because indexes 0 and 1 are read without a
        // check.
        var firstReward = reward.List[0];
        var secondReward = reward.List[1];

        SetImage(FirstTextureProperty, firstReward.GetIconPath());
        SetImage(SecondTextureProperty, secondReward.GetIconPath());

        // The int cast drops any fraction, so a value of 2.7 shows as "+2".
        FirstBonusCount = "+" + (int)firstReward.Value;
        SecondBonusCount = "+" + (int)secondReward.Value;
        FirstBonusName = firstReward.GetLocalizedDescription();
        SecondBonusName = secondReward.GetLocalizedDescription();
        // The title uses _id after the fallback, so it shows Count - 1 rather than the manager's
        // id when that id was missing.
        DaysCountTitle = string.Format(Language.RewardForDailyEntranceToGame_Dialog.RewardForDaysInTheGame, _id);
    }
}
