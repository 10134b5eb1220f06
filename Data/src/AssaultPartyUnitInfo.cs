/*
 * A detail row showing either one unit stack or the hero in an assault party, chosen by PanelType.
 * The constructor only stores the data; CreateControls fills the name, count or level, and icon
 * according to that type.
 */
using System.Collections.Generic;
using Data;
using UnityEngine;

public class AssaultPartyUnitInfo : DynamicControl
{
    #region enums

    public enum PanelType
    {
        Warrior,
        Hero
    }

    #endregion

    #region fields & properties

    private UnitData _unitData;
    private HeroData _heroData;

    private PanelType _type;

    private readonly EZData.Property<string> _privateTroopsNameProperty = new EZData.Property<string>();

    public EZData.Property<string> TroopsNameProperty
    {
        get { return _privateTroopsNameProperty; }
    }

    public string TroopsName
    {
        get
        {
            return TroopsNameProperty.GetValue();
        }
        set
        {
            TroopsNameProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<string> _privateTroopsCountProperty = new EZData.Property<string>();

    public EZData.Property<string> TroopsCountProperty
    {
        get { return _privateTroopsCountProperty; }
    }

    public string TroopsCount
    {
        get
        {
            return TroopsCountProperty.GetValue();
        }
        set
        {
            TroopsCountProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<Texture2D> _privateImageProperty = new EZData.Property<Texture2D>();

    public EZData.Property<Texture2D> ImageProperty
    {
        get { return _privateImageProperty; }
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

    #endregion

    #region .ctor

    /// <summary>
    /// Warrior rows need unitData, since CreateControls reads it without a null check; Hero rows
    /// use heroData and leave unitData unused.
    /// </summary>
    public AssaultPartyUnitInfo(UnitData unitData = null, PanelType type = PanelType.Warrior, HeroData heroData = null)
        : base("Assault/AssaultMemberInfoTroops")
    {
        _unitData = unitData;
        _heroData = heroData;
        _type = type;
    }

    #endregion

    #region methods

    #region public methods

    #endregion

    #endregion

    #region overridden methods

    protected override void CreateControls()
    {
        base.CreateControls();
        // Warrior rows show the unit name, the total prefixed with "x" and grouped with commas,
        // and the unit icon.
        if (_type == PanelType.Warrior)
        {
            TroopsName = _unitData.Unit.Name;
            TroopsCount = "x" + Helper.FormatNumberWithSeparator(_unitData.Total, 0, ",");
            SetImage(ImageProperty, _unitData.Unit.Icon);
        }
        else
        {
            // A Hero row with no hero data keeps its texts and image unset.
            if (_heroData != null)
            {
                TroopsName = _heroData.Name;
                TroopsCount = Language.ReportsMoreDetailed_Dialogs.Level + " " + _heroData.Level;
                // The hero icon comes from the skin dictionary entry keyed by the hero's SkinId.
                SetImage(ImageProperty, Core.Game.Dictionary.HeroSkins[_heroData.SkinId].Icon);
            }
        }
    }

    #endregion

    #region non public methods


    #endregion
}
