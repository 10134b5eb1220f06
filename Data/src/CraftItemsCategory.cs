/*
 * Shows a category tile for one protection type. Tapping raises ChangeCategoryEvent with that
 * type, and press start and end toggle a bound click-effect flag. An optional progress child shows
 * a running craft, and ProgressEnabled tells the layout whether it is present. The icon is looked
 * up in the dictionary's protection icon map when the controls are created.
 */
using EZData;
using UnityEngine;
using Braredex.Vikings.Server.API.Dictionary;

public class CraftItemsCategory : DynamicControl
{
    /// <summary>
    /// Raised by Click with CategoryType; left unraised when nothing is subscribed.
    /// </summary>
    public event ParameterHandler<ProtectionType> ChangeCategoryEvent;

    #region Properties

    private readonly Property<string> _privateNameProperty = new Property<string>();
    public Property<string> NameProperty
    {
        get
        {
            return _privateNameProperty;
        }
    }
    public string Name
    {
        get
        {
            return NameProperty.GetValue();
        }
        set
        {
            NameProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Held true only between OnPressStart and OnPressEnd, for the layout's pressed effect.
    /// </summary>
    private readonly Property<bool> _privateClickEffectEnableProperty = new Property<bool>();
    public Property<bool> ClickEffectEnableProperty
    {
        get
        {
            return _privateClickEffectEnableProperty;
        }
    }
    public bool ClickEffectEnable
    {
        get
        {
            return ClickEffectEnableProperty.GetValue();
        }
        set
        {
            ClickEffectEnableProperty.SetValue(value);
        }
    }

    private readonly Property<bool> _privateProgressEnabledProperty = new Property<bool>();
    public Property<bool> ProgressEnabledProperty
    {
        get
        {
            return _privateProgressEnabledProperty;
        }
    }
    public bool ProgressEnabled
    {
        get
        {
            return ProgressEnabledProperty.GetValue();
        }
        set
        {
            ProgressEnabledProperty.SetValue(value);
        }
    }

    private readonly Property<Texture2D> _privateImageProperty = new Property<Texture2D>();
    public Property<Texture2D> ImageProperty
    {
        get
        {
            return _privateImageProperty;
        }
    }
    public Texture2D Image
    {
        get
        {
            return ImageProperty.GetValue();
        }
        set
        {
            ImageProperty.SetValue(value);
        }
    }

    #endregion

    /// <summary>
    /// Non-null only between AddProgress and RemoveProgress.
    /// </summary>
    private CraftItemsCategoryProgress _progress;

    public ProtectionType CategoryType
    {
        get;
        private set;
    }

    public CraftItemsCategory(ProtectionType categoryType, string categoryName) : base("BuildingsPanel/Blacksmith/Craft/CraftItemsCategory")
    {
        CategoryType = categoryType;
        Name = categoryName;
    }

    public void AddProgress(Data.CraftData craftData)
    {
        // Relayout happens before ProgressEnabled is set, so the child is already placed when the
        // layout reacts to the flag.
        _progress = new CraftItemsCategoryProgress(craftData);
        AddChild(_progress);
        Update();
        ProgressEnabled = true;
    }

    public void RemoveProgress()
    {
        // Calling without an active progress child does nothing.
        if (_progress == null)
            return;

        RemoveChild(_progress);

        _progress.Clean();
        _progress = null;

        // The rect is set explicitly to 768 by 154 before relayout once the progress child is
        // gone.
        SetRect(768, 154);
        Update();
        ProgressEnabled = false;
    }

    public void Click()
    {
        if (ChangeCategoryEvent != null)
            ChangeCategoryEvent(CategoryType);
    }

    public void OnPressStart()
    {
        ClickEffectEnable = true;
    }

    public void OnPressEnd()
    {
        ClickEffectEnable = false;
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        // Indexes the map directly, so it must contain an entry for CategoryType.
        var iconPath = Core.Game.Dictionary.ProtectionsIcons[CategoryType];

        SetImage(ImageProperty, iconPath);

        // Spacer of 145 placed below the tile's bound content.
        AddChild(new VBorderSpacingControl(145));
    }
}
