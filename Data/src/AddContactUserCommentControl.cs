/// <summary>
/// Modal dialog where the player types a comment about the user stored under the "user" data key,
/// then saves that user as a contact. The constructor hooks CheckSize to comment changes so the
/// remaining-character counter follows the typing, and Clean removes that hook. UpdateControls
/// fills the button and caption texts, clears the comment and recomputes the counter. Subclasses
/// change the save label through GetSaveButtonText and the save action through SaveClick. Both save
/// and cancel close the dialog through CancelClick.
/// </summary>
public class AddContactUserCommentControl : DialogControl
{
	/// <summary>
	/// Limit used only for the counter; longer text is still accepted and shows zero remaining.
	/// </summary>
	private const int MaxCharacters = 255;

	public AddContactUserCommentControl() : base("EnemyPlayerPanel/Modal/InputCommentControl")
	{
		CommentTextProperty.OnChange += CheckSize;
	}

	#region Bindings

	private readonly EZData.Property<string> _privateCharactarsCaptionProperty = new EZData.Property<string>();
	public EZData.Property<string> CharactarsCaptionProperty { get { return _privateCharactarsCaptionProperty; } } 
	public string CharactarsCaption
	{
	  get { return CharactarsCaptionProperty.GetValue(); }
	  set { CharactarsCaptionProperty.SetValue(value); }		    
	}

	private readonly EZData.Property<string> _privateCharactersCountProperty = new EZData.Property<string>();
	public EZData.Property<string> CharactersCountProperty { get { return _privateCharactersCountProperty; } } 
	public string CharactersCount
	{
	  get { return CharactersCountProperty.GetValue(); }
	  set { CharactersCountProperty.SetValue(value); }		    
	}

	private readonly EZData.Property<string> _privateSaveButtonTextProperty = new EZData.Property<string>();
	public EZData.Property<string> SaveButtonTextProperty { get { return _privateSaveButtonTextProperty; } } 
	public string SaveButtonText
	{
	  get { return SaveButtonTextProperty.GetValue(); }
	  set { SaveButtonTextProperty.SetValue(value); }		    
	}

	private readonly EZData.Property<string> _privateCancelButtonTextProperty = new EZData.Property<string>();
	public EZData.Property<string> CancelButtonTextProperty { get { return _privateCancelButtonTextProperty; } } 
	public string CancelButtonText
	{
	  get { return CancelButtonTextProperty.GetValue(); }
	  set { CancelButtonTextProperty.SetValue(value); }		    
	}

	private readonly EZData.Property<string> _privateCommentTextProperty = new EZData.Property<string>();
	public EZData.Property<string> CommentTextProperty { get { return _privateCommentTextProperty; } } 
	public string CommentText
	{
	  get { return CommentTextProperty.GetValue(); }
	  set { CommentTextProperty.SetValue(value); }		    
	}
	#endregion

	public override Point PreferableSize
	{
		get { return new Point(530, 370); }
	}

	public override void Clean()
	{
		// Removes the handler added in the constructor before base cleanup, so later comment
		// changes no longer reach this dialog.
		CommentTextProperty.OnChange -= CheckSize;
		
		base.Clean();
	}

	protected override void UpdateControls()
	{
		base.UpdateControls();
		
		CancelButtonText = Language.Common.Cancel;
		SaveButtonText = GetSaveButtonText();
		CharactarsCaption = Language.Information_AboutOtherPlayers_Dialog.CommentContact;
		// Each refresh starts with an empty comment; calling CheckSize right after sets the
		// counter to 255.
		CommentText = string.Empty;
		CheckSize();
	}

	/// <summary>
	/// Virtual hook so a subclass can relabel the save button without rewriting UpdateControls.
	/// </summary>
	protected virtual string GetSaveButtonText()
	{
		return Language.Common.Save;
	}

	public virtual void SaveClick()
	{
		Data.UserData userData = Data.Get<Data.UserData>("user");
		// Sends the target's id, the display name from DataHelper.GetUserName, the typed comment
		// and the photo path.
		Core.Server.Contacts.AddContact(userData.Id, DataHelper.GetUserName(userData), CommentText, userData.Photo);
		CancelClick();
	}

	public void CancelClick()
	{
		// Plays the close sound and returns to the previous panel; save and cancel both end here.
		SoundManager.Instance.PlaySoundByName("window_close", false);
		PanelManager.Back();
	}
	private void CheckSize()
	{
		// Remaining characters, clamped at zero: 200 typed gives "55", and 300 typed gives "0"
		// instead of a negative number.
		CharactersCount = CommentText.Length > MaxCharacters ? "0" : (MaxCharacters - CommentText.Length).ToString();
	}
}
