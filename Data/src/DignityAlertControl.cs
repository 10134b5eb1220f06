/*
 * Alert dialog content for a dignity assignment. CreateControls reads a UserData under "userData"
 * and a dignity id under "dignityId" from Data, loads the user's avatar, and sets the dignity icon
 * from that dictionary entry's image.
 */
using UnityEngine;
using EZData;

public class DignityAlertControl : DialogControl
{
	// region Property
	private readonly Property<Texture2D> _privateDignityIconProperty = new Property<Texture2D>();
	public Property<Texture2D> DignityIconProperty
	{
		get { return _privateDignityIconProperty; }
	}
	
	public Texture2D DignityIcon
	{
		get { return DignityIconProperty.GetValue(); }
		set { DignityIconProperty.SetValue(value); }
	}
	
	private readonly Property<Texture2D> _privateUserAvatarProperty = new Property<Texture2D>();
	public Property<Texture2D> UserAvatarProperty
	{
		get { return _privateUserAvatarProperty; }
	}
	
	public Texture2D UserAvatar
	{
		get { return UserAvatarProperty.GetValue(); }
		set { UserAvatarProperty.SetValue(value); }
	}

	public DignityAlertControl() : base("AlertDialog/DignityAssignBlock") {}
	
	protected override void CreateControls ()
	{
		base.CreateControls();

		Data.UserData user = Data.Get<Data.UserData>("userData");
		// Only an exact empty string picks the default avatar; a photo containing "http" is
		// fetched into UserAvatarProperty, and any other value is loaded as a resource path.
		if (user.Photo == string.Empty)
		{
			UserAvatar = Resources.Load<Texture2D>("GUI/Avatars/avatar_0");
		}
		else if (user.Photo.IndexOf("http") >= 0)
		{
			Helper.GetUserFBAvatar(user.Photo, UserAvatarProperty);
		}
		else
		{
			UserAvatar = Resources.Load<Texture2D>(user.Photo); 
		}

		SetImage(DignityIconProperty,Core.Game.Dictionary.Dignities[Data.Get<int>("dignityId")].Image);
	}
}
