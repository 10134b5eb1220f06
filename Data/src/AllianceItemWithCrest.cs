/*
 * Base for alliance controls that draw a crest as two bound textures, an icon and a form.
 * Subclasses call InitCrest with the stored crest string. It looks up game dictionary entries and
 * loads each texture through SetImage.
 */
using System;
using Data;
using EZData;
using UnityEngine;

public class AllianceItemWithCrest : DynamicControl
{
	private readonly Property<Texture2D> _privateFormTextureProperty = new Property<Texture2D>();

	private readonly Property<Texture2D> _privateIconTextureProperty = new Property<Texture2D>();

	public Property<Texture2D> FormTextureProperty
	{
		get
		{
			return _privateFormTextureProperty;
		}
	}

	public Texture2D FormTexture
	{
		get
		{
			return FormTextureProperty.GetValue();
		}
		set
		{
			FormTextureProperty.SetValue(value);
		}
	}

	public Property<Texture2D> IconTextureProperty
	{
		get
		{
			return _privateIconTextureProperty;
		}
	}

	public Texture2D IconTexture
	{
		get
		{
			return IconTextureProperty.GetValue();
		}
		set
		{
			IconTextureProperty.SetValue(value);
		}
	}

	public AllianceItemWithCrest(string prefabName = null)
		: base(prefabName)
	{
	}

	protected void InitCrest(string crest)
	{
		// The crest must have exactly four semicolon-separated fields: icon, form, color and a
		// fourth one that is only checked for being non-empty. A wrong field count or any empty
		// field leaves both textures unchanged.
		string[] parts = crest.Split(';');
		if (parts.Length != 4)
		{
			return;
		}
		string iconIndex = parts[0];
		string formIndex = parts[1];
		string colorIndex = parts[2];
		string extraPart = parts[3];
		if (iconIndex.Length <= 0 || formIndex.Length <= 0 || colorIndex.Length <= 0 || extraPart.Length <= 0)
		{
			return;
		}
		// Stored indexes are zero-based and dictionary keys are one-based, so "2" looks up key 3.
		// Convert.ToInt32 throws on text that is not a number.
		int iconKey = Convert.ToInt32(iconIndex) + 1;
		if (!Core.Game.Dictionary.AllianceCrestsIcons.ContainsKey(iconKey))
		{
			Core.LogWarning("Error - can't find icon key " + iconKey + " in crests collections!");
			return;
		}
		string iconAssetId = Core.Game.Dictionary.AllianceCrestsIcons[iconKey].AssetId;
		// The icon is set before the color and form checks. A bad color or form key therefore logs
		// a warning and leaves a new icon with the old form.
		SetImage(IconTextureProperty, iconAssetId);
		int colorKey = Convert.ToInt32(colorIndex) + 1;
		if (!Core.Game.Dictionary.AllianceCrestsColors.ContainsKey(colorKey))
		{
			Core.LogWarning("Error - can't find color key " + colorKey + " in crests collections!");
			return;
		}
		// Form assets belong to a color, so the form key is looked up inside the chosen color's
		// Forms.
		CrestColor crestColor = Core.Game.Dictionary.AllianceCrestsColors[colorKey];
		int formKey = Convert.ToInt32(formIndex) + 1;
		if (!crestColor.Forms.ContainsKey(formKey))
		{
			Core.LogWarning("Error - can't find form key " + formKey + " in crests collections!");
			return;
		}
		string formAssetId = crestColor.Forms[formKey].AssetId;
		SetImage(FormTextureProperty, formAssetId);
	}
}
