/*
 * Shows a place of power's status and, while it is under protection or siege, the time left.
 * CreateControls sets a plain "Status" label and the wonder image chosen by the kingdom id in the
 * point's Z. FrameUpdate runs every frame: it rebuilds the status text from WonderState and shows
 * the timer only in the healing or captured states while seconds remain. EnterClick opens the
 * wonder panel for the same location.
 */
using Data;
using DictionaryInfo;
using EZData;
using static Language;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;


public class WonderStatusControl : DynamicControl
{
	private readonly Property<string> _privateStatusProperty = new Property<string>();

	private readonly Property<string> _privateTimeTextProperty = new Property<string>();

	private readonly Property<bool> _privateTimerVisibleProperty = new Property<bool>();

	private readonly Property<Texture2D> _privateImageProperty = new Property<Texture2D>();

	public WonderStatusControl() : base("World/Wonder/WonderSatusBlock")
	{
	}

	public Property<string> StatusProperty => _privateStatusProperty;

	public string Status
	{
		get => StatusProperty.GetValue();
		set => StatusProperty.SetValue(value);
	}

	public Property<string> TimeTextProperty => _privateTimeTextProperty;

	public string TimeText
	{
		get => TimeTextProperty.GetValue();
		set => TimeTextProperty.SetValue(value);
	}

	public Property<bool> TimerVisibleProperty => _privateTimerVisibleProperty;

	public bool TimerVisible
	{
		get => TimerVisibleProperty.GetValue();
		set => TimerVisibleProperty.SetValue(value);
	}

	public Property<Texture2D> ImageProperty => _privateImageProperty;

	public Texture2D Image
	{
		get => ImageProperty.GetValue();
		set => ImageProperty.SetValue(value);
	}

	public void EnterClick()
	{
		PanelManager.ShowWorldWonderPanel(Data.WorldLocation);
	}

	public override Point PreferableSize => new Point(570, 200);

	protected override void CreateControls()
	{
		base.CreateControls();

		// This is a placeholder that the first FrameUpdate replaces for any of the four handled
		// states.
		Status = "[DCA563]" + Locations_Dialog.Status + "[-]";
		var wonder = DataHelper.GetWonderByKingdom(Data.WorldLocation.Point.Z);
		SetImage(ImageProperty, wonder.EmailIconSmall);
	}

	protected override void FrameUpdate()
	{
		base.FrameUpdate();
		// Unlisted states leave Status unchanged. NON_ACTIVATED and ACTIVATED both read "Open",
		// and CAPTURED reads "Siege" in red.
		switch (Data.WorldLocation.Data.WonderState)
		{
			// open
			case WonderLocationState.NON_ACTIVATED:
				Status = "[24160b]" + Locations_Dialog.Open + "[-]";
				break;
			// attacked
			case WonderLocationState.CAPTURED:
				Status = "[8D0802]" + Locations_Dialog.Siege + "[-]";
				break;
			// activated
			case WonderLocationState.ACTIVATED:
				Status = "[24160b]" + Locations_Dialog.Open + "[-]";
				break;
			// protected
			case WonderLocationState.HEALING:
				Status = "[4d730f]" + Locations_Dialog.UnderProtection + "[-]";
				break;
		}

		// For example, HEALING with 3600 seconds shows the timer. A value of 0, or the ACTIVATED
		// state, hides it. TimeText keeps its last value while hidden.
		var statusInSeconds = Data.WorldLocation.Data.StateTimeSeconds;
		TimerVisible = HasProgress && statusInSeconds > 0;
		if (TimerVisible)
		{
			TimeText = Helper.SecondsToString(statusInSeconds, " ");
		}
	}

	private bool HasProgress => Data.WorldLocation.Data.WonderState == WonderLocationState.HEALING ||
		Data.WorldLocation.Data.WonderState == WonderLocationState.CAPTURED;
}
