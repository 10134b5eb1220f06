/*
 * A "show more" row for clan lists, built on the shared mail load-more prefab. The control never
 * sets IsWaiting or raises Clicked on its own. The owning list subscribes to Clicked, and the
 * prefab's button calls Click. The owner then sets IsWaiting while the next page loads.
 */
using EZData;
using static Language;

/// <summary>
/// "Show more" row for clan lists, switching between a button text and a loading text through
/// IsWaiting.
/// </summary>
public class AllianceLoadMoreControl : DynamicControl
{
	/// <summary>
	/// Starts false, so the row shows the show-more state until an owner sets it.
	/// </summary>
	private readonly Property<bool> _privateIsWaitingProperty = new Property<bool>();

	private readonly Property<string> _privateShowMoreTextProperty = new Property<string>();

	private readonly Property<string> _privateLoadingTextProperty = new Property<string>();

	public Property<bool> IsWaitingProperty
	{
		get
		{
			return _privateIsWaitingProperty;
		}
	}

	public bool IsWaiting
	{
		get
		{
			return IsWaitingProperty.GetValue();
		}
		set
		{
			IsWaitingProperty.SetValue(value);
		}
	}

	public Property<string> ShowMoreTextProperty
	{
		get
		{
			return _privateShowMoreTextProperty;
		}
	}

	public string ShowMoreText
	{
		get
		{
			return ShowMoreTextProperty.GetValue();
		}
		set
		{
			ShowMoreTextProperty.SetValue(value);
		}
	}

	public Property<string> LoadingTextProperty
	{
		get
		{
			return _privateLoadingTextProperty;
		}
	}

	public string LoadingText
	{
		get
		{
			return LoadingTextProperty.GetValue();
		}
		set
		{
			LoadingTextProperty.SetValue(value);
		}
	}

	/// <summary>
	/// Raised only from Click, with no arguments, so handlers must track their own paging state.
	/// </summary>
	public event EmptyHandler Clicked;

	public AllianceLoadMoreControl()
		: base("Mail/Common/LoadMoreBlock")
	{
	}

	public void Click()
	{
		// Does nothing when no one subscribed.
		if (this.Clicked != null)
		{
			this.Clicked();
		}
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		// Both texts are filled only once the control is created, and the loading text reuses the
		// mail dialog's string.
		ShowMoreText = Alliance_PlayerIn_Dialog.ShowMoreClans;
		LoadingText = Mail_Dialog.LoadingMessages;
	}
}
