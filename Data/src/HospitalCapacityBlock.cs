/// <summary>
/// Drives the hospital capacity bar: two fill values between 0 and 1 for total and selected units,
/// two number labels and an add-all button. Owners call UpdateBlock with the counts and subscribe
/// to SelectAllUnitsChanged to react to the button.
/// </summary>
public class HospitalCapacityBlock : DynamicControl
{
	#region Date properties
	private readonly EZData.Property<string> _privateSelectedUnitsTextProperty = new EZData.Property<string>();

	public EZData.Property<string> SelectedUnitsTextProperty
	{
		get { return _privateSelectedUnitsTextProperty; }
	}

	public string SelectedUnitsText
	{
		get { return SelectedUnitsTextProperty.GetValue(); }
		set { SelectedUnitsTextProperty.SetValue(value); }
	}

	private readonly EZData.Property<string> _privateTotalUnitsTextProperty = new EZData.Property<string>();

	public EZData.Property<string> TotalUnitsTextProperty
	{
		get { return _privateTotalUnitsTextProperty; }
	}

	public string TotalUnitsText
	{
		get { return TotalUnitsTextProperty.GetValue(); }
		set { TotalUnitsTextProperty.SetValue(value); }
	}

	private readonly EZData.Property<string> _privateAddAllButtonTextProperty = new EZData.Property<string>();

	public EZData.Property<string> AddAllButtonTextProperty
	{
		get { return _privateAddAllButtonTextProperty; }
	}

	public string AddAllButtonText
	{
		get { return AddAllButtonTextProperty.GetValue(); }
		set { AddAllButtonTextProperty.SetValue(value); }
	}

	private readonly EZData.Property<float> _privateSelectedScrollValueProperty = new EZData.Property<float>();

	public EZData.Property<float> SelectedScrollValueProperty
	{
		get { return _privateSelectedScrollValueProperty; }
	}

	public float SelectedScrollValue
	{
		get { return SelectedScrollValueProperty.GetValue(); }
		set { SelectedScrollValueProperty.SetValue(value); }
	}

	private readonly EZData.Property<float> _privateTotalScrollValueProperty = new EZData.Property<float>();

	public EZData.Property<float> TotalScrollValueProperty
	{
		get { return _privateTotalScrollValueProperty; }
	}

	public float TotalScrollValue
	{
		get { return TotalScrollValueProperty.GetValue(); }
		set { TotalScrollValueProperty.SetValue(value); }
	}

	private readonly EZData.Property<bool> _privateIsAvailableProperty = new EZData.Property<bool>();
	
	public EZData.Property<bool> IsAvailableProperty
	{
		get { return _privateIsAvailableProperty; }
	}
	
	public bool IsAvailable
	{
		get { return IsAvailableProperty.GetValue(); }
		set { IsAvailableProperty.SetValue(value); }
	}

	#endregion 

	/// <summary>
	/// Fixed layout size of 768 by 118.
	/// </summary>
	public override Point PreferableSize { get { return new Point(768, 118); } }

	public HospitalCapacityBlock()
		: base("BuildingsPanel/Hospital/HospitalCapacityBlock")
	{}

	/// <summary>
	/// The button label is set after the base has created the controls.
	/// </summary>
	protected override void CreateControls()
	{
		base.CreateControls();

		AddAllButtonText = Language.Common.AddAll;
	}

	public event EmptyHandler SelectAllUnitsChanged;
	/// <summary>
	/// Plays the click sound even when nothing is subscribed, then raises SelectAllUnitsChanged.
	/// </summary>
	public void SelectAllClick()
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		if (SelectAllUnitsChanged != null)
			SelectAllUnitsChanged();
	}

	/// <summary>
	/// Each fill is its count divided by capacity, capped at 1 once the count exceeds capacity.
	/// With capacity 200, 150 total and 50 selected give 0.75 and 0.25, while 260 total gives 1.
	/// </summary>
	public void UpdateBlock(int selectedUnits, int totalUnits, int capacity)
	{
		if (totalUnits <= capacity)
			TotalScrollValue = totalUnits / (float)capacity;
		else 
			TotalScrollValue = 1f;

		if (selectedUnits <= capacity)
			SelectedScrollValue = selectedUnits / (float)capacity;
		else
			SelectedScrollValue = 1f;

		// The labels show total units against capacity, each padded with a space on the side
		// facing the other, as "150 " and " 200". selectedUnits only affects the fill.
		SelectedUnitsText = Helper.FormatNumberWithSeparator(totalUnits) + " ";
		TotalUnitsText = " " + Helper.FormatNumberWithSeparator(capacity);
	}
}
