using EZData;

/// <summary>
/// Item TownStatistics.
/// </summary>
public class TownStatisticsItemSepatator : DynamicControl
{

	/// <summary>
	/// Initializes a new instance of the <see cref="TownStatisticsItemSepatator"/> class.
	/// </summary>
	/// <param name="caption">Caption.</param>
	public TownStatisticsItemSepatator(string caption) :
		base("BuildingsPanel/Castle/TownStatisticsItemSepatator")
	{
		// The caption is set in the constructor and is the only data this separator row holds.
		Label = caption;
	}

	#region Properties

	/// <summary>
	/// The _private label property.
	/// </summary>
	private readonly Property<string> _privateLabelProperty = new Property<string>();

	/// <summary>
	/// Gets the label property.
	/// </summary>
	/// <value>
	/// The label property.
	/// </value>
	public Property<string> LabelProperty
	{
		get { return _privateLabelProperty; }
	}

	/// <summary>
	/// Gets or sets the label value.
	/// </summary>
	/// <value>
	/// The label value.
	/// </value>
	public string Label
	{
		get { return LabelProperty.GetValue(); }
		set { LabelProperty.SetValue(value); }
	}

	#endregion
}
