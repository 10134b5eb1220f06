/// <summary>
/// Read-only modal block that shows the name, city coordinates, alliance and avatar of the user
/// stored under the "user" data key. Each value is a bound EZData property filled in
/// UpdateControls. Captions come from the language tables, the name comes from
/// DataHelper.GetUserName, and the X and Y come from the user's location point. An empty alliance
/// tag shows a "there is not" text instead, and a missing photo falls back to a default avatar
/// loaded from Unity resources.
/// </summary>
public class AddContactUserInfoControl : DialogControl
{
	public AddContactUserInfoControl() : base("EnemyPlayerPanel/Modal/UserInfoBlock")
	{
	}
	#region Bindings

	private readonly EZData.Property<string> _privateAllianceCaptionProperty = new EZData.Property<string>();
	public EZData.Property<string> AllianceCaptionProperty { get { return _privateAllianceCaptionProperty; } } 
	public string AllianceCaption
	{
	  get { return AllianceCaptionProperty.GetValue(); }
	  set { AllianceCaptionProperty.SetValue(value); }		    
	}

	private readonly EZData.Property<string> _privateLocationCaptionProperty = new EZData.Property<string>();
	public EZData.Property<string> LocationCaptionProperty { get { return _privateLocationCaptionProperty; } } 
	public string LocationCaption
	{
	  get { return LocationCaptionProperty.GetValue(); }
	  set { LocationCaptionProperty.SetValue(value); }		    
	}

	private readonly EZData.Property<string> _privateNameProperty = new EZData.Property<string>();
	public EZData.Property<string> NameProperty { get { return _privateNameProperty; } } 
	public string Name
	{
	  get { return NameProperty.GetValue(); }
	  set { NameProperty.SetValue(value); }		    
	}

	private readonly EZData.Property<string> _privateAllianceProperty = new EZData.Property<string>();
	public EZData.Property<string> AllianceProperty { get { return _privateAllianceProperty; } } 
	public string Alliance
	{
	  get { return AllianceProperty.GetValue(); }
	  set { AllianceProperty.SetValue(value); }		    
	}

	private readonly EZData.Property<int> _privatePositionXProperty = new EZData.Property<int>();
	public EZData.Property<int> PositionXProperty { get { return _privatePositionXProperty; } } 
	public int PositionX
	{
	  get { return PositionXProperty.GetValue(); }
	  set { PositionXProperty.SetValue(value); }		    
	}

	private readonly EZData.Property<int> _privatePositionYProperty = new EZData.Property<int>();
	public EZData.Property<int> PositionYProperty { get { return _privatePositionYProperty; } } 
	public int PositionY
	{
	  get { return PositionYProperty.GetValue(); }
	  set { PositionYProperty.SetValue(value); }		    
	}

	private readonly EZData.Property<UnityEngine.Texture2D> _privateAvatarProperty = new EZData.Property<UnityEngine.Texture2D>();
	public EZData.Property<UnityEngine.Texture2D> AvatarProperty { get { return _privateAvatarProperty; } } 
	public UnityEngine.Texture2D Avatar
	{
	  get { return AvatarProperty.GetValue(); }
	  set { AvatarProperty.SetValue(value); }		    
	}
	#endregion

	public override Point PreferableSize
	{
		// Fixed preferred size of 530 wide by 165 high, whatever the content.
		get { return new Point(530, 165); }
	}

	protected override void UpdateControls()
	{
		base.UpdateControls();

		// Captions are set again together with the user data on every UpdateControls call.
		AllianceCaption = Language.Information_AboutOtherPlayers_Dialog.Alliance;
		LocationCaption = Language.Information_AboutOtherPlayers_Dialog.City;

		Data.UserData userData = Data.Get<Data.UserData>("user");
		Name = DataHelper.GetUserName(userData);
		// The two coordinates are bound as separate integers, not as one formatted string.
		PositionX = userData.Location.Point.X;
		PositionY = userData.Location.Point.Y;
		// A non-empty tag is shown in brackets before the alliance name, so tag ABC and name
		// Wolves give "[ABC]Wolves". An empty tag counts as no alliance.
		Alliance = userData.Alliance.Tag.Length > 0
			? "[" + userData.Alliance.Tag + "]" + userData.Alliance.Name
			: Language.Bookmarks_Dialog.ThereIsNot;

		// A null or empty photo path is replaced by the default avatar resource path.
		string avatarName = userData.Photo;
		if (string.IsNullOrEmpty(avatarName))
			avatarName = "GUI/Avatars/avatar_0";

		// Unity's Resources.Load returns null when no asset exists at that path, which leaves the
		// avatar binding empty.
		Avatar = UnityEngine.Resources.Load<UnityEngine.Texture2D>(avatarName);
	}
}
