using System;
using Data;
using EZData;
using UnityEngine;

/// <summary>
/// Base for controls that draw a clan crest from an icon texture and a form texture.
/// </summary>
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
		// Crest string has four ';' separated parts: icon, form, color and a fourth part only
		// checked for being non-empty.
		string[] array = crest.Split(';');
		if (array.Length != 4)
		{
			return;
		}
		string text = array[0];
		string text2 = array[1];
		string text3 = array[2];
		string text4 = array[3];
		if (text.Length <= 0 || text2.Length <= 0 || text3.Length <= 0 || text4.Length <= 0)
		{
			return;
		}
		// Stored indexes are zero based while the dictionary keys are one based; example: "2"
		// looks up key 3.
		int num = Convert.ToInt32(text) + 1;
		if (!Core.Game.Dictionary.AllianceCrestsIcons.ContainsKey(num))
		{
			Core.LogWarning("Error - can't find icon key " + num + " in crests collections!");
			return;
		}
		string assetId = Core.Game.Dictionary.AllianceCrestsIcons[num].AssetId;
		SetImage(IconTextureProperty, assetId);
		int num2 = Convert.ToInt32(text3) + 1;
		if (!Core.Game.Dictionary.AllianceCrestsColors.ContainsKey(num2))
		{
			Core.LogWarning("Error - can't find color key " + num2 + " in crests collections!");
			// A missing color leaves the icon set but the form unset.
			return;
		}
		CrestColor crestColor = Core.Game.Dictionary.AllianceCrestsColors[num2];
		int num3 = Convert.ToInt32(text2) + 1;
		if (!crestColor.Forms.ContainsKey(num3))
		{
			Core.LogWarning("Error - can't find form key " + num3 + " in crests collections!");
			return;
		}
		string assetId2 = crestColor.Forms[num3].AssetId;
		SetImage(FormTextureProperty, assetId2);
	}
}
