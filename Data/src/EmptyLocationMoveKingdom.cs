
/// <summary>
/// Shows a fixed localized message in the World/EmptyLocationMoveKingdom prefab, sized to 512 by
/// 356, with a button that returns to the previous panel.
/// </summary>
public class EmptyLocationMoveKingdom : DynamicControl
{
    /// <summary>
    ///     Gets/sets whether TextProperty is bound to some source of data.
    /// </summary>
    public EZData.Property< string > TextProperty { get { return _privateTextProperty; } }
    private readonly EZData.Property< string > _privateTextProperty = new EZData.Property< string >();
    public string Text { get {return TextProperty.GetValue();} set {TextProperty.SetValue( value );} }

    public EmptyLocationMoveKingdom () : base( prefabName: "World/EmptyLocationMoveKingdom" ) {}

    public void ButtonClick()
    {
        PanelManager.Back();
    }

    /// <summary>
    /// The size is constant and does not depend on the content.
    /// </summary>
    public override Point PreferableSize
    {
        get
        {
            return new Point(512, 356);
        }
    }

    protected override void CreateControls()
    {
        // Here the text is assigned before the base setup runs, while ClanMemberText assigns its
        // text after.
        Text = Language.Locations_Dialog.NotCapturedCantMoveTownTownLevelIsAbove5;
        base.CreateControls ();
    }
}
