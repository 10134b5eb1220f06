/*
 * Keeps one observable list of progress items that mirrors the user's timed queues: craft,
 * research, building and demolition, unit training, marches, assaults and warrior recovery. Init
 * subscribes to each game manager's change event. Handlers turn Add and Remove notifications into
 * item creation or removal by queue key, and a few turn Update notifications into item refreshes.
 * Each created item is subscribed to Finished, so it takes itself out when its timer ends. Marches
 * heading back are parked in a private list and only join the visible list when their direction
 * changes. Panel and fullscreen events shift the widget off-screen through the bound LocalPosition
 * property.
 */
using System;
using System.Collections.Generic;

using EZData;
using Braredex.Vikings.Server.API;
using UnityEngine;
using MarchData = Data.MarchData;


public class ProgressWidget : WidgetControl {

    /// <summary>
    /// March items whose direction is Return are held here rather than in Items, so they stay
    /// tracked but are not displayed.
    /// </summary>
    private List<MarchProgressItem> _miningMarches;

    public Collection<ProgressItem> Items { get { return _privateItems; } }
    private readonly Collection<ProgressItem> _privateItems = new Collection<ProgressItem>( false );

    public Property<bool> ClickEffectEnableProperty { get { return _privateClickEffectEnableProperty; } }
    private readonly Property<bool> _privateClickEffectEnableProperty = new Property<bool>();
    public bool ClickEffectEnable {
        get { return ClickEffectEnableProperty.GetValue(); }
        set { ClickEffectEnableProperty.SetValue( value ); }
    }

    public Property<int> ItemsCountProperty { get { return _privateItemsCountProperty; } }
    private readonly Property<int> _privateItemsCountProperty = new Property<int>();
    public int ItemsCount {
        get { return ItemsCountProperty.GetValue(); }
        set { ItemsCountProperty.SetValue( value ); }
    }

    /// <summary>
    /// Must run before any of the handlers are useful, since it creates _miningMarches and
    /// subscribes to every queue source. Calling it twice would subscribe each handler twice.
    /// </summary>
    public override void Init() {
        base.Init();

        Core.Game.BuildingManager.QueueChanged += BuildingManagerOnQueueChanged;
        Core.Game.BuildingManager.DestroyChanged += DestroyBuildingChangedHandler;
        Core.Game.ResearchManager.QueueChanged += ResearchManagerOnQueueChanged;

        Core.Game.UnitsManager.QueueChanged += UnitsQueueChangedHandler;
        Core.Game.MarchManager.QueueChanged += MarchQueueChangedHandler;

        Core.Game.AssaultManager.AssaultAdd += AssaultAddHandler;
        Core.Game.AssaultManager.AssaultUpdate += AssaultUpdateHandler;
        Core.Game.AssaultManager.AssaultDelete += AssaultDeleteHandler;
        Core.Game.UnitsManager.RecoveryQueueChanged += RecoveryQueueChangedHandler;
        Core.Game.CraftManager.CraftChanged += CraftChangedHandler;

        Core.Game.AllianceManager.AllianceChanged += AllianceChangedHandler;

        Core.Game.GameStopped += GameStoppedHandler;
        PanelManager.Instance.PanelOpened += PanelChangeHandler;
        PanelManager.Instance.PanelClosed += PanelChangeHandler;
        PanelManager.Instance.OutdoorFullscreenChanged += OutdoorFullscreenChangedHandler;

        _miningMarches = new List<MarchProgressItem>();

        Visible = true;

        Items.OnItemInsert += ItemsOnInsert;
        Items.OnItemRemove += ItemsOnRemove;

    }

    private void CraftChangedHandler(UpdateTypes type, int data) {
        // Update notifications are ignored for crafts. Only additions and removals change the
        // list.
        switch( type ) {
            case UpdateTypes.Add:
                AddCraftToQueue( data );
                break;
            case UpdateTypes.Update:
                break;
            case UpdateTypes.Remove:
                RemoveCraftFromQueue( data );
                break;
        }
    }

    private void AddCraftToQueue(int queueKey) {
        // Keys no longer present in the user's craft queue are ignored, so a stale Add creates no
        // item.
        if( !Core.Game.User.CraftQueue.ContainsKey( queueKey ) ) {
            return;
        }
        var timer = Core.Game.User.CraftQueue[queueKey];
        var item = new CraftProgressItem(timer);
        item.Finished += ItemOnFinished;
        Items.Add(item);
    }

    private void RemoveCraftFromQueue(int queueKey) {
        // Only the first craft item with a matching Data.Key is removed. The break also ends the
        // enumeration right after the collection changes.
        foreach( var item in Items.Items ) {
            var progressItem = item as CraftProgressItem;
            if( progressItem == null) {
                continue;
            }
            if( progressItem.Data.Key != queueKey ) {
                continue;
            }
            Items.Remove( item );
            break;
        }
    }

    void ItemsOnInsert( int position, Context insertedItem ) {
        // The +1 and -1 assume these events fire before Items.Count reflects the change. For
        // example, inserting into 2 items yields ItemsCount 3.
        ItemsCount = Items.Count + 1;
    }

    void ItemsOnRemove( int position ) {
        ItemsCount = Items.Count - 1;
    }

    public void PressStart(){
        ClickEffectEnable = true;
    }

    public void PressEnd(){
        ClickEffectEnable = false;
    }

    public Property<Vector3> LocalPositionProperty { get { return _privateLocalPositionProperty; } }
    readonly Property<Vector3> _privateLocalPositionProperty = new Property<Vector3>();

    public Vector3 LocalPosition {
        get { return LocalPositionProperty.GetValue(); }
        set { LocalPositionProperty.SetValue( value ); }
    }

    private void GameStoppedHandler() {
        // Removes from index 0 until empty, so each item is unsubscribed and cleaned without
        // enumerating a changing collection.
        while( Items.Count > 0 ) {
            RemoveItem( Items.GetItem( 0 ) );
        }
    }

    private void ItemOnFinished(ProgressItem item) {
        // A finished item is only unsubscribed and removed, not cleaned. Only RemoveItem calls
        // Clean.
        item.Finished -= ItemOnFinished;
        Items.Remove( item );
    }

    private void RemoveItem(ProgressItem item) {
        item.Finished -= ItemOnFinished;
        item.Clean();
        Items.Remove( item );
    }

    private void PanelChangeHandler( DynamicControl data ) {
        UpdatePosition();
    }

    private void OutdoorFullscreenChangedHandler( bool v ) {
        UpdatePosition();
    }

    private void UpdatePosition() {
        // && binds tighter than ||, so this is true when fullscreen is on, or when some panel is
        // visible while the scene is not.
        var inBattleground = Ngui.gui.UpPanel.FullscreenIsOn || PanelManager.Instance.IsAnyPanelVisible && !PanelManager.Instance.IsSceneVisible;
        var localPosition = LocalPosition;
        // Only x changes: -10000 pushes the widget off-screen, and 0 restores it, while y and z
        // are kept.
        localPosition.Set( inBattleground ? -10000 : 0, localPosition.y, localPosition.z );
        LocalPosition = localPosition;
    }

    private void UpdateVisible() {
        Visible = !Ngui.gui.UpPanel.FullscreenIsOn && !PanelManager.Instance.IsAnyPanelVisible;
    }

    /* RESEARCH  */

    private void ResearchManagerOnQueueChanged( UpdateTypes type, List<int> list ) {
        // Research Update notifications are ignored. Removals are handled one key at a time.
        switch( type ) {
            case UpdateTypes.Add:
                AddResearchsToQueue( list );
                break;
            case UpdateTypes.Update:
                break;
            case UpdateTypes.Remove:
                foreach( var queueKey in list ) {
                    RemoveResearchsFromQueue( queueKey );
                }
                break;
        }
    }

    private void AddResearchsToQueue( ICollection<int> researchKeys ) {
        var user = Core.Game.User;
        foreach( var researchKey in researchKeys ) {
            // Keys missing from the research queue are skipped, so the rest of the batch is still
            // added.
            if( !user.ResearchQueue.ContainsKey( researchKey ) ) {
                continue;
            }

            var data = user.ResearchQueue[researchKey];
            var item = new ResearchProgressItem( data );
            item.Finished += ItemOnFinished;
            Items.Add( item );
        }
    }

    private void RemoveResearchsFromQueue( int queueKey ) {
        foreach( var item in Items.Items ) {
            var progressItem = item as ResearchProgressItem;
            if( progressItem == null ) {
                continue;
            }
            // Matching is on QueueKey, and only the first matching research item is removed.
            if( progressItem.QueueData.QueueKey != queueKey ) {
                continue;
            }
            Items.Remove( item );
            break;
        }
    }

    /* BUILD */
    private void BuildingManagerOnQueueChanged( UpdateTypes type, int cityId, List<int> list ) {
        // The building queue and the demolition queue share AddBuildingsToQueue and
        // RemoveBuildingFromQueue, told apart by the isDestroy flag passed here as false.
        switch( type ) {
            case UpdateTypes.Add:
                foreach( var queueKey in list ) {
                    AddBuildingsToQueue( cityId, queueKey, false );
                }
                break;
            case UpdateTypes.Update:
                break;
            case UpdateTypes.Remove:
                foreach( var queueKey in list ) {
                    RemoveBuildingFromQueue( cityId, queueKey, false );
                }
                break;
        }
    }

    private void AddBuildingsToQueue( int cityId, int queueKey, bool isDestroy ) {
        var user = Core.Game.User;
        var city = user.GetCity( cityId );

        Data.BuildingData data = null;

        // isDestroy selects which city dictionary is read. The two checks are exclusive, so at
        // most one assigns data.
        if( !isDestroy && city.BuildingsQueue.ContainsKey( queueKey ) ) {
            data = city.BuildingsQueue[queueKey];
        }

        if( isDestroy && city.DestroyQueue.ContainsKey( queueKey ) ) {
            data = city.DestroyQueue[queueKey];
        }

        // A key absent from the chosen queue leaves data null and creates no item.
        if( data == null ) {
            return;
        }

        var item = new BuildingProgressItem( data, isDestroy );
        item.Finished += ItemOnFinished;
        Items.Add( item );
    }

    private void RemoveBuildingFromQueue( int cityId, int queueKey, bool isDestroy ) {
        foreach( var item in Items.Items ) {
            var progressItem = item as BuildingProgressItem;

            if( progressItem == null ) {
                continue;
            }

            // Upgrade and demolition items can coexist for the same building. Filtering on
            // IsDestroy first keeps one kind from removing the other.
            if( progressItem.IsDestroy != isDestroy ) {
                continue;
            }

            // Upgrades match on QueueKey and demolitions on DestroyKey, mirroring the dictionaries
            // they were read from.
            if( !isDestroy ) {
                if( progressItem.QueueData.QueueKey != queueKey ) {
                    continue;
                }
            } else {
                if( progressItem.QueueData.DestroyKey != queueKey ) {
                    continue;
                }
            }
            Items.Remove( item );
            break;
        }
    }

    private void DestroyBuildingChangedHandler( UpdateTypes type, int cityId, List<int> list ) {
        switch( type ) {
            // Same flow as the building queue, with isDestroy set to true so DestroyQueue and
            // DestroyKey are used.
            case UpdateTypes.Add:
                foreach( var queueKey in list ) {
                    AddBuildingsToQueue( cityId, queueKey, true );
                }
                break;
            case UpdateTypes.Update:
                break;
            case UpdateTypes.Remove:
                foreach( var queueKey in list ) {
                    RemoveBuildingFromQueue( cityId, queueKey, true );
                }
                break;
        }
    }

    /* UNIT */
    private void UnitsQueueChangedHandler( UpdateTypes type, int cityId, List<int> list ) {
        // Training queue: Update is ignored, Add reads the city's UnitsQueue, and Remove drops the
        // first item with that QueueKey.
        switch( type ) {
            case UpdateTypes.Add:
                foreach( var queueKey in list ) {
                    AddUnitToQueue( cityId, queueKey );
                }
                break;
            case UpdateTypes.Update:
                break;
            case UpdateTypes.Remove:
                foreach( var queueKey in list ) {
                    RemoveUnitFromQueue( cityId, queueKey );
                }
                break;
        }
    }

    private void AddUnitToQueue( int cityId, int queueKey ) {
        var city = Core.Game.User.GetCity( cityId );

        if( !city.UnitsQueue.ContainsKey( queueKey ) ) {
            return;
        }
        var data = city.UnitsQueue[queueKey];
        var item = new TrainingProgressItem( data );
        item.Finished += ItemOnFinished;
        Items.Add( item );
    }

    private void RemoveUnitFromQueue( int cityId, int queueKey ) {
        foreach( var item in Items.Items ) {
            var progressItem = item as TrainingProgressItem;
            if( progressItem == null ) {
                continue;
            }
            if( progressItem.QueueData.QueueKey != queueKey ) {
                continue;
            }
            Items.Remove( item );
            break;
        }
    }

    private void AllianceChangedHandler( UpdateTypes type ) {
        // Runs only when the user has no alliance. Every assault march item is then removed.
        if( Core.Game.User.Alliance != null ) {
            return;
        }

        var hasChanges = true;
        // After each removal the scan restarts from the start instead of continuing the
        // enumeration. With two assault items this makes three passes: one removal each, then a
        // pass that finds none.
        while( hasChanges ) {
            hasChanges = false;
            foreach( var item in Items.Items ) {
                if( item is MarchProgressItem ) {
                    var miningItem = ( MarchProgressItem )item;
                    if( miningItem == null ) {
                        continue;
                    }

                    if( miningItem.QueueData.IsAssault ) {
                        Items.Remove( miningItem );
                        hasChanges = true;
                        break;
                    }
                }
            }
        }
    }

    private void AssaultUpdateHandler( AssaultData assaultData ) {
        // Process current user march
        foreach( var march in Core.Game.User.CurrentCity.March ) {
            if( !march.Value.IsAssault ) {
                continue;
            }
            var marchAssaultId = march.Value.AssaultId;
            if( assaultData.Id == marchAssaultId ) {
                UpdateAssaultMarch( march.Value, assaultData );
                break;
            }
        }
    }

    private void AssaultDeleteHandler( string assault ) {
        for( var i = 0; i < Items.Count; i++ ) {
            // Indexing by position avoids an enumerator. The matching item is only refreshed with
            // Update, not removed.
            var item = Items.GetItem( i ) as MarchProgressItem;
            if( item == null ) {
                continue;
            }

            if( item.QueueData.AssaultId != assault ) {
                continue;
            }

            item.Update();
            break;
        }
    }

    private void UpdateAssaultMarch( MarchData march, AssaultData assault ) {
        foreach( var item in Items.Items ) {
            if( item is MarchProgressItem ) {
                var miningItem = ( MarchProgressItem )item;
                if( miningItem == null ) {
                    continue;
                }

                // Any existing item for this assault is dropped first, so the re-add below does
                // not duplicate it.
                if( miningItem.QueueData.IsAssault && miningItem.QueueData.AssaultId == assault.Id ) {
                    Items.Remove( item );
                    break;
                }
            }
        }
        var user = Core.Game.User;
        var city = user.GetCity( user.CurrentCityId );
        // The replacement item uses the city's stored Assault entry, not the assaultData passed
        // in.
        var data = city.Assault[assault.Id];
        if( data != null ) {
            var progressItem = new MarchProgressItem( march, data );
            progressItem.Finished += ItemOnFinished;
            Items.Add( progressItem );
        }
    }

    private void AssaultAddHandler( List<AssaultData> assaults ) {
        foreach( var assault in assaults ) {
            // For each new assault, only the first current-city march linked to it gets an item.
            foreach( var march in Core.Game.User.CurrentCity.March ) {
                if( !march.Value.IsAssault ) {
                    continue;
                }
                var marchAssaultId = march.Value.AssaultId;
                if( assault.Id == marchAssaultId ) {
                    AddAssaultMarchToQueue( march.Value, assault );
                    break;
                }
            }
        }
    }

    private void AddAssaultMarchToQueue( MarchData march, AssaultData assault ) {
        foreach( var item in Items.Items ) {
            var miningItem = item as MarchProgressItem;
            if( miningItem == null ) {
                continue;
            }
            // An item already showing this assault stops the add, so repeated Add events do not
            // create duplicates.
            if( miningItem.QueueData.IsAssault && miningItem.QueueData.AssaultId == assault.Id ) {

                return;
            }

        }
        var progressItem = new MarchProgressItem( march, assault );
        progressItem.Finished += ItemOnFinished;
        Items.Add( progressItem );
    }

    private void MarchQueueChangedHandler( UpdateTypes type, int cityId, List<int> list ) {
        // Marches are the only queue here besides recovery whose Update notifications refresh
        // existing items.
        switch( type ) {
            case UpdateTypes.Add:
                foreach( var queueKey in list ) {
                    AddMarchToQueue( cityId, queueKey );
                }
                break;
            case UpdateTypes.Update:
                foreach( var queueKey in list ) {
                    UpdateMarch( cityId, queueKey );
                }
                break;
            case UpdateTypes.Remove:
                foreach( var queueKey in list ) {
                    RemoveMarchFromQueue( cityId, queueKey );
                }
                break;
        }
    }

    private void AddMarchToQueue( int cityId, int queueKey ) {
        var marchData = DataHelper.GetMarchData( cityId, queueKey );
        if( marchData == null ) {
            return;
        }

        // Assault-flagged marches of any other type are skipped here. Assault marches mostly reach
        // the list through the assault handlers instead.
        if( marchData.IsAssault && marchData.Type != MarchType.Assault ) {
            return;
        }
        // Marches with no positive total time get no progress item.
        if( marchData.TotalTime <= 0 ) {
            return;
        }

        var progressItem = new MarchProgressItem( marchData, null );
        progressItem.Finished += ItemOnFinished;

        // Returning marches are tracked in _miningMarches instead of being shown.
        if( progressItem.QueueData.Direction == MarchDirection.Return ) {
            _miningMarches.Add( progressItem );
        } else {
            Items.Add( progressItem );
        }
    }

    private void UpdateMarch( int cityId, int queueKey ) {
        foreach( var item in Items.Items ) {
            var miningItem = item as MarchProgressItem;
            if( miningItem == null ) {
                continue;
            }
            if( miningItem.QueueData.TimerKey != queueKey ){
                continue;
            }

            // A visible march that has turned to Return moves to the hidden list. Either way the
            // first match is refreshed and the scan ends.
            if( miningItem.QueueData.Direction == MarchDirection.Return ) {
                _miningMarches.Add( miningItem );
                Items.Remove( item );
            }
            miningItem.Update();
            break;
        }

        // The second pass moves a hidden march back into Items once its direction is no longer
        // Return. An item just parked by the first pass is still Return, so it is skipped.
        foreach( var item in _miningMarches ) {
            var miningItem = item;
            if( miningItem == null ) {
                continue;
            }

            if( miningItem.QueueData.TimerKey != queueKey ) {
                continue;
            }
            if( miningItem.QueueData.Direction == MarchDirection.Return ) {
                continue;
            }

            // Breaking right after Remove matters: continuing a foreach over a List<T> after
            // changing it throws InvalidOperationException.
            _miningMarches.Remove( miningItem );
            Items.Add( miningItem );
            miningItem.Update();
            break;
        }
    }

    private void RemoveMarchFromQueue( int cityId, int queueKey ) {
        // The key may sit in either list, so both are searched and the first match in each is
        // removed.
        foreach( var item in Items.Items ) {
            var miningItem = item as MarchProgressItem;
            if( miningItem == null ) {
                continue;
            }
            if( miningItem.QueueData.TimerKey != queueKey ) {
                continue;
            }
            Items.Remove( item );
            break;
        }

        foreach( var item in _miningMarches ) {
            var miningItem = item;
            if( miningItem == null ) {
                continue;
            }
            if( miningItem.QueueData.TimerKey != queueKey ) {
                continue;
            }

            _miningMarches.Remove( miningItem );
            break;
        }
    }

    /// <summary>
    /// cityId is not used. Recovery items come from the user-level RecoveryQueue keyed by queueKey
    /// alone.
    /// </summary>
    private void RecoveryQueueChangedHandler( UpdateTypes type, int cityId, List<int> list ) {
        switch( type ) {
            case UpdateTypes.Add:
                foreach( var queueKey in list ) {
                    AddRecoveryQueue( queueKey );
                }
                break;
            case UpdateTypes.Update:
                foreach( var queueKey in list ) {
                    UpdateRecoveryQueue( queueKey );
                }
                break;
            case UpdateTypes.Remove:
                foreach( var queueKey in list ) {
                    RemoveRecoveryQueue( queueKey );
                }
                break;
        }
    }

    private void AddRecoveryQueue( int queueKey ) {
        // Unknown keys are ignored, so no item is created for a recovery entry already gone.
        if( !Core.Game.User.RecoveryQueue.ContainsKey( queueKey ) ) {
            return;
        }
        var progressItem = new RecoveryProgressItem(Core.Game.User.RecoveryQueue[queueKey]);
        progressItem.Finished += ItemOnFinished;
        Items.Add( progressItem );
    }

    private void UpdateRecoveryQueue( int queueKey ) {
        // Only the first recovery item with this QueueKey is refreshed. A key with no item is
        // ignored.
        foreach( var item in Items.Items ) {
            var miningItem = item as RecoveryProgressItem;
            if( miningItem == null ) {
                continue;
            }
            if( miningItem.QueueData.QueueKey != queueKey ) {
                continue;
            }
            miningItem.Update();
            break;
        }
    }

    private void RemoveRecoveryQueue( int queueKey ) {
        foreach( var item in Items.Items ) {
            var miningItem = item as RecoveryProgressItem;
            if( miningItem == null ) {
                continue;
            }
            if( miningItem.QueueData.QueueKey != queueKey ) {
                continue;
            }
            Items.Remove( item );
            break;
        }
    }
}
