/*
 * Shows one boost type as a card that grows from 750x159 to 750x278 while that boost is active for
 * the user. The card holds a name, description, icons, an owned item count, and the remaining time
 * and progress of the active boost. A coroutine hosted on PanelManager.Instance calls UpdateData
 * every second while active, and item change events refresh the count; Clean stops the coroutine
 * and unsubscribes. Changing IsActive raises Repositioned so the owner can relayout for the new
 * size, and hover handlers size and show an effect widget to match.
 */
using System.Collections;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

#pragma warning disable 67, 1591

public class BoostItem : DynamicControl
{
    /// <summary>
    /// Boost type this card represents; it keys the user's boosts, the dictionary boost types and
    /// the localized texts.
    /// </summary>
    private readonly BoostType _type;

    private GameObject _effect;
    private UIWidget _effectWidget;

    /// <summary>
    /// Kept so Clean can stop the exact coroutine started in CreateControls.
    /// </summary>
    private System.Collections.IEnumerator _updateCoroutine;

    /// <summary>
    /// Raised only when IsActive actually changes, since PreferableSize depends on it.
    /// </summary>
    public event ParameterHandler<BoostItem> Repositioned;

    public BoostItem(BoostType type) : base("BoostItem")
    {
        _type = type;

        // These texts depend only on the type, so they are set once here; UpdateData then sets the
        // active state from the user's boosts.
        Name = GetLocalizedBoostNameText(type);
        Description = GetLocalizedBoostDescriptionText(type);

        UpdateData();
    }

    public Property<string> NameProperty { get { return _privateNameProperty; } }
    private readonly Property<string> _privateNameProperty = new Property<string>();

    public string Name
    {
        get { return NameProperty.GetValue(); }
        set { NameProperty.SetValue(value); }
    }

    public Property<string> DescriptionProperty { get { return _privateDescriptionProperty; } }
    private readonly Property<string> _privateDescriptionProperty = new Property<string>();

    public string Description
    {
        get { return DescriptionProperty.GetValue(); }
        set { DescriptionProperty.SetValue(value); }
    }

    public Property<bool> IsActiveProperty { get { return _privateIsActiveProperty; } }
    private readonly Property<bool> _privateIsActiveProperty = new Property<bool>();

    public bool IsActive
    {
        get { return IsActiveProperty.GetValue(); }
        set
        {
            // The early return keeps the once-per-second UpdateData calls from firing Repositioned
            // when nothing changed.
            if (value == _privateIsActiveProperty.GetValue())
                return;

            IsActiveProperty.SetValue(value);

            InvokeRepositioned();
        }
    }

    public Property<string> ActiveBoostDescriptionProperty { get { return _privateActiveBoostDescriptionProperty; } }
    private readonly Property<string> _privateActiveBoostDescriptionProperty = new Property<string>();

    public string ActiveBoostDescription
    {
        get { return ActiveBoostDescriptionProperty.GetValue(); }
        set { ActiveBoostDescriptionProperty.SetValue(value); }
    }

    public Property<string> ActiveBoostRemainingTimeProperty { get { return _privateActiveBoostRemainingTimeProperty; } }
    private readonly Property<string> _privateActiveBoostRemainingTimeProperty = new Property<string>();

    public string ActiveBoostRemainingTime
    {
        get { return ActiveBoostRemainingTimeProperty.GetValue(); }
        set { ActiveBoostRemainingTimeProperty.SetValue(value); }
    }

    public Property<float> ActiveBoostProgressProperty { get { return _privateActiveBoostProgressProperty; } }
    private readonly Property<float> _privateActiveBoostProgressProperty = new Property<float>();

    public float ActiveBoostProgress
    {
        get { return ActiveBoostProgressProperty.GetValue(); }
        set { ActiveBoostProgressProperty.SetValue(value); }
    }

    public Property<Texture2D> IconTextureProperty { get { return _privateIconTextureProperty; } }
    private readonly Property<Texture2D> _privateIconTextureProperty = new Property<Texture2D>();

    public Texture2D IconTexture
    {
        get { return IconTextureProperty.GetValue(); }
        set { IconTextureProperty.SetValue(value); }
    }

    public Property<Texture2D> ActiveIconTextureProperty { get { return _privateActiveIconTextureProperty; } }
    private readonly Property<Texture2D> _privateActiveIconTextureProperty = new Property<Texture2D>();

    public Texture2D ActiveIconTexture
    {
        get { return ActiveIconTextureProperty.GetValue(); }
        set { ActiveIconTextureProperty.SetValue(value); }
    }

    public Property<int> ItemCountProperty { get { return _privateItemCountProperty; } }
    private readonly Property<int> _privateItemCountProperty = new Property<int>();

    public int ItemCount
    {
        get { return ItemCountProperty.GetValue(); }
        set { ItemCountProperty.SetValue(value); }
    }

    private static readonly Point ClosedPreferableSize = new Point(750, 159);
    private static readonly Point OpenedPreferableSize = new Point(750, 278);

    public override Point PreferableSize
    {
        get { return IsActive ? OpenedPreferableSize : ClosedPreferableSize; }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        // The coroutine is hosted by PanelManager.Instance, so it keeps ticking until Clean stops
        // it.
        PanelManager.Instance.StartCoroutine(_updateCoroutine = UpdateCoroutine());

        Core.Game.ItemManager.ItemsChanged += ItemsChangedHandler;

        UpdateItemsCounter();

        BoostTypeInfo boostTypeInfo;
        // Unknown boost types return here, leaving both icons unset and the effect widget null, so
        // hover calls do nothing for them.
        if (!Core.Game.Dictionary.BoostTypes.TryGetValue(_type, out boostTypeInfo))
        {
            return;
        }

        var defaultIconName = boostTypeInfo.IconPath;

        SetImage(IconTextureProperty, defaultIconName);

        Data.BoostData boostData;
        // The active icon is the boost item's own icon when the user has this boost and the item
        // is in the dictionary; in every other case it falls back to the type's default icon.
        if (Core.Game.User.Boosts.TryGetValue(_type, out boostData))
        {
            DictionaryInfo.Item itemData;
            if (Core.Game.Dictionary.Items.TryGetValue(boostData.BoostItemId, out itemData))
            {
                SetImage(ActiveIconTextureProperty, itemData.IconURL);
            }
            else
            {
                SetImage(ActiveIconTextureProperty, defaultIconName);
            }
        }
        else
        {
            SetImage(ActiveIconTextureProperty, defaultIconName);
        }

        // The effect is a child object named Effect under this control's instance;
        // EffectSetActive(false) hides it and sizes it to the current state.
        _effect = Instance.gameObject.transform.Find("Effect").gameObject;
        if (_effect != null)
        {
            _effectWidget = _effect.GetComponent<UIWidget>();
        }
        EffectSetActive(false);
    }

    public override void Clean()
    {
        base.Clean();

        Core.Game.ItemManager.ItemsChanged -= ItemsChangedHandler;

        // Stopping the coroutine and nulling the field keeps UpdateData from running on a cleaned
        // control.
        if (_updateCoroutine != null)
        {
            PanelManager.Instance.StopCoroutine(_updateCoroutine);
        }
        _updateCoroutine = null;
    }

    protected virtual void InvokeRepositioned()
    {
        var handler = Repositioned;
        if (handler != null)
        {
            handler(this);
        }
    }

    public void BoostUpdated()
    {
        UpdateData();
    }

    public void OpenItemShop()
    {
        SoundManager.Instance.PlaySoundByName("click_base");

        PanelManager.OpenBoostShop(_type);
    }

    public void TestSwitch()
    {
        IsActive = !IsActive;
    }

    public void OnItemOver()
    {
        EffectSetActive(true);
    }

    public void OnItemOut()
    {
        EffectSetActive(false);
    }

    public void UpdateData()
    {
        if (Core.Game == null || Core.Game.User == null)
        {
            return;
        }

        Data.BoostData boostData;
        // No entry for this type in the user's boosts means the boost is not running, so the card
        // collapses.
        if (!Core.Game.User.Boosts.TryGetValue(_type, out boostData))
        {
            IsActive = false;
            return;
        }

        DictionaryInfo.Item iconItem;

        // A missing dictionary item keeps the previous active icon.
        if (Core.Game.Dictionary.Items.TryGetValue(boostData.BoostItemId, out iconItem))
        {
            SetImage(ActiveIconTextureProperty, iconItem.IconURL);
        }
        IsActive = true;

        ActiveBoostDescription = GetLocalizedActiveBoostDescription(boostData);
        ActiveBoostRemainingTime = Helper.SecondsToString(boostData.RemainingTime, " ");
        // Progress is the elapsed share of the boost, 1 minus remaining over total; a zero total
        // gives 0 instead of dividing by zero.
        ActiveBoostProgress = boostData.TotalTime != 0
            ? 1f - (boostData.RemainingTime / boostData.TotalTime)
            : 0f;
    }

    private void EffectSetActive(bool active)
    {
        if (_effectWidget == null)
        {
            return;
        }

        // The effect covers the whole card, so its size follows IsActive; y is moved down by half
        // the height, for example -139 for the 278-high opened card.
        var size = IsActive ? OpenedPreferableSize : ClosedPreferableSize;

        _effectWidget.SetDimensions(size.X, size.Y);
        _effectWidget.transform.localPosition = new Vector3(0, -size.Y / 2, 0);
        _effectWidget.enabled = active;
    }

    private System.Collections.IEnumerator UpdateCoroutine()
    {
        while (true)
        {
            // Waits one second between checks. Inactive cards skip UpdateData, so a boost that
            // starts later shows only after BoostUpdated or another UpdateData call.
            yield return new WaitForSeconds(1);
            if (!IsActive)
                continue;

            UpdateData();
        }
    }

    private static string GetLocalizedBoostNameText(BoostType boostType)
    {
        var language = Language.Boosts.BoostsName[(int)boostType];
        // Falls back to the enum name when the localized text is empty.
        return !string.IsNullOrEmpty(language.Value) ? language.Value : boostType.ToString();
    }

    private static string GetLocalizedBoostDescriptionText(BoostType boostType)
    {
        return Language.Boosts.BoostsDescription[(int)boostType];
    }

    private static string GetLocalizedActiveBoostDescription(Data.BoostData boostData)
    {
        // ResearchScience text is returned as it is; other types insert the boost value into their
        // text, or give an empty string when there is none.
        if (boostData.Id == BoostType.ResearchScience)
        {
            return Language.Boosts.ActiveBoostsDescription[(int)boostData.Id];
        }

        return Language.Boosts.ActiveBoostsDescription[(int)boostData.Id] != null ? string.Format(Language.Boosts.ActiveBoostsDescription[(int)boostData.Id], boostData.Value) : string.Empty;
    }

    private void ItemsChangedHandler(UpdateTypes type, System.Collections.Generic.List<int> list)
    {
        UpdateItemsCounter();
    }

    private void UpdateItemsCounter()
    {
        // Boost types without an item type (ItemType.None) always show 0.
        ItemType itemType = DataHelper.BoostTypeToItemType(_type);

        if (itemType == ItemType.None)
        {
            ItemCount = 0;
            return;
        }

        int count = 0;

        // Adds up the stack counts of every owned item whose dictionary type matches, skipping ids
        // missing from the dictionary.
        foreach (var itemPair in Core.Game.User.Items)
        {
            DictionaryInfo.Item itemDictionary;
            if (!Core.Game.Dictionary.Items.TryGetValue(itemPair.Key, out itemDictionary))
                continue;

            if (itemType != itemDictionary.Type)
                continue;

            count += itemPair.Value.Count;
        }

        ItemCount = count;
    }

}
