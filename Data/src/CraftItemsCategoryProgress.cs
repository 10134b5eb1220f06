/*
 * Shows one running craft job as a progress row. The constructor fills the armor name and icon
 * from the craft's armor Id. The UpdateProgressTime override refreshes the free-boost flag, the
 * time text and the bar fill from _craftData, so the row shows whatever that data holds at each
 * refresh. The click handlers pass the craft's Key and the user's current city to server or panel
 * calls.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
public class CraftItemsCategoryProgress : ProgressBlock
{
    /// <summary>
    /// Craft job shown by this row; its Id finds the armor entry and its Key identifies the job in
    /// cancel, speedup and complete requests.
    /// </summary>
    private readonly Data.CraftData _craftData;
    private readonly EZData.Property<UnityEngine.Texture2D> _privateArmorImageProperty = new EZData.Property<UnityEngine.Texture2D>();

    /// <summary>
    /// Get/set image that displayed on this product in button
    /// </summary>
    public EZData.Property<UnityEngine.Texture2D> ArmorImageProperty
    {
        get
        {
            return _privateArmorImageProperty;
        }
    }

    /// <summary>
    /// Get/set image that displayed on this product in button
    /// </summary>
    public UnityEngine.Texture2D ArmorImage
    {
        get
        {
            return ArmorImageProperty.GetValue();
        }
        set
        {
            ArmorImageProperty.SetValue(value);
        }
    }
    private readonly EZData.Property<string> _privateItemNameProperty = new EZData.Property<string>();

    /// <summary>
    /// Get/set text displayed on this product in list
    /// </summary>
    public EZData.Property<string> ItemNameProperty
    {
        get
        {
            return _privateItemNameProperty;
        }
    }
    public string ItemName
    {
        get
        {
            return ItemNameProperty.GetValue();
        }
        set
        {
            ItemNameProperty.SetValue(value);
        }
    }

    public CraftItemsCategoryProgress(Data.CraftData craftData)
        : base("BuildingsPanel/Blacksmith/Craft/CraftItemCategoryProgress")
    {
        _craftData = craftData;
        _layoutType = LayoutType.Vertical;
        // Name and icon are looked up once, by the craft's armor Id, and are not refreshed later.
        ItemName = (string)Language.Armors.Armors_Name[craftData.Id];
        SetImage(ArmorImageProperty, Core.Game.Dictionary.Armors[_craftData.Id].IconURL);
    }

    /// <summary>
    /// Preferable size for this control
    /// </summary>
    public override Point PreferableSize
    {
        get
        {
            return new Point(768, 130);
        }
    }

    protected override void UpdateProgressTime()
    {
        base.UpdateProgressTime();
        // Free boost is offered only while the remaining time is strictly below the free-speedup
        // limit; a remaining time equal to the limit leaves it off.
        FreeBoostEnabled = _craftData.RemainingTime < DataHelper.GetFreeSpeedupSeconds();
        // Remaining seconds become text through Helper.SecondsToString, with a space as the
        // separator argument.
        TimeLeft = Helper.SecondsToString(_craftData.RemainingTime, " ");
        // Bar fill is the elapsed share of the total time: total 600 and remaining 150 give (600 -
        // 150) / 600.
        ScrollValue = (_craftData.TotalTime - _craftData.RemainingTime) / _craftData.TotalTime;
    }

    /// <summary>
    /// Asks for confirmation first; the cancel request is sent only from the yes callback.
    /// </summary>
    public override void CancelClick()
    {
        string yesLang = Language.Common.Yes;
        string noLang = Language.Common.Noo;
        PanelManager.OpenAlertDialog(PanelCaption, Language.Message.YouSureYouWantToCancelCreationOfItem, () =>
        {
            // Goes back from the dialog first, then sends the cancel request for this craft's Key
            // in the current city.
            PanelManager.Back();
            Core.Server.Craft.CancelCraft(Core.Game.User.CurrentCityId, _craftData.Key);
        }, yesLang, () =>
        {
            // The no path plays the close sound and goes back without sending anything.
            SoundManager.Instance.PlaySoundByName("window_close");
            PanelManager.Back();
        }, noLang);
    }

    /// <summary>
    /// Opens the armor crafting panel for the same armor that this job is making.
    /// </summary>
    public void ArrowClick()
    {
        PanelManager.OpenCraftArmorPanel(Core.Game.Dictionary.Armors[_craftData.Id]);
    }

    public override void BoostClick()
    {
        PanelManager.CraftSpeedup(Core.Game.User.CurrentCityId, _craftData.Key);
    }

    /// <summary>
    /// Runs the base free-boost handling first, then asks the server to complete this craft.
    /// </summary>
    public override void FreeBoostClick()
    {
        base.FreeBoostClick();
        Core.Server.Craft.CompleteCraft(Core.Game.User.CurrentCityId, _craftData.Key);
    }
}
