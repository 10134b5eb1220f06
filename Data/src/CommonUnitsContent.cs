/// <summary>
/// Header showing the total troop count; CountValue holds the raw sum and CountValueString its
/// formatted text.
/// </summary>
public class CommonUnitsContent : DynamicControl
{
	#region Data Properties
	private readonly EZData.Property<int> _privateCountValueProperty = new EZData.Property<int>();

	public EZData.Property<int> CountValueProperty
	{
		get { return _privateCountValueProperty; }
	}

	public int CountValue
	{
		get { return CountValueProperty.GetValue(); }
		set { CountValueProperty.SetValue(value); }
	}
	
	private readonly EZData.Property<string> _privateCountValueStringProperty = new EZData.Property<string>();

	public EZData.Property<string> CountValueStringProperty
	{
		get { return _privateCountValueStringProperty; }
	}

	public string CountValueString
	{
		get { return CountValueStringProperty.GetValue(); }
		set { CountValueStringProperty.SetValue(value); }
	}
	
	private readonly EZData.Property<string> _privateCountTextProperty = new EZData.Property<string>();

	public EZData.Property<string> CountTextProperty
	{
		get { return _privateCountTextProperty; }
	}

	public string CountText
	{
		get { return CountTextProperty.GetValue(); }
		set { CountTextProperty.SetValue(value); }
	}
	#endregion

	/// <summary>
	/// A null or empty prefab falls back to the default embassy units layout.
	/// </summary>
	public CommonUnitsContent(string prefab = null)
		: base(!string.IsNullOrEmpty(prefab) ? prefab : "BuildingsPanel/Embassy/UnitsContent")
	{
		CountText = Language.Embassy_Dialog.TotalForcesReadyForOnslaught;
	}
}
