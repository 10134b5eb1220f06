/*
 * Shows the alliance's assaults as a scrolling list of items, with a message block in place of the
 * list when it holds no items. Subscriptions and the list request are made only when the user is
 * in an alliance, so add and delete events are the only way items come and go. Add events append
 * items whose ids are not yet shown; delete events remove the matching item. When this control's
 * Data carries "showAssault", the first panel opened for the military block after a list arrives
 * opens that assault's details, and the key is then dropped.
 */
using System.Collections.Generic;

public class MilitaryBlockAssaultListContent : DynamicControl
{
	/// <summary>
	/// Holds the message block, the assault items and the spacers after each item, so child indexes
	/// count all of them.
	/// </summary>
	private Scroll _scroll;
    private MessageBlock _message;
	
    public MilitaryBlockAssaultListContent():base("EmptyControlWithBackground")
    {
		
    }

    public override void Clean()
    {
		base.Clean();
        // Removing a handler that was never added, such as PanelOpenedHandler when no list came
        // with "showAssault", is a no-op for C# events.
        Core.Game.AssaultManager.AssaultAdd -= AssaultAddHandler;
        Core.Game.AssaultManager.AssaultDelete -= AssaultDeleteHandler;
        PanelManager.Instance.PanelOpened -= PanelOpenedHandler;
        Core.Game.AllianceManager.AllianceChanged -= AllianceChangedHandler;
    }

    protected override void CreateControls()
    {
        IsFlexibleWidth = IsFlexibleHeight = true;
        base.CreateControls();
        _scroll = new Scroll();
        AddChild(new VBorderSpacingControl(20));
        AddChild(_scroll);

        // Added to the scroll first, so it stays above every item appended later.
        _message = new HospitalMessageBlock(Language.WarBloc_Dialog.AvailableOnslaughtsIsMissing);
        _scroll.AddChild(_message);
        _message.Visible = true;

        AddChild(new VBorderSpacingControl(7));

        // Without an alliance nothing is subscribed or requested, and the message stays visible.
        if (Core.Game.User.Alliance == null)
        {
            return;
        }

        Core.Game.AssaultManager.AssaultAdd += AssaultAddHandler;
        Core.Game.AssaultManager.AssaultDelete += AssaultDeleteHandler;
        Core.Game.AllianceManager.AllianceChanged += AllianceChangedHandler;

        // Items are filled only by AssaultAdd events, never by this call's return.
        Core.Game.AssaultManager.RequestAssaultList();
    }

    private void AllianceChangedHandler(UpdateTypes v)
    {
        // Only a removal closes panels; other update types are ignored.
        if (v == UpdateTypes.Remove)
        {
            PanelManager.CloseAll();
        }
    }

    private void PanelOpenedHandler(DynamicControl v)
    {
        // Fires once: it unsubscribes on the first military block panel and opens the assault
        // stored in this control's own Data, not the opened panel's.
        if (v.Data.Get<Data.BuildingData>("buildingData") != null) {
            if (v.Data.Get<Data.BuildingData>("buildingData").Building.Type == DictionaryInfo.BuildingType.MilitaryBlock)
            {
                PanelManager.Instance.PanelOpened -= PanelOpenedHandler;
                ItemClickedHandler(Data.Get<AssaultData>("showAssault"));
            }
        }
    }

    private void AssaultDeleteHandler(string asid)
    {
        // The index counts all scroll children, so GetChild takes it directly; an unknown id
        // returns -1 and only the refresh runs.
        if (GetAssaultIndexInList(asid) >= 0)
        {
            var child = _scroll.GetChild(GetAssaultIndexInList(asid));
            _scroll.RemoveChild(child);
            child.Clean();
        }
        _scroll.Update();
        UpdateEmptyMessage();
    }

    private void AssaultAddHandler(List<AssaultData> v)
    {
        FillPanel(v);
        // Subscribed only after a list has arrived, so the assault to show can already be in the
        // list.
        if (Data != null && Data.Contain("showAssault"))
        {
            PanelManager.Instance.PanelOpened += PanelOpenedHandler;
        }
    }

    private void FillPanel(List<AssaultData> list)
    {
        // Scroll position is saved before the batch and restored after it, with updates locked in
        // between.
        _scroll.SavePosition(string.Empty);
        LockUpdate(true);

        foreach (var l in list)
        {
            // Skips ids already shown, so an add event repeating assault A next to new B adds only
            // B.
            if(IsAssaultInList(l.Id))
                continue;
            var item = new AssaultListItem(l, "Assault/AssaultListItem");
            item.Clicked += ItemClickedHandler;
            _scroll.AddChild(item);
            _scroll.AddChild(new VBorderSpacingControl(7));
        }

        LockUpdate(false);
        _scroll.RestorePosition(string.Empty);
        _scroll.ErasePosition(string.Empty);
        UpdateEmptyMessage();
    }

    private void UpdateEmptyMessage()
    {
        int count = 0;
        // Counts only assault items; the message block and spacers are ignored, so an empty list
        // gives count 0 and shows the message.
        for (int i = 0; i < _scroll.ChildCount; i++)
        {
            if (_scroll.GetChild(i) is AssaultListItem)
            {
                count++;
            }
        }
        _message.Visible = count == 0;
    }

    private bool IsAssaultInList(string assaultId)
    {
        var childs = _scroll.GetChilds<AssaultListItem>();
        for (int i = 0; i < childs.Count; i++)
        {
            if (childs[i].AssaultId == assaultId)
                return true;
        }
        return false;
    }

    private int GetAssaultIndexInList(string assaultId)
    {
        // Returns the position among all children, or -1 if no item has the id.
        for (int i = 0; i < _scroll.ChildCount; i++)
        {
            var item = _scroll.GetChild(i) as AssaultListItem;
            if (item == null)
                continue;
            if (item.AssaultId == assaultId)
                return i;
        }
        return -1;
    }

    private void ItemClickedHandler(AssaultData assaulData)
    {
        var panelData = new PanelData();
        panelData.Set("AssaultData", assaulData);
        PanelManager.Instance.OpenPanel(typeof(AssaultDetailsPanel), panelData, -1f);
        // Dropping the key stops later add events from hooking the auto-open again.
        if (Data != null && Data.Contain("showAssault"))
        {
            Data.Remove("showAssault");
        }
    }
}
