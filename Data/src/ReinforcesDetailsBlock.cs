/*
 * A report block whose background template depends on the side, left or right, and which exposes
 * bindable Victory and ShowBack flags. ShowBack is written in the constructor. Victory is held in
 * a field and pushed to its property only after the base has created the controls.
 */
using Data;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;

public class ReinforcesDetailsBlock : DynamicControl
{
    /// <summary>
    /// Holds the constructor's victory argument until CreateControls copies it into the bindable
    /// Victory property.
    /// </summary>
    private readonly bool _victory;
    private readonly Property<bool> _privateVictoryProperty = new Property<bool>();
    private readonly Property<bool> _privateShowBackProperty = new Property<bool>();

    public ReinforcesDetailsBlock(bool victory, bool left, bool showBack = true)
    : base(left ? "Mail/Report/Block/ReinforcesDetailsBlockBackgroundLeft" : "Mail/Report/Block/ReinforcesDetailsBlockBackgroundRight")
    {
        this._victory = victory;
        this.ShowBack = showBack;
    }

    public Property<bool> VictoryProperty
    {
        get
        {
            return this._privateVictoryProperty;
        }
    }

    public bool Victory
    {
        get
        {
            return this.VictoryProperty.GetValue();
        }
        set
        {
            this.VictoryProperty.SetValue(value);
        }
    }

    public Property<bool> ShowBackProperty
    {
        get
        {
            return this._privateShowBackProperty;
        }
    }

    public bool ShowBack
    {
        get
        {
            return this.ShowBackProperty.GetValue();
        }
        set
        {
            this.ShowBackProperty.SetValue(value);
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        // This runs after base.CreateControls, so the Victory value is set once the base has built
        // the block's controls.
        this.Victory = this._victory;
    }
}
