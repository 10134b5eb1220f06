/*
 * Data-context items for running timers (building, crafting and marches) shown on an info panel.
 * The base constructor subscribes to PanelManager.FrameUpdate. Each frame, the handler derives the
 * remaining-time text, the progress fraction, and the free-boost and alliance-help flags from
 * TimerData. When time reaches zero, Finish unsubscribes and raises Finished. Subclasses set
 * ActionName and route Accelerate, FreeAccelerate, HelpProcess and IconClick to PanelManager
 * screens or server calls. An item dropped before finishing needs Clean to detach from
 * FrameUpdate.
 */
using System;
using EZData;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;
using Data;

public class ProgressItem : Context
{
    /// <summary>
    /// Raised by the base Finish after Clean, with the item itself as the argument.
    /// </summary>
    public event ParameterHandler<ProgressItem> Finished;

    /// <summary>
    /// Set to true by the building and craft items. Otherwise FreeBoostEnabled stays false.
    /// </summary>
    protected bool _checkFreeAcceleration;

    //ссылки на свойства - чтобы подписываться на их изменения
    private readonly Property<string> _privateActionNameProperty = new Property<string>();

    private readonly Property<string> _privateRemainingTimeProperty = new Property<string>();

    private readonly Property<float> _privateProgressProperty = new Property<float>();

    private readonly Property<bool> _privateFreeBoostEnabledProperty = new Property<bool>();

    private readonly Property<bool> _privateHelpEnabledProperty = new Property<bool>();
    
    private readonly Property<GameObject> _privateFreeBoostGameObjectProperty = new Property<GameObject>();
    
    private readonly Property<bool> _privateClickEffectEnableProperty = new Property<bool>();
    
    /// <summary>
    /// Включен эффект при нажатии
    /// </summary>
    public Property<bool> ClickEffectEnableProperty
    {
        get { return _privateClickEffectEnableProperty; }
    }

    public bool ClickEffectEnable
    {
        get { return ClickEffectEnableProperty.GetValue(); }
        set { ClickEffectEnableProperty.SetValue(value); }
    }

    /// <summary>
    /// Название действия
    /// </summary>
    public Property<string> ActionNameProperty
    {
        get { return _privateActionNameProperty; }
    }

    public string ActionName
    {
        get { return ActionNameProperty.GetValue(); }
        set { ActionNameProperty.SetValue(value); }
    }

    /// <summary>
    /// Оставшееся время до конца действия в формате гггг ччч мм
    /// </summary>
    public Property<string> RemainingTimeProperty
    {
        get { return _privateRemainingTimeProperty; }
    }

    public string RemainingTime
    {
        get { return RemainingTimeProperty.GetValue(); }
        set { RemainingTimeProperty.SetValue(value); }
    }

    /// <summary>
    /// Значение прогресса процесса от [0;1]
    /// </summary>
    public Property<float> ProgressProperty
    {
        get { return _privateProgressProperty;  }
    }

    public float Progress
    {
        get { return ProgressProperty.GetValue(); }
        set { ProgressProperty.SetValue(value); }
    }

    /// <summary>
    /// Включен ли бустинг в последнюю минуту
    /// </summary>
    public Property<bool> FreeBoostEnabledProperty
    {
        get { return _privateFreeBoostEnabledProperty; }
    }

    public bool FreeBoostEnabled
    {
        get { return FreeBoostEnabledProperty.GetValue(); }
        set { FreeBoostEnabledProperty.SetValue(value); }
    }

    /// <summary>
    /// Доступна помощь альянса для ускорения в данный момент
    /// </summary>
    public Property<bool> HelpEnabledProperty
    {
        get { return _privateHelpEnabledProperty; }
    }

    public bool HelpEnabled
    {
        get { return HelpEnabledProperty.GetValue(); }
        set { HelpEnabledProperty.SetValue(value); }
    }

    /// <summary>
    /// Иконка большой тени лучей для бесплатного ускорения
    /// </summary>
    public Property<GameObject> FreeBoostGameObjectProperty
    {
        get { return _privateFreeBoostGameObjectProperty; }
    }

    public GameObject FreeBoostGameObject
    {
        get { return FreeBoostGameObjectProperty.GetValue(); }
        set { FreeBoostGameObjectProperty.SetValue(value); }
    }

    //доступные действия для отображения и навешивания handlerов

    public virtual void Accelerate()
    {
    }
    
    /// <summary>
    /// Действие выполняем бесплатное ускорение
    /// </summary>
    public virtual void FreeAccelerate()
    {
    }

    /// <summary>
    /// Просмотр того, что строится - кликнули по иконке время
    /// </summary>
    public virtual void IconClick()
    {
    }

    /// <summary>
    /// Окно ускорения помощи от альянса - процесс создания улучшения и.т.д.
    /// </summary>
    public virtual void HelpProcess()
    {
    }

    /// <summary>
    /// На информационной панели была зажата клавиша
    /// </summary>
    public virtual void PressStart()
    {
        // Drives the click highlight through the bound property until PressEnd clears it.
        ClickEffectEnable = true;
    }

    /// <summary>
    /// На информационной панели была отпущена клавиша
    /// </summary>
    public virtual void PressEnd()
    {
        ClickEffectEnable = false;
    }

    /// <summary>
    /// Показывать ли кнопку помощи
    /// </summary>
    protected virtual bool Helpable
    {
        get { return false; }
    }

    public TimerData TimerData { get; protected set; }

    /// <summary>
    /// timerData may be null; MarchProgressItem passes null and assigns TimerData itself.
    /// </summary>
    public ProgressItem(TimerData timerData)
    {
        TimerData = timerData;
        // Subscribing here means each constructed item receives frame updates until Clean runs.
        PanelManager.Instance.FrameUpdate += FrameUpdateHandler;    
    }

    public virtual void Clean()
    {
        PanelManager.Instance.FrameUpdate -= FrameUpdateHandler;
    }

    protected virtual void Finish()
    {
        Clean();
        if (Finished != null)
            Finished(this);
    }

    protected virtual void FrameUpdateHandler()
    {
        // No updates happen without timer data or a loaded game dictionary.
        if (TimerData == null) return;

        if (Core.Game == null || Core.Game.Dictionary == null) return;

        // For example, with 300 free speed-up seconds and 200 s remaining, the free boost turns
        // on.
        FreeBoostEnabled = _checkFreeAcceleration && TimerData.RemainingTime < DataHelper.GetFreeSpeedupSeconds();
        // Help is offered only while there is no free boost, the user belongs to an alliance with
        // an Id above zero, and the subclass reports help as available.
        HelpEnabled = !FreeBoostEnabled && Core.Game.User.Alliance != null && Core.Game.User.Alliance.Id > 0 && IsHelpAvailable;
        
        RemainingTime = Helper.SecondsToString(TimerData.RemainingTime, " ");
        // Fraction of time elapsed. For example, a total of 600 with 150 remaining gives 0.75.
        Progress = (TimerData.TotalTime - TimerData.RemainingTime) / TimerData.TotalTime;

        if (TimerData.RemainingTime <= 0)
        {
            // Fires at zero or below. In the base class, Finish unsubscribes, so it runs only
            // once.
            Finish();
        }
    }

    public virtual bool IsHelpAvailable
    {
        get { return false; }
    }

    /// <summary>
    /// Refresh hook with an empty base. MarchProgressItem overrides it to reload its march data.
    /// </summary>
    public virtual void Update()
    {
    }
}

public class BuildingProgressItem : ProgressItem
{
    public Data.BuildingData QueueData { get; private set; }

    private readonly BuildingData _data;

    protected override bool Helpable
    {
        get { return true; }
    }

    public bool IsDestroy { get; private set; }

    /// <summary>
    /// The same building data serves as the timer, the queue data, and the lookup key for
    /// IconClick.
    /// </summary>
    public BuildingProgressItem(BuildingData building, bool isDestroy)
        : base(building)
    {
        _data = building;
        _checkFreeAcceleration = true;
        QueueData = building;
        IsDestroy = isDestroy;
        // Demolition takes priority. Otherwise, a level above 1 counts as an upgrade and level 1
        // as new construction.
        ActionName = isDestroy ? Language.City_Dialog.DemolishingBuilding : ( building.Level > 1 ? Language.City_Dialog.UpgradingBuilding : Language.City_Dialog.ConstructingBuilding);
    }

    public override void Accelerate()
    {
        // Demolition uses DestroyKey and the other actions use QueueKey, matching the keys in
        // FreeAccelerate.
        PanelManager.ShowBuildingSpeedup(QueueData.CityId, IsDestroy ? QueueData.DestroyKey : QueueData.QueueKey, IsDestroy);
    }

    public override void FreeAccelerate()
    {
        if (IsDestroy)
        {
            Core.Server.Building.DestroyComplete(QueueData.CityId, QueueData.DestroyKey);
        }
        else
        {
            Core.Server.Building.Complete(QueueData.CityId, QueueData.QueueKey);
        }
    }

    public override void HelpProcess()
    {
        // Guarded here as well, so an existing request for this queue is not sent again.
        if (!IsHelpAvailable) return;
        Core.Server.Alliance.RequestConstructHelp(QueueData.CityId, QueueData.QueueKey);
    }

    public override void IconClick()
    {
        if (_data != null)
        {
            BuildingData data;
            // Looks the building up in the current city by key. If it is not found, TryGetValue
            // leaves data as null, and that null is passed on.
            Core.Game.User.CurrentCity.Buildings.TryGetValue(_data.Key, out data);
            PanelManager.OpenBuildingPanel(data, -1, -1, -1);
        }
    }


    public override bool IsHelpAvailable
    {
        get
        {
            // Never available for demolition. Otherwise it is available only if the user has no
            // construct help request for this queue key and city.
            return !IsDestroy && !Core.Game.User.ContainsUserHelpRequest(HelpType.Construct, QueueData.QueueKey, QueueData.CityId);
        }
    }
}


public class CraftProgressItem : ProgressItem
{
    public Data.CraftData Data { get; private set; }

    public CraftProgressItem(Data.CraftData data)
        : base(data)
    {
        Data = data;
        _checkFreeAcceleration = true;
        ActionName = Language.City_Dialog.CreatingItem;
    }

    public override void Accelerate()
    {
        // Opens the speed-up screen by the timer's key rather than the craft data's key.
        PanelManager.ShowCraftSpeedup(TimerData.TimerKey);
    }

    public override void FreeAccelerate()
    {
        // Completes the craft in the user's current city.
        Core.Server.Craft.CompleteCraft(Core.Game.User.CurrentCityId, Data.Key);
    }

    public override void IconClick()
    {
        if (Data != null)
        {
            // Opens the armour crafting panel for the dictionary entry that matches this craft's
            // id.
            PanelManager.OpenCraftArmorPanel(Core.Game.Dictionary.Armors[Data.Id], true);
        }
    }
}

/// <summary>
/// A march or assault timer. Finish is disabled, so the item keeps receiving frame updates after
/// its timer runs out, and Update can switch it to the march's own timer.
/// </summary>
public class MarchProgressItem : ProgressItem
{
    public Data.MarchBaseData QueueData { get; private set; }
    AssaultData _assaultData;

    private readonly Property<bool> _privateAdditionalBrightVisibleProperty = new Property<bool>();

    /// <summary>
    /// Дополнительная подсветка
    /// </summary>
    public Property<bool> AdditionalBrightVisibleProperty
    {
        get { return _privateAdditionalBrightVisibleProperty; }
    }

    public bool AdditionalBrightVisible
    {
        get { return AdditionalBrightVisibleProperty.GetValue(); }
        set { AdditionalBrightVisibleProperty.SetValue(value); }
    }

    private readonly Property<string> _privateButtonNameProperty = new Property<string>();

    /// <summary>
    /// Название кнопки действия: Ускорить или информация
    /// </summary>
    public Property<string> ButtonNameProperty
    {
        get { return _privateButtonNameProperty; }
    }

    public string ButtonName
    {
        get { return ButtonNameProperty.GetValue(); }
        set { ButtonNameProperty.SetValue(value); }
    }
    

    private readonly Property<bool> _privateIsReverseProperty = new Property<bool>();

    /// <summary>
    /// Марш возвращается?
    /// </summary>
    public Property<bool> IsReverseProperty
    {
        get { return _privateIsReverseProperty; }
    }

    public bool IsReverse
    {
        get { return IsReverseProperty.GetValue(); }
        set { IsReverseProperty.SetValue(value); }
    }

    public MarchProgressItem(MarchData data, AssaultData assaultData = null)
        : base(null)
    {
        // An assault with assault data uses the assault's timer, unless the march is a
        // reinforcement cancellation; every other case uses the march itself.
        TimerData = data.IsAssault && assaultData != null && data.Type != MarchType.CancelReinforcement ? assaultData : data;
        IsReverse = false;
        QueueData = data;
        _assaultData = assaultData;

        UpdateData();

        // Assault marches get the extra highlight.
        AdditionalBrightVisible = data.IsAssault;
    }

    public override void Accelerate()
    {
        // Event and assault marches open the assault info screen instead of a speed-up; UpdateData
        // labels this button Info.
        if (QueueData.Direction == MarchDirection.Event || QueueData.Type == MarchType.Assault)
        {
            PanelManager.OpenAssaultInfo(_assaultData);
            return;
        }
        PanelManager.ShowMarchSpeedup(QueueData.CityId, QueueData.TimerKey);
    }

    /// <summary>
    /// Left empty, so reaching zero neither unsubscribes nor raises Finished. FrameUpdateHandler
    /// keeps calling this every frame after that point.
    /// </summary>
    protected override void Finish()
    {
        
    }

    public override void Update()
    {
        base.Update();
        if (_assaultData != null)
        {
            var city = Core.Game.User.GetCity(_assaultData.CityId);

            // Reloads the march tied to the assault. Once the assault is gone from the city's
            // Assault dictionary, the timer follows the march instead.
            QueueData = DataHelper.GetAssaultMarch(_assaultData.Id, _assaultData.CityId);
            if (!city.Assault.ContainsKey(_assaultData.Id))
            {
                TimerData = QueueData;
            }
        }
        UpdateData();
    }

    void UpdateData()
    { 
        // Recomputes the labels from the current direction. Any direction not listed leaves
        // ActionName empty.
        IsReverse = QueueData.Direction == MarchDirection.Return;
        string str = string.Empty;
        switch (QueueData.Direction)
        {
            case MarchDirection.Event:
                str = Language.City_Dialog.OnslaughtStartsIn;
                break;
            case MarchDirection.Out:
                str = Language.City_Dialog.MarchIsPerformed;
                break;
            case MarchDirection.Remote:
                str = Language.City_Dialog.MarchIsPerformed;
                break;
            case MarchDirection.Return:
                str = Language.City_Dialog.TroopReturns;
                break;
        }
        ActionName = str;
        // The button reads Info in exactly the cases where Accelerate opens the assault info
        // screen, and SpeedUp otherwise.
        ButtonName = (QueueData.Direction == MarchDirection.Event || QueueData.Type == MarchType.Assault) ? Language.Common.Info : Language.Common.SpeedUp;
    }

    public override void IconClick()
    {
        // Hydra marches also open assault info here, although Accelerate treats them as ordinary
        // marches.
        if (QueueData.Direction == MarchDirection.Event || QueueData.Type == MarchType.Assault ||
            QueueData.Type == MarchType.Hydra)
        {
            PanelManager.OpenAssaultInfo(_assaultData);
            return;
        }
        PanelManager.OpenMarchPanel();
    }
}
