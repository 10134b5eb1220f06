/*
 * Shows the user's alliance description and hides itself when the description is empty. Its height
 * follows the rendered text. It subscribes to alliance changes in CreateControls, unsubscribes in
 * Clean, and re-reads the text only on Update-type changes.
 */
using System;
using EZData;
using UnityEngine;

public class AllianceDescriptionBlock : DynamicControl
{
	private int _messageHeight;

	private readonly Property<string> _privateDescriptionProperty = new Property<string>();

	public Property<string> DescriptionProperty
	{
		get
		{
			return _privateDescriptionProperty;
		}
	}

	public string Description
	{
		get
		{
			return DescriptionProperty.GetValue();
		}
		set
		{
			DescriptionProperty.SetValue(value);
		}
	}

	public override Point PreferableSize
	{
		get
		{
			// Before the prefab instance exists there is no label to measure, so the base size is
			// used.
			if (!Instance)
			{
				return base.PreferableSize;
			}
			Transform transform = Instance.transform.Find("Description");
			Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(transform);
			_messageHeight = (int)bounds.size.y;
			// Height is the text height plus 8, with a minimum of 30. For example, 14 px of text
			// gives 30 and 50 px gives 58; width is fixed at 740.
			int value = Math.Max(30, _messageHeight + 8);
			return new Point(740, value, 0);
		}
	}

	public AllianceDescriptionBlock()
		: base("AlliancePanel/AllianceDescriptionBlock")
	{
	}

	public override void Clean()
	{
		base.Clean();
		Core.Game.AllianceManager.AllianceChanged -= AllianceChanged;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		UpdateView();
		Core.Game.AllianceManager.AllianceChanged += AllianceChanged;
	}

	private void UpdateView()
	{
		Description = Core.Game.User.Alliance.Description;
		Visible = Description.Length != 0;
		Update();
		// The parent is refreshed too, because this block's visibility and height affect its
		// layout.
		Parent.Update();
	}

	private void AllianceChanged(UpdateTypes type)
	{
		if (type == UpdateTypes.Update)
		{
			UpdateView();
		}
	}
}
