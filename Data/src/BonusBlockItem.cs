/*
 * Base for one bonus row, exposing bindable icon, text, current and next values, scroll positions
 * and a scroll-bar flag for a derived class to fill; the constructor is protected.
 * GetStringByValueType builds the NGUI colour-tagged value text. It shows the current value in
 * _defaultColor with an optional "x"/"+" prefix and a unit suffix. It then adds the change to the
 * next value in _improveColor when there is one.
 */
using System;
using Data;
using EZData;
using UnityEngine;

public class BonusBlockItem : DynamicControl
{
	/// <summary>
	/// Percentage and Km add a "%" or "KM" suffix. General shows the next value and never a delta.
	/// None and Number add nothing.
	/// </summary>
	protected enum BonusValueType
	{
		None,
		Number,
		Percentage,
		Km,
		General

	}

	private readonly Property<Texture2D> _privateBonusIconProperty = new Property<Texture2D>();
	private readonly Property<String> _privateBonusIconNameProperty = new Property<String>();
	private readonly Property<String> _privateBonusTextProperty = new Property<String>();
	private readonly Property<String> _privateCurrentBonusValueProperty = new Property<String>();
	private readonly Property<String> _privateNextBonusValueProperty = new Property<String>();
	private readonly Property<Single> _privateCurrentBonusScrollValueProperty = new Property<Single>();
	private readonly Property<Single> _privateNextBonusScrollValueProperty = new Property<Single>();
	private readonly Property<Boolean> _privateIsScrollBarProperty = new Property<Boolean>();

	/// <summary>
	/// Hex colours placed inside [RRGGBB]...[-] tags; they are protected fields, so subclasses can
	/// replace them.
	/// </summary>
	protected String _defaultColor = "FFE49C";
	protected String _improveColor = "FDFF37";

	protected BonusBlockItem()
		: base("Blocks/BonusItem")
	{
	}

	public Property<Texture2D> BonusIconProperty
	{
		get { return this._privateBonusIconProperty; }
	}

	public Texture2D BonusIcon
	{
		get { return this.BonusIconProperty.GetValue(); }
		set { this.BonusIconProperty.SetValue(value); }
	}

	public Property<String> BonusIconNameProperty
	{
		get { return this._privateBonusIconNameProperty; }
	}

	public String BonusIconName
	{
		get { return this.BonusIconNameProperty.GetValue(); }
		set { this.BonusIconNameProperty.SetValue(value); }
	}

	public Property<String> BonusTextProperty
	{
		get { return this._privateBonusTextProperty; }
	}

	public String BonusText
	{
		get { return this.BonusTextProperty.GetValue(); }
		set { this.BonusTextProperty.SetValue(value); }
	}

	public Property<String> CurrentBonusValueProperty
	{
		get { return this._privateCurrentBonusValueProperty; }
	}

	public String CurrentBonusValue
	{
		get { return this.CurrentBonusValueProperty.GetValue(); }
		set { this.CurrentBonusValueProperty.SetValue(value); }
	}

	public Property<String> NextBonusValueProperty
	{
		get { return this._privateNextBonusValueProperty; }
	}

	public String NextBonusValue
	{
		get { return this.NextBonusValueProperty.GetValue(); }
		set { this.NextBonusValueProperty.SetValue(value); }
	}

	public Property<Single> CurrentBonusScrollValueProperty
	{
		get { return this._privateCurrentBonusScrollValueProperty; }
	}

	public Single CurrentBonusScrollValue
	{
		get { return this.CurrentBonusScrollValueProperty.GetValue(); }
		set { this.CurrentBonusScrollValueProperty.SetValue(value); }
	}

	public Property<Single> NextBonusScrollValueProperty
	{
		get { return this._privateNextBonusScrollValueProperty; }
	}

	public Single NextBonusScrollValue
	{
		get { return this.NextBonusScrollValueProperty.GetValue(); }
		set { this.NextBonusScrollValueProperty.SetValue(value); }
	}

	public Property<Boolean> IsScrollBarProperty
	{
		get { return this._privateIsScrollBarProperty; }
	}

	public Boolean IsScrollBar
	{
		get { return this.IsScrollBarProperty.GetValue(); }
		set { this.IsScrollBarProperty.SetValue(value); }
	}

	/// <summary>
	/// Example, assuming FormatNumberWithSeparator renders 10 as "10" and 5 as "5": value 10, next
	/// 15, Percentage, needPlus true gives "[FFE49C]+10%[-][FDFF37] + 5%[-]".
	/// </summary>
	protected virtual String GetStringByValueType(Single value, Single nextValue, BonusValueType valueType, Boolean needPlus, Boolean needX = false)
	{
		// A negative current value yields an empty string, with no colour tags at all.
		if (value < 0)
		{
			return string.Empty;
		}

		String plus = needPlus ? "+" : string.Empty;
		// " + " only when the next value is larger; a smaller next value gives a negative delta
		// with just a space before it and no "+" added.
		String plusBetween = nextValue > value ? " + " : " ";
		String x = needX ? "x" : string.Empty;

		var delta = nextValue - value;

		var valueBuilder = new System.Text.StringBuilder();
		valueBuilder.AppendFormat("[{0}]", _defaultColor);
		// For General, the first number shown is nextValue rather than value.
		valueBuilder.AppendFormat("{0}{1}{2}", x, plus, Helper.FormatNumberWithSeparator((valueType == BonusValueType.General) ? nextValue : value, 0, ","));

		if (valueType == BonusValueType.Percentage)
		{
			valueBuilder.Append("%");
		}
		if (valueType == BonusValueType.Km)
		{
			valueBuilder.Append("KM");
		}
		valueBuilder.Append("[-]");

		// The delta part is skipped for General, when the two values are about equal, or when
		// nextValue is about zero.
		if (valueType != BonusValueType.General && Mathf.Approximately(delta, 0) == false && Mathf.Approximately(nextValue, 0) == false)
		{
			valueBuilder.AppendFormat("[{0}]", _improveColor);
			valueBuilder.AppendFormat(plusBetween + "{0}", Helper.FormatNumberWithSeparator(delta, 0, ","));
			if (valueType == BonusValueType.Percentage)
			{
				valueBuilder.Append("%");
			}
			if (valueType == BonusValueType.Km)
			{
				valueBuilder.Append("KM");
			}
			valueBuilder.Append("[-]");
		}

		return valueBuilder.ToString();
	}
}
