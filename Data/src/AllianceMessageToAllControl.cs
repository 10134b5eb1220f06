/*
 * Builds the form for sending one message to every member of the player's clan, with a subject
 * field, a message field and Send and Cancel buttons. CreateControls fills the bindable text
 * properties and finds the message input under the "MessageBlock" child, then hooks the input's
 * Changed event. On each edit ChangedHandler grows the input's click area to fit the text and
 * scrolls so the caret stays in view. SendButtonClick checks both fields before passing them to
 * the server, and Clean unhooks the handler.
 */
using Data;
using EZData;
using System;
using System.Linq;
using UnityEngine;

public class AllianceMessageToAllControl : DynamicControl
{
    /// <summary>
    /// Height in label units above which the input's BoxCollider is resized to the label's height;
    /// at or below it, the collider keeps its size.
    /// </summary>
    private const int MIN_FIELD_HEIGHT = 450;
    /// <summary>
    /// Collider width used once the field outgrows MIN_FIELD_HEIGHT; half of it, 336 by integer
    /// division, becomes the collider's x centre.
    /// </summary>
    private const int MIN_FIELD_WIDTH = 672;
    
    /// <summary>
    /// Stays null if CreateControls returns early, so Clean has to test it before unhooking.
    /// </summary>
    private UIInputEx _input;
    private Transform _messageBlock;
    private UIScrollView _scroll;
    /// <summary>
    /// Backing stores for the bindable properties below; because they are readonly, each public
    /// Property getter returns the same instance for the life of the control.
    /// </summary>
    private readonly Property<string> _privateTitleProperty = new Property<string>();
    private readonly Property<string> _privateWhomBlockTitleProperty = new Property<string>();
    private readonly Property<string> _privateWhomBlockTextProperty = new Property<string>();
    private readonly Property<string> _privateThemeBlockTitleProperty = new Property<string>();
    private readonly Property<string> _privateThemeBlockTextProperty = new Property<string>();
    private readonly Property<string> _privateMessageBlockTitleProperty = new Property<string>();
    private readonly Property<string> _privateMessageBlockTextProperty = new Property<string>();
    private readonly Property<string> _privateSendButtonTitleProperty = new Property<string>();
    private readonly Property<string> _privateCancelButtonTitleProperty = new Property<string>();
    
    public AllianceMessageToAllControl()
        : base("AlliancePanel/AllianceMessageToAllControl")
    {
    }

    /// <summary>
    /// Each text shown in the form is exposed twice: as a Property&lt;string&gt; that can be bound,
    /// and as a plain string whose get and set go through that Property.
    /// </summary>
    public Property<string> TitleProperty
    {
        get { return _privateTitleProperty; }
    }

    public string Title
    {
        get { return TitleProperty.GetValue(); }
        set { TitleProperty.SetValue(value); }
    }

    public Property<string> WhomBlockTitleProperty
    {
        get { return _privateWhomBlockTitleProperty; }
    }

    public string WhomBlockTitle
    {
        get { return WhomBlockTitleProperty.GetValue(); }
        set { WhomBlockTitleProperty.SetValue(value); }
    }

    public Property<string> WhomBlockTextProperty
    {
        get { return _privateWhomBlockTextProperty; }
    }

    public string WhomBlockText
    {
        get { return WhomBlockTextProperty.GetValue(); }
        set { WhomBlockTextProperty.SetValue(value); }
    }

    public Property<string> ThemeBlockTitleProperty
    {
        get { return _privateThemeBlockTitleProperty; }
    }

    public string ThemeBlockTitle
    {
        get { return ThemeBlockTitleProperty.GetValue(); }
        set { ThemeBlockTitleProperty.SetValue(value); }
    }

    public Property<string> ThemeBlockTextProperty
    {
        get { return _privateThemeBlockTextProperty; }
    }

    public string ThemeBlockText
    {
        get { return ThemeBlockTextProperty.GetValue(); }
        set { ThemeBlockTextProperty.SetValue(value); }
    }

    public Property<string> MessageBlockTitleProperty
    {
        get { return _privateMessageBlockTitleProperty; }
    }

    public string MessageBlockTitle
    {
        get { return MessageBlockTitleProperty.GetValue(); }
        set { MessageBlockTitleProperty.SetValue(value); }
    }

    public Property<string> MessageBlockTextProperty
    {
        get { return _privateMessageBlockTextProperty; }
    }

    public string MessageBlockText
    {
        get { return MessageBlockTextProperty.GetValue(); }
        set { MessageBlockTextProperty.SetValue(value); }
    }

    public Property<string> SendButtonTitleProperty
    {
        get { return _privateSendButtonTitleProperty; }
    }

    public string SendButtonTitle
    {
        get { return SendButtonTitleProperty.GetValue(); }
        set { SendButtonTitleProperty.SetValue(value); }
    }

    public Property<string> CancelButtonTitleProperty
    {
        get { return _privateCancelButtonTitleProperty; }
    }

    public string CancelButtonTitle
    {
        get { return CancelButtonTitleProperty.GetValue(); }
        set { CancelButtonTitleProperty.SetValue(value); }
    }

    /// <summary>
    /// The message body is checked before the subject, so when both are empty only the "enter text"
    /// alert appears; on success the server call is made first and then PanelManager.Back runs.
    /// </summary>
    public void SendButtonClick()
    {
        if (MessageBlockText.Length == 0)
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.EnterTextOfMessage, PanelManager.Back, Language.Common.Close);
            return;
        }

        // The subject must be 1 to 40 characters long; an empty subject and a 41-character subject
        // get the same alert.
        if (ThemeBlockText.Length == 0 || ThemeBlockText.Length > 40)
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.YouHaveToIndicateSubjectOfMessage, PanelManager.Back, Language.Common.Close);
            return;
        }
        
        Core.Server.Alliance.SendAllianceMessage(ThemeBlockText, MessageBlockText);
        PanelManager.Back();
    }

    public void CancelButtonClick()
    {
        PanelManager.Back();
    }

    /// <summary>
    /// Fixed size requested from the layout: 750 wide by 776 high.
    /// </summary>
    public override Point PreferableSize
    {
        get { return new Point(750, 776); }
    }

    public override void Clean()
    {
        base.Clean();

        // Null when CreateControls stopped before finding the input; in that case no handler was
        // attached.
        if (_input != null)
        {
            _input.Changed -= ChangedHandler;
        }
    }
    
    protected override void CreateControls()
    {
        base.CreateControls();

        Title = Language.Alliance_PlayerIn_MessageToAllClanParticipants_Screen.SendMessageToAllClanParticipants;
        WhomBlockTitle = Language.Alliance_PlayerIn_MessageToAllClanParticipants_Screen.ToWhom;
        WhomBlockText = Language.Alliance_PlayerIn_MessageToAllClanParticipants_Screen.AllParticipantsOfClan;
        ThemeBlockTitle = Language.Alliance_PlayerIn_MessageToAllClanParticipants_Screen.Subject;
        // Both editable fields start empty, so Send shows an alert until the user types something.
        ThemeBlockText = string.Empty;
        MessageBlockTitle = Language.Alliance_PlayerIn_MessageToAllClanParticipants_Screen.TextOfMessage;
        MessageBlockText = string.Empty;
        SendButtonTitle = Language.Common.Send;
        CancelButtonTitle = Language.Common.Cancel;

        // Each lookup below returns early if its part is missing, which leaves the form without
        // the scroll-follow behaviour but still usable.
        _messageBlock = Instance.transform.Find("MessageBlock");

        if (_messageBlock == null)
        {
            return;
        }

        _scroll = _messageBlock.GetComponentInChildren<UIScrollView>();

        if (_scroll == null)
        {
            return;
        }

        _input = _messageBlock.GetComponentInChildren<UIInputEx>();

        if (_input == null)
        {
            return;
        }

        _input.Changed += ChangedHandler;
    }

    private void ChangedHandler(object sender, EventArgs e)
    {
        // Example: a label 600 high gives a collider of 672 by 600 centred at (336, -300), so the
        // whole grown text stays clickable below the top edge.
        if (_input.label.localSize.y > MIN_FIELD_HEIGHT)
        {
            var collider = _input.GetComponentInChildren<BoxCollider>();

            collider.size = new Vector3(MIN_FIELD_WIDTH, _input.label.localSize.y);
            collider.center = new Vector3(MIN_FIELD_WIDTH / 2, -_input.label.localSize.y / 2);
        }

        // When the caret is at the end of the text, bounds are recomputed for the new label size
        // and the view is pinned to the bottom (drag amount 1).
        if (_input.IsSelectionAtEnd())
        {
            _scroll.ResetBounds();
            _scroll.SetDragAmount(0, 0, false);
            _scroll.SetDragAmount(0, 1f, false);
        }
        else
        {
            Vector2 selectionPosition = _input.GetSelectionPosition();
            // The selection y is negated here, so it is treated as a downward distance before
            // being divided into line numbers.
            selectionPosition.y = -selectionPosition.y;
            // Example: with a lineHeight of 30 and y = 95, numLine is 3, centerLine is 105 and
            // half is 10.5, so points 94.5 and 115.5 are tested.
            int numLine = (int)(selectionPosition.y / _input.label.lineHeight);
            var centerLine = (numLine + 0.5f) * _input.label.lineHeight;
            var half = _input.label.lineHeight * 0.35f;

            if (!(_scroll.IsPointVisible(centerLine + half) && _scroll.IsPointVisible(centerLine - half)))
            {
                var amt = numLine > 0 ? (numLine + 0.5f) * _input.label.lineHeight / _input.label.height : 0;
                amt = Mathf.Min(amt, 1f);
                _scroll.SetDragAmount(0, amt, false);
            }
        }
    }
}
