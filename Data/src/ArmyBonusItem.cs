/*
 * A fixed-size report row that shows one bonus. The constructor turns the bonus kind into its
 * translated label and formats the number as a percentage, storing both in bindable properties
 * that the row's template reads.
 */
using EZData;
using Braredex.Vikings.Server.API.Dictionary;

public class ArmyBonusItem : DynamicControl
{
    private readonly Property<string> _privateBonusLabelProperty = new Property<string>();
    private readonly Property<string> _privateBonusValueProperty = new Property<string>();

    public ArmyBonusItem(DataHelper.CommonBonus bonus, float value) : base("Mail/Report/Block/ArmyBonusItem")
    {
        this.BonusLabel = DataHelper.GetCommonBonusTranlation(bonus);
        // The value is written after a literal plus sign, so 12.5 becomes "+12.5%".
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
            // The size is fixed at 710 by 42 whatever the text length, so long labels must fit the
            // template.
            return new Point(710, 42);
        }
    }
}
