/// <summary>
/// Info row for one reinforcement, built from the ReinforceData passed to the constructor.
/// CreateControls fills the bound captions, values and avatar in one of two ways. A location
/// flagged as a wonder shows a wonder title, a coordinates caption and the kingdom's wonder icon,
/// with no might. A player city shows the player's name, formatted total power and avatar. In both
/// cases the coordinates are shown as underlined text, and PositionClick moves the kingdom view
/// there and closes all panels.
/// </summary>
public class ReinforceInfoBlock : DynamicControl
{
	/// <summary>
	/// The reinforcement shown. Its User and User.Location are read on creation and on every
	/// position click.
	/// </summary>
	private readonly Data.ReinforceData _reinforce;

	public ReinforceInfoBlock(Data.ReinforceData reinforce) : base("Common/ReinforceInfoBlock")
	{
		_reinforce = reinforce;
	}
	
	#region Bindings

	private readonly EZData.Property<string> _privateNameTextProperty = new EZData.Property<string>();
	public EZData.Property<string> NameTextProperty { get { return _privateNameTextProperty; } } 
	public string NameText
	{
	  get { return NameTextProperty.GetValue(); }
	  set { NameTextProperty.SetValue(value); }		    
	}

	private readonly EZData.Property<string> _privateNameValueProperty = new EZData.Property<string>();
	public EZData.Property<string> NameValueProperty { get { return _privateNameValueProperty; } } 
	public string NameValue
	{
	  get { return NameValueProperty.GetValue(); }
	  set { NameValueProperty.SetValue(value); }		    
	}
	private readonly EZData.Property<string> _privatePositionTextProperty = new EZData.Property<string>();
	public EZData.Property<string> PositionTextProperty { get { return _privatePositionTextProperty; } } 
	public string PositionText
	{
	  get { return PositionTextProperty.GetValue(); }
	  set { PositionTextProperty.SetValue(value); }		    
	}

	private readonly EZData.Property<string> _privatePositionValueProperty = new EZData.Property<string>();
	public EZData.Property<string> PositionValueProperty { get { return _privatePositionValueProperty; } } 
	public string PositionValue
	{
	  get { return PositionValueProperty.GetValue(); }
	  set { PositionValueProperty.SetValue(value); }		    
	}

	private readonly EZData.Property<string> _privateMightTextProperty = new EZData.Property<string>();
	public EZData.Property<string> MightTextProperty { get { return _privateMightTextProperty; } } 
	public string MightText
	{
	  get { return MightTextProperty.GetValue(); }
	  set { MightTextProperty.SetValue(value); }		    
	}

	private readonly EZData.Property<string> _privateMightValueProperty = new EZData.Property<string>();
	public EZData.Property<string> MightValueProperty { get { return _privateMightValueProperty; } } 
	public string MightValue
	{
	  get { return MightValueProperty.GetValue(); }
	  set { MightValueProperty.SetValue(value); }		    
	}

	private readonly EZData.Property<UnityEngine.Texture2D> _privateAvatarProperty = new EZData.Property<UnityEngine.Texture2D>();
	public EZData.Property<UnityEngine.Texture2D> AvatarProperty { get { return _privateAvatarProperty; } } 
	public UnityEngine.Texture2D Avatar
	{
	  get { return AvatarProperty.GetValue(); }
	  set { AvatarProperty.SetValue(value); }		    
	}

	private readonly EZData.Property<string> _privateWonderTextProperty = new EZData.Property<string>();
	public EZData.Property<string> WonderTextProperty { get { return _privateWonderTextProperty; } } 
	public string WonderText
	{
	  get { return WonderTextProperty.GetValue(); }
	  set { WonderTextProperty.SetValue(value); }		    
	}
	#endregion
	
	public void PositionClick()
	{
		// Does nothing when the reinforcing user or that user's location is missing.
		if (_reinforce.User == null || _reinforce.User.Location == null)
			return;

		Point coordinates = new Point(_reinforce.User.Location.Point.X, _reinforce.User.Location.Point.Y);
		// Hands the coordinates to KingdomView_v2.ShowLocation before PanelManager.CloseAll closes
		// every open panel.
		KingdomView_v2.ShowLocation(coordinates);
		PanelManager.CloseAll();
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		// The location decides which layout is used. Creation needs both the user and the location
		// to be set, since neither is null-checked here.
		Data.LocationData location = _reinforce.User.Location;
		if (location.IsWonder)
		{
			// Player-only labels are blanked, so the wonder text and the coordinates are the
			// labels shown.
			NameText = string.Empty;
			WonderText = Language.Locations.Name[10].Value;
			PositionText = Language.Bookmarks_Dialog.Coordinates;
			MightText = string.Empty;
			MightValue = string.Empty;
			// The icon comes from the wonder that DataHelper.GetWonderByKingdom returns for the
			// location's kingdom id.
			DictionaryInfo.Wonder wonder = DataHelper.GetWonderByKingdom(location.KingdomId);
			SetImage(AvatarProperty, wonder.EmailIconSmall);
		}
		else
		{
			NameText = Language.Embassy_Dialog.Player;
			WonderText = string.Empty;
			PositionText = Language.Embassy_Dialog.City;
			MightText = Language.Embassy_Dialog.Power;
			NameValue = DataHelper.GetUserName(_reinforce.User);
			MightValue = Helper.FormatNumberWithSeparator(_reinforce.User.PowerTotal);
			
			// A null or empty photo path falls back to the default avatar resource.
			string avatarName = _reinforce.User.Photo;
			if (string.IsNullOrEmpty(avatarName))
				avatarName = "GUI/Avatars/avatar_0";
			
			// A path containing "http" anywhere is passed to Helper.GetUserFBAvatar together with
			// the AvatarProperty binding. Any other path is loaded from Unity resources and
			// assigned directly.
			if (avatarName.IndexOf("http") >= 0)
				Helper.GetUserFBAvatar(avatarName, AvatarProperty);
			else
				Avatar = UnityEngine.Resources.Load<UnityEngine.Texture2D>(avatarName);
		}
		// NGUI's [u] tags underline the coordinates, so x 120 and y 45 give "[u]x: 120, y:
		// 45[/u]".
		PositionValue = string.Format("[u]x: {0}, y: {1}[/u]", location.Point.X, location.Point.Y);
	}
}
