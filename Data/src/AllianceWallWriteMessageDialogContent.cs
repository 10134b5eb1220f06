/*
 * The write-message form: it binds the hint, input and button texts and, on Send, validates the
 * input before posting it to the alliance wall. Checks run in order, empty, over 150 characters,
 * blank after trimming, then any disallowed character, and the first failure opens an alert and
 * stops. A valid message is sent with WallAddMessage, the wall list is requested again, and the
 * dialog is closed.
 */
using UnityEngine;
using EZData;


/**
  * View контент диалога написания сообщения
  * Кнопки и инпуты
  */
public class AllianceWallWriteMessageDialogContent : DynamicControl 
{
    private readonly Property<string> _privateShortMessageProperty = new Property<string>();
    public Property<string> ShortMessageProperty{get{return _privateShortMessageProperty;}}
    public string ShortMessage {
        get {return ShortMessageProperty.GetValue();}
        set {ShortMessageProperty.SetValue(value);}
    }

    private readonly Property<string> _privateMessageInputProperty = new Property<string>();
    public Property<string> MessageInputProperty{get{return _privateMessageInputProperty;}}
    public string MessageInput {
        get {return MessageInputProperty.GetValue();}
        set {MessageInputProperty.SetValue(value);}
    }

    private readonly Property<string> _privateSendButtonTextProperty = new Property<string>();
    public Property<string> SendButtonTextProperty{get{return _privateSendButtonTextProperty;}}
    public string SendButtonText {
        get {return SendButtonTextProperty.GetValue();}
        set {SendButtonTextProperty.SetValue(value);}
    }

    private readonly Property<string> _privateCloseButtonTextProperty = new Property<string>();
    public Property<string> CloseButtonTextProperty{get{return _privateCloseButtonTextProperty;}}
    public string CloseButtonText {
        get {return CloseButtonTextProperty.GetValue();}
        set {CloseButtonTextProperty.SetValue(value);}
    }

    /**
      * Конструктор
      */
    public AllianceWallWriteMessageDialogContent () : base("AlliancePanel/AllianceWallWriteMessageDialog")
    {
    }

/**
  * Обработчик
  */
    public void SendButtonClick()
    {
        // Length counts UTF-16 chars, so the limit of 150 applies to chars rather than visible
        // symbols.
        if (MessageInput.Length == 0) {
            PanelManager.OpenAlertDialog (Language.Message.Attention,
                Language.Message.EnterTextOfMessage, PanelManager.Back, Language.Common.Close);
            return;
        }
        if (MessageInput.Length > 150) {
            PanelManager.OpenAlertDialog(Language.Message.Attention, 
                string.Format(Language.Alliance_PlayerIn_Dialog.MaxLengthOfMessage150Symbols, 150),
                PanelManager.Back, Language.Common.Close);
            return;
        }
        // Проверка на пробелы
        string trimString = this.MessageInput;
        // Catches input made only of whitespace, such as two spaces, which passes both length
        // checks.
        if (string.IsNullOrEmpty(trimString.Trim())) {
            PanelManager.OpenAlertDialog(Language.Message.Attention, 
                Language.Message.EnterTextOfMessage,
                PanelManager.Back, Language.Common.Close);
            return;
        }
        // Each char must be a letter, digit, whitespace, punctuation or symbol; a character
        // outside the Basic Multilingual Plane arrives as two surrogate chars, which fit none of
        // these, so it is rejected.
        for (int i = 0; i < this.MessageInput.Length; i++) {
            char d = this.MessageInput[i];
            if (char.IsLetterOrDigit(d))
            {
                continue;
            }
            if (char.IsWhiteSpace(d))
            {
                continue;
            }
            if (char.IsPunctuation(d))
            {
                continue;
            }
            if (char.IsSymbol(d))
            {
                continue;
            }
            if (d == '\n' || d == '\r')
            {
                continue;
            }
            // нашел символ, который не должен встречаться, показываем всплывающее окно
            PanelManager.OpenAlertDialog(Language.Message.Attention, 
                "Неверно введен текст!", PanelManager.Back, Language.Common.Close);
            return;
        }
        // Read from this control's Data under the same key that WriteMessageHandler sets.
        int allianceId = this.Data.Get<int>("allianceId");
        Core.Server.Alliance.WallAddMessage(allianceId, MessageInput);
        Core.Server.Alliance.WallList(allianceId);

        PanelManager.Back ();
    }

    public void CloseButtonClick()
    {
        PanelManager.Back ();
    }

    public override Point PreferableSize {
        get { return new Point(); }
    }

/**
  * Вспомогательные методы
  */
    protected override void CreateControls()
    {
        base.CreateControls();

        // The same limit of 150 that SendButtonClick enforces is formatted into the localized
        // hint.
        ShortMessage = string.Format("[dca563]" +  
            Language.Alliance_PlayerIn_Dialog.MaxLengthOfMessage150Symbols + "[-]", 150);
        // Starts empty so the Length checks in SendButtonClick always have a string to read.
        MessageInput = string.Empty;
        SendButtonText = Language.Common.Send;
        CloseButtonText = Language.Common.Cancel;
    }
}
