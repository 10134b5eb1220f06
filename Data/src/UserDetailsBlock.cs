/*
 * Background panel for one side of a report, using the left or right prefab according to the left
 * flag. The victory flag is held until CreateControls copies it into the bound Victory property.
 * ShowBack is set at construction and defaults to true.
 */
using UnityEngine;
using EZData;

public class UserDetailsBlock : DynamicControl
{
    private readonly bool _victory;
    private readonly Property< bool > _privateVictoryProperty = new Property< bool >();
    private readonly Property<bool> _privateShowBackProperty = new Property<bool>();

    public UserDetailsBlock( bool victory, bool left, bool showBack = true ) : base( left ? "Mail/Report/Block/UserDetailsBlockBackgroundLeft" : "Mail/Report/Block/UserDetailsBlockBackgroundRight" )
    {
        _victory = victory;
        ShowBack = showBack;
    }
    
    public Property< bool > VictoryProperty { get { return _privateVictoryProperty; } }
    public bool Victory { get { return VictoryProperty.GetValue(); } set { VictoryProperty.SetValue( value ); } }
    public Property<bool> ShowBackProperty { get { return _privateShowBackProperty; } }
    public bool ShowBack { get { return ShowBackProperty.GetValue(); } set { ShowBackProperty.SetValue( value ); } }
    
    protected override void CreateControls()
    {
        base.CreateControls();

        Victory = _victory;
    }
}
