/// <summary>
/// Label control whose text is set once from the constructor, while bold, font size, vertical
/// spacing and effects can be changed at any time. Each setter stores the value and applies it only
/// if the label already exists. CreateControls finds the "text" child label and applies every
/// stored value, so settings made before creation are kept. The preferred height is the label's
/// measured height plus the padding above and below.
/// </summary>
public class TextBlock : DynamicControl
{
	private UILabelBase _label;
	private readonly string _text;
    private readonly int _padding = 20;
	private bool _bold;
	/// <summary>
	/// A font size of zero or less is never applied, so -1 keeps the prefab's size. Vertical
	/// spacing, in contrast, is always written to the label.
	/// </summary>
	private int _fontSize = -1;
	private int _fontVSpacing = -1;
	private UILabelBase.Effect? _baseEffect;
	private bool _disableEffects;
	
	protected TextBlock(string text, int padding, string prefabName) : base(prefabName)
	{
		_text = text;
		_padding = padding;
	}
	
	public override Point PreferableSize
	{
		get
		{
			UnityEngine.Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(_label.transform);
			// With padding 20 and a label 30 high, the preferred height is 70; the width is
			// reported as zero.
			return new Point(0, UnityEngine.Mathf.RoundToInt(bounds.size.y + 2 * _padding));
		}
	}

	public bool Bold
	{
		get { return _bold; }
		set
		{
			if (_bold == value)
				return;
			_bold = value;
			UpdateBold();
		}
	}

	public int FontSize
	{
		get { return _fontSize; }
		set
		{
			if (_fontSize == value)
				return;
			_fontSize = value;
			UpdateFontSize();
		}
	}

	public int FontVSpacing
	{
		get { return _fontVSpacing; }
		set
		{
			if (_fontVSpacing == value)
				return;
			_fontVSpacing = value;
			UpdateFontVSpacing();
		}
	}

	public bool DisableEffects
	{
		get { return _disableEffects; }
		set
		{
			if (_disableEffects == value)
				return;
			
			_disableEffects = value;
			UpdateDisableEffects();
		}
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		UnityEngine.Transform trfLabel = Instance.transform.Find("text");
		_label = trfLabel.GetComponent<UILabelBase>();
		_label.text = _text;
		UpdateBold();
		UpdateFontSize();
		UpdateFontVSpacing();
		UpdateDisableEffects();
	}
	
	private void UpdateBold()
	{
		if (!_label)
			return;

		_label.fontStyle = _bold ? UnityEngine.FontStyle.Bold : UnityEngine.FontStyle.Normal;
	}

	private void UpdateFontSize()
	{
		if (!_label)
			return;

		if (_fontSize > 0)
			_label.fontSize = _fontSize;
	}

	private void UpdateFontVSpacing()
	{
		if (!_label)
			return;

		_label.spacingY = _fontVSpacing;
	}
	
	private void UpdateDisableEffects()
	{
		if(!_label)
			return;
		// The label's first effect style is saved once, so turning effects off and back on
		// restores it.
		if (!_baseEffect.HasValue)
			_baseEffect = _label.effectStyle;
		
		_label.effectStyle = _disableEffects ? UILabelBase.Effect.None : _baseEffect.Value;
	}
}
