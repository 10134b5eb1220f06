/*
 * Lists the armor that can go into one hero slot and lets the user put on, take off or dismantle
 * the selected piece. CreateControls reads "protectionType" and "slotId" from Data and builds the
 * list. Each action subscribes Waiting and then sends a server request. Waiting rebuilds the list
 * on the next non-None reply and then unsubscribes itself. The selection lives in
 * SelectedItemEzVariableContext, and SelectItem clears IsSelected on the previous item before
 * flagging the new one.
 */
using System;
using System.Collections.Generic;
using Data;
using DictionaryInfo;
using EZData;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class HeroInventoryItemsBlock : DynamicControl
{
	private ProtectionType _protectionType;

	private int _slotId;

	private readonly Collection<HeroItemCharacteristic> _privateItemCharacteristics = new Collection<HeroItemCharacteristic>(false);

	private readonly Property<Vector3> _privateTopAnchorPositionProperty = new Property<Vector3>();

	private readonly Collection<HeroArmorItem> _privateItems = new Collection<HeroArmorItem>(false);

	/// <summary>
	/// Holds the selected item for bindings. It starts out null.
	/// </summary>
	public readonly VariableContext<HeroArmorItem> SelectedItemEzVariableContext = new VariableContext<HeroArmorItem>(null);

	private readonly Point _size = new Point(0, 0, 0);

	public HeroInventoryItemsBlock()
		: base("Hero/InventoryItemsBlock")
	{
	}

	public Collection<HeroItemCharacteristic> ItemCharacteristics
	{
		get
		{
			return _privateItemCharacteristics;
		}
	}

	public Property<Vector3> TopAnchorPositionProperty
	{
		get
		{
			return _privateTopAnchorPositionProperty;
		}
	}

	public Vector3 TopAnchorPosition
	{
		get
		{
			return TopAnchorPositionProperty.GetValue();
		}
		set
		{
			TopAnchorPositionProperty.SetValue(value);
		}
	}

	public Collection<HeroArmorItem> Items
	{
		get
		{
			return _privateItems;
		}
	}

	public HeroArmorItem SelectedItem
	{
		get
		{
			return SelectedItemEzVariableContext.Value;
		}
		set
		{
			SelectedItemEzVariableContext.Value = value;
		}
	}

	/// <summary>
	/// Requires a selection. A hero marching to a neutral target gets an alert instead. An item
	/// whose MinHeroLevel exceeds the hero's level is ignored without any message. Waiting is
	/// subscribed before the request is sent.
	/// </summary>
	public void PutOnClick()
	{
		if (SelectedItem == null)
		{
			Core.LogError("No item selected to put on it!!");
			return;
		}
		HeroData hero = Core.Game.User.CurrentCity.Hero;
		if (hero.State == HeroStateType.MarchToNeutral)
		{
			PanelManager.OpenAlertDialog(string.Empty, Language.Message.ImpossiblePutThingOnWhileHeroOnMarch, PanelManager.Back, Language.Common.Close, null, null, false);
			return;
		}
		Armor armor = Core.Game.Dictionary.Armors[SelectedItem.Armor.Id];
		if (armor.MinHeroLevel > hero.Level)
		{
			return;
		}
		Server.BasePlugin.Waiting += Waiting;
		Core.Server.Hero.AddArmor(Data.CityId, SelectedItem.Armor.Key, _slotId);
	}

	/// <summary>
	/// Requires a selection and shows an alert while the hero is marching. The request names only
	/// the slot, not the selected item's Key.
	/// </summary>
	public void PullOffClick()
	{
		if (SelectedItem == null)
		{
			Core.LogError("No item selected to pool off!!");
			return;
		}
		HeroData hero = Core.Game.User.CurrentCity.Hero;
		if (hero.State == HeroStateType.MarchToNeutral)
		{
			PanelManager.OpenAlertDialog(string.Empty, Language.Message.ImpossibleRemoveItemOnWhileHeroOnMarch, PanelManager.Back, Language.Common.Close, null, null, false);
			return;
		}
		Server.BasePlugin.Waiting += Waiting;
		Core.Server.Hero.RemoveArmor(Data.CityId, _slotId);
	}

	/// <summary>
	/// The selection is checked only after the user confirms. A worn item is dismantled by slot, an
	/// unworn one by its Key.
	/// </summary>
	public void DestroyClick()
	{
		PanelManager.OpenAlertDialog("Разборка вещи", Language.Message.YouSureYouWantToDismantleItemYouWillBeRefundedPartiallyOfMaterialsTakenForItemCreation, delegate
		{
			if (SelectedItem == null)
			{
				return;
			}
			Server.BasePlugin.Waiting += Waiting;
			if (SelectedItem.IsWeared)
			{
				Core.Server.Craft.DestoryArmorOnHero(Data.CityId, _slotId);
			}
			else
			{
				Core.Server.Craft.DestroyArmor(Data.CityId, SelectedItem.Armor.Key);
			}
			PanelManager.Back();
		}, Language.Common.Yes, PanelManager.Back, Language.Common.Noo, false);
	}

	/// <summary>
	/// A None command returns early and leaves the handler subscribed. Any other reply rebuilds the
	/// list, and for "act.arr" or "act.har2" an empty list also closes the panel. The finally block
	/// unsubscribes even if UpdateInventory throws.
	/// </summary>
	private void Waiting(string message, CommandWaitingType command, int error)
	{
		if (command == CommandWaitingType.None)
		{
			return;
		}
		try
		{
			UpdateInventory();
			if (message.Equals("act.arr") || message.Equals("act.har2"))
			{
				if (Items.Count == 0)
				{
					PanelManager.Back();
				}
				return;
			}
		}
		finally
		{
			Server.BasePlugin.Waiting -= Waiting;
		}
	}

	public override Point PreferableSize
	{
		get
		{
			return _size;
		}
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		_protectionType = Data.Get<ProtectionType>("protectionType");
		_slotId = Data.Get<int>("slotId");
		UpdateInventory();
	}

	private void SelectFirstItem()
	{
		if (Items.Count > 0)
		{
			SelectItem(Items.GetItem(0));
		}
	}

	/// <summary>
	/// Builds the list in two passes. First come items worn in _slotId, flagged IsWeared, then
	/// every owned armor whose dictionary ProtectionType matches. The list is sorted by ClassType,
	/// highest first, and the worn item is then moved back to the front. Example: worn class 1 plus
	/// owned classes 3 and 2 ends as 1, 3, 2. If several worn items share the slot, only the last
	/// one is moved. With an empty list, SelectedItem keeps its previous value.
	/// </summary>
	private void UpdateInventory()
	{
		Items.Clear();
		HeroData hero = Core.Game.User.GetCity(Data.CityId).Hero;
		List<HeroArmorItem> list = new List<HeroArmorItem>();
		HeroArmorItem wornItem = null;
		foreach (ArmorData armor in Core.Game.User.GetCity(Data.CityId).Hero.Armors.List)
		{
			if (armor.SlotId != _slotId)
			{
				continue;
			}
			HeroArmorItem wornArmorItem = (wornItem = new HeroArmorItem(armor, hero)
			{
				IsWeared = true
			});
			wornArmorItem.Clicked += SelectItem;
			list.Add(wornArmorItem);
		}
		foreach (KeyValuePair<int, ArmorData> item in Core.Game.User.Armor)
		{
			Armor armorInfo = Core.Game.Dictionary.Armors[item.Value.Id];
			if (armorInfo.ProtectionType != _protectionType)
			{
				continue;
			}
			HeroArmorItem ownedArmorItem = new HeroArmorItem(item.Value, hero)
			{
				IsWeared = false
			};
			ownedArmorItem.Clicked += SelectItem;
			list.Add(ownedArmorItem);
		}
		list.Sort((HeroArmorItem i1, HeroArmorItem i2) => i2.Armor.ClassType.CompareTo(i1.Armor.ClassType));
		if (wornItem != null)
		{
			list.Remove(wornItem);
			list.Insert(0, wornItem);
		}
		foreach (HeroArmorItem armorItem in list)
		{
			Items.Add(armorItem);
		}
		SelectFirstItem();
	}

	/// <summary>
	/// Places the top anchor below the selected item's characteristic lines: 262 plus 24 per line.
	/// Example: 3 lines give 334, and no selection gives 262.
	/// </summary>
	private void UpdateTopAnchorPosition()
	{
		int lineCount = ((SelectedItem != null) ? SelectedItem.ItemCharacteristics.Count : 0);
		TopAnchorPosition = new Vector3(0f, 262 + lineCount * 24, 0f);
	}

	/// <summary>
	/// item must not be null, because IsSelected is set on it right away.
	/// </summary>
	private void SelectItem(HeroArmorItem item)
	{
		if (SelectedItem != null)
		{
			SelectedItem.IsSelected = false;
		}
		SelectedItem = item;
		SelectedItem.IsSelected = true;
		UpdateTopAnchorPosition();
	}
}
