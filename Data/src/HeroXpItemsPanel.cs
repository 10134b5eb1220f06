/*
 * Lists every dictionary item of type HeroXp in a scroll, each row with a use button. Using an
 * item plays a sound, sends a use request for the current city, and subscribes to the server's
 * Waiting event. The first notification that is not Waiting logs the item's name, clears it, and
 * unsubscribes the handler.
 */
using System;
using System.Collections.Generic;
using DictionaryInfo;
using Braredex.Vikings.Server.API;
using UnityEngine;

public class HeroXpItemsPanel : CaptionPanel
{
    private Item _item;
    protected DynamicControl _background;
    protected Scroll _scroll;

    protected override void CreateControls()
    {
        base.CreateControls();

        Caption = Language.PalaceWarrior_BuyHeroExperience_Screen.Win_Name;

        _background = new BackgroundControl();
        AddChild(_background);

        _background.AddChild(new VBorderSpacingControl(14));

        _scroll = new Scroll();
        _background.AddChild(_scroll);

        _background.AddChild(new VBottomBorderSpacingControl(12));
        FillList();
    }

    private void FillList()
    {
        // The list is cleared first, so refilling does not duplicate rows. Each row is preceded by
        // a small spacer.
        _scroll.CleanChilds();
        foreach (Item item in GetXpItems())
        {
            var resourceItem = new ResourceItem("GameItem");
            resourceItem.SetItem(item);
            resourceItem.UseClick += ItemOnUseClick;
            _scroll.AddChild(new SpacingControl(0, 3));
            _scroll.AddChild(resourceItem);
        }

        _scroll.Update();
    }

    private void ItemOnUseClick(BaseItem.UseItemData data)
    {
        // Purchases with money are not handled here, and Result is left unset for them.
        if (data.Money)
            return;

        _item = data.Item;
        SoundManager.Instance.PlaySoundByName("apply_subject");
        Core.Server.Item.UseItem(Core.Game.User.CurrentCityId, _item.Id);
        Server.BasePlugin.Waiting += WaitUseCommandHandler;
        // Tells the item row that the click was handled.
        data.Result = true;
    }

    private void WaitUseCommandHandler(string message, CommandWaitingType command, int error)
    {
        // Intermediate Waiting notifications are skipped; only the final one ends the wait.
        if (command == CommandWaitingType.Waiting)
            return;

        if (_item != null) {
            Debug.Log(string.Format("Item used: '{0}'", _item.Name));
        }

        _item = null;
        // The handler removes itself, so each use listens for exactly one completion.
        Server.BasePlugin.Waiting -= WaitUseCommandHandler;
    }

    /// <summary>
    /// Every HeroXp item in the dictionary is listed, whether or not the user owns any.
    /// </summary>
    private List<Item> GetXpItems()
    {
        List<Item> result = new List<Item>();

        foreach (var item in Core.Game.Dictionary.Items)
        {
            if (item.Value.Type == Braredex.Vikings.Server.API.Dictionary.ItemType.HeroXp)
            {
                result.Add(item.Value);
            }
        }

        return result;
    }
}
