/*
 * Shows a single resource entry in a battle report. It stores the resource type and an already
 * formatted value string, and CreateControls binds them. The five known types get a market icon
 * and a localized name; any other type shows only its enum name, with no image.
 */
using Data;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class ReportMailResourceGainItem : ReportMailBattleBlock
{
	private readonly ResourceType _resourceType;

	/// <summary>
	/// Shown as given; any sign or number formatting is done by the caller.
	/// </summary>
	private readonly string _value;

	private readonly Property<Texture2D> _privateImageProperty = new Property<Texture2D>();

	private readonly Property<string> _privateNameProperty = new Property<string>();

	private readonly Property<string> _privateIconProperty = new Property<string>();

	private readonly Property<string> _privateValueProperty = new Property<string>();

	public Property<Texture2D> ImageProperty
	{
		get
		{
			return _privateImageProperty;
		}
	}

	public Texture2D Image
	{
		get
		{
			return ImageProperty.GetValue();
		}
		set
		{
			ImageProperty.SetValue(value);
		}
	}

	public Property<string> NameProperty
	{
		get
		{
			return _privateNameProperty;
		}
	}

	public string Name
	{
		get
		{
			return NameProperty.GetValue();
		}
		set
		{
			NameProperty.SetValue(value);
		}
	}

	public Property<string> IconProperty
	{
		get
		{
			return _privateIconProperty;
		}
	}

	public string Icon
	{
		get
		{
			return IconProperty.GetValue();
		}
		set
		{
			IconProperty.SetValue(value);
		}
	}

	public Property<string> ValueProperty
	{
		get
		{
			return _privateValueProperty;
		}
	}

	public string Value
	{
		get
		{
			return ValueProperty.GetValue();
		}
		set
		{
			ValueProperty.SetValue(value);
		}
	}

	public ReportMailResourceGainItem(ResourceType resourceType, string value)
		: base("ResourceGainItem")
	{
		_resourceType = resourceType;
		_value = value;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		// Lets the entry stretch to share the width of its row.
		IsFlexibleWidth = true;
		switch (_resourceType)
		{
		case ResourceType.Food:
			SetImageFromResource(ImageProperty, "market/market_food");
			Name = Language.Common.Food;
			break;
		case ResourceType.Wood:
			SetImageFromResource(ImageProperty, "market/market_wood");
			Name = Language.Common.Wood;
			break;
		case ResourceType.Metal:
			SetImageFromResource(ImageProperty, "market/market_metal");
			Name = Language.Common.Metal;
			break;
		case ResourceType.Stone:
			SetImageFromResource(ImageProperty, "market/market_stone");
			Name = Language.Common.Stone;
			break;
		case ResourceType.Coin:
			SetImageFromResource(ImageProperty, "market/market_silver");
			Name = Language.Common.Silver;
			break;
		// An unknown resource type leaves Image unset and uses the enum name as its label.
		default:
			Name = _resourceType.ToString();
			break;
		}
		// Assigned after the name and icon, whichever type branch ran.
		Value = _value;
	}
}
