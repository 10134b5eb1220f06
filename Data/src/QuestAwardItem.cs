/*
 * Builds one fixed award tile for a quest's reward grid. The constructor does all the work once:
 * it keeps the award, copies its localized description, formats its amount and asks the base
 * control to load the award's icon into the bound texture. Nothing here updates the tile later, so
 * a changed award needs a new tile.
 */
using System;
using EZData;
using UnityEngine;
using DictionaryInfo;

/// <summary>
/// One award tile: localized description, a signed amount and an icon.
/// </summary>
public class QuestAwardItem : DynamicControl
{
	private readonly DictionaryInfo.AwardBase _award;

	private readonly Property<string> _privateDescriptionProperty = new Property<string>();

	private readonly Property<string> _privateValueProperty = new Property<string>();

	private readonly Property<Texture2D> _privateIconTextureProperty = new Property<Texture2D>();

	public Property<string> DescriptionProperty
	{
		get
		{
			return this._privateDescriptionProperty;
		}
	}

	public string Description
	{
		get
		{
			return this.DescriptionProperty.GetValue();
		}
		set
		{
			this.DescriptionProperty.SetValue(value);
		}
	}

	public Property<string> ValueProperty
	{
		get
		{
			return this._privateValueProperty;
		}
	}

	public string Value
	{
		get
		{
			return this.ValueProperty.GetValue();
		}
		set
		{
			this.ValueProperty.SetValue(value);
		}
	}

	public Property<Texture2D> IconTextureProperty
	{
		get
		{
			return this._privateIconTextureProperty;
		}
	}

	public Texture2D IconTexture
	{
		get
		{
			return this.IconTextureProperty.GetValue();
		}
		set
		{
			this.IconTextureProperty.SetValue(value);
		}
	}

	/// <summary>
	/// The prefab path goes to the base control, and each bound property is filled before the
	/// constructor returns.
	/// </summary>
	public QuestAwardItem(DictionaryInfo.AwardBase award) : base("Quest/AwardItem")
	{
		this._award = award;
		this.Description = this._award.GetLocalizedDescription();
		// Items show as a count ("x3"), other awards as a gain ("+1,000"), with commas between
		// thousands.
		if (this._award.Type == AwardType.Item)
		{
			this.Value = "x" + Helper.FormatNumberWithSeparator(this._award.Value, 0, ",");
		}
		else
		{
			this.Value = "+" + Helper.FormatNumberWithSeparator(this._award.Value, 0, ",");
		}
		// Unlike the text values, the icon is set through the base control's loader from the
		// award's own icon path.
		base.SetImage(this.IconTextureProperty, this._award.GetIconPath());
	}
}
