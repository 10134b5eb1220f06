
/// <summary>
/// Shows a fixed localized message in the World/ClanMemberBlockText prefab, set once when the
/// controls are created.
/// </summary>
internal class ClanMemberText : DynamicControl
{
    /// <summary>
    ///     Gets/sets whether TextProperty is bound to some source of data.
    /// </summary>
    public EZData.Property< string > TextProperty { get { return _privateTextProperty; } }
    private readonly EZData.Property< string > _privateTextProperty = new EZData.Property< string >();
    public string Text { get {return TextProperty.GetValue();} set {TextProperty.SetValue( value );} }

    public ClanMemberText () : base( prefabName: "World/ClanMemberBlockText" ) {}

    protected override void CreateControls()
    {
        base.CreateControls();

        // The message is constant: it is assigned only here, after the base setup, and nothing
        // else in this class changes it.
        Text = Language.Locations_Dialog.CannotAttackLocationCapturedByJarlOfYourClan;
    }

}
