/*
 * A heading row for a quest list, built on the ListCategory prefab. Its caption text, icon name
 * and icon texture are exposed as bindable properties.
 */
using EZData;
using UnityEngine;

public class QuestListCategory : DynamicControl
{
	private readonly Property<string> _privateTextProperty = new Property<string>();

	private readonly Property<Texture2D> _privateImageProperty = new Property<Texture2D>();

	private readonly Property<string> _privateIconImageNameProperty = new Property<string>();

	public Property<string> TextProperty
	{
		get
		{
			return this._privateTextProperty;
		}
	}

	public string Text
	{
		get
		{
			return this.TextProperty.GetValue();
		}
		set
		{
			this.TextProperty.SetValue(value);
		}
	}

	/// <summary>
	/// Backed by _privateImageProperty. The constructor sets only the text and the icon name, so
	/// IconImage keeps its default until something assigns it.
	/// </summary>
	public Property<Texture2D> IconImageProperty
	{
		get
		{
			return this._privateImageProperty;
		}
	}

	public Texture2D IconImage
	{
		get
		{
			return this.IconImageProperty.GetValue();
		}
		set
		{
			this.IconImageProperty.SetValue(value);
		}
	}

	public Property<string> IconImageNameProperty
	{
		get
		{
			return this._privateIconImageNameProperty;
		}
	}

	public string IconImageName
	{
		get
		{
			return this.IconImageNameProperty.GetValue();
		}
		set
		{
			this.IconImageNameProperty.SetValue(value);
		}
	}

	/// <summary>
	/// iconName defaults to an empty string, for categories shown without an icon.
	/// </summary>
	public QuestListCategory(string text, string iconName = "") : base("ListCategory")
	{
		this.Text = text;
		this.IconImageName = iconName;
	}
}
