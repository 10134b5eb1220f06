/*
 * Text control for the busy-builder notice; the localized message is assigned in CreateControls,
 * so it appears only after the base control has built its children.
 */
using EZData;

public class BuildingInProgressDescription : DynamicControl
{
	public BuildingInProgressDescription() : base("BuildingsStorePanel/Description")
	{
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

	protected override void CreateControls()
	{
		base.CreateControls();
		Description = Language.Message.AtThisMomentThereAreAlreadyRunningProcessesYouCanPerformAnotherActionForGoldOrSpeedUpCurrentProcess;
	}

}
