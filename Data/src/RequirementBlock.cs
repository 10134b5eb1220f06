using DictionaryInfo;
using EZData;

/// <summary>
/// Base of the blocks that list what still blocks an action: a caption and one RequirementBlockItem
/// row per unmet requirement. Subclasses decide when to show it and what to fill it with.
/// </summary>
public abstract class RequirementBlock : BaseBlock
{
    private readonly Property<string> _privateRequirementsTextProperty = new Property<string>();

    protected RequirementBlock(string prefabPath = "Blocks/Requirements")
        : base(prefabPath)
    {
    }

    public Property<string> RequirementsTextProperty
    {
        get { return _privateRequirementsTextProperty; }
    }

    public string RequirementsText
    {
        get { return RequirementsTextProperty.GetValue(); }
        set { RequirementsTextProperty.SetValue(value); }
    }

    /// <summary>
    /// Adds one row for each requirement of the condition. Callers clear the old rows first.
    /// </summary>
    protected void FillRequirements(Condition condition)
    {
        foreach (RequirementBase requirement in condition.Requirements)
        {
            AddChild(new VBorderSpacingControl(6));
            AddChild(new RequirementBlockItem(requirement));
        }
    }
}
