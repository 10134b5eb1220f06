/*
 * Fills every text of the dialog once, in CreateControls, from the KingdomData in the panel data;
 * when that entry is missing, all texts stay unset. Each line joins a localized label, ": " and a
 * value. The konung and clan lines fall back to the "none" text, and the note about the player's
 * kingdom is shown only when the user's current city has the same kingdom id.
 */
using Data;
using EZData;

/// <summary>
/// Body of the realm info dialog: number, name, konung and his clan, number of cities and date of
/// foundation of the kingdom passed as "KingdomData", and a note when the player's city is in it.
/// </summary>
public class KingdomInfoControl : DialogControl
{
    /// <summary>
    /// Backing stores for the bindable texts and the note's visibility flag.
    /// </summary>
    private readonly Property<string> _privateNumberTextProperty = new Property<string>();

    private readonly Property<string> _privateNameTextProperty = new Property<string>();

    private readonly Property<string> _privateKingTextProperty = new Property<string>();

    private readonly Property<string> _privateKingClanTextProperty = new Property<string>();

    private readonly Property<string> _privateCitiesTextProperty = new Property<string>();

    private readonly Property<string> _privateFoundationTextProperty = new Property<string>();

    private readonly Property<string> _privateMyKingdomTextProperty = new Property<string>();

    private readonly Property<bool> _privateMyKingdomVisibleProperty = new Property<bool>();

    public KingdomInfoControl() : base("Kingdoms/KingdomInfoControl")
    {
    }

    public Property<string> NumberTextProperty
    {
        get { return _privateNumberTextProperty; }
    }

    public string NumberText
    {
        get { return NumberTextProperty.GetValue(); }
        set { NumberTextProperty.SetValue(value); }
    }

    public Property<string> NameTextProperty
    {
        get { return _privateNameTextProperty; }
    }

    public string NameText
    {
        get { return NameTextProperty.GetValue(); }
        set { NameTextProperty.SetValue(value); }
    }

    public Property<string> KingTextProperty
    {
        get { return _privateKingTextProperty; }
    }

    public string KingText
    {
        get { return KingTextProperty.GetValue(); }
        set { KingTextProperty.SetValue(value); }
    }

    public Property<string> KingClanTextProperty
    {
        get { return _privateKingClanTextProperty; }
    }

    public string KingClanText
    {
        get { return KingClanTextProperty.GetValue(); }
        set { KingClanTextProperty.SetValue(value); }
    }

    public Property<string> CitiesTextProperty
    {
        get { return _privateCitiesTextProperty; }
    }

    public string CitiesText
    {
        get { return CitiesTextProperty.GetValue(); }
        set { CitiesTextProperty.SetValue(value); }
    }

    public Property<string> FoundationTextProperty
    {
        get { return _privateFoundationTextProperty; }
    }

    public string FoundationText
    {
        get { return FoundationTextProperty.GetValue(); }
        set { FoundationTextProperty.SetValue(value); }
    }

    public Property<string> MyKingdomTextProperty
    {
        get { return _privateMyKingdomTextProperty; }
    }

    public string MyKingdomText
    {
        get { return MyKingdomTextProperty.GetValue(); }
        set { MyKingdomTextProperty.SetValue(value); }
    }

    public Property<bool> MyKingdomVisibleProperty
    {
        get { return _privateMyKingdomVisibleProperty; }
    }

    public bool MyKingdomVisible
    {
        get { return MyKingdomVisibleProperty.GetValue(); }
        set { MyKingdomVisibleProperty.SetValue(value); }
    }

    public override Point PreferableSize
    {
        get { return new Point(570, 300, 0); }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        KingdomData kingdom = Data.Get<KingdomData>("KingdomData");

        // Without kingdom data, all texts keep their default values.
        if (kingdom == null)
        {
            return;
        }

        NumberText = Language.Kingdom_Dialog.NumberOfKingdom + ": " + kingdom.KingdomId;
        NameText = Language.Kingdom_Dialog.Kingdomm + ": " + kingdom.Name;

        // A missing king or an id of zero or less shows the "none" text, as on the map label.
        UserData king = kingdom.King;
        bool hasKing = king != null && king.Id > 0;
        // The alliance is read only when a king is present, so a missing king also gives "none"
        // for the clan.
        AllianceData alliance = hasKing ? king.Alliance : null;

        KingText = Language.Kingdom_Dialog.Konung + ": " + (hasKing ? king.Name : Language.Common.Noo);
        // A clan shows as its tag in square brackets followed by its name; an alliance id of zero
        // or less gives "none" even with a konung.
        KingClanText = Language.Kingdom_Dialog.ClanOfKonung + ": " + (alliance != null && alliance.Id > 0 ? "[" + alliance.Tag + "] " + alliance.Name : Language.Common.Noo);
        CitiesText = Language.Kingdom_Dialog.NumberOfCities + ": " + kingdom.LocationsCount;
        // The date shows a two-digit day and month and a four-digit year, separated by slashes.
        FoundationText = Language.Kingdom_Dialog.DateOfFoundation + ": " + string.Format("{0:dd}/{0:MM}/{0:yyyy}", kingdom.Registered);

        MyKingdomText = Language.Kingdom_Dialog.YouAreLocatedInThisKingdom;
        // Compares only the current city's kingdom id; the player's other cities do not affect the
        // note.
        MyKingdomVisible = Core.Game.User.CurrentCity.KingdomId == kingdom.KingdomId;
    }
}
