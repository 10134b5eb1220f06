/// <summary>
/// Exposes three yes/no flags as bindable properties for the "AssaultRequirementsControl" layout,
/// filled from the control's Data on each UpdateControls. The player flags copy the "hasMilBlock"
/// and "isAllianceMember" keys directly. EnemyAssaultAllowed merges two enemy keys into one flag.
/// Close plays the window-close sound and then steps back through PanelManager.
/// </summary>
public class AssaultRequirementsContent : DynamicControl
{
    public AssaultRequirementsContent()
        : base("AssaultRequirementsControl")
    {

    }

    /// <summary>
    /// Each readonly EZData.Property is created once and handed out through the matching
    /// ...Property getter. The plain bool wrapper below reads and writes through it, so the layout
    /// sees the change.
    /// </summary>
    private readonly EZData.Property<bool> _privatePlayerHasMilitaryBlockProperty = new EZData.Property<bool>();
    public EZData.Property<bool> PlayerHasMilitaryBlockProperty
    {
        get { return _privatePlayerHasMilitaryBlockProperty; }
    }
    public bool PlayerHasMilitaryBlock
    {
        get { return PlayerHasMilitaryBlockProperty.GetValue(); }
        set { PlayerHasMilitaryBlockProperty.SetValue(value); }
    }

    private readonly EZData.Property<bool> _privatePlayerIsClanMemberProperty = new EZData.Property<bool>();
    public EZData.Property<bool> PlayerIsClanMemberProperty
    {
        get { return _privatePlayerIsClanMemberProperty; }
    }
    public bool PlayerIsClanMember
    {
        get { return PlayerIsClanMemberProperty.GetValue(); }
        set { PlayerIsClanMemberProperty.SetValue(value); }
    }

    private readonly EZData.Property<bool> _privateEnemyAssaultAllowedProperty = new EZData.Property<bool>();
    public EZData.Property<bool> EnemyAssaultAllowedProperty
    {
        get { return _privateEnemyAssaultAllowedProperty; }
    }
    public bool EnemyAssaultAllowed
    {
        get { return EnemyAssaultAllowedProperty.GetValue(); }
        set { EnemyAssaultAllowedProperty.SetValue(value); }
    }

    public void Close()
    {
        SoundManager.Instance.PlaySoundByName("window_close", false);
        PanelManager.Back();    
    }

    protected override void UpdateControls()
    {
        base.UpdateControls();
        PlayerHasMilitaryBlock = this.Data.Get<bool>("hasMilBlock");
        PlayerIsClanMember = this.Data.Get<bool>("isAllianceMember");
        // True when either enemy key is true. For example, enemyIsHighLevel false with
        // enemyIsAllianceMember true gives true, and only both false gives false. Because of
        // short-circuiting, the second key is read only when the first is false.
        EnemyAssaultAllowed = this.Data.Get<bool>("enemyIsHighLevel")
                              || this.Data.Get<bool>("enemyIsAllianceMember");
    }
}
