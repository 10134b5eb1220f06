/// <summary>
/// Shows a generic alert whose caption, warning, close button, layout and size all come from the
/// Data dictionary. CreateControls builds a caption that falls back to Attention when its text is
/// empty. On an AlertBackgroundControl it then adds an optional warning, an optional dignity block,
/// and either AlertContentElements or, when a "point" is given, AlertCoordsElements. A supplied
/// "parentControl" closes this dialog when that control is cleaned; Clean removes the subscription
/// while Data is still readable, before base.Clean. The height follows the same choices: 490 with a
/// point, otherwise 620 for a dignity alert, otherwise 530.
/// </summary>
public class AlertDialog : DynamicDialog
{
    #region Fields

    private AlertContentElements _content;

    #endregion

    #region Constructors

    public AlertDialog()
        : base("EmptyDialogWithShading") {}

    #endregion

    #region Properties

    public override Point PreferableSize
    {
        get { return new Point(565, GetDialogHeight); }
    }

    #endregion

    protected override void CreateControls()
    {
        base.CreateControls();

        DialogCaptionControl caption = new DialogCaptionControl(width: 570);

        caption.Text = Data.Get<string>("caption");
        if (string.IsNullOrEmpty(caption.Text))
        {
            caption.Text = Language.Message.Attention;
        }

        caption.CloseButtonVisible = Data.Get<bool>("showCloseXButton");
        caption.CloseClicked += CaptionCloseClickedHandler;
        AddChild(caption);

        DynamicControl mainBackground = AddChild(new AlertBackgroundControl());

        mainBackground.AddChild(new VBorderSpacingControl(11));

        string warning = Data.Get<string>("warning");
        if (!string.IsNullOrEmpty(warning))
        {
            mainBackground.AddChild(new WarningControl { WarningCaption = warning });
        }
        if (Data.Get<int>("dignityId") > 0)
        {
            mainBackground.AddChild(new DignityAlertControl());
        }

        Point point = Data.Get<Point>("point");
        // A point takes precedence over a dignity id, both here and in GetDialogHeight.
        _content = point == null 
            ? new AlertContentElements(Data.Get<int>("dignityId") > 0 ? "AlertSmallBordersContent" : string.Empty)
            : new AlertCoordsElements();
        mainBackground.AddChild(_content);
        mainBackground.AddChild(new VBottomBorderSpacingControl());

        DynamicControl parentControl = Data.Get<DynamicControl>("parentControl");
        if (parentControl != null)
        {
            parentControl.Cleaned += ParentControlCleanedHandler;
        }
    }

    public override void Clean()
    {
        if (Data != null)
        {
            DynamicControl parentControl = Data.Get<DynamicControl>("parentControl");
            if (parentControl != null)
            {
                parentControl.Cleaned -= ParentControlCleanedHandler;
            }
        }

        base.Clean();
    }

    /// <summary>
    /// The caption's close button acts like the content's default click, which runs any close
    /// action and then closes the dialog.
    /// </summary>
    private void CaptionCloseClickedHandler()
    {
        if (_content != null)
        {
            _content.DefaultClick();
        }
    }

    private void ParentControlCleanedHandler()
    {
        PanelManager.Back();
    }

    private int GetDialogHeight
    {
        get
        {
            if (Data.Get<Point>("point") != null)
            {
                return 490;
            }
            if (Data.Get<int>("dignityId") > 0)
            {
                return 620;
            }
            return 530;
        }
    }
}
