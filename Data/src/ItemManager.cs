/*
 * Applies each batch from the server's item event to User.Items and then raises ItemsChanged once
 * with the same update type and the ids in batch order. Add and Update both merge into an existing
 * item or store the sent one, and Remove deletes by id.
 */
using System.Collections.Generic;
using Data;

/// <summary>
/// Keeps User.Items in step with the server's item events and reports the ids that changed.
/// </summary>
public class ItemManager : BaseManager
{
    public ItemManager()
    {
        Core.Server.Item.ItemsChanged += ItemsChangedHandler;
    }

    public event UpdateHandler<List<int>> ItemsChanged;

    private void ItemsChangedHandler(UpdateTypes type, ItemEventData data)
    {
        var items = new List<int>();
        foreach (var itemData in data.List)
        {
            switch (type)
            {
                case UpdateTypes.Add:
                case UpdateTypes.Update:
                    if (User.Items.ContainsKey(itemData.Id))
                        User.Items[itemData.Id].Update(itemData);
                    else
                        User.Items[itemData.Id] = itemData;
                    break;
                case UpdateTypes.Remove:
                    User.Items.Remove(itemData.Id);
                    break;
            }
            // Every id in the batch is reported, removed ones included, and also for update types
            // the switch does not handle.
            items.Add(itemData.Id);
        }
        if (ItemsChanged != null)
        {
            ItemsChanged(type, items);
        }
    }
}
