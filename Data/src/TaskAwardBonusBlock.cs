/*
 * Builds one row of a task reward list from a single present record. The constructor only stores
 * the present, and CreateControls later fills the bindable title, value, image and flag properties
 * from it. A switch on the present's type picks a localized title in colour tags, an icon source
 * and whether a border is shown. Icons come from a local resource, a URL looked up in the game
 * dictionaries, or a named sprite flagged by NotURLImage. The value line is the amount with a "+"
 * prefix, or "x" for counted things.
 */
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class TaskAwardBonusBlock : DynamicControl
{
    /// <summary>
    /// It is read only in CreateControls and is not checked for null.
    /// </summary>
    private readonly Data.PresentData _present;
    private readonly Property<string> _privateTitleProperty = new Property<string>();
    private readonly Property<string> _privateValueProperty = new Property<string>();
    private readonly Property<Texture2D> _privateImageProperty = new Property<Texture2D>();
    private readonly Property<bool> _privateNotURLImageProperty = new Property<bool>();
    private readonly Property<string> _privateNotURLImagePathProperty = new Property<string>();
    private readonly Property<Texture2D> _privateImageBackgroundProperty = new Property<Texture2D>();
    private readonly Property<bool> _privateShowBorderProperty = new Property<bool>();

    public TaskAwardBonusBlock(Data.PresentData present)
        : base("Blocks/Task/TaskAwardBonusBlock")
    {
      this._present = present;
    }

    /// <summary>
    /// Each Property is what the view binds to. The matching plain property reads and writes
    /// through it, so a set here updates the bound control.
    /// </summary>
    public Property<string> TitleProperty
    {
      get
      {
        return this._privateTitleProperty;
      }
    }

    public string Title
    {
      get
      {
        return this.TitleProperty.GetValue();
      }
      set
      {
        this.TitleProperty.SetValue((object) value);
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
        this.ValueProperty.SetValue((object) value);
      }
    }

    public Property<Texture2D> ImageProperty
    {
      get
      {
        return this._privateImageProperty;
      }
    }

    public Texture2D Image
    {
      get
      {
        return this.ImageProperty.GetValue();
      }
      set
      {
        this.ImageProperty.SetValue((object) value);
      }
    }

    public Property<bool> NotURLImageProperty
    {
      get
      {
        return this._privateNotURLImageProperty;
      }
    }

    public bool NotURLImage
    {
      get
      {
        return this.NotURLImageProperty.GetValue();
      }
      set
      {
        this.NotURLImageProperty.SetValue((object) value);
      }
    }

    public Property<string> NotURLImagePathProperty
    {
      get
      {
        return this._privateNotURLImagePathProperty;
      }
    }

    public string NotURLImagePath
    {
      get
      {
        return this.NotURLImagePathProperty.GetValue();
      }
      set
      {
        this.NotURLImagePathProperty.SetValue((object) value);
      }
    }

    public Property<Texture2D> ImageBackgroundProperty
    {
      get
      {
        return this._privateImageBackgroundProperty;
      }
    }

    public Texture2D ImageBackground
    {
      get
      {
        return this.ImageBackgroundProperty.GetValue();
      }
      set
      {
        this.ImageBackgroundProperty.SetValue((object) value);
      }
    }

    public Property<bool> ShowBorderProperty
    {
      get
      {
        return this._privateShowBorderProperty;
      }
    }

    public bool ShowBorder
    {
      get
      {
        return this.ShowBorderProperty.GetValue();
      }
      set
      {
        this.ShowBorderProperty.SetValue((object) value);
      }
    }

    /// <summary>
    /// The layout reserves a fixed 710 by 58 area for this row, whatever the content.
    /// </summary>
    public override Point PreferableSize
    {
        get { return new Point(710, 58, 0); }
    }

    protected override void CreateControls()
    {
      // The base controls are created before any bound value is assigned.
      base.CreateControls();
      // Amounts such as experience and gold stay "+", while items, units and materials switch to
      // "x" as a count.
      string valuePrefix = "+";
      switch (this._present.Type)
      {
        case PresentType.Experience:
          this.Title = "[DCA563]" + Language.Common.Experience + "[-]";
          this.ShowBorder = true;
          // Experience shows a bordered icon loaded from a local resource path.
          this.SetImageFromResource(this.ImageProperty, "market/market_experience", false, false);
          break;
        case PresentType.Gold:
          this.Title = "[DCA563]" + Language.Common.Gold + "[-]";
          // Gold only sets the non-URL flag and leaves NotURLImagePath as it was.
          this.NotURLImage = true;
          break;
        case PresentType.Item:
          valuePrefix = "x";
          // The item name comes from the language table by ItemId, and its icon is set from the
          // URL in the item dictionary.
          this.Title = "[DCA563]" + (string) Language.Items.Name[this._present.ItemId] + "[-]";
          this.NotURLImage = false;
          string iconUrl = Core.Game.Dictionary.Items[this._present.ItemId].IconURL;
          this.SetImage(this.ImageProperty, iconUrl);
          break;
        case PresentType.Resource:
          // Each listed resource gets its own title and market icon with a border; any other
          // resource value leaves the title and image unset.
          switch (this._present.Resource)
          {
            case ResourceType.Wood:
              this.Title = "[DCA563]" + Language.Common.Wood + "[-]";
              this.ShowBorder = true;
              this.SetImageFromResource(this.ImageProperty, "market/market_wood", false, false);
              break;
            case ResourceType.Stone:
              this.ShowBorder = true;
              this.Title = "[DCA563]" + Language.Common.Stone + "[-]";
              this.SetImageFromResource(this.ImageProperty, "market/market_stone", false, false);
              break;
            case ResourceType.Metal:
              this.ShowBorder = true;
              this.Title = "[DCA563]" + Language.Common.Metal + "[-]";
              this.SetImageFromResource(this.ImageProperty, "market/market_metal", false, false);
              break;
            case ResourceType.Food:
              this.ShowBorder = true;
              this.Title = "[DCA563]" + Language.Common.Food + "[-]";
              this.SetImageFromResource(this.ImageProperty, "market/market_food", false, false);
              break;
            case ResourceType.Silver:
              this.ShowBorder = true;
              this.Title = "[DCA563]" + Language.Common.Silver + "[-]";
              this.SetImageFromResource(this.ImageProperty, "market/market_silver", false, false);
              break;
          }
          break;
        case PresentType.Unit:
          valuePrefix = "x";
          // The unit name is looked up by UnitId, and only if the language table holds that key.
          // Otherwise it falls back to the unit dictionary name.
          this.Title = Language.Units.Name.ContainsKey(((int) this._present.UnitId).ToString()) ? "[DCA563]" + (object) Language.Units.Name[(int) this._present.UnitId] + "[-]" : "[DCA563]" + Core.Game.Dictionary.Units[this._present.UnitId].Name + "[-]";
          // The unit icon is taken from the unit dictionary entry by UnitId, even when the title
          // came from the language table.
          this.NotURLImage = false;
          string icon1 = Core.Game.Dictionary.Units[this._present.UnitId].Icon;
          this.SetImage(this.ImageProperty, icon1);
          break;
        case PresentType.Material:
          this.ShowBorder = true;
          valuePrefix = "x";
          // The material title adds the class name in brackets, coloured per class; a class not
          // listed here leaves Title unset.
          switch (this._present.MaterialClassType)
          {
            case MaterialClassType.Legendary:
              this.Title = "[DCA563]" + (string) Language.Materials.Name[(int) this._present.MaterialType] + "[-] [efba00](" + (string) Language.Forge_Dialog.Material_Types[(int) this._present.MaterialClassType] + ")[efba00]";
              break;
            case MaterialClassType.Epic:
              this.Title = "[DCA563]" + (string) Language.Materials.Name[(int) this._present.MaterialType] + "[-] [84268f](" + (string) Language.Forge_Dialog.Material_Types[(int) this._present.MaterialClassType] + ")[84268f]";
              break;
            case MaterialClassType.Magic:
              this.Title = "[DCA563]" + (string) Language.Materials.Name[(int) this._present.MaterialType] + "[-] [1860aa](" + (string) Language.Forge_Dialog.Material_Types[(int) this._present.MaterialClassType] + ")[1860aa]";
              break;
            case MaterialClassType.Unusual:
              this.Title = "[DCA563]" + (string) Language.Materials.Name[(int) this._present.MaterialType] + "[-] [46870d](" + (string) Language.Forge_Dialog.Material_Types[(int) this._present.MaterialClassType] + ")[46870d]";
              break;
            case MaterialClassType.Usual:
              this.Title = "[DCA563]" + (string) Language.Materials.Name[(int) this._present.MaterialType] + "[-] [ffffff](" + (string) Language.Forge_Dialog.Material_Types[(int) this._present.MaterialClassType] + ")[ffffff]";
              break;
            case MaterialClassType.Simple:
              this.Title = "[DCA563]" + (string) Language.Materials.Name[(int) this._present.MaterialType] + "[-] [7d7d7d](" + (string) Language.Forge_Dialog.Material_Types[(int) this._present.MaterialClassType] + ")[7d7d7d]";
              break;
          }
          this.NotURLImage = false;
          // Materials set two images: the material icon from the dictionary and a class background
          // from resources.
          string icon2 = Core.Game.Dictionary.Materials[this._present.MaterialType].Icon;
          this.SetImage(this.ImageProperty, icon2);
          // The background path ends with the class's numeric value, so a class whose value is 3
          // loads "materialClassBackground/little_material_background3".
          this.SetImageFromResource(this.ImageBackgroundProperty, "materialClassBackground/little_material_background" + (int) this._present.MaterialClassType, false, false);
          break;
        case PresentType.Vip:
          this.Title = "[DCA563]" + Language.Bank_Dialog.VipPoints + "[-]";
          this.NotURLImage = true;
          // VIP, loyalty and valour rewards use a named sprite instead of a URL image.
          this.NotURLImagePath = "icon_75_vip_points";
          break;
        case PresentType.HonnourRating:
          this.ShowBorder = true;
          this.Title = "[DCA563]" + Language.Common.PointsOfLoyalty + "[-]";
          this.NotURLImage = true;
          this.NotURLImagePath = "loyalnost";
          break;
        case PresentType.VirtueRating:
          this.ShowBorder = true;
          this.Title = "[DCA563]" + Language.Common.PointsOfValour + "[-]";
          this.NotURLImage = true;
          this.NotURLImagePath = "doblest";
          break;
        default:
          // An unhandled type shows its enum name as the title, without colour tags or an image.
          this.Title = this._present.Type.ToString();
          this.NotURLImage = true;
          break;
      }
      // The amount is formatted with no decimals and "," as separator after the prefix, so an item
      // reward reads as "x" and the count, and experience as "+" and the amount.
      this.Value = valuePrefix + Helper.FormatNumberWithSeparator((float) this._present.Value, 0, ",");
    }
}
