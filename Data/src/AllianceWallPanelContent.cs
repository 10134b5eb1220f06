/*
 * The alliance wall content and its coordinator. On creation it subscribes to the server's
 * WallMessageChanged event, requests the wall list, and adds a scroll for message rows plus the
 * interactive block below it. Server updates rebuild or trim the rows, while events from the block
 * and from each row are routed here to select, count and delete messages. Deletions are sent to
 * the server and followed by a fresh WallList request instead of editing rows locally. Clean
 * detaches the server subscription and the block handlers.
 */
using System;
using System.Collections.Generic;
using Data;
using UnityEngine;


/** 
  * Контент главной панели View 
  * Стена альянса
  */
public class AllianceWallPanelContent : DynamicControl
{
    private readonly Data.AllianceData _allianceData;

    private Scroll _scroll;
    /// <summary>
    /// Message data kept sorted newest first; the scroll rows are rebuilt from it.
    /// </summary>
    private List<AllianceWallMessageData> _messagesList;
    /// <summary>
    /// Row controls by message Key, used for checking, counting and finding rows to remove.
    /// </summary>
    private Dictionary<int, AllianceWallMessageControl> _messagesByKey;
    AllianceWallInteractiveBlockControl _interactiveBlock;
    /**
      * Конструктор
      */
    public AllianceWallPanelContent(Data.AllianceData allianceData) : base(null)
    {
        _allianceData = allianceData;
    }

    /**
      * Обработчик события
      */
    public override void Clean()
    {
        base.Clean();
        // Detaches from the server event so later wall updates no longer reach this control.
        Core.Server.Alliance.WallMessageChanged -= WallMessageChangedHandler;

        if(_interactiveBlock != null)
        {
            _interactiveBlock.WriteMessage -= WriteMessageHandler;
            _interactiveBlock.CheckAll -= CheckAllHandler;
            _interactiveBlock.Uncheck -= UncheckAllHandler;
            _interactiveBlock.Remove -= RemoveHandler;
        }
    }
    /**
      * Методы для реализации View
      */
    protected override void CreateControls()
    {
        base.CreateControls();

        IsFlexibleWidth = IsFlexibleHeight = true;

        AddChild(new SpacingControl(0, 16));

        _scroll = this.AddChild<Scroll>();

        _messagesList = new List<AllianceWallMessageData>();
        _messagesByKey = new Dictionary<int, AllianceWallMessageControl>();

        Core.Server.Alliance.WallMessageChanged += WallMessageChangedHandler;

        // Rows are built in WallMessageChangedHandler, not here.
        Core.Server.Alliance.WallList(_allianceData.Id);

        AddChild(new SpacingControl(0, 6));
        _interactiveBlock = new AllianceWallInteractiveBlockControl(_allianceData);
        _interactiveBlock.WriteMessage += WriteMessageHandler;
        _interactiveBlock.CheckAll += CheckAllHandler;
        _interactiveBlock.Uncheck += UncheckAllHandler;
        _interactiveBlock.Remove += RemoveHandler;
        AddChild(_interactiveBlock);

        Update();
    }

    private void AddMessages(Data.AllianceWallMessageEventData messages)
    {
        // An Add carrying an empty list clears all messages instead of merging.
        if(messages.List.Count > 0)
        {
            // Удаляем дубиклаты если есть
            foreach(AllianceWallMessageData message in messages.List)
            {
                // Linear scan by Key: with stored keys 1 and 2 and incoming keys 2 and 3, only 3
                // is added.
                bool isAllReady = false;
                for(int i = 0; i < _messagesList.Count; i++)
                {
                    if(_messagesList[i].Key == message.Key)
                    {
                        isAllReady = true;
                        break;
                    }
                }

                // Это дубликат
                if(isAllReady) continue;

                _messagesList.Add(message);
            }

            // Сортируем по времени от новых к старым
            _messagesList.Sort((AllianceWallMessageData x, AllianceWallMessageData y) => {
                // Comparing y to x gives descending dates, newest first.
                return y.Date.CompareTo(x.Date);
            });
        }
        else
        {
            _messagesList.Clear();
        }

        // Пересоздание всех сообщений
        _scroll.CleanChilds();

        // Every row is discarded and recreated, and each new row starts unchecked in its
        // CreateControls.
        _messagesByKey.Clear();
        foreach(AllianceWallMessageData message in _messagesList)
        {
            AllianceWallMessageControl control = new AllianceWallMessageControl(_allianceData.Id, message);
            control.RemoveClicked += RemoveClickedHandler;
            control.Clicked += MessageClickHandler;
            // The dictionary keeps the row that AddChild returns.
            _messagesByKey[message.Key] = (AllianceWallMessageControl)_scroll.AddChild(control);
        }
    }

    private void RemoveMessages(Data.AllianceWallMessageEventData messages)
    {
        // Keys not in the list are skipped; for found ones the data, the row control and the
        // dictionary entry are all dropped.
        foreach(AllianceWallMessageData message in messages.List)
        {
            // Проверяем что такое сообщение есть
            int index = -1;
            for(int i = 0; i < _messagesList.Count; i++)
            {
                if(_messagesList[i].Key == message.Key)
                {
                    index = i;
                    break;
                }
            }

            // Сообщение не нашлось
            if(index == -1) continue;

            // Убираем
            _messagesList.RemoveAt(index);

            // Удаляем контрол
            _messagesByKey[message.Key].Clean();

            // Убираем ключ
            _messagesByKey.Remove(message.Key);
        }
    }

    // Отмечать все/Отменить выделение
    private void CheckAll(bool check)
    {
        // Setting Checked directly does not raise Clicked, so the count is set here in one step:
        // all rows or zero.
        foreach(var item in _messagesByKey)
        {
            item.Value.Checked = check;
        }

        _interactiveBlock.CheckedCount = check ? _messagesByKey.Count : 0;
        _interactiveBlock.UpdateState();
    }

    private void WallMessageChangedHandler(UpdateTypes type, Data.AllianceWallMessageEventData messages)
    {
        // Selection state in the block is reset before every server update.
        _interactiveBlock.ResetSelection();
        switch(type)
        {
        case UpdateTypes.Add:
            AddMessages(messages);
            break;
        case UpdateTypes.Remove:
            RemoveMessages(messages);
            break;
        }
        Update();
    }

    private void WriteMessageHandler()
    {
        PanelData panelData = new PanelData();
        panelData.Set("caption", Language.Common.WriteMessage);
        // The dialog reads caption and its content reads allianceId from this data.
        panelData.Set("allianceId", _allianceData.Id);
        PanelManager.Instance.OpenPanel(typeof(AllianceWallWriteMessageDialog), panelData, -1f);
    }

    private void CheckAllHandler()
    {
        // The block's flag toggles, so repeated clicks alternate between checking and clearing all
        // rows.
        _interactiveBlock.IsAllChecked = !_interactiveBlock.IsAllChecked;
        CheckAll(_interactiveBlock.IsAllChecked);
    }

    private void UncheckAllHandler()
    {
        CheckAll(false);
    }

    private void RemoveHandler()
    {
        // Collects the Keys of checked rows so one remove request carries them all.
        List<int> removeItems = new List<int>();
        foreach(var item in _messagesByKey)
        {
            if(item.Value.Checked)
            {
                removeItems.Add(item.Key);
            }
        }

        if(removeItems.Count > 0)
        {
            Core.Server.Alliance.WallRemoveMessage(_allianceData.Id, removeItems);
            PanelManager.OpenAlertDialog(Language.Message.Attention,
                Language.Message.MessagesDeleted, PanelManager.Back, Language.Common.Close);
            
            // The list is requested again after the remove request and the notice.
            Core.Server.Alliance.WallList(_allianceData.Id);
        }

        // The count is zeroed whether or not anything was removed, so UpdateState disables removal
        // and sets BlockState to 2.
        _interactiveBlock.CheckedCount = 0;
        _interactiveBlock.UpdateState();
    }

    private void RemoveClickedHandler(int key)
    {
        // Проверяем что такое сообщение есть
        if(!_messagesByKey.ContainsKey(key)) return;

        Core.Server.Alliance.WallRemoveMessage(_allianceData.Id,
           new List<int>() { key });
        PanelManager.OpenAlertDialog(Language.Message.Attention,
            Language.Message.MessageDeleted, PanelManager.Back, Language.Common.Close);
        
        Core.Server.Alliance.WallList(_allianceData.Id);
    }

    private void MessageClickHandler(bool isChecked, int key)
    {
        // Обновление кнопки выделить все/снять все выделения
        _interactiveBlock.CheckedCount += isChecked ? 1 : -1;
        _interactiveBlock.IsAllChecked = (_interactiveBlock.CheckedCount != 0) && 
                _interactiveBlock.CheckedCount == _messagesByKey.Count;
        _interactiveBlock.UpdateState();
    }
}
