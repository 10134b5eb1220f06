/*
 * A layout-backed control that exposes one bindable Info string. DignityListContent fills it with
 * a mode-specific explanation and hides the control when there is nothing to list.
 */
using EZData;

public class WonderDignityTabInfo : DynamicControl
{
    public WonderDignityTabInfo()
        : base("WorldWonder/WorldWonderTabInfo")
    {
    }

    #region Binding properties

    private readonly EZData.Property<string> _privateInfoProperty = new EZData.Property<string>();

    public EZData.Property<string> InfoProperty
    {
        get
        {
            return _privateInfoProperty;
        }
    }

    public string Info
    {
        get
        {
            return this.InfoProperty.GetValue();
        }
        set
        {
            this.InfoProperty.SetValue(value);
        }
    }
    #endregion
}
