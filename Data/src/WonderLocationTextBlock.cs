/*
 * Dialog block with a fixed text: a city can be placed at this location, but a successful enemy
 * attack moves it to a random spot on the global map.
 */
using EZData;
using static Language;


public class WonderLocationTextBlock : DialogControl
{
	private readonly Property<string> _privateTextProperty = new Property<string>();

	public WonderLocationTextBlock() : base("World/WonderLocationTextBlock")
	{
	}

	public Property<string> TextProperty => _privateTextProperty;

	public string Text
	{
		get => TextProperty.GetValue();
		set => TextProperty.SetValue(value);
	}

	public override Point PreferableSize => new Point(540, 198);

	protected override void CreateControls()
	{
		// Text is assigned before base.CreateControls runs, so it already holds its value when the
		// base builds the controls.
		Text = Locations_Dialog
			.YouCanPlaceYourTownHereButRememberIfAnEnemyAttackIsSuccessfulTownWillBeRelocatedToARandomSpotOnGlobalMap;

		base.CreateControls();
	}
}
