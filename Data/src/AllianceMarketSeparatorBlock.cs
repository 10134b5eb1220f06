/*
 * Heading row that shows a localized caption for one item group, set when controls are created.
 */
using EZData;
using Braredex.Vikings.Server.API.Dictionary;

internal class AllianceMarketSeparatorBlock : DynamicControl
{
  /// <summary>
  /// Group given at construction and read only in CreateControls.
  /// </summary>
  private Braredex.Vikings.Server.API.Dictionary.ItemGroup _itemGroup;

  private readonly Property<string> _privateCaptionProperty = new Property<string>();

  public AllianceMarketSeparatorBlock(Braredex.Vikings.Server.API.Dictionary.ItemGroup itemGroup) : base("AlliancePanel/AllianceMarket/AllianceMarketSeparator")
  {
    this._itemGroup = itemGroup;
  }

  /// <summary>
  /// CaptionProperty is the bindable form; Caption reads and writes its value.
  /// </summary>
  public Property<string> CaptionProperty
  {
    get
    {
      return this._privateCaptionProperty;
    }
  }

  public string Caption
  {
    get
    {
      return this.CaptionProperty.GetValue();
    }
    set
    {
      this.CaptionProperty.SetValue(value);
    }
  }

  protected override void CreateControls()
  {
    base.CreateControls();
    // Each listed group maps to one store tab caption, with Material using the treasure tab text.
    // Any other group leaves Caption unset.
    switch (this._itemGroup)
    {
      case Braredex.Vikings.Server.API.Dictionary.ItemGroup.MilitaryImperial:
        this.Caption = Language.Items_Store_Dialog.Tab_Military;
        break;
      case Braredex.Vikings.Server.API.Dictionary.ItemGroup.Bonus:
        this.Caption = Language.Items_Store_Dialog.Tab_Bonus;
        break;
      case Braredex.Vikings.Server.API.Dictionary.ItemGroup.Booster:
        this.Caption = Language.Items_Store_Dialog.Tab_Boost;
        break;
      case Braredex.Vikings.Server.API.Dictionary.ItemGroup.Resource:
        this.Caption = Language.Items_Store_Dialog.Tab_Resource;
        break;
      case Braredex.Vikings.Server.API.Dictionary.ItemGroup.Material:
        this.Caption = Language.Items_Store_Dialog.Tab_Treasure;
        break;
    }
  }
}
