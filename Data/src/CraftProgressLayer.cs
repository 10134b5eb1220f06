/*
 * Draws a progress overlay for one queued craft: the armor's icon, time left and elapsed fraction.
 * It also routes the overlay's buttons to the server or the panel manager. The free boost button
 * is enabled only while the remaining time is below the free speedup threshold. Cancel is guarded
 * by a yes/no alert before the server call is made.
 */
using Data;
using EZData;
using UnityEngine;

public class CraftProgressLayer : ProgressBlock
{
    private readonly CraftData _craftData;
    private readonly Point _parentSize;

    private readonly Property<Texture2D> _privateArmorImageProperty = new Property<Texture2D>();

    /// <summary>
    /// The parent size is needed by CreateControls to fit the overlay over the forge panel. The
    /// armor icon is found by the craft's armor id.
    /// </summary>
    public CraftProgressLayer(CraftData craftData, Point parentSize) : base("BuildingsPanel/Blacksmith/Craft/CraftArmorPanel/CraftArmorProgress")
    {
        _craftData = craftData;
        _parentSize = parentSize;
        // The overlay places itself and is skipped by the parent's automatic layout.
        ExcludeFromLayout = true;

        SetImage(ArmorImageProperty, Core.Game.Dictionary.Armors[_craftData.Id].IconURL);
    }

    public Property<Texture2D> ArmorImageProperty
    {
        get { return _privateArmorImageProperty; }
    }

    public Texture2D ArmorImage
    {
        get { return ArmorImageProperty.GetValue(); }
        set { ArmorImageProperty.SetValue(value); }
    }

    public override Point PreferableSize
    {
        get { return new Point(768, 0, 0); }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        // Centres on the parent by shifting left half its width. A parent 768 wide puts the
        // overlay at x = -384.
        SetPositionAndRect(-_parentSize.X/2, 0, _parentSize.X, _parentSize.Y);
    }

    protected override void UpdateProgressTime()
    {
        base.UpdateProgressTime();
        // Both values are recomputed on each progress tick, so the free boost button can switch on
        // while the panel is open.
        FreeBoostEnabled = _craftData.RemainingTime < DataHelper.GetFreeSpeedupSeconds();

        TimeLeft = Helper.SecondsToString(_craftData.RemainingTime);
        // Bar position is elapsed time divided by total time.
        ScrollValue = (_craftData.TotalTime - _craftData.RemainingTime) / _craftData.TotalTime;
    }

    protected override void CustomUpdateLayout()
    {
        if (Parent == null)
        {
            return;
        }
        // Keeps the overlay matched to the parent widget's current size. It does nothing when
        // detached.
        SetPositionAndRect(-Parent.UIWidget.width / 2, 0, Parent.UIWidget.width, Parent.UIWidget.height);
    }

    public override void CancelClick()
    {
        string okay = Language.Common.Yes;
        PanelManager.OpenAlertDialog(PanelCaption, Language.Message.YouSureYouWantToCancelCreationOfItem,
            () =>
            {
                // Closes the alert before sending the cancel request for this craft's key.
                PanelManager.Back();
                Core.Server.Craft.CancelCraft(Core.Game.User.CurrentCityId, _craftData.Key);
            },
            okay,
            () =>
            {
                SoundManager.Instance.PlaySoundByName("window_close");
                PanelManager.Back();
            },
            Language.Common.Noo);
    }

    public void ArrowClick()
    {
        PanelManager.OpenCraftArmorPanel(Core.Game.Dictionary.Armors[_craftData.Id]);
    }

    public override void BoostClick()
    {
        PanelManager.CraftSpeedup(Core.Game.User.CurrentCityId, _craftData.Key);
    }

    public override void FreeBoostClick()
    {
        base.FreeBoostClick();
        Core.Server.Craft.CompleteCraft(Core.Game.User.CurrentCityId, _craftData.Key);
    }
}
