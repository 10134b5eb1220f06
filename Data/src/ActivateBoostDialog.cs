/*
 * Wraps ActivateBoostContent in a shaded dialog with an Attention caption and passes the action
 * found in Data under "yesClicked" on to the content's YesClicked event. Pressing the caption's
 * close button acts like pressing no on the content and then detaches that action again.
 */
using System;


internal class ActivateBoostDialog : DynamicDialog
{
    #region Fields

    private ActivateBoostContent _content;
    private Action _yesClicked;

    #endregion

    #region Constructors

    public ActivateBoostDialog()
        : base("EmptyDialogWithShading") { }

    #endregion

    #region Properties

    public override Point PreferableSize
    {
        // Height is 483 for the body plus 45 for the caption, giving 528.
        get { return new Point(566, 483 + 45); }
    }

    #endregion

    protected override void CreateControls()
    {
        base.CreateControls();

        _yesClicked = Data.Get<Action>("yesClicked");

        DialogCaptionControl caption = new DialogCaptionControl(width: 570);

        caption.Text = Language.Message.Attention;
        caption.CloseClicked += CaptionCloseClickedHandler;
        AddChild(caption);

        _content = AddChild<ActivateBoostContent>();
        if (_yesClicked != null) _content.YesClicked += _yesClicked;
    }

    private void CaptionCloseClickedHandler()
    {
        if (_content != null)
        {
            _content.NoClick();
        }

        if (_content != null && _yesClicked != null) _content.YesClicked -= _yesClicked;
    }
}
