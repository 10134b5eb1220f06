/*
 * Shows, for one armor, a percentage for each material class plus one bonus row per material-boost
 * entry, with an optional count-up animation. UpdatePercentage turns the counts of enabled
 * materials into six class percentages using weights 32, 16, 8, 4, 2 and 1, and stores whether all
 * materials are enabled. StartUpdate either shows the final values at once or runs a coroutine on
 * PanelManager.Instance that raises a progress percent toward 100 over the given duration.
 * UpdateValues scales this block's percentages and each CraftPercentageBonusItem's by that
 * progress, and StopUpdate resets the timer state and stops any running coroutine.
 */
using Braredex.Vikings.Server.API.Dictionary;
using System;
using System.Collections;
using System.Collections.Generic;
public class CraftPercentageBlock : DynamicControl
{
    /// <summary>
    /// Per-class percentages from UpdatePercentage, whole numbers from 0 to 100; the labels show
    /// these scaled by the animation progress.
    /// </summary>
    private double _usualPecent;
    private double _unusualPecent;
    private double _simplePecent;
    private double _magicPecent;
    private double _legendaryPecent;
    private double _epicPecent;

    private readonly DictionaryInfo.Armor _armor;
    /// <summary>
    /// Number of the armor's price entries; it sets the control height, while the bonus rows come
    /// from MaterialBoosts.
    /// </summary>
    private readonly int _bonusesCount;
    private readonly EZData.Property<string> _privateSimplePercentProperty = new EZData.Property<string>();

    public EZData.Property<string> SimplePercentProperty
    {
        get
        {
            return _privateSimplePercentProperty;
        }
    }

    public string SimplePercent
    {
        get
        {
            return SimplePercentProperty.GetValue();
        }
        set
        {
            SimplePercentProperty.SetValue(value);
        }
    }
    private readonly EZData.Property<string> _privateUsualPercenProperty = new EZData.Property<string>();

    public EZData.Property<string> UsualPercenProperty
    {
        get
        {
            return _privateUsualPercenProperty;
        }
    }

    public string UsualPercen
    {
        get
        {
            return UsualPercenProperty.GetValue();
        }
        set
        {
            UsualPercenProperty.SetValue(value);
        }
    }
    private readonly EZData.Property<string> _privateUnusualPercentProperty = new EZData.Property<string>();

    public EZData.Property<string> UnusualPercentProperty
    {
        get
        {
            return _privateUnusualPercentProperty;
        }
    }

    public string UnusualPercent
    {
        get
        {
            return UnusualPercentProperty.GetValue();
        }
        set
        {
            UnusualPercentProperty.SetValue(value);
        }
    }
    private readonly EZData.Property<string> _privateMagicProperty = new EZData.Property<string>();

    public EZData.Property<string> MagicProperty
    {
        get
        {
            return _privateMagicProperty;
        }
    }

    public string Magic
    {
        get
        {
            return MagicProperty.GetValue();
        }
        set
        {
            MagicProperty.SetValue(value);
        }
    }
    private readonly EZData.Property<string> _privateLegendaryPercentProperty = new EZData.Property<string>();

    public EZData.Property<string> LegendaryPercentProperty
    {
        get
        {
            return _privateLegendaryPercentProperty;
        }
    }

    public string LegendaryPercent
    {
        get
        {
            return LegendaryPercentProperty.GetValue();
        }
        set
        {
            LegendaryPercentProperty.SetValue(value);
        }
    }
    private readonly EZData.Property<string> _privateEpicPercentProperty = new EZData.Property<string>();

    public EZData.Property<string> EpicPercentProperty
    {
        get
        {
            return _privateEpicPercentProperty;
        }
    }

    public string EpicPercent
    {
        get
        {
            return EpicPercentProperty.GetValue();
        }
        set
        {
            EpicPercentProperty.SetValue(value);
        }
    }
    public override Point PreferableSize
    {
        get
        {
            // Base height 134 plus 40 per price entry: three entries give 134 + 120 = 254.
            return new Point(718, 134 + (_bonusesCount*40));
        }
    }

    /// <summary>
    /// Material class counts last passed to UpdatePercentage; a class missing from the dictionary
    /// counts as zero.
    /// </summary>
    public Dictionary<MaterialClassType, int> EnabledMaterials;
    /// <summary>
    /// Animation clock in seconds, advanced by _updateInterval on each coroutine step that runs
    /// UpdateValues.
    /// </summary>
    private float _currentUdateTime;
    private float _updateDuration;
    private float _updateInterval;
    /// <summary>
    /// Bonus rows created in CreateControls; UpdateValues writes progress into each of them.
    /// </summary>
    private List<CraftPercentageBonusItem> _bonusList;
    /// <summary>
    /// Running coroutine, kept so that StopUpdate and CheckUpdateTime can stop it; null when none
    /// runs.
    /// </summary>
    private IEnumerator _updateCoroutine;

    public CraftPercentageBlock(DictionaryInfo.Armor armor, Dictionary<MaterialClassType, int> enabledMaterials, bool allMaterialEnabled)
        : base("BuildingsPanel/Blacksmith/Craft/CraftPercentageBlock")
    {
        _armor = armor;
        _bonusesCount = _armor.MaterialSimplePrices.Count;
        // Only computes percentages; the labels are written when StartUpdate runs UpdateValues.
        UpdatePercentage(enabledMaterials, allMaterialEnabled);

    }

    /// <summary>
    /// Stores new percentages without touching the labels; the labels change only on the next
    /// UpdateValues run.
    /// </summary>
    public void UpdatePercentage(Dictionary<MaterialClassType, int> enabledMaterials, bool allMaterialEnabled)
    {
        EnabledMaterials = enabledMaterials;
        _allMaterialsEnabled = allMaterialEnabled;

        // With no enabled materials every percentage becomes zero; the all-enabled flag has
        // already been stored as passed.
        if (EnabledMaterials.Count == 0)
        {
            _simplePecent = 0;
            _usualPecent = 0;
            _unusualPecent = 0;
            _magicPecent = 0;
            _legendaryPecent = 0;
            _epicPecent = 0;
            return;
        }

        // When not all materials are enabled, the earlier percentages are kept, but
        // ShowPercentegeValue then shows 0% for every class.
        if (_allMaterialsEnabled)
        {
            double simpleMaterialCount = 0;
            double usualMaterialCount = 0;
            double unusualMaterialCount = 0;
            double magicMaterialCount = 0;
            double legendaryMaterialCount = 0;
            double epicMaterialCount = 0;

            if (EnabledMaterials.ContainsKey(MaterialClassType.Simple))
                simpleMaterialCount = EnabledMaterials[MaterialClassType.Simple];

            if (EnabledMaterials.ContainsKey(MaterialClassType.Usual))
                usualMaterialCount = EnabledMaterials[MaterialClassType.Usual];

            if (EnabledMaterials.ContainsKey(MaterialClassType.Unusual))
                unusualMaterialCount = EnabledMaterials[MaterialClassType.Unusual];

            if (EnabledMaterials.ContainsKey(MaterialClassType.Magic))
                magicMaterialCount = EnabledMaterials[MaterialClassType.Magic];

            if (EnabledMaterials.ContainsKey(MaterialClassType.Epic))
                epicMaterialCount = EnabledMaterials[MaterialClassType.Epic];

            if (EnabledMaterials.ContainsKey(MaterialClassType.Legendary))
                legendaryMaterialCount = EnabledMaterials[MaterialClassType.Legendary];

            // Each class gets its count times its weight (32 down to 1), divided by the weighted
            // total, times 100 and rounded, with halves going to the even number. Two simple and
            // one usual give 64 / 80 = 80 and 16 / 80 = 20. One of each class gives a total of 63
            // and 51, 25, 13, 6, 3 and 2, so after rounding the six need not add up to exactly
            // 100.
            _simplePecent = Math.Round ((100 * ((simpleMaterialCount * 32) / ((simpleMaterialCount * 32) + (usualMaterialCount * 16) + (unusualMaterialCount * 8) + (magicMaterialCount * 4) + (epicMaterialCount * 2) + (legendaryMaterialCount * 1)))));
            _usualPecent = Math.Round ((100 * ((usualMaterialCount * 16) / ((simpleMaterialCount * 32) + (usualMaterialCount * 16) + (unusualMaterialCount * 8) + (magicMaterialCount * 4) + (epicMaterialCount * 2) + (legendaryMaterialCount * 1)))));
            _unusualPecent = Math.Round ((100 * ((unusualMaterialCount * 8) / ((simpleMaterialCount * 32) + (usualMaterialCount * 16) + (unusualMaterialCount * 8) + (magicMaterialCount * 4) + (epicMaterialCount * 2) + (legendaryMaterialCount * 1)))));
            _magicPecent = Math.Round ((100 * ((magicMaterialCount * 4) / ((simpleMaterialCount * 32) + (usualMaterialCount * 16) + (unusualMaterialCount * 8) + (magicMaterialCount * 4) + (epicMaterialCount * 2) + (legendaryMaterialCount * 1)))));
            _epicPecent = Math.Round ((100 * ((epicMaterialCount * 2) / ((simpleMaterialCount * 32) + (usualMaterialCount * 16) + (unusualMaterialCount * 8) + (magicMaterialCount * 4) + (epicMaterialCount * 2) + (legendaryMaterialCount * 1)))));
            _legendaryPecent = Math.Round ((100 * ((legendaryMaterialCount * 1) / ((simpleMaterialCount * 32) + (usualMaterialCount * 16) + (unusualMaterialCount * 8) + (magicMaterialCount * 4) + (epicMaterialCount * 2) + (legendaryMaterialCount * 1)))));
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        // The list is rebuilt here, so bonus rows exist only after CreateControls has run.
        _bonusList = new List<CraftPercentageBonusItem>();
        // Leaves 134 units for the block's own class labels above the bonus rows, matching the
        // base height in PreferableSize.
        AddChild(new VBorderSpacingControl(134));
        foreach (var material in _armor.MaterialBoosts)
        {
            // One row per material-boost entry, each with a count of 1.
            AddBonus(material.Value, 1);
        }
    }

    private void AddBonus(List<MaterialBoost> materialBoost, int count)
    {
        var bonusItem = new CraftPercentageBonusItem(materialBoost, count);
        _bonusList.Add(bonusItem);
        AddChild(bonusItem);
    }

    /// <summary>
    /// Each step runs UpdateValues only once StartUpdate has set _updateStarted, then advances the
    /// clock by one interval, checks for the end and waits one interval. With duration 2 and
    /// interval 0.5 the labels show 0, 25, 50, 75 and 100 percent, after which the clock reads 2.5
    /// and the loop ends. With interval 0 the clock never moves, so only StopUpdate ends it.
    /// </summary>
    private IEnumerator UpdateCoroutine()
    {
        while (_currentUdateTime < (_updateDuration + _updateInterval))
        {
            if (_updateStarted)
            {
                UpdateValues();
                _currentUdateTime += _updateInterval;
            }
            CheckUpdateTime();
            yield return new UnityEngine.WaitForSeconds(_updateInterval);
        }

    }

    /// <summary>
    /// Stops the coroutine once the clock has passed duration plus one interval; in instant mode
    /// there is no coroutine, so it does nothing.
    /// </summary>
    private void CheckUpdateTime()
    {
        if (_currentUdateTime >= _updateDuration + _updateInterval && _updateCoroutine != null)
        {
            PanelManager.Instance.StopCoroutine(_updateCoroutine);
            _updateCoroutine = null;
        }
    }

    /// <summary>
    /// Stops any earlier run first so that only one coroutine drives the labels. The mode depends
    /// on the duration truncated to int: 0.5 becomes 0 and shows the final values at once, while
    /// 1.5 animates over 1.5 seconds.
    /// </summary>
    public void StartUpdate(float duration = 0, float interval = 0)
    {
        StopUpdate();

        _updateDuration = duration;
        _updateInterval = interval;
        _currentUdateTime = 0;
        if ((int)duration == 0)
        {
            _updateStarted = true;
            UpdateValues();
        }
        else
        {
            // _updateStarted is set only after the coroutine starts. If StartCoroutine runs the
            // enumerator up to its first yield, as Unity's does, that first pass skips
            // UpdateValues and the first values appear one interval later.
            _updateCoroutine = UpdateCoroutine();
            PanelManager.Instance.StartCoroutine(_updateCoroutine);
            _updateStarted = true;
        }
    }

    public void StopUpdate()
    {
        // Resets the clock and the flag, so UpdateValues shows nothing until StartUpdate runs
        // again.
        _updateDuration = 0;
        _updateInterval = 0;
        _currentUdateTime = 0;
        _updateStarted = false;
        if (_updateCoroutine != null)
        {
            PanelManager.Instance.StopCoroutine(_updateCoroutine);
            _updateCoroutine = null;
        }
    }

    /// <summary>
    /// Does nothing unless a run is active. Both branches write this block's labels inside the loop
    /// over bonus rows, so the block's own labels are written only when at least one row exists.
    /// </summary>
    private void UpdateValues()
    {
        if (!_updateStarted)
            return;

        for (int i = 0; i < _bonusList.Count; i++)
        {
            var bonusItem = _bonusList[i];
            if ((int)_updateDuration == 0)
            {
                ShowPercentegeValue(100);
                bonusItem.ShowPercentegeValue(100);
                CheckUpdateTime();
            }
            else
            {
                // Progress is the elapsed share of the duration, floored and capped at 100: clock
                // 1.2 of duration 2 gives 60.
                var percent = Math.Floor(_currentUdateTime / _updateDuration * 100);
                if (percent > 100)
                    percent = 100;

                ShowPercentegeValue(percent);
                bonusItem.ShowPercentegeValue(percent);
            }
        }
    }

    private void ShowPercentegeValue(double percent)
    {
        // Without all materials enabled, every class shows 0% whatever the progress.
        if (!_allMaterialsEnabled)
        {
            SimplePercent = "0%";
            UnusualPercent = "0%";
            UsualPercen = "0%";
            Magic = "0%";
            LegendaryPercent = "0%";
            EpicPercent = "0%";
        }
        else
        {
            // Scales the stored percentage by progress: 80 at progress 50 shows 40%, and 13 at
            // progress 50 shows 6.5% because the double is formatted with its decimals.
            SimplePercent = (_simplePecent / 100 * (percent)) + "%";
            UnusualPercent = (_unusualPecent / 100 * (percent)) + "%";
            UsualPercen = (_usualPecent / 100 * (percent)) + "%";
            Magic = (_magicPecent / 100 * (percent)) + "%";
            LegendaryPercent = (_legendaryPecent / 100 * (percent)) + "%";
            EpicPercent = (_epicPecent / 100 * percent) + "%";
        }
    }

    /// <summary>
    /// True between StartUpdate and StopUpdate; UpdateValues returns at once while it is false.
    /// </summary>
    private bool _updateStarted;
    /// <summary>
    /// Set by UpdatePercentage; chooses between the computed percentages and all-zero labels in
    /// ShowPercentegeValue.
    /// </summary>
    private bool _allMaterialsEnabled;
}
