/*
 * Holds the bindable values for the description block at the top of a view: an image, the
 * description, an additional-info line and its visibility, a lock flag, and flags that pick the
 * building, unit or research frame and show or hide the decor. Each value lives in an EZData
 * Property field. It is exposed both as that Property, for binding, and as a plain property that
 * calls GetValue and SetValue on it. The constructor records only whether the block is a research
 * one, and CreateControls turns that choice into the frame flags before calling the base.
 */
using EZData;
using UnityEngine;

/// <summary>
/// Base of the description blocks at the top of a building, research, unit, quest or skill view:
/// an image in one of the building, unit or research frames, a lock mark, the description and a
/// line of additional info.
/// </summary>
public abstract class DescriptionBlock : BaseBlock
{
    /// <summary>
    /// Read only in CreateControls, so the choice between research and building frame is fixed once
    /// per block at construction.
    /// </summary>
    private readonly bool _isResearch;
    /// <summary>
    /// Every Property field is readonly, so a binding attached to the Property object stays valid
    /// for the block's whole life; the setters replace only the value inside it.
    /// </summary>
    private readonly Property<Texture2D> _privateBuildingImageProperty = new Property<Texture2D>();
    private readonly Property<string> _privateDescriptionProperty = new Property<string>();
    private readonly Property<string> _privateAdditionalInfoProperty = new Property<string>();
    private readonly Property<bool> _privateAdditionalInfoVisibilityProperty = new Property<bool>();
    private readonly Property<bool> _privateIsLockProperty = new Property<bool>();
    private readonly Property<bool> _privateIsBuildingProperty = new Property<bool>();
    private readonly Property<bool> _privateIsUnitProperty = new Property<bool>();
    private readonly Property<bool> _privateIsResearchProperty = new Property<bool>();
    private readonly Property<bool> _privateIsDecorVisibleProperty = new Property<bool>();

    /// <summary>
    /// A null prefab path takes the common description block.
    /// </summary>
    protected DescriptionBlock(string prefabPath, bool isResearch = false)
        : base(prefabPath ?? "Blocks/Description")
    {
        _isResearch = isResearch;
    }

    /// <summary>
    /// Bindings attach to this Property getter, and the plain property below reads and writes the
    /// same stored value.
    /// </summary>
    public Property<Texture2D> BuildingImageProperty
    {
        get { return _privateBuildingImageProperty; }
    }

    public Texture2D BuildingImage
    {
        get { return BuildingImageProperty.GetValue(); }
        set { BuildingImageProperty.SetValue(value); }
    }

    public Property<string> DescriptionProperty
    {
        get { return _privateDescriptionProperty; }
    }

    public string Description
    {
        get { return DescriptionProperty.GetValue(); }
        set { DescriptionProperty.SetValue(value); }
    }

    public Property<string> AdditionalInfoProperty
    {
        get { return _privateAdditionalInfoProperty; }
    }

    public string AdditionalInfo
    {
        get { return AdditionalInfoProperty.GetValue(); }
        set { AdditionalInfoProperty.SetValue(value); }
    }

    public Property<bool> AdditionalInfoVisibilityProperty
    {
        get { return _privateAdditionalInfoVisibilityProperty; }
    }

    public bool AdditionalInfoVisibility
    {
        get { return AdditionalInfoVisibilityProperty.GetValue(); }
        set { AdditionalInfoVisibilityProperty.SetValue(value); }
    }

    public Property<bool> IsLockProperty
    {
        get { return _privateIsLockProperty; }
    }

    public bool IsLock
    {
        get { return IsLockProperty.GetValue(); }
        set { IsLockProperty.SetValue(value); }
    }

    public Property<bool> IsBuildingProperty
    {
        get { return _privateIsBuildingProperty; }
    }

    public bool IsBuilding
    {
        get { return IsBuildingProperty.GetValue(); }
        set { IsBuildingProperty.SetValue(value); }
    }

    public Property<bool> IsUnitProperty
    {
        get { return _privateIsUnitProperty; }
    }

    public bool IsUnit
    {
        get { return IsUnitProperty.GetValue(); }
        set { IsUnitProperty.SetValue(value); }
    }

    public Property<bool> IsResearchProperty
    {
        get { return _privateIsResearchProperty; }
    }

    public bool IsResearch
    {
        get { return IsResearchProperty.GetValue(); }
        set { IsResearchProperty.SetValue(value); }
    }

    public Property<bool> IsDecorVisibleProperty
    {
        get { return _privateIsDecorVisibleProperty; }
    }

    public bool IsDecorVisible
    {
        get { return IsDecorVisibleProperty.GetValue(); }
        set { IsDecorVisibleProperty.SetValue(value); }
    }

    /// <summary>
    /// The frame is set before the base runs the update hooks, so a subclass hook that switches
    /// the frame keeps its choice.
    /// </summary>
    protected override void CreateControls()
    {
        IsDecorVisible = true;
        IsResearch = _isResearch;
        // Exactly one frame flag is on: isResearch false gives IsBuilding true and IsResearch
        // false, and isResearch true gives the reverse. IsUnit always starts off, so only a later
        // change turns on the unit frame.
        IsBuilding = !_isResearch;
        IsUnit = false;

        base.CreateControls();
    }
}
