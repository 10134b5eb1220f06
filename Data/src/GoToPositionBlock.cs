using EZData;

/// <summary>
/// Body of the go-to-coordinates dialog: the player types X and Y and the world map moves to that
/// point of the kingdom shown. Coordinates that are not whole numbers from 0 up bring an alert
/// and keep the dialog open.
/// </summary>
public class GoToPositionBlock : DialogControl
{
    private readonly Property<string> _privateHintTextProperty = new Property<string>();

    private readonly Property<string> _privateXInputProperty = new Property<string>();

    private readonly Property<string> _privateYInputProperty = new Property<string>();

    private readonly Property<string> _privateButtonTextProperty = new Property<string>();

    public GoToPositionBlock() : base("WorldLocation/GoToPositionBlock")
    {
    }

    public Property<string> HintTextProperty
    {
        get { return _privateHintTextProperty; }
    }

    public string HintText
    {
        get { return HintTextProperty.GetValue(); }
        set { HintTextProperty.SetValue(value); }
    }

    public Property<string> XInputProperty
    {
        get { return _privateXInputProperty; }
    }

    public string XInput
    {
        get { return XInputProperty.GetValue(); }
        set { XInputProperty.SetValue(value); }
    }

    public Property<string> YInputProperty
    {
        get { return _privateYInputProperty; }
    }

    public string YInput
    {
        get { return YInputProperty.GetValue(); }
        set { YInputProperty.SetValue(value); }
    }

    public Property<string> ButtonTextProperty
    {
        get { return _privateButtonTextProperty; }
    }

    public string ButtonText
    {
        get { return ButtonTextProperty.GetValue(); }
        set { ButtonTextProperty.SetValue(value); }
    }

    public override Point PreferableSize
    {
        get { return new Point(570, 200, 0); }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        HintText = Language.Bookmarks_Dialog.EnterCoordinates;
        XInput = string.Empty;
        YInput = string.Empty;
        ButtonText = Language.Bookmarks_Dialog.GoToCoordinates;
    }

    public void GoClick()
    {
        int x;
        int y;

        if (!int.TryParse((XInput ?? string.Empty).Trim(), out x) || !int.TryParse((YInput ?? string.Empty).Trim(), out y) || x < 0 || y < 0)
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Bookmarks_Dialog.EnteredWrongCoordinates, PanelManager.Back, Language.Common.Close);
            return;
        }

        // Kingdom 0 makes the world map keep the kingdom it shows.
        Core.Game.KingdomManager.NavigateToLocation(new Point(x, y, 0), false);
    }
}
