
/// <summary>
/// Builds the go-to-coordinates dialog. Its caption control holds a bookmark flag that
/// BookmarkClick flips. The dialog is a compact dialog 570 wide: the caption comes first, then an
/// alert background that stacks top spacing, the position block and bottom spacing.
/// </summary>
public class GoToPositionCaptionControl : DialogCaptionControl
{
    private readonly EZData.Property<bool> _privateBookmarkProperty = new EZData.Property<bool>();

    public GoToPositionCaptionControl() : base(null, "LocationCaption", 570)
    {
    }

    public EZData.Property<bool> BookmarkProperty
    {
        get { return _privateBookmarkProperty; }
    }

    public bool Bookmark
    {
        get { return BookmarkProperty.GetValue(); }
        set { BookmarkProperty.SetValue(value); }
    }

    public void BookmarkClick()
    {
        // Flips the flag through the bindable property, so anything bound to BookmarkProperty sees
        // the new value.
        Bookmark = !Bookmark;
    }

    protected override void UpdateControls()
    {
        Text = Language.Bookmarks_Dialog.GoToCoordinates;
        // Each update clears the flag, so a toggle made by BookmarkClick lasts only until the next
        // UpdateControls.
        Bookmark = false;
        base.UpdateControls();
    }
}

public class GoToPositionDialog : CompactDialog
{
    public GoToPositionDialog() : base("EmptyDialogWithShading")
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        // The same width of 570 that the caption passes to its base.
        _compactSize.X = 570;

        AddCompactControl(AddChild(new GoToPositionCaptionControl()));

        DynamicControl bg = AddChild(new AlertBackgroundControl());
        AddCompactControl(bg.AddChild(new VBorderSpacingControl(11)));

        AddCompactControl(bg.AddChild(new GoToPositionBlock()));

        AddCompactControl(bg.AddChild(new VBottomBorderSpacingControl(12)));
    }
}
