using EZData;

/// <summary>
/// Offer at the bottom of the armor details to dismantle the armor in Data.ArmorData for part of
/// its materials.
/// </summary>
public class ArmorDestructionOfferBlock : DynamicControl
{
    private readonly Property<string> _privateTextProperty = new Property<string>();
    private readonly Property<string> _privateButtonTextProperty = new Property<string>();

    /// <summary>
    /// A null prefab path takes the common text block with a button.
    /// </summary>
    public ArmorDestructionOfferBlock(string prefab)
        : base(prefab ?? "Blocks/TextWithButton")
    {
    }

    public Property<string> TextProperty
    {
        get { return _privateTextProperty; }
    }

    public string Text
    {
        get { return TextProperty.GetValue(); }
        set { TextProperty.SetValue(value); }
    }

    public Property<string> ButtonTextProperty
    {
        get { return _privateButtonTextProperty; }
    }

    public string ButtonText
    {
        get { return ButtonTextProperty.GetValue(); }
        set { ButtonTextProperty.SetValue(value); }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        Text = Language.ArmorsMoreDetailed_Dialog.AfterDestructionItemYouWillBeRefundedPartiallyOfMaterials;
        ButtonText = Language.Common.Disassemble;
    }

    /// <summary>
    /// Asks for confirmation; on yes the armor is dismantled and the details close.
    /// </summary>
    public void ButtonClick()
    {
        SoundManager.Instance.PlaySoundByName("click_base");
        PanelManager.ShowDestroyArmor(Data.ArmorData.Key);
    }
}
