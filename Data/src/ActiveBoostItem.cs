/*
 * Shows one boost type's active state as a card: description, remaining time, progress and icon,
 * each held in an EZData property for binding. The constructor starts a coroutine on
 * PanelManager.Instance that calls UpdateData at once and then every second while the user's
 * Boosts contain the type. The coroutine ends after the first pass that finds no such boost, and
 * Clean stops that same coroutine.
 */
#region

using System.Collections;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

#endregion
public class ActiveBoostItem : DynamicControl
{
    private readonly BoostType _type;

    private bool _isActive;

    /// <summary>
    /// Kept so Clean can stop the exact enumerator that the constructor started.
    /// </summary>
    private IEnumerator _updateCoroutine;

    public ActiveBoostItem(BoostType type) : base("ActiveBoostItem")
    {
        _type = type;
        _updateCoroutine = UpdateCoroutine();
        // The coroutine runs on PanelManager.Instance, not on this control, so it keeps running
        // until Clean stops it or the boost is gone.
        PanelManager.Instance.StartCoroutine(_updateCoroutine);
    }

    private readonly EZData.Property<string> _privateDescriptionProperty = new EZData.Property<string>();
    public EZData.Property<string> DescriptionProperty
    {
        get { return _privateDescriptionProperty; }
    }
    public string Description
    {
        get { return DescriptionProperty.GetValue(); }
        set { DescriptionProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateRemainingTimeProperty = new EZData.Property<string>();
    public EZData.Property<string> RemainingTimeProperty
    {
        get { return _privateRemainingTimeProperty; }
    }
    public string RemainingTime
    {
        get { return RemainingTimeProperty.GetValue(); }
        set { RemainingTimeProperty.SetValue(value); }
    }

    private readonly EZData.Property<float> _privateProgressProperty = new EZData.Property<float>();
    public EZData.Property<float> ProgressProperty
    {
        get { return _privateProgressProperty; }
    }
    public float Progress
    {
        get { return ProgressProperty.GetValue(); }
        set { ProgressProperty.SetValue(value); }
    }

    private readonly EZData.Property<Texture2D> _privateIconTextureProperty = new EZData.Property<Texture2D>();
    public EZData.Property<Texture2D> IconTextureProperty
    {
        get { return _privateIconTextureProperty; }
    }
    public Texture2D IconTexture
    {
        get { return IconTextureProperty.GetValue(); }
        set { IconTextureProperty.SetValue(value); }
    }

    public override Point PreferableSize
    {
        get { return new Point(768, 181); }
    }

    private IEnumerator UpdateCoroutine()
    {
        while (true)
        {
            UpdateData();

            // _isActive starts false and UpdateData leaves it unchanged when there is no user, so
            // a pass with no user also ends the loop.
            if (!_isActive) yield break;

            yield return new WaitForSeconds(1f);
        }
    }

    public override void Clean()
    {
        base.Clean();
        PanelManager.Instance.StopCoroutine(_updateCoroutine);
        _updateCoroutine = null;
    }

    public void UpdateData()
    {
        if (Core.Game.User == null) return;

        Data.BoostData data;
        if (!Core.Game.User.Boosts.TryGetValue(_type, out data))
        {
            _isActive = false;
            return;
        };
        _isActive = true;

        Description = GetLocalizedActiveBoostDescription(data);
        RemainingTime = Helper.SecondsToString(data.RemainingTime, " ");
        // Fraction of the boost already used: TotalTime 3600 and RemainingTime 900 give 1 -
        // 900/3600 = 0.75. A TotalTime of zero gives 0 instead of dividing by zero.
        Progress = data.TotalTime != 0.0f
                       ? 1.0f - data.RemainingTime / data.TotalTime
                       : 0.0f;

        DictionaryInfo.Item item;
        // The icon of the item that granted the boost is preferred; without that item the boost
        // type's own icon path is used.
        if (Core.Game.Dictionary.Items.TryGetValue(data.BoostItemId, out item))
        {
            SetImage(IconTextureProperty, item.IconURL);
        }
        else
        {
            var url = Core.Game.Dictionary.BoostTypes[_type].IconPath;
            SetImage(IconTextureProperty, url);
        }
    }

    private static string GetLocalizedActiveBoostDescription(Data.BoostData boostData)
    {
        // The enum value indexes the localized list. SoldierProductionSpeed returns its entry
        // unformatted. Other types substitute Value into the text, and an index past the end
        // yields an empty string, e.g. index 7 in a list of 7 entries.
        var index = (int)boostData.Id;

        if (boostData.Id == BoostType.SoldierProductionSpeed)
        {
            return Language.Boosts.ActiveBoostsDescription[index];
        }

        return index < Language.Boosts.ActiveBoostsDescription.Count
                   ? string.Format(Language.Boosts.ActiveBoostsDescription[index], boostData.Value)
                   : string.Empty;
    }
}
