/*
 * A title row whose bound Text is set once from the constructor argument.
 */
using EZData;

public class CompetitionTitleControl : DynamicControl
{
	private readonly Property<string> _privateTextProperty = new Property<string>();

	public Property<string> TextProperty
	{
		get
		{
			return this._privateTextProperty;
		}
	}

	public string Text
	{
		get
		{
			return this.TextProperty.GetValue();
		}
		set
		{
			this.TextProperty.SetValue(value);
		}
	}

	public CompetitionTitleControl(string text) : base("Competitions/CompetitionTitleControl")
	{
		this.Text = text;
	}
}
