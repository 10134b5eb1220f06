/*
 * Detailed info block for an alliance-wide message. It shows the message title, the player who
 * sent it and the message body, and it grows to fit the body.
 */
using System;
using EZData;
using UnityEngine;
using Data;
using Braredex.Vikings.Server.API;

public class InfoDetalSystemMailControl : InfoCaptionSystemMailControl
{
    private readonly Property<string> _privateDescriptionProperty = new Property<string>();

    public InfoDetalSystemMailControl()
        : base("InfoDetailsBlock")
    {
        IsFlexibleHeight = true;
    }

    public Property<string> DescriptionProperty
    {
        get { return _privateDescriptionProperty; }
    }

    public string Description
    {
        get { return DescriptionProperty.GetValue(); }
        set { DescriptionProperty.SetValue(value); }
    }
    
    protected override Transform ContentTransform
    {
        get { return Instance.transform.Find("Description"); }
    }

    /// <summary>
    /// Width comes from the base's 768, and height is the measured Description content plus 220;
    /// for example, 150.3 gives 370.
    /// </summary>
    public override Point PreferableSize
    {
        get
        {
            Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(ContentTransform);
            return new Point(base.PreferableSize.X, Mathf.RoundToInt(bounds.size.y + 220f));
        }
    }

    protected override void CreateControls()
    {
        // The base call first writes placeholder texts for this subtype, which the branch below
        // then replaces.
        base.CreateControls();

        if (System.SubType == SystemMailType.MemberMessageAllianceToAllMembers) {
            Caption = System.Title;
            Info = " [DCA563]" + String.Format(Language.MailMoreDetailed_Dialogs.PlayerSentMessageToAllClanParticipants, "\n[FFE49C]" + DataHelper.GetUserName(System.User) + "[-]\n") + "[-] ";
            // The message body is the "m" field of the JSON stored in System.Message.
            Description = (String)SimpleJson.JSON.Parse(System.Message)["m"];
            // Update runs only after Description is filled, so anything it recomputes sees the
            // final text.
            Update();
        }
    }
}
