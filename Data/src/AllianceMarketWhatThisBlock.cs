/*
 * Explanation block for the market's two modes. CreateControls picks a title and a two-paragraph
 * text by substate, and Cancel returns to the previous panel.
 */
using EZData;

internal class AllianceMarketWhatThisBlock : DynamicControl
{
  /// <summary>
  /// 1 selects the catalogue explanation; any other value selects the store one.
  /// </summary>
  private int _substate;

  /// <summary>
  /// Holds the body text: two paragraphs separated by an empty line.
  /// </summary>
  private readonly Property<string> _privateMainTextProperty = new Property<string>();

  private readonly Property<string> _privateTitleLabelProperty = new Property<string>();

  private readonly Property<string> _privateCloseButtonTextProperty = new Property<string>();

  public AllianceMarketWhatThisBlock(int substate) : base("AlliancePanel/AllianceMarket/AllianceMarketWhatThis")
  {
    this._substate = substate;
  }

  public Property<string> MainTextProperty
  {
    get
    {
      return this._privateMainTextProperty;
    }
  }

  public string MainText
  {
    get
    {
      return this.MainTextProperty.GetValue();
    }
    set
    {
      this.MainTextProperty.SetValue(value);
    }
  }

  public Property<string> TitleLabelProperty
  {
    get
    {
      return this._privateTitleLabelProperty;
    }
  }

  public string TitleLabel
  {
    get
    {
      return this.TitleLabelProperty.GetValue();
    }
    set
    {
      this.TitleLabelProperty.SetValue(value);
    }
  }

  public Property<string> CloseButtonTextProperty
  {
    get
    {
      return this._privateCloseButtonTextProperty;
    }
  }

  public string CloseButtonText
  {
    get
    {
      return this.CloseButtonTextProperty.GetValue();
    }
    set
    {
      this.CloseButtonTextProperty.SetValue(value);
    }
  }

  /// <summary>
  /// Reports a size of 530 by 460, narrower than the order block's 540 by 460.
  /// </summary>
  public override Point PreferableSize
  {
    get
    {
      return new Point(530, 460, 0);
    }
  }

  /// <summary>
  /// Goes back one panel, the only action this block offers.
  /// </summary>
  public void Cancel()
  {
    PanelManager.Back();
  }

  protected override void CreateControls()
  {
    base.CreateControls();
    // Substate 1 shows the catalogue title with the procurement text; otherwise the store title
    // with the purchase text. In both cases the two localized paragraphs are joined by a blank
    // line.
    if (this._substate == 1)
    {
      this.TitleLabel = Language.ClanStore_Dialog.ItemCatalogue;
      this.MainText = Language.ClanStore_Dialog.InThisSectionThe4thAnd5thRankPlayersClanChiefAndEldersCanProcureItemsUsingLoyaltyPointsAfterWhichOtherClanMembersCanPurchaseTheseItemsInTheClanStoreForProwessPoints + "\n\n" + Language.ClanStore_Dialog.YouCanGetProwessPointsByCompletingClanTasksAndByHelpingYourFellowClansmen;
    }
    else
    {
      this.TitleLabel = Language.ClanStore_Dialog.Store;
      this.MainText = Language.ClanStore_Dialog.InTheClanStoreAnyMemberOfTheClanCanUseTheirProwessPointsToPurchaseItemsProcuredForThemFromTheItemCatalogueByTheClanChiefOrElders + "\n\n" + Language.ClanStore_Dialog.YouCanAddToLoyaltyPointsByCompletingClanTasksAndByHelpingYourFellowClansmen;
    }
    this.CloseButtonText = Language.Common.Close;
  }
}
