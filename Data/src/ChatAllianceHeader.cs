/*
 * Chat header for an alliance that binds the crest icon, the alliance name and the crest form
 * texture. The crest string Gerb is split on ';'. Field 0 picks the icon, field 2 the color and
 * field 1 the form within that color, and each number is offset by one into the dictionary tables.
 * For example, "2;0;3;x" gives icon entry 3, color entry 4 and form entry 1 of that color. With
 * fewer than four fields no images are set, and the name stays as the constructor set it.
 */
using System;
using UnityEngine;

public class ChatAllianceHeader : DynamicControl
{
    #region Fields

    private readonly Data.AllianceData _allianceData;

    private readonly EZData.Property<Texture2D> _privateIconProperty = new EZData.Property<Texture2D>();
    private readonly EZData.Property<string> _privateNameProperty = new EZData.Property<string>();

    //Border
    private readonly EZData.Property<Texture2D> _privateFormTextureProperty = new EZData.Property<Texture2D>();

    #endregion

    #region Constructors

    public ChatAllianceHeader(Data.AllianceData allianceData) : base("ChatPanel/AllianceHeader")
    {
        _allianceData = allianceData;
        // Set here as well, so the name shows even when CreateControls returns early.
        Name = _allianceData.Name;
    }

    #endregion

    #region Properties

    public EZData.Property<Texture2D> IconProperty
    {
        get { return _privateIconProperty; }
    }

    public Texture2D Icon
    {
        get { return IconProperty.GetValue(); }
        set { IconProperty.SetValue(value); }
    }

    public EZData.Property<string> NameProperty
    {
        get { return _privateNameProperty; }
    }

    public string Name
    {
        get { return NameProperty.GetValue(); }
        set { NameProperty.SetValue(value); }
    }

    public EZData.Property<Texture2D> FormTextureProperty
    {
        get { return _privateFormTextureProperty; }
    }

    public Texture2D FormTexture
    {
        get { return FormTextureProperty.GetValue(); }
        set { FormTextureProperty.SetValue(value); }
    }

    #endregion

    #region Public methods

    protected override void CreateControls()
    {
        base.CreateControls();

        string[] data = _allianceData.Gerb.Split(';');
        // A short crest string leaves the icon and form unset.
        if (data.Length < 4)
        {
            return;
        }

        string form = data[1];
        string color = data[2];

        // Convert.ToInt32 throws FormatException on a non-numeric field, and the offset entry must
        // exist in the table.
        string iconId = Core.Game.Dictionary.AllianceCrestsIcons[Convert.ToInt32(data[0]) + 1].AssetId;
        

        SetImage(IconProperty, iconId);

        var itemColor = Core.Game.Dictionary.AllianceCrestsColors[Convert.ToInt32(color) + 1];
        // The form comes from the chosen color's own form table, so a single form index can map to
        // a different asset for each color.
        string assetId = itemColor.Forms[Convert.ToInt32(form) + 1].AssetId;

        SetImage(FormTextureProperty, assetId);

        Name = _allianceData.Name;
    }

    #endregion
}
