/// <summary>
/// A full-width message row that shows the text about reaching the maximum number of trading
/// caravans. Building its controls only sets that text; MarketContent switches its visibility
/// according to the march count.
/// </summary>
public class MaxMarchesMessageBlock : DynamicControl
{
    private readonly EZData.Property<string> _privateTextProperty = new EZData.Property<string>();

    public MaxMarchesMessageBlock() : base("BuildingsPanel/Market/MaxMarchesMessage")
    {
        IsFlexibleWidth = true;
    }

    public EZData.Property<string> TextProperty
    {
        get { return _privateTextProperty; }
    }

    public string Text
    {
        get
        {
            return TextProperty.GetValue();
        }
        set
        {
            TextProperty.SetValue(value);
        }
    }

    protected override void CreateControls()
    {
        Text = Language.Market_Dialog.ReachedMaxNumberOfTradingCaravansSentAtTheSameTime;
    }
}
