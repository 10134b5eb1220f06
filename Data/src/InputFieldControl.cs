/*
 * Runs a chat-style text input whose background grows with the typed text up to LineCount lines,
 * after which drag scrolling is enabled. Its reported height adds the on-screen keyboard height to
 * the background height. Each frame, CheckState compares that height and the label height with
 * cached values. When either changes, it resizes the background, re-anchors the scroll panel and
 * buttons, and asks the parent to update one frame later. SendClicked hands trimmed text to
 * Clicked and clears the field. ChangedHandler scrolls so the caret's row stays visible.
 */
using EZData;
using UnityEngine;

public class InputFieldControl : DynamicControl
{
    /// <summary>
    /// Number of text lines the field shows before it stops growing. IsScrollRequired and
    /// LabelHeight both cap against lineHeight * LineCount.
    /// </summary>
    public int LineCount = 5;

    protected UIWidget _background;
    UIScrollView _scroll;
    UIPanel _scrollPanel;
    UIDragScrollView _dragScrollView;
    UIInputEx _input;
    UILabelEx _label;
    UIWidget _plusButton;
    UIWidget _sendButton;

    /// <summary>
    /// Cached values that CheckState compares against. _lastKeyboardHeight actually stores
    /// PreferableSize.Y, which also includes the background height.
    /// </summary>
    int _lastLabelHeight;
    int _lastKeyboardHeight;

    /// <summary>
    /// A null or empty prefabName falls back to the "InputFieldEx" prefab.
    /// </summary>
    public InputFieldControl(string prefabName = null)
        : base(string.IsNullOrEmpty(prefabName) ? "InputFieldEx" : prefabName)
    {
		CurrentText = string.Empty;
    }

    readonly Property<string> _privateCurrentTextProperty = new Property<string>();
    public Property<string> CurrentTextProperty
    {
        get { return _privateCurrentTextProperty; }
    }
    public string CurrentText
    {
        get { return CurrentTextProperty.GetValue(); }
        set { CurrentTextProperty.SetValue(value); }
    }

    public event ParameterHandler<string> Clicked;

    /// <summary>
    /// "Зависимость" внешняя, не хорошо, но если у нас отправка сообщений не
    /// привязана к конкретной панели, то будет сложно ещё с парой подклассов поработать
    /// чтобы добавить кнопку, а не ставить её Visible=false
    /// </summary>
    public event EmptyHandler AddMarkClicked;
    public void AddMarkClick()
    {
        if (AddMarkClicked != null)
        {
            AddMarkClicked();
        }
    }

    /// <summary>
    /// Subscribers get the text with surrounding whitespace removed. The field is cleared even when
    /// nobody is subscribed.
    /// </summary>
    public virtual void SendClicked()
    {
        if (Clicked != null)
            Clicked(CurrentText.Trim());

        CurrentText = string.Empty;
    }

    // Требуется ли прокрутка поля ввода
    bool IsScrollRequired
    {
        // With lineHeight 20 and LineCount 5, scrolling is needed once the label is taller than
        // 100.
        get { return _label.height > _label.lineHeight * LineCount; }
    }

    int LabelHeight
    {
        get
        {
            var height = _label.height;

            // A zero line height would cap the result at 0, so the raw label height is returned
            // instead.
            if (Mathf.Approximately(_label.lineHeight, 0))
                return height;

            // Label height 160 with lineHeight 20 and LineCount 5 gives min(160, 100) = 100.
            return (int)Mathf.Min(height, _label.lineHeight * LineCount);
        }
    }

    public override Point PreferableSize
    {
        get
        {
            // Keyboard height is divided by the panel scale before being added. For example,
            // background 60, keyboard 600 and scale 2 give 60 + 300 = 360.
            var height = _background.height + (int)(KeyboardWrapper.Instance.KeyboardHeight / PanelManager.Instance.Scale);

            return new Point(0, height, 0);
        }
    }

    public override void Clean()
    {
        // The Changed subscription added in CreateControls is removed before the base cleanup, and
        // the keyboard is hidden last.
        if (_input)
            _input.Changed -= ChangedHandler;

        base.Clean();

        KeyboardWrapper.Instance.Hide();
    }

    public void AddMark(Point p)
    {
        if (_input == null)
            return;

        // The mark text carries X, Y and Z inside the tag and shows X and Y as readable text,
        // padded with spaces on both sides.
        string markString = string.Format(" [mp={0}:{1}:{2}]X: {0}, Y: {1}[/mp] ", p.X, p.Y, p.Z);

        _input.Insert(markString, false);
    }

    public void Deactivate()
    {
        if (_input)
            _input.OnDeselectEvent(false);
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        _scroll = UIWidget.GetComponentInChildren<UIScrollView>();
        _scrollPanel = UIWidget.GetComponentInChildren<UIPanel>();

        _background = UIWidget.transform.Find("Tiles/Background").GetComponent<UIWidget>();

        _dragScrollView = UIWidget.GetComponentInChildren<UIDragScrollView>();
        _input = UIWidget.GetComponentInChildren<UIInputEx>();
        _input.Changed += ChangedHandler;

        _label = _input.GetComponent<UILabelEx>();
        _plusButton = UIWidget.transform.Find("Tiles/AddMark").GetComponent<UIWidget>();
        _sendButton = UIWidget.transform.Find("Tiles/Send").GetComponent<UIWidget>();

        // Seeds the cached heights and sizes the background once at creation.
        CheckState();
    }

    protected override void FrameUpdate()
    {
        base.FrameUpdate();

        var panel = ParentPanel;

        if (panel == null)
            return;

        // The parent re-layout is requested only when a size actually changed.
        if (!CheckState())
            return;

        Helper.WaitFrame(1, Parent.Update, UniqueName);
    }

    bool CheckState()
    {
        var result = false;
        var size = PreferableSize;

        if (size.Y != _lastKeyboardHeight)
        {
            _lastKeyboardHeight = size.Y;
            result = true;
        }

        if (_label != null && _label.height != _lastLabelHeight)
        {
            Core.Log("CheckState: last height {0}, height {1}, label height {2}", _lastLabelHeight, _label.height, LabelHeight);
            _lastLabelHeight = _label.height;
            // Background is the capped label height plus 30. A label of 60 gives 90; a label of
            // 160 capped at 100 gives 130.
            _background.height = LabelHeight + 30;

            _dragScrollView.enabled = IsScrollRequired;

            // Without scrolling, the view is pinned back to the top.
            if (!_dragScrollView.enabled)
                _scroll.SetDragAmount(0, 0, false);

            result = true;

            // Anchors are refreshed after the background resize so the scroll panel and buttons
            // follow the new height.
            _scrollPanel.UpdateAnchors();
            _plusButton.UpdateAnchors();
            _sendButton.UpdateAnchors();
        }

        return result;
    }

    void ChangedHandler(object sender, System.EventArgs e)
    {
        // With the caret at the end, bounds are recomputed and the view snaps to the bottom so the
        // newest line shows.
        if (_input.IsSelectionAtEnd())
        {
            _scroll.ResetBounds();
            _scroll.SetDragAmount(0, 0, false);
            _scroll.SetDragAmount(0, 1, false);
            return;
        }

        var caret = _input.GetSelectionPosition();
        // The y is negated so that dividing by the line height gives a non-negative row index.
        caret.y = -caret.y;

        //определяем ряд
        var rowIndex = (int)(caret.y / _label.lineHeight);
        // With lineHeight 20 and caret y 45, rowIndex is 2 and the row center is 50. The offset is
        // 7, so points 57 and 43 are tested.
        var y = (rowIndex + 0.5f) * _label.lineHeight;	//центр ряда

        var offset = _label.lineHeight * 0.35f;	//рассчет, сколько в пикселах уходит видимая часть ряда

        //смотрим попадает ли текущее выравнивание в верхний ряд (потому что указатель победит)
        var above = _scroll.IsPointVisible(y + offset);
        //смотрим на самый последний
        var under = _scroll.IsPointVisible(y - offset);

        // Both edges of the caret row are already visible, so no scrolling is needed.
        if (above && under)
            return;

        //вычисляем значение drag
        var amount = rowIndex > 0 ? (rowIndex + 0.5f) * _label.lineHeight / _label.height : 0;
        amount = Mathf.Min(amount, 1.0f);

        //устанавливаем по вертикали
        _scroll.SetDragAmount(0, amount, false);
    }

    protected override void SetWeakVisible(bool visible)
    {
        base.SetWeakVisible(visible);

        // Hiding the control also deselects the input.
        if (!visible)
            Deactivate();
    }
}
