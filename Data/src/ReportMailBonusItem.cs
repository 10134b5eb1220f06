/*
 * A fixed-size report row that shows one bonus. The constructor turns the bonus kind into a
 * translated label and the number into a plus-percent string, storing both in bindable properties
 * for the "BonusItem" template.
 */
using EZData;
using Braredex.Vikings.Server.API.Dictionary;

public class ReportMailBonusItem : DynamicControl
{
    private readonly Property<string> _privateBonusLabelProperty = new Property<string>();
    private readonly Property<string> _privateBonusValueProperty = new Property<string>();

    public ReportMailBonusItem(DataHelper.CommonBonus bonus, float value) : base("Mail/Report/Block/BonusItem")
    {
        this.BonusLabel = DataHelper.GetCommonBonusTranlation(bonus);
        // The value follows a literal plus sign, so 7 becomes "+7%".
        this.BonusValue = string.Format("+{0}%", value);
    }

    public Property<string> BonusLabelProperty
    {
        get
        {
            return this._privateBonusLabelProperty;
        }
    }

    public string BonusLabel
    {
        get
        {
            return this.BonusLabelProperty.GetValue();
        }
        set
        {
            this.BonusLabelProperty.SetValue(value);
        }
    }

    public Property<string> BonusValueProperty
    {
        get
        {
            return this._privateBonusValueProperty;
        }
    }

    public string BonusValue
    {
        get
        {
            return this.BonusValueProperty.GetValue();
        }
        set
        {
            this.BonusValueProperty.SetValue(value);
        }
    }

    public override Point PreferableSize
    {
        get
        {
            // The fixed width of 368 is about half that of ArmyBonusItem's 710, and the height is
            // the same.
            return new Point(368, 42);
        }
    }
}
