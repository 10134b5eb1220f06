/*
 * Builds one bank reward tile from a PresentData: the constructor picks the prefab and stores the
 * data, and CreateControls switches on the reward kind to fill the bound properties for name,
 * description, icon, border and amount text. Icons take one of three routes: a bundled resource
 * loaded into UnitProperty or ImageBackgroundProperty, a dictionary icon loaded into ImageProperty
 * or UnitProperty through SetImage, or a named local image chosen by NotURLImage and
 * NotURLImagePath. The stored PresentData is handed back unchanged through ItemClickEvent whenever
 * ItemClick runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using EZData;
using Data;

using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;


/// <summary>
/// Tile for one bank reward: sets name, description, icon and amount text from the PresentData
/// kind, and reports clicks with that data.
/// </summary>
public class BankBonusItem : DynamicControl
{
    #region Ссылки на объекты
    /// <summary>
    /// The reward this tile shows. It is readonly, so it is set only in the constructor.
    /// CreateControls, GetMaterialItemName and ItemClick all read it.
    /// </summary>
    readonly PresentData _presentData;
    #endregion

    #region События
    #region Клик по итему
    /// <summary>
    /// This is a public field, not an event, so any holder can assign or replace it. It receives
    /// both the tile and its reward, so one handler can serve many tiles and still tell them apart.
    /// </summary>
    public Parameter2Handler<BankBonusItem, PresentData> ItemClickEvent;
    #endregion
    #endregion

    #region EZData
    #region ImageProperty
    /// <summary>
    /// Each Property below holds one value the prefab binds to. The getter exposes the Property
    /// object for binding, and the typed wrapper reads and writes through GetValue and SetValue.
    /// </summary>
    private readonly Property<Texture2D> _privateImageProperty = new Property<Texture2D>();
    public Property<Texture2D> ImageProperty
    {
        get { return _privateImageProperty; }
    }

    public Texture2D Image
    {
        get { return ImageProperty.GetValue(); }
        set { ImageProperty.SetValue(value); }
    }
    #endregion
    #region NotURLImageProperty
    /// <summary>
    /// This flag is true only for loyalty points, valour points and a resource type with no
    /// matching case. Every other branch writes false.
    /// </summary>
    private readonly Property<bool> _privateNotURLImageProperty = new Property<bool>();
    public Property<bool> NotURLImageProperty
    {
        get { return _privateNotURLImageProperty; }
    }

    public bool NotURLImage
    {
        get { return NotURLImageProperty.GetValue(); }
        set { NotURLImageProperty.SetValue(value); }
    }
    #endregion
    #region NotURLImagePathProperty
    /// <summary>
    /// This path is written only in the loyalty and valour branches. It is read together with
    /// NotURLImage.
    /// </summary>
    private readonly Property<String> _privateNotURLImagePathProperty = new Property<String>();
    public Property<String> NotURLImagePathProperty
    {
        get { return _privateNotURLImagePathProperty; }
    }

    public String NotURLImagePath
    {
        get { return NotURLImagePathProperty.GetValue(); }
        set { NotURLImagePathProperty.SetValue(value); }
    }
    #endregion

    #region ImageBackgroundProperty
    /// <summary>
    /// This background is set only in the Material branch, from a file picked by the material
    /// class.
    /// </summary>
    private readonly Property<Texture2D> _privateImageBackgroundProperty = new Property<Texture2D>();
    public Property<Texture2D> ImageBackgroundProperty
    {
        get { return _privateImageBackgroundProperty; }
    }

    public Texture2D ImageBackground
    {
        get { return ImageBackgroundProperty.GetValue(); }
        set { ImageBackgroundProperty.SetValue(value); }
    }
    #endregion

    #region ShowBorderProperty
    /// <summary>
    /// Every known reward kind sets this to true. The default branch leaves it untouched.
    /// </summary>
    private readonly Property<Boolean> _privateShowBorderProperty = new Property<Boolean>();
    public Property<Boolean> ShowBorderProperty
    {
        get { return _privateShowBorderProperty; }
    }

    public Boolean ShowBorder
    {
        get { return ShowBorderProperty.GetValue(); }
        set { ShowBorderProperty.SetValue(value); }
    }
    #endregion

    #region CountProperty
    /// <summary>
    /// The amount text is assigned once, at the end of CreateControls. It holds a prefix followed
    /// by the formatted Value.
    /// </summary>
    private readonly Property<String> _privateCountProperty = new Property<String>();
    public Property<String> CountProperty
    {
        get { return _privateCountProperty; }
    }

    public String Count
    {
        get { return CountProperty.GetValue(); }
        set { CountProperty.SetValue(value); }
    }
    #endregion

    #region DescriptionProperty
    private readonly Property<String> _privateDescriptionProperty = new Property<String>();
    public Property<String> DescriptionProperty
    {
        get { return _privateDescriptionProperty; }
    }

    public String Description
    {
        get { return DescriptionProperty.GetValue(); }
        set { DescriptionProperty.SetValue(value); }
    }
    #endregion

    #region ItemNameProperty
    /// <summary>
    /// The Material branch fills this with color markup from GetMaterialItemName. Every other kind
    /// uses plain localized text.
    /// </summary>
    private readonly Property<String> _privateItemNameProperty = new Property<String>();
    public Property<String> ItemNameProperty
    {
        get { return _privateItemNameProperty; }
    }

    public String ItemName
    {
        get { return ItemNameProperty.GetValue(); }
        set { ItemNameProperty.SetValue(value); }
    }
    #endregion

    #region UnitProperty
    /// <summary>
    /// This receives the bundled icons for experience, gold, VIP and resources, and also the
    /// dictionary icon for units.
    /// </summary>
    private readonly Property<Texture2D> _privateUnitProperty = new Property<Texture2D>();
    public Property<Texture2D> UnitProperty
    {
        get { return _privateUnitProperty; }
    }

    public Texture2D Unit
    {
        get { return UnitProperty.GetValue(); }
        set { UnitProperty.SetValue(value); }
    }
    #endregion
    #endregion

    #region Конструкторы
    /// <summary>
    /// The detail view uses a separate layout, with "InDetail" appended to the prefab path.
    /// </summary>
    public BankBonusItem(PresentData presentData, bool isInDetail = false)
        : base("BankPanel/BankBonusItem" + (isInDetail ? "InDetail" : string.Empty))
    {
        _presentData = presentData;
    }    
    #endregion

    #region Обработчики событий

    #region Обработчик события клика по итему
    /// <summary>
    /// The click is forwarded with the same PresentData object given to the constructor.
    /// </summary>
    public void ItemClick()
    {
        // Clicks are ignored when no handler is attached.
        if (ItemClickEvent != null) ItemClickEvent(this, _presentData);
    }
    #endregion


    #region Построение дочерних контролов
    /// <summary>
    /// Each branch fills the bound properties for one reward kind; count collects the prefix for
    /// the amount shown below.
    /// </summary>
    protected override void CreateControls()
    {
        base.CreateControls();
        // An empty builder after the switch means no branch chose a prefix, which selects the "+"
        // default below.
        StringBuilder count = new StringBuilder();
        // Each case sets Description and ItemName to the same text, except Material, whose
        // ItemName carries markup while Description comes from a separate table.
        switch (_presentData.Type)
        {
            case PresentType.Experience:
                {
                    String text = Language.Common.Experience;
                    Description = text;
                    ItemName = text;
                    // Experience, gold and resources use bundled icons loaded into UnitProperty,
                    // not an image URL.
                    SetImageFromResource(UnitProperty, "bonuses/xp", false, false);
                    NotURLImage = false;
                    ShowBorder = true;
                }
                break;
            case PresentType.Gold:
                {
                    ShowBorder = true;
                    String text = Language.Common.Gold;
                    Description = text;
                    ItemName = text;
                    SetImageFromResource(UnitProperty, "bonuses/gold", false, false);
                    NotURLImage = false;
                    ShowBorder = true;
                }
                break;
            case PresentType.Item:
                {
                    ShowBorder = true;
                    NotURLImage = false;
                    // Item names are indexed by ItemId as it stands, while units and materials are
                    // cast to int first.
                    var text = (string)Language.Items.Name[_presentData.ItemId];
                    Description = text;
                    ItemName = text;
                    // Item icons come from a URL in the item dictionary and go into ImageProperty,
                    // so the item id must exist there.
                    SetImage(ImageProperty, Core.Game.Dictionary.Items[_presentData.ItemId].IconURL);
                    // Items, units and materials are counted pieces and show "x" before the
                    // amount; other kinds fall back to "+" below.
                    count.Append("x");
                }
                break;
            case PresentType.Resource:
                {
                    // This true is overwritten to false by each known resource branch; it stays
                    // true only for a resource type not listed.
                    NotURLImage = true;
                    ShowBorder = true;
                    // A resource value with no case here leaves Description, ItemName and the icon
                    // unset by this call.
                    switch (_presentData.Resource)
                    {
                        case ResourceType.Forest:
                            {
                                String text = Language.Common.Wood;
                                Description = text;
                                ItemName = text;
                                SetImageFromResource(UnitProperty, "market/market_wood", false, false);
                                NotURLImage = false;
                            }
                            break;
                        case ResourceType.Stone:
                            {
                                String text = Language.Common.Stone;
                                Description = text;
                                ItemName = text;
                                SetImageFromResource(UnitProperty, "market/market_stone", false, false);
                                NotURLImage = false;
                            }
                            break;
                        case ResourceType.Steel:
                            {
                                String text = Language.Common.Metal;
                                Description = text;
                                ItemName = text;
                                SetImageFromResource(UnitProperty, "market/market_metal", false, false);
                                NotURLImage = false;
                            }
                            break;
                        case ResourceType.Food:
                            {
                                String text = Language.Common.Food;
                                Description = text;
                                ItemName = text;
                                SetImageFromResource(UnitProperty, "market/market_food", false, false);
                                NotURLImage = false;
                            }
                            break;
                        case ResourceType.Silver:
                            {
                                String text = Language.Common.Silver;
                                Description = text;
                                ItemName = text;
                                SetImageFromResource(UnitProperty, "market/market_silver", false, false);
                                NotURLImage = false;
                            }
                            break;
                    }
                }
                break;
            case PresentType.Unit:
                {
                    ShowBorder = true;
                    // Unit names are indexed by the integer value of UnitId.
                    var text = (string)Language.Units.Name[(int)_presentData.UnitId];
                    Description = text;
                    ItemName = text;
                    // Unit icons come from the unit dictionary through SetImage, not from bundled
                    // resources. The UnitId must therefore exist in Core.Game.Dictionary.Units.
                    SetImage(UnitProperty, Core.Game.Dictionary.Units[_presentData.UnitId].Icon);
                    NotURLImage = false;
                    count.Append("x");
                }
                break;
            case PresentType.Material:
                {
                    ShowBorder = true;
                    count.Append("x");

                    // The name carries color markup, while the description is plain text looked up
                    // by the integer value of MaterialType.
                    ItemName = GetMaterialItemName();
                    Description = (String)Language.Materials.Description[(Int32)_presentData.MaterialType];
                    NotURLImage = false;
                    // Material icons share ImageProperty with item icons. The class background is
                    // layered through its own property.
                    SetImage(ImageProperty, Core.Game.Dictionary.Materials[_presentData.MaterialType].Icon);
                    // The background file name ends with the numeric material class, so a class
                    // value with no matching file gives no background.
                    SetImageFromResource(ImageBackgroundProperty, "materialClassBackground/little_material_background" + (Int32)_presentData.MaterialClassType, false, false);

                }
                break;
            case PresentType.VipPoint:
                {
                   
                    // The VIP label comes from the bank dialog strings rather than the common
                    // strings the other kinds use.
                    String text = Language.Bank_Dialog.VipPoints;
                    Description = text;
                    ItemName = text;
                    SetImageFromResource(UnitProperty, "bonuses/vip", false, false);
                    NotURLImage = false;
                    ShowBorder = true;
                }
                break;
            case PresentType.LoyaltyPoint:
                {
                    ShowBorder = true;
                    var text = Language.Common.PointsOfLoyalty;
                    Description = text;
                    ItemName = text;
                    // Loyalty and valour points use a named local image through NotURLImagePath
                    // instead of a loaded texture.
                    NotURLImage = true;
                    // This name selects a local image rather than a loaded texture. No icon
                    // property is set in this branch.
                    NotURLImagePath = "loyalnost";
                   
                }break;
            case PresentType.BravePoint:
                {
                    ShowBorder = true;
                    var text = Language.Common.PointsOfValour;
                    Description = text;
                    ItemName = text;
                    NotURLImage = true;
                    NotURLImagePath = "doblest";
                }break;

            // Unknown reward kinds show their enum name as text and set no icon.
            default:
                {
                    // For example, a kind with no case shows its enum name for both name and
                    // description. The amount still gets the "+" prefix below.
                    var text = _presentData.Type.ToString();
                    Description = text;
                    ItemName = text;
                }
                break;
        }

        // Example: Gold with Value 1500 shows "+" followed by the separator-formatted 1500; an
        // Item with Value 3 shows "x3".
        if (count.Length == 0)
        {
            count.Append("+");
        }
        // Value is passed to Helper.FormatNumberWithSeparator, so large amounts are grouped before
        // display.
        count.Append(Helper.FormatNumberWithSeparator(_presentData.Value));
        // Count is assigned once, after the prefix and number are joined, so the bound label gets
        // the finished text in a single set.
        Count = count.ToString();
    }

    /// <summary>
    /// Builds the material name with color markup: the name in a fixed color, then the class name
    /// in parentheses in a color chosen by class.
    /// </summary>
    private string GetMaterialItemName()
    {
        // Each color is a six-digit hex value placed inside a bracket tag. Rarer classes get
        // brighter or more saturated colors, and Simple gets grey.
        var color = string.Empty;
        // A class not listed leaves color empty, so the markup gets an empty color tag.
        switch (_presentData.MaterialClassType)
        {
            case MaterialClassType.Legendary:
                color = "efba00";
                break;
            case MaterialClassType.Epic:
                color = "84268f";
                break;
            case MaterialClassType.Magic:
                color = "1860aa";
                break;
            case MaterialClassType.Unusual:
                color = "46870d";
                break;

            case MaterialClassType.Usual:
                color = "ffffff";
                break;

            case MaterialClassType.Simple:
                color = "7d7d7d";
                break;
        }

        // Placeholder 0 is the material name and placeholder 1 the class name, but the class color
        // is placeholder 2. For example, an Epic material gives "[FFE49C]name[-]
        // [84268f](class)[-]". Both lookups cast the enum to int to index the localized tables.
        return string.Format(
            "[FFE49C]{0}[-] [{2}]({1})[-]",
            Language.Materials.Name[(int)_presentData.MaterialType].Value,
            Language.Forge_Dialog.Material_Types[(int)_presentData.MaterialClassType].Value,
            color);

    }
    #endregion

    #endregion
}
