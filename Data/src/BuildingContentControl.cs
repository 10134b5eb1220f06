/// <summary>
/// Base for building tabs; Back returns false unless a subclass overrides it.
/// </summary>
public abstract class BuildingContentControl : DynamicControl
{
    protected BuildingContentControl(string prefabName = null) : base(prefabName)
    {
    }

    public virtual bool Back()
    {
        return false;
    }
}
