/*
 * Text block for the "or" separator; the constructor fills Description with the localized YouCan
 * message, so the text is set before any controls are built.
 */
using EZData;

public class BuildingInProgressOrBlock : DynamicControl
{
	public BuildingInProgressOrBlock() : base("BuildingsStorePanel/OrBlock")
	{
        Description = Language.Message.YouCan;
	}

    readonly Property<string> _privateDescriptionProperty = new Property<string>();
    public Property<string> DescriptionProperty
    {
        get { return this._privateDescriptionProperty; }
    }
    public string Description
    {
        get { return DescriptionProperty.GetValue(); }
        set { DescriptionProperty.SetValue(value); }
    }

}
