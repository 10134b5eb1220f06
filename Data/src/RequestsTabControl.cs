/*
 * Shows an alliance requests view with two tabs, inbox and outbox, each holding an
 * AllianceUserRequestsControl filtered by message type. While built, the control listens to the
 * server's RequestsInfo event, counts incoming and outgoing requests from each report and writes
 * those totals onto the tab buttons' counters. CreateControls subscribes and Clean unsubscribes.
 * Tab buttons are looked up by index, so the order in which tabs are added matters.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using EZData;
using Braredex.Vikings.Server;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
public class RequestsTabControl : DynamicControl
{
    #region Counters    
    /// <summary>
    /// Request totals from the most recent RequestsInfo report, shown on the inbox and outbox tab
    /// buttons.
    /// </summary>
    private int _incomingRequestsCount;
    private int _outcomingRequestsCount;

    #endregion

    #region Tabs
    /// <summary>
    /// Вкладки
    /// </summary>
    TabControl _tabs;

    #endregion
    #region Конструктор
    public RequestsTabControl() : base("EmptyControlWithBackground")
    {

    }
    #endregion    	

    #region Построение дочерних контролов класса

    public override void Clean()
    {
        base.Clean();
        Core.Server.Alliance.RequestsInfo -= UserRequestsInfoHandler;
    }
    protected override void CreateControls()
    {
        base.CreateControls();

        IsFlexibleHeight = IsFlexibleWidth = true;

        // Counters start at zero on every rebuild, so totals from an earlier build are not carried
        // over.
        _incomingRequestsCount = 0;
        _outcomingRequestsCount = 0;

        // Paired with the unsubscribe in Clean, so a cleaned-up control stops updating its
        // counters.
        Core.Server.Alliance.RequestsInfo += UserRequestsInfoHandler;


        #region Border Spacing
        AddChild(new VBorderSpacingControl(16));
        #endregion


        var lineLayout = this.AddChild<FlexibleHorizontalLayout>();
        lineLayout.AddChild(new SpacingControl(16, 2));

        #region Tabs
        // The result is cast back to TabControl because AddChild hands back the child it was
        // given.
        _tabs = lineLayout.AddChild(new TabControl("AlliancePanel/AllianceTabButton")) as TabControl;
        #endregion

        lineLayout.AddChild(new SpacingControl(16, 2));
        #region Incoming
        AllianceUserRequestsControl incomingList = new AllianceUserRequestsControl(Braredex.Vikings.Server.API.MessageType.Incoming);

        // Added first, so the inbox tab sits at index 0, which UpdateTabsCounters relies on.
        _tabs.AddTab(incomingList, string.Empty, "AlliancePanel/AllianceTabButton").Text = Language.Alliance_PlayerNotIn_Dialog.SubTab_Inbox;

        #endregion

        #region Outcoming
        AllianceUserRequestsControl outcomingList = new AllianceUserRequestsControl(Braredex.Vikings.Server.API.MessageType.Outcoming);
        // Added second, so the outbox tab sits at index 1.
        _tabs.AddTab(outcomingList, string.Empty, "AlliancePanel/AllianceTabButton").Text = Language.Alliance_PlayerNotIn_Dialog.SubTab_Outbox;
        #endregion

        //Выбираем первыую вкладку
        _tabs.SetSelectedIndex(0, false);
    }
    #endregion

    #region Метод обновляющий счетчики вкладок
    private void UpdateTabsCounters()
    {
        // Assumes both tabs already exist, so this must run only after CreateControls has added
        // them.
        var tabButton = _tabs.GetTabButton(0);
        tabButton.Counter = _incomingRequestsCount;
        tabButton.UpdateCounter();

        tabButton = _tabs.GetTabButton(1);
        tabButton.Counter = _outcomingRequestsCount;
        tabButton.UpdateCounter();
    }
    #endregion

    #region Обработчик событий подсчета всех входящих и исходящих заявок
    private void UserRequestsInfoHandler(Data.AllianceRequestEventData requests)
    {
        // Both totals are recounted from scratch on each report, so an empty list sets both tab
        // counters to zero.
        _incomingRequestsCount = _outcomingRequestsCount = 0;

        //Считаем сколько заявок пришло в каждую вкладку
        foreach (var request in requests.List)
        {          

            // A request whose type is neither Incoming nor Outcoming is not counted on either tab.
            // For example, a list with two incoming requests and one outgoing request gives
            // counters of 2 and 1.
            if (request.Type == Braredex.Vikings.Server.API.MessageType.Incoming)
            {
                _incomingRequestsCount++;
            }
            if (request.Type == Braredex.Vikings.Server.API.MessageType.Outcoming)
            {
                _outcomingRequestsCount++;
            }
        }
        //Обновляем счетчики
        UpdateTabsCounters();
    }
    #endregion
}
