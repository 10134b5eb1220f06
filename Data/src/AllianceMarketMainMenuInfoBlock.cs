/*
 * Shows the explanatory text at the top of the clan store main menu. The text is stored in one
 * Property<string> with a string wrapper, inside a block of fixed preferred size.
 */
using EZData;

public class AllianceMarketMainMenuInfoBlock : DynamicControl
{
  private readonly Property<string> _privateInfoLabelProperty = new Property<string>();

  public Property<string> InfoLabelProperty
  {
    get
    {
      return this._privateInfoLabelProperty;
    }
  }

  public string InfoLabel
  {
    get
    {
      return this.InfoLabelProperty.GetValue();
    }
    set
    {
      this.InfoLabelProperty.SetValue(value);
    }
  }

  /// <summary>
  /// Fixed at 748 by 154; the third component is zero, as in the other controls here.
  /// </summary>
  public override Point PreferableSize
  {
    get
    {
      return new Point(748, 154, 0);
    }
  }

  public AllianceMarketMainMenuInfoBlock()
    : base("AlliancePanel/AllianceMarket/AllianceMarketMainMenuInfo")
  {
  }

  protected override void CreateControls()
  {
    base.CreateControls();
    this.InfoLabel = Language.ClanStore_Dialog.NewItemsAreAddedToTheClanStoreFromTheCatalogueByTheDecisionOf4thAnd5thRankPlayersInExchangeForLoyaltyPoints_OnceAddedThoseItemsMayBePurchasedWithProwessPointsByAllClanMembers;
  }
}
