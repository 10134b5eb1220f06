/*
 * One 95 by 95 tile in a crest picker. It shows one crest's asset in the icon, form or color
 * texture slot chosen by its container type, and it reports clicks and press feedback.
 */
using UnityEngine;

public class AllianceCrestItem : DynamicControl
{
    /// <summary>
    /// Raised by Click with this control's UIWidget; with no subscribers, a click does nothing.
    /// </summary>
    public event ParameterHandler<UIWidget> Clicked;
    private readonly CrestColor.ContainerType _type;
    
    private readonly EZData.Property<Texture2D> _iconTextureProperty = new EZData.Property<Texture2D>();
    public EZData.Property<Texture2D> IconTextureProperty { get { return _iconTextureProperty; } }
    public Texture2D IconTexture { get { return IconTextureProperty.GetValue(); } set { IconTextureProperty.SetValue(value); } }
    
    private readonly EZData.Property<Texture2D> _formTextureProperty = new EZData.Property<Texture2D>();
    public EZData.Property<Texture2D> FormTextureProperty { get { return _formTextureProperty; } }
    public Texture2D FormTexture { get { return FormTextureProperty.GetValue(); } set { FormTextureProperty.SetValue(value); } }
    
    private readonly EZData.Property<Texture2D> _colorTextureProperty = new EZData.Property<Texture2D>();
    public EZData.Property<Texture2D> ColorTextureProperty { get { return _colorTextureProperty; } }
    public Texture2D ColorTexture { get { return ColorTextureProperty.GetValue(); } set { ColorTextureProperty.SetValue(value); } }
    
    /// <summary>
    /// Turned on by PressStart and off by PressEnd, so it is true only between those two calls.
    /// </summary>
    private readonly EZData.Property<bool> _clickEffectEnableProperty = new EZData.Property<bool>();
    public EZData.Property<bool> ClickEffectEnableProperty { get { return _clickEffectEnableProperty; } }
    public bool ClickEffectEnable { get { return ClickEffectEnableProperty.GetValue(); } set { ClickEffectEnableProperty.SetValue(value); } }
    
    /// <summary>
    /// The crest whose AssetId is shown; it is fixed at construction.
    /// </summary>
    private readonly ICrest _crest;
    
    public AllianceCrestItem(ICrest crest, CrestColor.ContainerType type)
        : base("AlliancePanel/AllianceCrestItem")
    {
        _crest = crest;
        _type = type;
    }
    
    public void Click()
    {
        if(Clicked != null)
            Clicked(UIWidget);
    }
    
    public void PressStart()
    {
        ClickEffectEnable = true; 
    }
    
    public void PressEnd()
    {
        ClickEffectEnable = false;
    }
    
    public override Point PreferableSize
    {
        get
        {
            return new Point(95, 95);
        }
    }
    
    /// <summary>
    /// Fills only the texture property matching the type and leaves the other two unset; any other
    /// type sets no texture.
    /// </summary>
    protected override void CreateControls()
    {
        base.CreateControls();
        if(_type == CrestColor.ContainerType.Icons)
        {
            SetImage(IconTextureProperty, _crest.AssetId);
        }
        else if (_type == CrestColor.ContainerType.Forms)
        {
            SetImage(FormTextureProperty, _crest.AssetId);
        }
        else if (_type == CrestColor.ContainerType.Colors)
        {
            SetImage(ColorTextureProperty, _crest.AssetId);
        }
    }
}
