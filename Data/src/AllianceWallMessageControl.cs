/*
 * A view for one alliance wall message: author, date, text, avatar, a selection checkbox and a
 * delete button. CreateControls decides from the player's role and identity whether the checkbox
 * and delete button are offered, and shifts and widens the text to fill the room they leave.
 * Checkbox clicks flip Checked and report the new state with the message Key through Clicked; a
 * confirmed delete reports the Key through RemoveClicked. PreferableSize measures the rendered
 * text so the row grows with long messages.
 */
using System;
using Data;
using UnityEngine;
using EZData;
using Braredex.Vikings.Server.API;

/**
  * View класс сообщения в стене
  */
public class AllianceWallMessageControl : ControlWithAvatar
{
    /// <summary>
    /// Compared with the player's own alliance Id; the checkbox is offered only on the player's own
    /// alliance wall.
    /// </summary>
    private readonly int _allianceId;
    private readonly Data.AllianceWallMessageData _messageData;

    /// <summary>
    /// Carries the new checked state and the message Key after each checkbox click.
    /// </summary>
    public event Parameter2Handler<bool, int> Clicked;
    /// <summary>
    /// Carries the message Key once deletion is confirmed.
    /// </summary>
    public event ParameterHandler<int> RemoveClicked;

    private readonly Property<string> _privateMessageAuthorProperty = new Property<string>();
    public Property<string> MessageAuthorProperty{get{return _privateMessageAuthorProperty;}}
    public string MessageAuthor {
        get {return MessageAuthorProperty.GetValue();}
        set {MessageAuthorProperty.SetValue(value);}
    }

    private readonly Property<string> _privateMessageProperty = new Property<string>();
    public Property<string> MessageProperty{get{return _privateMessageProperty;}}
    public string Message {
        get {return MessageProperty.GetValue();}
        set {MessageProperty.SetValue(value);}
    }

    private readonly Property<bool> _privateCheckboxEnableProperty = new Property<bool>();
    public Property<bool> CheckboxEnableProperty{get{return _privateCheckboxEnableProperty;}}
    public bool CheckboxEnable {
        get {return CheckboxEnableProperty.GetValue();}
        set {CheckboxEnableProperty.SetValue(value);}
    }

    private readonly Property<bool> _privateRemoveButtonEnableProperty = new Property<bool>();
    public Property<bool> RemoveButtonEnableProperty{get{return _privateRemoveButtonEnableProperty;}}
    public bool RemoveButtonEnable {
        get {return RemoveButtonEnableProperty.GetValue();}
        set {RemoveButtonEnableProperty.SetValue(value);}
    }

    private readonly Property<Vector3> _privateIconBlockPositionProperty = new Property<Vector3>();
    public Property<Vector3> IconBlockPositionProperty{get{return _privateIconBlockPositionProperty;}}
    public Vector3 IconBlockPosition {
        get {return IconBlockPositionProperty.GetValue();}
        set {IconBlockPositionProperty.SetValue(value);}
    }

    private readonly Property<string> _privateMessageDateProperty = new Property<string>();
    public Property<string> MessageDateProperty{get{return _privateMessageDateProperty;}}
    public string MessageDate {
        get {return MessageDateProperty.GetValue();}
        set {MessageDateProperty.SetValue(value);}
    }

    private readonly Property<int> _privateMessageWidthProperty = new Property<int>();
    public Property<int> MessageWidthProperty{get{return _privateMessageWidthProperty;}}
    public int MessageWidth {
        get {return MessageWidthProperty.GetValue();}
        set {MessageWidthProperty.SetValue(value);}
    }

    private readonly Property<Vector3> _privateMessagePositionProperty = new Property<Vector3>();
    public Property<Vector3> MessagePositionProperty{get{return _privateMessagePositionProperty;}}
    public Vector3 MessagePosition {
        get {return MessagePositionProperty.GetValue();}
        set {MessagePositionProperty.SetValue(value);}
    }

    private readonly Property<bool> _privateCheckedProperty = new Property<bool>();
    public Property<bool> CheckedProperty{get{return _privateCheckedProperty;}}
    public bool Checked {
        get {return CheckedProperty.GetValue();}
        set {CheckedProperty.SetValue(value);}
    }

    /// <summary>
    /// Last measured text height, refreshed on every PreferableSize read.
    /// </summary>
    private int _messageHeight;

    /**
      * Конструктор
      */
    public AllianceWallMessageControl(int allianceId, Data.AllianceWallMessageData messageData) :
            base("AlliancePanel/AllianceWallMessageControl")
    {
        _allianceId = allianceId;
        _messageData = messageData;
    }

    /**
      * Обработчик
      */
    public void RemoveButtonClick()
    {
        PanelManager.OpenAlertDialog(Language.Message.Attention,
            Language.Message.YouSureYouWantToDeleteMessage, () => {
                // The confirmation dialog is closed before the event is raised; the other button
                // only closes it.
                PanelManager.Back();
                if(RemoveClicked != null) {
                    RemoveClicked(_messageData.Key);
                }
            },  Language.Common.Yes, PanelManager.Back, Language.Common.Noo, false);
    }

    public void CheckboxClick()
    {
        // The state flips before the event, so subscribers receive the new value.
        Checked = !Checked;
        if(Clicked != null) Clicked(Checked, _messageData.Key);
    }
    /**
      * Вспомогательные методы
      */
    public override Point PreferableSize {
        get {
            // Before the prefab instance exists there is nothing to measure, so the base size is
            // used.
            if(!Instance) {
                return base.PreferableSize;
            }

            // Calculate message height
            Transform mesh = Instance.transform.Find("bg/Message");
            Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(mesh);
            _messageHeight = (int)bounds.size.y;

            // Rows are at least 114 tall, otherwise text height plus 72: text 30 high gives 114,
            // text 80 high gives 152.
            int height = Math.Max(114, _messageHeight + 72);
            return new Point(0, height);
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        Checked = false;

        AllianceMemberRoleType allianceRole = Core.Game.User.AllianceRole;
        MessageWidth = 510;

        // Only leaders and sub-leaders get a checkbox, and only on the wall of the alliance they
        // belong to; a player with no alliance never gets one.
        bool checkboxIsEnable = allianceRole == AllianceMemberRoleType.Leader ||
                allianceRole == AllianceMemberRoleType.SubLeader;
        if(Core.Game.User.Alliance == null || Core.Game.User.Alliance.Id != _allianceId){
            checkboxIsEnable = false;
        }
        CheckboxEnable = checkboxIsEnable;

        // Without the checkbox the icon and text sit 58 further left and the text gains 50 width,
        // so 510 becomes 560.
        if(checkboxIsEnable)
        {
            IconBlockPosition = new Vector3(68, -9);
            MessageWidth = 510;
            MessagePosition = new Vector3(146, -38);
        }
        else
        {
            IconBlockPosition = new Vector3(10, -9);
            MessageWidth += 50;
            MessagePosition = new Vector3(88, -38);
        }

        // The assignment sets RemoveButtonEnable to whether the player wrote this message; when
        // not, the delete button's room goes to the text. A plain member viewing someone else's
        // message gets 510 + 50 + 50 = 610, while a leader on their own wall viewing their own
        // message keeps 510.
        if(!(RemoveButtonEnable = Core.Game.User.Id == _messageData.User.Id)) {
            MessageWidth += 50;
        }

        // The stored date is converted to local time and shown with the default ToString format of
        // the current culture.
        MessageDate = _messageData.Date.ToLocalTime().ToString();
        MessageAuthor = DataHelper.GetUserName(_messageData.User);
        Message = _messageData.Message;
        InitAvatar(_messageData.User.Photo);
    }
}
