/*
 * Links the NotificationPanel on the same object to a data-context collection. Bind hands the
 * collection to the panel's Items and forwards each insertion to TryToShowNotification. Unbind
 * detaches the handler and drops the reference.
 */
using EZData;
using UnityEngine;
using Collection = EZData.Collection;

[AddComponentMenu("NGUI/NData/ItemsSource Binding")]
[System.Serializable]
public class NotificationPanelItemsBinding : NguiBinding
{
    private NotificationPanel _notificationPanel;
    protected Collection _collection;
    protected bool _isCollectionSelecting;


    public override void Awake()
    {
        base.Awake();
        _notificationPanel = GetComponent<NotificationPanel>();
        if (_notificationPanel == null)
        {
            // Fails at Awake when the panel component is absent, since every later call uses it.
            throw new MissingComponentException(string.Format("ProgressPanel component is missing in {0}", name));
        }
    }

    protected override void Bind()
    {
        base.Bind();
        NguiDataContext connectDataContext = GetContext(Path);
        if (connectDataContext == null)
            return;
        _collection = connectDataContext.FindCollection(Path, this);
        if (_collection == null)
            return;

        _collection.OnItemInsert += OnItemInsert;

        // The `as` cast yields null when the bound collection is not a Collection of
        // NotificatonItem.
        _notificationPanel.Items = _collection as EZData.Collection<NotificatonItem>;
    }

    protected override void Unbind()
    {
        base.Unbind();
        if (_collection != null)
        {
            _collection.OnItemInsert -= OnItemInsert;
            _collection = null;
        }
    }

    private void OnItemInsert(int position, Context inserteditem)
    {
        // The insert position is ignored. The panel shows the item only if it is Free.
        _notificationPanel.TryToShowNotification(inserteditem as NotificatonItem);
    }
}
