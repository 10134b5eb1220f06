/*
 * Lists the free-worker items the player can use to hire a second builder. Each item in the scroll
 * raises UseClick, which sends a use request to the server. The panel then listens to the plugin's
 * Waiting events until the command finishes, and goes back to the previous panel when it ends.
 */
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using System;

public class HireSecondBuilderPanel : CaptionPanel
{
	private Scroll _scroll;

	public HireSecondBuilderPanel()
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		base.Caption = Language.Items_Store_Dialog.Connected_Win_Name_SecondConstructor;
		DynamicControl dynamicControl = base.AddChild(new BackgroundControl(), -1);
		dynamicControl.AddChild(new VBorderSpacingControl(16), -1);
		this._scroll = dynamicControl.AddChild<Scroll>();
		dynamicControl.AddChild(new VBottomBorderSpacingControl(12), -1);
		this.FillList();
	}

	private void FillList()
	{
		// While another item use is still pending, the existing list is kept as it is rather than
		// being cleared and rebuilt.
		if (BuyableItem.WaitingForUse)
		{
			return;
		}
		this._scroll.CleanChilds();
		foreach (var v in Core.Game.Dictionary.Items)
		{
			if (v.Value.Type == ItemType.FreeWorker)
			{
				// Items obtainable only in game (RecvInGame) appear only if the user already holds
				// them; items with any other access type are always listed.
				if (v.Value.AccessType != ItemAccessTypes.RecvInGame || Core.Game.User.Items.ContainsKey(v.Value.Id))
				{
					ResourceItem resourceItem = new ResourceItem("GameItem");
					resourceItem.SetItem(v.Value);
					resourceItem.UseClick += this.UseClickHandler;
					this._scroll.AddChild(resourceItem, -1);
				}
			}
		}
		this._scroll.Update();
	}

	private void UseClickHandler(BaseItem.UseItemData data)
	{
		// Uses paid with money are not handled here, so no request or subscription is made.
		if (data.Money)
		{
			return;
		}
		SoundManager.Instance.PlaySoundByName("apply_subject", "\0");
		Core.Server.Item.UseItem(this.Data.CityId, data.Item.Id);
		// The subscription is added per click and removed in WaitUseCommandHandler, so each
		// request detaches its own handler once it gets a non-Request event.
		Server.BasePlugin.Waiting += this.WaitUseCommandHandler;
	}

	private void WaitUseCommandHandler(string message, CommandWaitingType command, int error)
	{
		// Request events mean the command is still in flight. Any later event detaches the
		// handler, but only End closes the panel, so an error leaves the panel open.
		if (command == CommandWaitingType.Request)
		{
			return;
		}
		Server.BasePlugin.Waiting -= this.WaitUseCommandHandler;
		if (command != CommandWaitingType.End)
		{
			return;
		}
		PanelManager.Back();
	}
}
