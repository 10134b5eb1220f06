/*
 * Shows the user's points balance for the market mode: valour when substate is 1, loyalty
 * otherwise, with a matching label, icon and underlined link. The count is set in CreateControls
 * and rewritten whenever the alliance or user change events fire, until Clean removes both
 * handlers. Clicking the link opens the explanation panel with the same substate.
 */
using EZData;
using Braredex.Vikings.Server.API.Dictionary;

internal class AllianceMarketTopBarBlock : DynamicControl
{
  private readonly Property<string> _privateLoyaltyLabelProperty = new Property<string>();

  private readonly Property<string> _privateLoyaltyCountProperty = new Property<string>();

  private readonly Property<string> _privateWhatThisLinkTextProperty = new Property<string>();

  private readonly Property<string> _privatePointsIconProperty = new Property<string>();

  /// <summary>
  /// 1 picks valour points and their icon; any other value picks loyalty.
  /// </summary>
  private int _substate;

  public AllianceMarketTopBarBlock(int substate) : base("AlliancePanel/AllianceMarket/AllianceMarketTopBar")
  {
    this._substate = substate;
  }

  public Property<string> LoyaltyLabelProperty
  {
    get
    {
      return this._privateLoyaltyLabelProperty;
    }
  }

  public string LoyaltyLabel
  {
    get
    {
      return this.LoyaltyLabelProperty.GetValue();
    }
    set
    {
      this.LoyaltyLabelProperty.SetValue(value);
    }
  }

  public Property<string> LoyaltyCountProperty
  {
    get
    {
      return this._privateLoyaltyCountProperty;
    }
  }

  public string LoyaltyCount
  {
    get
    {
      return this.LoyaltyCountProperty.GetValue();
    }
    set
    {
      this.LoyaltyCountProperty.SetValue(value);
    }
  }

  public Property<string> WhatThisLinkTextProperty
  {
    get
    {
      return this._privateWhatThisLinkTextProperty;
    }
  }

  public string WhatThisLinkText
  {
    get
    {
      return this.WhatThisLinkTextProperty.GetValue();
    }
    set
    {
      this.WhatThisLinkTextProperty.SetValue(value);
    }
  }

  public Property<string> PointsIconProperty
  {
    get
    {
      return this._privatePointsIconProperty;
    }
  }

  public string PointsIcon
  {
    get
    {
      return this.PointsIconProperty.GetValue();
    }
    set
    {
      this.PointsIconProperty.SetValue(value);
    }
  }

  /// <summary>
  /// Passes the substate under the key "substate", which AllianceMarketWhatThisPanel reads to pick
  /// its text.
  /// </summary>
  public void WhatThisClick()
  {
    PanelData settings = new PanelData();
    settings.Set("substate", this._substate);
    PanelManager.Instance.OpenPanel(typeof (AllianceMarketWhatThisPanel), settings);
  }

  public override void Clean()
  {
    Core.Game.AllianceManager.AllianceChanged -= new ParameterHandler<UpdateTypes>(this.AllianceChangedHandler);
    Core.Game.UserManager.UserChanged -= new EmptyHandler(this.UserChangedHandler);
    base.Clean();
  }

  protected override void CreateControls()
  {
    base.CreateControls();
    // Label, count and icon all follow the same substate test, so the bar stays in one mode.
    this.LoyaltyLabel = string.Format(this._substate == 1 ? Language.Common.PointsOfValour : Language.Common.PointsOfLoyalty);
    this.LoyaltyCount = Helper.ConvertIntNumberToString(this._substate == 1 ? Core.Game.User.ValourPoints : Core.Game.User.LoyaltyPoints);
    this.PointsIcon = this._substate == 1 ? "doblest" : "loyalnost";
    this.WhatThisLinkText = "[u]" + Language.ClanStore_Dialog.WhatsThis + "[/u]";
    // Both subscriptions are undone in Clean. Otherwise the events would keep a reference to this
    // block and keep writing to it.
    Core.Game.AllianceManager.AllianceChanged += new ParameterHandler<UpdateTypes>(this.AllianceChangedHandler);
    Core.Game.UserManager.UserChanged += new EmptyHandler(this.UserChangedHandler);
  }

  /// <summary>
  /// Recomputes the count from the current balance.
  /// </summary>
  private void UserChangedHandler()
  {
    this.LoyaltyCount = Helper.ConvertIntNumberToString(this._substate == 1 ? Core.Game.User.ValourPoints : Core.Game.User.LoyaltyPoints);
  }

  /// <summary>
  /// Unlike the order block, this handler refreshes the count for every UpdateTypes value it
  /// receives.
  /// </summary>
  private void AllianceChangedHandler(UpdateTypes v)
  {
    this.LoyaltyCount = Helper.ConvertIntNumberToString(this._substate == 1 ? Core.Game.User.ValourPoints : Core.Game.User.LoyaltyPoints);
  }
}
