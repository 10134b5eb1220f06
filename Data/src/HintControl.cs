/*
 * Shows a text hint inside a parent control and keeps the hint body within the parent's width,
 * while a separate arrow still points at the requested x. Show records the target point and an
 * optional width, attaches the hint to the parent and positions it. SetText repositions the hint
 * after a text change. Hide parks both positions at (9999, 9999) and detaches the hint. Positions
 * and text are bindable Property values, and the HintHelper on the instance supplies the label and
 * background widths used for clamping.
 */
using EZData;
using UnityEngine;

public class HintControl : DynamicControl
{
    /// <summary>
    /// Local y given to the arrow in every placement; only the arrow's x varies.
    /// </summary>
    private const int ArrowYPosition = -38;
    private const int BackgoundSpacing = 30;

    /// <summary>
    /// Width to clamp against; 0 means the parent's widget width is used instead.
    /// </summary>
    private int _customParentWidth;
    /// <summary>
    /// Requested point from the last Show, reused whenever the text changes.
    /// </summary>
    private Vector3 _position;
    private HintHelper _helper;

    public event EmptyHandler ShowEvent;

    public event EmptyHandler HideEvent;

    private readonly Property<Vector3> _privateHintPositionProperty = new Property<Vector3>();

    public Property<Vector3> HintPositionProperty
    {
        get { return _privateHintPositionProperty; }
    }

    public Vector3 HintPosition
    {
        get { return HintPositionProperty.GetValue(); }

        set { HintPositionProperty.SetValue(value); }
    }

    private readonly Property<Vector3> _privateArrowPositionProperty = new Property<Vector3>();

    public Property<Vector3> ArrowPositionProperty
    {
        get { return _privateArrowPositionProperty; }
    }

    public Vector3 ArrowPosition
    {
        get { return ArrowPositionProperty.GetValue(); }

        set { ArrowPositionProperty.SetValue(value); }
    }
    
    private readonly Property<string> _privateTextProperty = new Property<string>();

    public Property<string> TextProperty
    {
        get { return _privateTextProperty; }
    }

    public string Text
    {
        get { return TextProperty.GetValue(); }

        set { TextProperty.SetValue(value); }
    }

    public bool Showed { get; private set; }

    public HintControl() : base("Common/Hint")
    {
        ExcludeFromLayout = true;
    }

    /// <summary>
    /// Showing an already shown hint runs Hide first, so HideEvent fires before ShowEvent. parent
    /// must not be null, because AddChild is called on it directly.
    /// </summary>
    public void Show(Vector3 position, DynamicControl parent, int customParentWidth = 0)
    {
        if (Showed)
            Hide();

        _customParentWidth = customParentWidth;
        _position = position;
        parent.AddChild(this);
        Showed = true;

        UpdatePosition();

        if(ShowEvent != null)
            ShowEvent();
    }

    /// <summary>
    /// When the hint is not attached, the parent removal and update are skipped, but Showed is
    /// still cleared and HideEvent still fires.
    /// </summary>
    public void Hide()
    {
        HintPosition = new Vector3(9999, 9999);
        ArrowPosition = new Vector3(9999, 9999);

        var parent = Parent;
        if (parent != null)
        {
            parent.RemoveChild(this);
            parent.Update();
        }

        Showed = false;

        if (HideEvent != null)
            HideEvent();
    }

    /// <summary>
    /// If the hint is hidden, only the text changes, because UpdatePosition returns early.
    /// </summary>
    public void SetText(string text)
    {
        Text = text;
        UpdatePosition();
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        // UpdatePosition reads this helper, so positioning works only after CreateControls has
        // run.
        _helper = Instance.GetComponent<HintHelper>();
    }

    /// <summary>
    /// Example: a parent width of 400 and a label width of 170 give a background of 200 and halves
    /// of 200 and 100, so the body centre may lie anywhere in [-100, 100]. A target x of -150 puts
    /// the body at -100 and the arrow at -150 - (-100) = -50, which keeps the arrow on the target.
    /// </summary>
    private void UpdatePosition()
    {
        if (Parent == null || !Showed)
            return;

        // The background is resized from the current label width first, because the clamp limits
        // below depend on it.
        _helper.Background.width = _helper.Label.width + BackgoundSpacing;

        var rightBorderPosition = _helper.Background.width;

        var parentWidth = _customParentWidth == 0 ? Parent.UIWidget.width : _customParentWidth;
        var halfOfWidth = parentWidth / 2;
        var halfOfRightBorderPosition = rightBorderPosition / 2;

        // Левый край вышел за левую границу панели
        if (_position.x < -(halfOfWidth - halfOfRightBorderPosition))
        {
            SetHintPosition(new Vector3(-halfOfWidth + halfOfRightBorderPosition, _position.y, 0));
            SetArrowPosition(new Vector3(_position.x - HintPosition.x, ArrowYPosition, 0));
        }
        // Правый край вышел за правую границу панели
        else if (_position.x > halfOfWidth - halfOfRightBorderPosition)
        {
            SetHintPosition(new Vector3(halfOfWidth - halfOfRightBorderPosition, _position.y, 0));
            SetArrowPosition(new Vector3(_position.x - HintPosition.x, ArrowYPosition, 0));
        }

        else
        {
            SetHintPosition(_position);
            SetArrowPosition(new Vector3(0, ArrowYPosition, 0));
        }
    }

    private void SetHintPosition(Vector3 position)
    {
        HintPosition = position;
    }

    private void SetArrowPosition(Vector3 position)
    {
        ArrowPosition = position;
    }
}
