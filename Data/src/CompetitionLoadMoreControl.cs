/*
 * Shows a show-full-list button for the rating scroll, with a waiting state and a loading text,
 * and raises Clicked when pressed; the rating list hooks Clicked to request the next page and sets
 * IsWaiting while that request is pending.
 */
using EZData;

public class CompetitionLoadMoreControl : DynamicControl
{
	/// <summary>
	/// Set by the owner: true while a page request is pending, false once the button can be
	/// pressed.
	/// </summary>
	private readonly Property<bool> _privateIsWaitingProperty = new Property<bool>();
	private readonly Property<string> _privateShowMoreTextProperty = new Property<string>();
	private readonly Property<string> _privateLoadingTextProperty = new Property<string>();

	public CompetitionLoadMoreControl()
		: base(@"Competitions/CompetitionLoadMoreControl")
	{
	}

	public event EmptyHandler Clicked;
	
	public Property<bool> IsWaitingProperty
	{
		get { return _privateIsWaitingProperty; }
	}

	public bool IsWaiting
	{
		get { return IsWaitingProperty.GetValue(); }
		set { IsWaitingProperty.SetValue(value); }
	}

	public Property<string> ShowMoreTextProperty
	{
		get { return _privateShowMoreTextProperty; }
	}

	public string ShowMoreText
	{
		get { return ShowMoreTextProperty.GetValue(); }
		set { ShowMoreTextProperty.SetValue(value); }
	}

	public Property<string> LoadingTextProperty
	{
		get { return _privateLoadingTextProperty; }
	}

	public string LoadingText
	{
		get { return LoadingTextProperty.GetValue(); }
		set { LoadingTextProperty.SetValue(value); }
	}

	/// <summary>
	/// Without subscribers, as on the first button the rating list creates, a click does nothing.
	/// </summary>
	public void Click()
	{
		if (Clicked != null)
			Clicked();
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		ShowMoreText = Language.DailyCompetitions_Dialog.ShowFullList;
		// Loading text starts empty; an owner that wants one, such as the rating list, sets it
		// itself.
		LoadingText = string.Empty;
	}
}
