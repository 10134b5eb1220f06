/*
 * Lists FreeResearcher items from the game dictionary as ResourceItem rows in a scroll, and using
 * an owned one sends a UseItem request for the panel's city. CreateControls builds the layout and
 * then fills the list, and a use click subscribes a waiting handler that returns to the previous
 * panel when the request ends.
 */
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using System;

/// <summary>
/// Same flow as the builder panel, but for FreeResearcher items.
/// </summary>
public class HireSecondResearcherPanel : CaptionPanel
{
	private Scroll _scroll;

	public HireSecondResearcherPanel()
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		base.Caption = Language.Items_Store_Dialog.Connected_Win_Name_Prophet;
		DynamicControl dynamicControl = base.AddChild(new BackgroundControl(), -1);
		dynamicControl.AddChild(new VBorderSpacingControl(16), -1);
		this._scroll = dynamicControl.AddChild<Scroll>();
		dynamicControl.AddChild(new VBottomBorderSpacingControl(12), -1);
		this.FillList();
	}

	private void FillList()
	{
		// While a bought item still waits to be used, the current list is kept rather than
		// rebuilt.
		if (BuyableItem.WaitingForUse)
		{
			return;
		}
		this._scroll.CleanChilds();
		foreach (var v in Core.Game.Dictionary.Items)
		{
			if (v.Value.Type == ItemType.FreeResearcher)
			{
				// RecvInGame items appear only if the player already owns one; other access types
				// are listed.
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
		// Money purchases are left to other handlers.
		if (data.Money)
		{
			return;
		}
		SoundManager.Instance.PlaySoundByName("apply_subject", "\0");
		Core.Server.Item.UseItem(this.Data.CityId, data.Item.Id);
		// The handler stays subscribed until the first event that is not a Request.
		Server.BasePlugin.Waiting += this.WaitUseCommandHandler;
	}

	/// <summary>
	/// Stays subscribed through Request events, unsubscribes on the first other event, and goes
	/// back only on End.
	/// </summary>
	private void WaitUseCommandHandler(string message, CommandWaitingType command, int error)
	{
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
