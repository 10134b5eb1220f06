/*
 * Shows the user's most urgent boost on a button and counts the user's boost items. A coroutine
 * that never ends calls UpdateData once a second. UpdateData picks the boost with the shortest
 * remaining time, skipping ids from KingdomResource1 to KingdomUnit1 and Event-category boosts. It
 * reloads the icon only when the icon path changes and rewrites the remaining-time text.
 * Separately, ItemsChangedHandler sums the counts of owned items that map to a boost type into
 * ItemCount. Init sets the defaults, starts the loop and subscribes the handler, so each extra
 * call starts another loop and adds another subscription.
 */
using System;
using System.Collections;
using System.Linq;
using EZData;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class BoostButton : DynamicControl
{
    #region Properties

    readonly EZData.Property<bool> _privateDisplayActiveBoostProperty = new EZData.Property<bool>();
    public Property<bool> DisplayActiveBoostProperty { get { return _privateDisplayActiveBoostProperty; } }

    public bool DisplayActiveBoost
    {
        get { return DisplayActiveBoostProperty.GetValue(); }
        set { DisplayActiveBoostProperty.SetValue(value); }
    }

    readonly EZData.Property<bool> _privateDisplayDefaultIconProperty = new EZData.Property<bool>();
    public Property<bool> DisplayDefaultIconProperty { get { return _privateDisplayDefaultIconProperty; } }

    public bool DisplayDefaultIcon
    {
        get { return DisplayDefaultIconProperty.GetValue(); }
        set { DisplayDefaultIconProperty.SetValue(value); }
    }

    readonly EZData.Property<string> _privateRemainingTimeProperty = new EZData.Property<string>();
    public Property<string> RemainingTimeProperty { get { return _privateRemainingTimeProperty; } }

    public string RemainingTime
    {
        get { return RemainingTimeProperty.GetValue(); }
        set { RemainingTimeProperty.SetValue(value); }
    }

    readonly EZData.Property<Texture2D> _privateIconTextureProperty = new EZData.Property<Texture2D>();
    public Property<Texture2D> IconTextureProperty { get { return _privateIconTextureProperty; } }

    public Texture2D IconTexture
    {
        get { return IconTextureProperty.GetValue(); }
        set { IconTextureProperty.SetValue(value); }
    }

    readonly EZData.Property<bool> _privateBoostsClickEffectEnableProperty = new EZData.Property<bool>();
    public Property<bool> BoostsClickEffectEnableProperty { get { return _privateBoostsClickEffectEnableProperty; } }

    public bool BoostsClickEffectEnable
    {
        get { return BoostsClickEffectEnableProperty.GetValue(); }
        set { BoostsClickEffectEnableProperty.SetValue(value); }
    }

    readonly EZData.Property<int> _privateItemCountProperty = new EZData.Property<int>();
    public Property<int> ItemCountProperty { get { return _privateItemCountProperty; } }

    public int ItemCount
    {
        get { return ItemCountProperty.GetValue(); }
        set { ItemCountProperty.SetValue(value); }
    }

    #endregion

    #region Vars

    /// <summary>
    /// Icon path last passed to SetImage, so the texture is loaded again only when the chosen
    /// boost's icon changes; it starts null, so the first non-null path loads.
    /// </summary>
    private string _currentIconPath = null;

    #endregion

    #region Methods

    public void Init()
    {
        DisplayActiveBoost = false;
        DisplayDefaultIcon = true;

        // The loop runs on PanelManager's instance, so it is tied to that object's lifetime rather
        // than to this control's.
        PanelManager.Instance.StartCoroutine(UpdateCoroutine());

        BoostsClickEffectEnable = false;

        // ItemCount is not computed here; it keeps its default until the first ItemsChanged event
        // arrives.
        Core.Game.ItemManager.ItemsChanged += ItemsChangedHandler;
    }

    public void BoostsPressStart()
    {
        BoostsClickEffectEnable = true;
    }

    public void BoostsPressEnd()
    {
        BoostsClickEffectEnable = false;
    }

    /// <summary>
    /// Polls once a second instead of waiting for events, so the remaining-time text counts down
    /// without any boost change.
    /// </summary>
    private IEnumerator UpdateCoroutine()
    {
        while (true)
        {
            UpdateData();
            yield return new WaitForSeconds(1f);
        }
    }

    private void UpdateData()
    {
        if (Core.Game.User == null)
            return;

        // With no boosts, only the two display flags are reset; RemainingTime and IconTexture keep
        // whatever the last shown boost left.
        if (Core.Game.User.Boosts.Count == 0)
        {
            DisplayActiveBoost = false;
            DisplayDefaultIcon = true;
            return;
        }

        // Ascending order means the first boost that passes the filters ends soonest. Example:
        // with boosts of 30, 120 and 600 seconds, where the 30-second one is an Event boost, the
        // 120-second one is chosen.
        var sortedBoosts = Core.Game.User.Boosts.Values.OrderBy(item => item.RemainingTime);

        BoostTypeInfo boostInfo;
        Data.BoostData bestBoost = null;
        foreach (var boost in sortedBoosts)
        {
            // The inclusive comparison depends on the enum order, so every id declared between
            // these two values is skipped as well.
            if (boost.Id >= BoostType.KingdomResource1 && boost.Id <= BoostType.KingdomUnit1)
                continue;

            // A boost with no dictionary entry is not filtered out by category here; if it is
            // picked, the lookup below returns early and the display does not change.
            if (Core.Game.Dictionary.BoostTypes.TryGetValue(boost.Id, out boostInfo))
            {
                if (boostInfo.Category == BoostCategory.Event)
                    continue;
            }

            bestBoost = boost;
            break;
        }

        // If every boost was filtered out, the previous tick's display stays as it was.
        if (bestBoost == null)
            return;

        if (Core.Game.Dictionary == null)
            return;

        if (!Core.Game.Dictionary.BoostTypes.TryGetValue(bestBoost.Id, out boostInfo))
            return;

        string iconPath = boostInfo.IconPath;

        if (iconPath != _currentIconPath)
        {
            _currentIconPath = iconPath;
            SetImage(IconTextureProperty, _currentIconPath);
        }

        RemainingTime = Helper.SecondsToString(bestBoost.RemainingTime, " ");
        // A boost with 0 seconds sorts first, so it is picked, and this switches the button back
        // to its default icon.
        bool displayActiveBoost = bestBoost.RemainingTime > 0;

        DisplayActiveBoost = displayActiveBoost;
        DisplayDefaultIcon = !displayActiveBoost;
    }

    /// <summary>
    /// Both arguments are ignored; the total is recounted over every item the user owns each time.
    /// Example: 2 units of a boost item plus 3 of an item mapping to UnknownBoost give ItemCount 2.
    /// </summary>
    private void ItemsChangedHandler(UpdateTypes updateType, System.Collections.Generic.List<int> list)
    {
        if (Core.Game.User == null)
            return;

        int count = 0;
        foreach (var pair in Core.Game.User.Items)
        {
            DictionaryInfo.Item itemInfo;
            if (!Core.Game.Dictionary.Items.TryGetValue(pair.Key, out itemInfo))
                continue;

            BoostType type = DataHelper.ItemTypeToBoostType(itemInfo.Type);
            if (type == BoostType.UnknownBoost)
                continue;
            
            count += pair.Value.Count;
        }
        ItemCount = count;
    }

    #endregion
}
