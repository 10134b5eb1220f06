/*
 * A hint row whose text comes from TextProperty; its preferred height follows the measured height
 * of its "Text" child.
 */
using System;
using EZData;
using UnityEngine;

public class CompetitionHintControl : DynamicControl
{
	private int _messageHeight;

	private readonly Property<string> _privateTextProperty = new Property<string>();

	public Property<string> TextProperty
	{
		[System.Diagnostics.DebuggerHidden]
		get
		{
			return _privateTextProperty;
		}
	}

	public string Text
	{
		[System.Diagnostics.DebuggerHidden]
		get
		{
			return TextProperty.GetValue();
		}
		[System.Diagnostics.DebuggerHidden]
		set
		{
			TextProperty.SetValue(value);
		}
	}

	public override Point PreferableSize
	{
		get
		{
			// Before the view instance exists there is nothing to measure, so the base size is
			// returned.
			if (!Instance)
			{
				return base.PreferableSize;
			}
			Transform transform = Instance.transform.Find("Text");
			Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(transform);
			_messageHeight = (int)bounds.size.y;
			// The height is the text height with a floor of 40, plus 26, and the width is 0: a
			// text height of 30 gives 66, and 70 gives 96.
			int height = Math.Max(40, _messageHeight);
			return new Point(0, height + 26);
		}
	}

	public CompetitionHintControl()
		: base("Competitions/CompetitionHintControl")
	{
	}
}
