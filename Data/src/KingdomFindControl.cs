/*
 * Checks the typed number against the kingdom manager's known kingdoms and either shows an alert
 * or closes the dialog and moves the kingdoms view to that kingdom. CreateControls sets the hint,
 * empties the input and sets the button caption.
 */
using EZData;

/// <summary>
/// Body of the realm search dialog: the player types a kingdom number and the kingdoms map moves to
/// that kingdom. A number that names no kingdom brings up an alert and keeps the dialog open.
/// </summary>
public class KingdomFindControl : DialogControl
{
    private readonly Property<string> _privateHintTextProperty = new Property<string>();

    private readonly Property<string> _privateNumberInputProperty = new Property<string>();

    private readonly Property<string> _privateButtonTextProperty = new Property<string>();

    public KingdomFindControl() : base("Kingdoms/KingdomFindControl")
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

    public Property<string> NumberInputProperty
    {
        get { return _privateNumberInputProperty; }
    }

    public string NumberInput
    {
        get { return NumberInputProperty.GetValue(); }
        set { NumberInputProperty.SetValue(value); }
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

        HintText = Language.Kingdom_Dialog.EnterNumberOfKingdomFrom1UpTo175;
        NumberInput = string.Empty;
        ButtonText = Language.Common.Search;
    }

    public void FindClick()
    {
        int kingdomId;

        // Null input counts as empty and spaces are trimmed, so " 12 " finds kingdom 12; text that
        // fails to parse and a number missing from KingdomsById both take the alert path.
        if (!int.TryParse((NumberInput ?? string.Empty).Trim(), out kingdomId) || !Core.Game.KingdomManager.KingdomsById.ContainsKey(kingdomId))
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Kingdom_Dialog.YouEnteredWrongKingdomNumber, PanelManager.Back, Language.Common.Close);
            return;
        }

        // The dialog is closed before the kingdoms view moves to the found kingdom.
        PanelManager.Back();
        KingdomsView.Instance.LookAtKingdom(kingdomId);
    }
}
