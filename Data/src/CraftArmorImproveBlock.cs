/*
 * Lets the player craft an armor piece either with gold or with money. CreateControls adds a
 * percentage block, shows the craft time after speed bonuses and the money price, and subscribes
 * to craft changes and server errors. UpdatePercentage stores the chosen materials and refreshes
 * the percentage block. The two click handlers then turn those materials into a JSON array and
 * call CraftManager.CraftArmor, with GiveOut for gold and BuyOut for money. _craftStarted is
 * shared between the gold click and the event handlers, so repeated gold clicks send no second
 * request until a craft is removed or a server error arrives.
 */
using System;
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;
using Data;
using EZData;

public class CraftArmorImproveBlock : DynamicControl
{
	private readonly DictionaryInfo.Armor _armor;

	private CraftPercentageBlock _percentageBlock;

	private readonly Property<string> _privateImproveTimeProperty = new Property<string>();

	private readonly Property<string> _privateImproveTextProperty = new Property<string>();

	private readonly Property<string> _privateDonateImproveButtonTextProperty = new Property<string>();

	private readonly Property<string> _privateImproveButtonTextProperty = new Property<string>();

	private readonly Property<string> _privateDonatePriceProperty = new Property<string>();

	private readonly Property<string> _privateRightTextProperty = new Property<string>();

	private readonly Property<string> _privateLeftTextProperty = new Property<string>();

	private int _materialsCount;

	private readonly Dictionary<MaterialClassType, int> _enabledMaterials = new Dictionary<MaterialClassType, int>();

	/// <summary>
	/// Stays null until UpdatePercentage runs; both click handlers do nothing while it is null.
	/// </summary>
	private Dictionary<MaterialSlot, CraftSelectedMaterial> _craftSelected;

	private bool _craftStarted;

	public Property<string> ImproveTimeProperty
	{
		get
		{
			return this._privateImproveTimeProperty;
		}
	}

	public string ImproveTime
	{
		get
		{
			return this.ImproveTimeProperty.GetValue();
		}
		set
		{
			this.ImproveTimeProperty.SetValue(value);
		}
	}

	public Property<string> ImproveTextProperty
	{
		get
		{
			return this._privateImproveTextProperty;
		}
	}

	public string ImproveText
	{
		get
		{
			return this.ImproveTextProperty.GetValue();
		}
		set
		{
			this.ImproveTextProperty.SetValue(value);
		}
	}

	public Property<string> DonateImproveButtonTextProperty
	{
		get
		{
			return this._privateDonateImproveButtonTextProperty;
		}
	}

	public string DonateImproveButtonText
	{
		get
		{
			return this.DonateImproveButtonTextProperty.GetValue();
		}
		set
		{
			this.DonateImproveButtonTextProperty.SetValue(value);
		}
	}

	public Property<string> ImproveButtonTextProperty
	{
		get
		{
			return this._privateImproveButtonTextProperty;
		}
	}

	public string ImproveButtonText
	{
		get
		{
			return this.ImproveButtonTextProperty.GetValue();
		}
		set
		{
			this.ImproveButtonTextProperty.SetValue(value);
		}
	}

	public Property<string> DonatePriceProperty
	{
		get
		{
			return this._privateDonatePriceProperty;
		}
	}

	public string DonatePrice
	{
		get
		{
			return this.DonatePriceProperty.GetValue();
		}
		set
		{
			this.DonatePriceProperty.SetValue(value);
		}
	}

	public Property<string> RightTextProperty
	{
		get
		{
			return this._privateRightTextProperty;
		}
	}

	public string RightText
	{
		get
		{
			return this.RightTextProperty.GetValue();
		}
		set
		{
			this.RightTextProperty.SetValue(value);
		}
	}

	public Property<string> LeftTextProperty
	{
		get
		{
			return this._privateLeftTextProperty;
		}
	}

	public string LeftText
	{
		get
		{
			return this.LeftTextProperty.GetValue();
		}
		set
		{
			this.LeftTextProperty.SetValue(value);
		}
	}

	public override Point PreferableSize
	{
		get
		{
			// Height grows by 40 per material boost over a base of 325. For example, three boosts
			// give 325 + 120 = 445.
			return new Point(738, 325 + this._materialsCount * 40, 0);
		}
	}

	public CraftArmorImproveBlock(DictionaryInfo.Armor armor) : base("BuildingsPanel/Blacksmith/Craft/CraftArmorPanel/CraftArmorImproiveBlock")
	{
		this._armor = armor;
	}

	public void ImproveClick()
	{
		if (this._craftSelected != null)
		{
			// Gold is checked against the armor's ResourcePrice in the current city. A shortfall
			// opens the resource buy panel for the armor's Obtains and stops here.
			bool flag = this.IsResourcesEnough(ResourceType.Gold, this._armor.ResourcePrice.Value, Core.Game.User.CurrentCityId);
			if (!flag)
			{
				PanelManager.OpenResourceBuyPanel(Core.Game.User.CurrentCityId, this._armor.Obtains, 1);
				return;
			}
			JSONArray jsonarray = new JSONArray();
			// A selected slot whose material is not present aborts the whole click and opens the
			// material info panel, even if earlier slots were already added. Only enabled slots go
			// into the array, as "mid" for the type, "clid" for the class and "c" for the count.
			foreach (KeyValuePair<MaterialSlot, CraftSelectedMaterial> current in this._craftSelected)
			{
				if (!current.Value.Present)
				{
					PanelManager.Instance.OpenPanel(typeof(MaterialInfoPanel), null, -1f);
					return;
				}
				if (current.Value.Enabled)
				{
					JSONClass jSONClass = new JSONClass();
					jSONClass["mid"] = (int)current.Value.Type;
					jSONClass["clid"] = (int)current.Value.ClassType;
					jSONClass["c"] = current.Value.Count;
					jsonarray.Add(jSONClass);
				}
			}
			// While anything is in the craft queue, no request is sent. The alert runs
			// SpeedupCurrentCraft on yes and goes back on no.
			if (Core.Game.User.CraftQueue.Count > 0)
			{
				PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.AtThisMomentSomeItemIsAlreadyCreatingInForgeIfYouWantToCraftAnotherItemYouCanSpeedUpCurrentProcess, new System.Action(this.SpeedupCurrentCraft), Language.Common.Yes, delegate
				{
					PanelManager.Back();
				}, Language.Common.Noo, true);
				return;
			}
			// The flag is set even when the request was skipped. Only CraftManagerOnCraftChanged
			// or ErrorHandler clear it.
			if (!this._craftStarted)
			{
				Core.Game.CraftManager.CraftArmor(this._armor.Id, Core.Game.User.CurrentCityId, ObtainType.GiveOut, jsonarray);
				SoundManager.Instance.PlaySoundByName("thing_create_start", "\0");
			}
			this._craftStarted = true;
		}
	}

	public void DonateImproveClick()
	{
		if (this._craftSelected != null)
		{
			bool flag = this.IsMoneyEnough(this._armor.MoneyPrice.Value);
			if (!flag)
			{
				// The armor id is recorded as the billing trigger before the not-enough-money
				// dialog opens.
				BillingStatistics.SetTriggerType(DepositTriggerType.CraftItemImprove, new string[]
				{
					this._armor.Id.ToString()
				});
				PanelManager.OpenNotEnoughtMoneyDialog(null, null);
				return;
			}
			// The array is built the same way as in ImproveClick. This path then sends the request
			// at once, without the craft-queue check and without the _craftStarted flag.
			JSONArray jsonarray = new JSONArray();
			foreach (KeyValuePair<MaterialSlot, CraftSelectedMaterial> current in this._craftSelected)
			{
				if (!current.Value.Present)
				{
					PanelManager.Instance.OpenPanel(typeof(MaterialInfoPanel), null, -1f);
					return;
				}
				if (current.Value.Enabled)
				{
					JSONClass jSONClass = new JSONClass();
					jSONClass["mid"] = (int)current.Value.Type;
					jSONClass["clid"] = (int)current.Value.ClassType;
					jSONClass["c"] = current.Value.Count;
					jsonarray.Add(jSONClass);
				}
			}
			Core.Game.CraftManager.CraftArmor(this._armor.Id, Core.Game.User.CurrentCityId, ObtainType.BuyOut, jsonarray);
		}
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		// The percentage block is created with _enabledMaterials and started before any materials
		// are chosen.
		this._percentageBlock = new CraftPercentageBlock(this._armor, this._enabledMaterials, true);
		this.AddChild(new VBorderSpacingControl(15), -1);
		this.AddChild(this._percentageBlock, -1);
		this._percentageBlock.StartUpdate(0f, 0f);
		this._materialsCount = this._armor.MaterialBoosts.Count;
		// The three bonuses are summed as percentages and turned into a divisor. For example, 10 +
		// 5 + 15 = 30 becomes 0.3, so a 1300-second armor shows 1300 / 1.3 = 1000 seconds.
		float speedBonus = (float)DataHelper.GetBoostBonus(BoostType.ArmorCraftTime) + DataHelper.GetHeroBonusValue(HeroSkillsType.CraftingArmor, null) + DataHelper.GetBuildingBonusSum(DictionaryInfo.BuildingType.Forge, DictionaryInfo.BuildingBonusType.CraftSpeed, base.Data.CityId);
		speedBonus /= 100f;
		string improveTime = Helper.SecondsToString((float)this._armor.Time / (1f + speedBonus), " ");
		this.ImproveTime = improveTime;
		// The price is formatted with zero decimals and a comma separator, so 12500 shows as
		// 12,500.
		this.DonatePrice = Helper.FormatNumberWithSeparator(this._armor.MoneyPrice.Value, 0, ",");
		Core.Game.CraftManager.CraftChanged += new UpdateHandler<int>(this.CraftManagerOnCraftChanged);
		Core.Server.Error.Error += new ParameterHandler<int>(this.ErrorHandler);
	}

	private void ErrorHandler(int v)
	{
		// Any server error, whatever its code, clears the flag and allows a gold craft request
		// again.
		this._craftStarted = false;
	}

	private void CraftManagerOnCraftChanged(UpdateTypes type, int data)
	{
		switch (type)
		{
		// Add marks a craft as running and Remove clears the flag. Modify and any other type leave
		// the flag unchanged.
		case UpdateTypes.Add:
			this._craftStarted = true;
			return;
		case UpdateTypes.Modify:
			return;
		case UpdateTypes.Remove:
			this._craftStarted = false;
			return;
		default:
			return;
		}
	}

	private bool IsResourcesEnough(ResourceType type, int count, int cityId)
	{
		int resourceCount = DataHelper.GetResourceCount(type, cityId);
		// Equal amounts count as enough.
		return count <= resourceCount;
	}

	private bool IsMoneyEnough(int count)
	{
		int gold = Core.Game.User.Money;
		return count <= gold;
	}

	internal void UpdatePercentage(Dictionary<MaterialSlot, CraftSelectedMaterial> selectedMaterials)
	{
		this._craftSelected = selectedMaterials;
		// Counts the selected materials per class, skipping Helper slots; helperPresent turns
		// false if any Helper slot is not present. For example, two present slots of one class
		// plus an absent Helper give that class a count of 2 and helperPresent false.
		Dictionary<MaterialClassType, int> classCounts = new Dictionary<MaterialClassType, int>();
		bool helperPresent = true;
		foreach (KeyValuePair<MaterialSlot, CraftSelectedMaterial> current in selectedMaterials)
		{
			if (current.Value.ClassType != MaterialClassType.Helper)
			{
				if (!classCounts.ContainsKey(current.Value.ClassType))
				{
					classCounts.Add(current.Value.ClassType, 1);
				}
				else
				{
					classCounts[current.Value.ClassType]++;
				}
			}
			else if (!current.Value.Present)
			{
				helperPresent = false;
			}
		}
		// This needs CreateControls to have run first, because _percentageBlock is created there.
		this._percentageBlock.UpdatePercentage(classCounts, helperPresent);
		this._percentageBlock.StartUpdate(0f, 0f);
	}

	public void SpeedupCurrentCraft()
	{
		CraftData craftData = null;
		// Takes the first entry in the queue's enumeration order and goes back to close the alert.
		// It opens the speedup for that craft only when the queue was not empty.
		foreach (KeyValuePair<int, CraftData> current in Core.Game.User.CraftQueue)
		{
			craftData = current.Value;
			break;
		}
		PanelManager.Back();
		if (craftData != null)
		{
			PanelManager.CraftSpeedup(Core.Game.User.CurrentCityId, craftData.Key);
		}
	}
}
