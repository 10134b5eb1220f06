/*
 * Rating content with a star selection. StarClick stores the chosen star. RateClick sends that
 * star and the "reason" value from Data to the server, goes back, then opens the URL for that star
 * count. RateLateClick sends a rating of 0 with the same reason.
 */
using EZData;
using UnityEngine;

public class RateUsContent : DynamicControl
{
	/// <summary>
	/// Per-star URLs that start empty until assigned; they are static, so every instance shares
	/// them.
	/// </summary>
	public static string OneStarUrl = string.Empty;

	public static string TwoStarUrl = string.Empty;

	public static string ThreeStarUrl = string.Empty;

	public static string FourStarUrl = string.Empty;

	public static string FiveStarUrl = string.Empty;

	private readonly Property<int> _privateSelectedStarProperty = new Property<int>();

	public Property<int> SelectedStarProperty
	{
		get
		{
			return this._privateSelectedStarProperty;
		}
	}

	public int SelectedStar
	{
		get
		{
			return this.SelectedStarProperty.GetValue();
		}
		set
		{
			this.SelectedStarProperty.SetValue(value);
		}
	}

	public RateUsContent() : base("RateUs/Content")
	{
	}

	public void StarClick(object p)
	{
		// The parameter arrives as an object and must hold a boxed int, otherwise the cast throws.
		int selectedStar = (int)p;
		this.SelectedStar = selectedStar;
	}

	public void RateLateClick()
	{
		Core.Server.User.RateUs(0, base.Data.Get<int>("reason"));
		PanelManager.Back();
	}

	public void RateClick()
	{
		Core.Server.User.RateUs(this.SelectedStar, base.Data.Get<int>("reason"));
		PanelManager.Back();
		// A selection of 0, the value CreateControls resets to, matches no case, so no URL opens.
		switch (this.SelectedStar)
		{
		case 1:
			Application.OpenURL(RateUsContent.OneStarUrl);
			break;
		case 2:
			Application.OpenURL(RateUsContent.TwoStarUrl);
			break;
		case 3:
			Application.OpenURL(RateUsContent.ThreeStarUrl);
			break;
		case 4:
			Application.OpenURL(RateUsContent.FourStarUrl);
			break;
		case 5:
			Application.OpenURL(RateUsContent.FiveStarUrl);
			break;
		}
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		this.SelectedStar = 0;
	}
}
