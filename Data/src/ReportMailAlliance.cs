/*
 * Fills the alliance side of a mail report from the party's user: crest textures, a "[tag] name"
 * label and total power, or a no-defenders text when the user has no alliance. Four bindable
 * values (hidden coordinates, alliance flag, form texture, icon texture) are kept in Property
 * objects that the plain accessors wrap. CreateControls fills them after the base controls exist.
 * ShowAllianceInfo requests the alliance's data, and a self-removing handler opens the enemy
 * alliance panel when the reply arrives. Clean drops that subscription in case no reply came.
 */
using System;
using Data;
using EZData;
using UnityEngine;

public class ReportMailAlliance : ReportMailUser
{
    public ReportMailAlliance(bool attacker, string prefabName = "User")
        : base(attacker, prefabName, -1)
    {
    }

    /// <summary>
    /// Each value lives in a Property, and the paired plain property only reads and writes through
    /// it, so setting either form changes the same stored value.
    /// </summary>
    private readonly Property<bool> _privateHideCoordinatesProperty = new Property<bool>();
    
    public Property<bool> HideCoordinatesProperty
    {
        get { return _privateHideCoordinatesProperty; }
    }
    
    public bool HideCoordinates
    {
        get { return HideCoordinatesProperty.GetValue(); }
        set { HideCoordinatesProperty.SetValue(value); }
    }
    
    private readonly Property<bool> _privateIsAllianceProperty = new Property<bool>();
    
    public Property<bool> IsAllianceProperty
    {
        get { return _privateIsAllianceProperty; }
    }
    
    public bool IsAlliance
    {
        get { return IsAllianceProperty.GetValue(); }
        set { IsAllianceProperty.SetValue(value); }
    }

    private readonly Property<Texture2D> _privateFormTextureProperty = new Property<Texture2D>();
    
    public Property<Texture2D> FormTextureProperty
    {
        get { return _privateFormTextureProperty; }
    }
    
    public Texture2D FormTexture
    {
        get { return FormTextureProperty.GetValue(); }
        set { FormTextureProperty.SetValue(value); }
    }

    private readonly Property<Texture2D> _privateIconTextureProperty = new Property<Texture2D>();
    
    public Property<Texture2D> IconTextureProperty
    {
        get { return _privateIconTextureProperty; }
    }
    
    public Texture2D IconTexture
    {
        get { return IconTextureProperty.GetValue(); }
        set { IconTextureProperty.SetValue(value); }
    }
    
    public void ShowAllianceInfo()
    {
        // Alliance id 0 means no alliance, so there is no info to show.
        if (Party.User.Alliance.Id == 0)
        {
            return;
        }

        // Removing before adding stops repeated clicks from stacking handlers and opening the
        // panel several times.
        Core.Server.Alliance.AllianceInfo -= EnemyAllianceInfoHandler;
        Core.Server.Alliance.AllianceInfo += EnemyAllianceInfoHandler;
        Core.Game.AllianceManager.GetAllianceInfo(Party.User.Alliance.Id);
    }

    public override void Clean()
    {
        base.Clean();
        
        // Covers a request still pending when the report is cleaned, so a late reply cannot open a
        // panel for a control that is gone.
        Core.Server.Alliance.AllianceInfo -= EnemyAllianceInfoHandler;
    }

    private void EnemyAllianceInfoHandler(AllianceData alliance)
    {
        // One-shot: the handler unsubscribes itself, so only the reply to this request opens a
        // panel.
        Core.Server.Alliance.AllianceInfo -= EnemyAllianceInfoHandler;
        var data = new PanelData();
        data.Set("allianceId", alliance.Id);
        data.Set("alliance", alliance);
        PanelManager.Instance.OpenPanel(typeof(EnemyAlliancePanel), data);
        SoundManager.Instance.PlaySoundByName("alliance");
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        
        // The crest is applied first and on its own; a bad crest only logs a warning and leaves
        // the textures unset, while the labels below are still filled.
        InitCrest(Party.User.Alliance.Gerb);

        HideCoordinates = true;
        IsAlliance = true;

        // Info is shown only when there is no alliance, with the no-defenders text.
        InfoExists = Party.User.Alliance.Id == 0;
        if (Party.User.Alliance.Id != 0)
        {
            // For tag "ABC" and name "Wolves" this gives "[ABC] Wolves"; the power shown is the
            // user's own total, not an alliance total.
            Nickname = "[" + Party.User.Alliance.Tag + "] " + Party.User.Alliance.Name;
            PowerLabel = Language.Stronghold_Dialog.Power;
            // Formats with zero decimals and "," as the separator, so a total of 1234567 should
            // read "1,234,567".
            Power = Helper.FormatNumberWithSeparator(Party.User.PowerTotal, 0, ",");
        }
        else
        {
            Nickname = string.Empty;
            PowerLabel = string.Empty;
            Power = string.Empty;
            InfoText = Language.ReportsMoreDetailed_Dialogs.NoDefenders;
        }
    }

    private void InitCrest(string crest)
    {
        // A crest needs exactly four non-empty ';'-separated slots; anything else leaves the
        // textures unset.
        var parts = crest.Split(';');
        // A crest such as "a;b" splits into two parts and is skipped, as is one with five or more
        // parts.
        if (parts.Length == 4)
        {
            var iconSlot = parts[0];
            var formSlot = parts[1];
            var colorSlot = parts[2];
            var overlaySlot = parts[3];

            if (iconSlot.Length > 0 && formSlot.Length > 0 && colorSlot.Length > 0 && overlaySlot.Length > 0)
            {
                //Icon
                var iconSlotInt = Convert.ToInt32(iconSlot) + 1;
                // Crest slots are zero-based while the dictionaries are keyed from one, so a slot
                // of "0" is looked up as key 1; a non-numeric slot makes Convert.ToInt32 throw
                // rather than log.
                if (!Core.Game.Dictionary.AllianceCrestsIcons.ContainsKey(iconSlotInt))
                {
                    Core.LogWarning("Error - can't find icon key " + iconSlotInt + " in crests collections!");
                    return;
                }
                var iconGuid = Core.Game.Dictionary.AllianceCrestsIcons[iconSlotInt].AssetId;
                SetImage(IconTextureProperty, iconGuid);
            
                //Color
                var colorSlotInt = Convert.ToInt32(colorSlot) + 1;
                if (!Core.Game.Dictionary.AllianceCrestsColors.ContainsKey(colorSlotInt))
                {
                    Core.LogWarning("Error - can't find color key " + colorSlotInt + " in crests collections!");
                    // By this point the icon texture is already set, so a bad color key leaves an
                    // icon without a form.
                    return;
                }
                // Forms are looked up per color, so a form key is only valid within its color.
                var color = Core.Game.Dictionary.AllianceCrestsColors[colorSlotInt];
            
                //Form
                var formSlotInt = Convert.ToInt32(formSlot) + 1;
                // The form key is looked up only in the chosen color's Forms, so the same form
                // number can map to a different asset under another color.
                if (!color.Forms.ContainsKey(formSlotInt))
                {
                    Core.LogWarning("Error - can't find form key " + formSlotInt + " in crests collections!");
                    return;
                }
                var formGuid = color.Forms[formSlotInt].AssetId;
                SetImage(FormTextureProperty, formGuid);
            }
        }
    }
}
