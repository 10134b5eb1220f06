/*
 * A dialog block shown after a successful Facebook connect. CreateControls fills the award amount
 * from the dictionary's common value for FacebookLoginKarmaAward, along with the localized texts.
 * Close goes back to the previous panel.
 */
using EZData;
using Braredex.Vikings.Server.API.Dictionary;

internal class FBConnectAwardBlock : DynamicControl
{
    protected bool _waitingForUse;

    private readonly Property<string> _privatePriceProperty = new Property<string>();
    private readonly Property<string> _privateCloseButtonTextProperty = new Property<string>();
    private readonly Property<string> _privateYourAwardProperty = new Property<string>();
    private readonly Property<string> _privateYourAwardDescriptionProperty = new Property<string>();

    public FBConnectAwardBlock() : base("FBConnect/FBConnectAwardDialog") { }
    
    public Property<string> PriceProperty { get { return _privatePriceProperty; } }
    
    public string Price
    {
        get { return PriceProperty.GetValue(); }
        set { PriceProperty.SetValue(value); }
    }

    public Property<string> CloseButtonTextProperty { get { return _privateCloseButtonTextProperty; } }
    
    public string CloseButtonText
    {
        get { return CloseButtonTextProperty.GetValue(); }
        set { CloseButtonTextProperty.SetValue(value); }
    }

    public Property<string> YourAwardProperty { get { return _privateYourAwardProperty; } }
    
    public string YourAward
    {
        get { return YourAwardProperty.GetValue(); }
        set { YourAwardProperty.SetValue(value); }
    }

    public Property<string> YourAwardDescriptionProperty { get { return _privateYourAwardDescriptionProperty; } }
    
    public string YourAwardDescription
    {
        get { return YourAwardDescriptionProperty.GetValue(); }
        set { YourAwardDescriptionProperty.SetValue(value); }
    }

    /// <summary>
    /// Fixed at 530 by 430, whatever the content.
    /// </summary>
    public override Point PreferableSize
    {
        get { return new Point(530, 430); }
    }

    /// <summary>
    /// Closing only goes back a panel; it makes no server call.
    /// </summary>
    public void Close()
    {
        PanelManager.Back();
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        // The amount comes from the Commons entry keyed by FacebookLoginKarmaAward. It is
        // formatted with "," as the separator and shown with a leading "+".
        Price = "+" + Helper.FormatNumberWithSeparator(Core.Game.Dictionary.Commons[CommonConstants.FacebookLoginKarmaAward].Value, 0, ",");
        CloseButtonText = Language.Common.Take;
        YourAwardDescription = Language.FB_Connect_Dialog.SuccessfulActivateFBConnect;
        YourAward = Language.FB_Connect_Dialog.PlayerRewardText;
    }
}
