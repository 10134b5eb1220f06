/*
 * Shows the player's alliance in the castle profile. UpdateData reads Core.Game.User.Alliance and
 * writes the name, visibility, details label and crest textures into bindable properties. It runs
 * once from CreateControls and again on every AllianceManager.AllianceChanged event, which the
 * constructor subscribes and Clean unsubscribes. SetAllianceTexture turns the alliance's Gerb
 * string into dictionary lookups for the icon and form images.
 */
using EZData;
using Braredex.Vikings.Server.API;
using UnityEngine;

public class ProfileAllianceBlock : DynamicControl
{
    /// <summary>
    /// Each private Property field backs a public XProperty getter and a plain wrapper whose get
    /// and set go through GetValue and SetValue, so every write passes through the Property object.
    /// </summary>
    readonly Property<bool> _privateAllianceInfoVisibleProperty = new Property<bool>();
    readonly Property<string> _privateNoAllianceCaptionProperty = new Property<string>();
    readonly Property<string> _privateAllianceNameProperty = new Property<string>();
    readonly Property<Texture2D> _privateAllianceFormImageProperty = new Property<Texture2D>();
    readonly Property<Texture2D> _privateAllianceIconImageProperty = new Property<Texture2D>();
    readonly Property<string> _privateAllianceDetailsLabelProperty = new Property<string>();

    public ProfileAllianceBlock()
        : base("BuildingsPanel/Castle/ProfileAllianceBlock")
    {
        // The handler stays attached until Clean runs; until then the manager keeps calling
        // UpdateData on this block.
        Core.Game.AllianceManager.AllianceChanged += AllianceManagerOnAllianceChanged;
    }

    public Property<bool> AllianceInfoVisibleProperty
    {
        get { return _privateAllianceInfoVisibleProperty; }
    }

    public bool AllianceInfoVisible
    {
        get { return AllianceInfoVisibleProperty.GetValue(); }
        set { AllianceInfoVisibleProperty.SetValue(value); }
    }

    public Property<string> NoAllianceCaptionProperty
    {
        get { return _privateNoAllianceCaptionProperty; }
    }

    public string NoAllianceCaption
    {
        get { return NoAllianceCaptionProperty.GetValue(); }
        set { NoAllianceCaptionProperty.SetValue(value); }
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

    public Property<Texture2D> AllianceFormImageProperty
    {
        get { return _privateAllianceFormImageProperty; }
    }

    public Texture2D AllianceFormImage
    {
        get { return AllianceFormImageProperty.GetValue(); }
        set { AllianceFormImageProperty.SetValue(value); }
    }

    public Property<Texture2D> AllianceIconImageProperty
    {
        get { return _privateAllianceIconImageProperty; }
    }

    public Texture2D AllianceIconImage
    {
        get { return AllianceIconImageProperty.GetValue(); }
        set { AllianceIconImageProperty.SetValue(value); }
    }

    public Property<string> AllianceDetailsLabelProperty
    {
        get { return _privateAllianceDetailsLabelProperty; }
    }

    public string AllianceDetailsLabel
    {
        get { return AllianceDetailsLabelProperty.GetValue(); }
        set { AllianceDetailsLabelProperty.SetValue(value); }
    }

    /// <summary>
    /// The update type is not inspected, so every change triggers the full refresh.
    /// </summary>
    void AllianceManagerOnAllianceChanged(UpdateTypes updateTypes)
    {
        UpdateData();
    }

    public override void Clean()
    {
        base.Clean();
        Core.Game.AllianceManager.AllianceChanged -= AllianceManagerOnAllianceChanged;
    }

    /// <summary>
    /// Opens AlliancePanel whether or not the player has an alliance; only the button's label
    /// differs between the two cases.
    /// </summary>
    public void ClickAllianceDetails()
    {
        PanelManager.Instance.OpenPanel(typeof (AlliancePanel));
        SoundManager.Instance.PlaySoundByName("alliance");
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        UpdateData();
    }

    /// <summary>
    /// With an alliance, the name is shown as the tag in brackets followed by the name, so tag
    /// "ABC" and name "Wolves" give "[ABC] Wolves", and the crest textures are set. Without one,
    /// the info is hidden and the label switches to the plural wording, while the texture
    /// properties keep their values.
    /// </summary>
    void UpdateData()
    {
        if (Core.Game.User.Alliance != null)
        {
            AllianceName = AllianceName = string.Format("[{0}] {1}", Core.Game.User.Alliance.Tag, Core.Game.User.Alliance.Name);
            AllianceInfoVisible = true;
            AllianceDetailsLabel = Language.Common.Alliance;
            SetAllianceTexture();
        }
        else
        {
            AllianceInfoVisible = false;
            AllianceDetailsLabel = Language.Common.Alliances;
        }
    }

    /// <summary>
    /// Gerb must split on ';' into exactly four non-empty parts (icon id, form id, color id and
    /// color), or no texture changes. Each id must parse with Convert.ToInt32 and is offset by one
    /// before lookup, so "0;2;1;c" reads icon entry 1, color entry 2 and form entry 3 within that
    /// color's Forms. The fourth part is only checked for emptiness.
    /// </summary>
    void SetAllianceTexture()
    {
        string[] allianceTexture = Core.Game.User.Alliance.Gerb.Split(';');
        if (allianceTexture.Length != 4)
            return;
        string crestIconId = allianceTexture[0];
        string crestFormId = allianceTexture[1];
        string crestColorId = allianceTexture[2];
        string crestColor = allianceTexture[3];


        if (crestIconId.Length <= 0 || crestFormId.Length <= 0 || crestColorId.Length <= 0 || crestColor.Length <= 0)
            return;
        string iconPath = Core.Game.Dictionary.AllianceCrestsIcons[System.Convert.ToInt32(crestIconId) + 1].AssetId;

        SetImage(AllianceIconImageProperty, iconPath);

        var formData = Core.Game.Dictionary.AllianceCrestsColors[System.Convert.ToInt32(crestColorId) + 1];
        var formPath = formData.Forms[System.Convert.ToInt32(crestFormId) + 1].AssetId;
        SetImage(AllianceFormImageProperty, formPath);
    }
}
