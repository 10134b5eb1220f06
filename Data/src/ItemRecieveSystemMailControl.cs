/*
 * Info block that shows one item with its name and image. For a position-change mail the item is
 * the user's new clan role and its icon; for any other mail handled here, it is a gift from
 * another player.
 */
using System;
using EZData;
using UnityEngine;
using Data;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

public class ItemRecieveSystemMailControl : InfoSystemMailControl
{
    private readonly Property<string> _privateItemNameProperty = new Property<string>();
    private readonly Property<Texture2D> _privateItemImageProperty = new Property<Texture2D>();

    public ItemRecieveSystemMailControl()
        : base("ItemRecieveBlock")
    {
    }

    public Property<string> ItemNameProperty
    {
        get { return _privateItemNameProperty; }
    }

    public string ItemName
    {
        get { return ItemNameProperty.GetValue(); }
        set { ItemNameProperty.SetValue(value); }
    }

    public Property<Texture2D> ItemImageProperty
    {
        get { return _privateItemImageProperty; }
    }

    public Texture2D ItemImage
    {
        get { return ItemImageProperty.GetValue(); }
        set { ItemImageProperty.SetValue(value); }
    }

    public override Point PreferableSize
    {
        get { return new Point(768, 525); }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        if (System.SubType == SystemMailType.MemberChangedPosition)
        {
            Info = " [FFE49C]"
                    + String.Format(Language.MailMoreDetailed_Dialogs.YourPositionInClanBeenChanged, "\n[FFBD30]" + "[" + System.Alliance.Tag + "] " + System.Alliance.Name + "[-]\n")
                    + "[-] ";

            // MemberRole, cast to int, indexes both the localized position names and
            // AlliancePositinsIcons, so both lists must be ordered by role.
            ItemName = Language.Alliance_PlayerIn_Dialog.Positions[(int)System.Alliance.MemberRole];
            SetImage(ItemImageProperty, Core.Game.Dictionary.AlliancePositinsIcons[(int)System.Alliance.MemberRole]);
        }
        else
        {
            // The sender's name fills the placeholder of the localized gift sentence.
            Info = String.Format(Language.MailMoreDetailed_Dialogs.PlayerSentYouGift, DataHelper.GetUserName(System.User));

            // The item is always looked up by id 120, so every non-position mail shown by this
            // block shows that same item.
            DictionaryInfo.Item item = DataHelper.GetItemInfo(120);
            ItemName = item.Name;
            SetImage(ItemImageProperty, item.IconURL);
        }
    }
}
