/// <summary>
/// Captioned panel whose flexible background shows the connected content when FB.IsLoggedIn is true
/// during CreateControls, and the not-connected content otherwise.
/// </summary>
public class FBConnectPanel : CaptionPanel
{
    public FBConnectPanel()
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        Caption = Language.FB_Connect_Dialog.Win_Name;

        var space = new DynamicControl("EmptyControlWithBackground")
        {
            IsFlexibleWidth = true,
            IsFlexibleHeight = true
        };
        AddChild(space);

        if (FB.IsLoggedIn)
            space.AddChild(new FBConnectedContent());
        else
            space.AddChild(new FBNotConnectedContent());
    }
}
