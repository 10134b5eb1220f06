/*
 * Displays the alliance that a system mail refers to: its tag and name, leader, power, member
 * count and crest. It can also open that alliance's panel on request. CreateControls fills the
 * text fields once and builds the crest from the semicolon-separated Alliance.Gerb string.
 * UpdateControls refreshes ClanIsEmpty from the "AllianceNotExists" flag in Data. InfoBtnClick
 * asks the server for fresh alliance data, and EnemyAllianceInfoHandler removes itself before
 * opening EnemyAlliancePanel with that data.
 */
using System;
using System.Collections.Generic;
using EZData;
using UnityEngine;
using Data;

public class AllianceInfoSystemMailControl : SystemCommonBlock
{
    private readonly Property<string> _privateAllianceNameProperty = new Property<string>();
    private readonly Property<string> _privateLeaderNameProperty = new Property<string>();
    private readonly Property<string> _privateMightValueProperty = new Property<string>();
    private readonly Property<string> _privateMembersCountProperty = new Property<string>();
    private readonly Property<Texture2D> _privateIconTextureProperty = new Property<Texture2D>();
    private readonly Property<Texture2D> _privateFormTextureProperty = new Property<Texture2D>();
    private readonly Property<bool> _privateClanIsEmptyProperty = new Property<bool>();
    private readonly Property<string> _privateClanNotExistsTextProperty = new Property<string>();

    public AllianceInfoSystemMailControl()
        : base("AllianceInfoBlock")
    {
    }
    
    public Property<string> AllianceNameProperty
    {
        get { return _privateAllianceNameProperty; }
    }

    public string AllianceName
    {
        get { return AllianceNameProperty.GetValue(); }
        set { AllianceNameProperty.SetValue(value); }
    }

    public Property<string> LeaderNameProperty
    {
        get { return _privateLeaderNameProperty; }
    }

    public string LeaderName
    {
        get { return LeaderNameProperty.GetValue(); }
        set { LeaderNameProperty.SetValue(value); }
    }

    public Property<string> MightValueProperty
    {
        get { return _privateMightValueProperty; }
    }

    public string MightValue
    {
        get { return MightValueProperty.GetValue(); }
        set { MightValueProperty.SetValue(value); }
    }

    public Property<string> MembersCountProperty
    {
        get { return _privateMembersCountProperty; }
    }

    public string MembersCount
    {
        get { return MembersCountProperty.GetValue(); }
        set { MembersCountProperty.SetValue(value); }
    }

    public Property<Texture2D> IconTextureProperty
    {
        get { return _privateIconTextureProperty; }
    }

    public Texture2D IconTexture
    {
        get { return IconTextureProperty.GetValue(); }
        set { IconTextureProperty.SetValue(value); }
    }

    public Property<Texture2D> FormTextureProperty
    {
        get { return _privateFormTextureProperty; }
    }

    public Texture2D FormTexture
    {
        get { return FormTextureProperty.GetValue(); }
        set { FormTextureProperty.SetValue(value); }
    }
    
    public Property<bool> ClanIsEmptyProperty
    {
        get { return _privateClanIsEmptyProperty; }
    }

    public bool ClanIsEmpty
    {
        get { return ClanIsEmptyProperty.GetValue(); }
        set { ClanIsEmptyProperty.SetValue(value); }
    }

    public Property<string> ClanNotExistsTextProperty
    {
        get { return _privateClanNotExistsTextProperty; }
    }

    public string ClanNotExistsText
    {
        get { return ClanNotExistsTextProperty.GetValue(); }
        set { ClanNotExistsTextProperty.SetValue(value); }
    }

    public override Point PreferableSize
    {
        get { return new Point(768, 230); }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        // A null or empty Gerb leaves both crest textures unset.
        if (!string.IsNullOrEmpty(Alliance.Gerb))
        {
            LoadArms();
        }

        AllianceName = "[" + Alliance.Tag + "] " + Alliance.Name;

        LeaderName = DataHelper.GetUserName(Alliance.Leader);
        MightValue = Helper.FormatNumberWithSeparator(Alliance.Power, 0, ",");
        MembersCount = Alliance.MembersCount.ToString();
        // This text is filled in regardless of state; ClanIsEmpty, set in UpdateControls, decides
        // whether it matters.
        ClanNotExistsText = Language.Types_Of_System_Messages.Title[4].Value;
    }

    protected override void UpdateControls()
    {
        base.UpdateControls();
        // This reads the flag written by AcceptSystemMailControl's handlers, so it is refreshed on
        // every update rather than once at creation.
        ClanIsEmpty = Data.Get<bool>("AllianceNotExists");
    }

    public override void Clean()
    {
        base.Clean();
        // Removing the handler here keeps a reply that arrives after cleanup from opening a panel.
        Core.Server.Alliance.AllianceInfo -= EnemyAllianceInfoHandler;
    }

    public void InfoBtnClick()
    {
        // Clicks are ignored while a server command is pending, while a panel is opening, or once
        // the alliance is known to be gone, so repeated clicks do not stack requests.
        if (Server.BasePlugin.IsWaitCommand || PanelManager.Instance.IsPanelOpening || Data.Get<bool>("AllianceNotExists"))
        {
            return;
        }

        // The handler is attached before the request goes out, and EnemyAllianceInfoHandler
        // removes it on the first reply.
        Core.Server.Alliance.AllianceInfo += EnemyAllianceInfoHandler;
        Core.Game.AllianceManager.GetAllianceInfo(Alliance.Id);
    }

    private void EnemyAllianceInfoHandler(AllianceData aInfo)
    {
        Core.Server.Alliance.AllianceInfo -= EnemyAllianceInfoHandler;
        PanelData data = new PanelData();
        data.Set("alliance", aInfo);
        PanelManager.Instance.OpenPanel(typeof(EnemyAlliancePanel), data);
        SoundManager.Instance.PlaySoundByName("alliance");
    }

    private void LoadArms()
    {
        var parts = Alliance.Gerb.Split(';');
        // Gerb must hold exactly four fields in the order image;color;bg;bgColor; any other count
        // leaves the crest blank.
        if (parts.Length != 4)
        {
            return;
        }

        var image = parts[0];
        var color = parts[1];
        var bg = parts[2];
        var bgColor = parts[3];
        if (image.Length > 0 && color.Length > 0 && bg.Length > 0 && bgColor.Length > 0)
        {
            // The parsed number is offset by one, so image "2" reads AllianceCrestsIcons[3];
            // Convert.ToInt32 throws FormatException on non-numeric text.
            string imageUrl = Core.Game.Dictionary.AllianceCrestsIcons[Convert.ToInt32(image)+1].AssetId;
            SetImage(IconTextureProperty, imageUrl);
            // bg selects the colour entry and color selects a form inside it; for example, bg "0"
            // and color "1" give AllianceCrestsColors[1].Forms[2].
            var crest = Core.Game.Dictionary.AllianceCrestsColors[Convert.ToInt32(bg) + 1];
            var psd = crest.Forms[Convert.ToInt32(color) + 1];
            var bgImageUrl = psd.AssetId;
            SetImage(FormTextureProperty, bgImageUrl);
        }
    }
}
