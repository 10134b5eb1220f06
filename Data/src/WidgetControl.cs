/// <summary>
/// A Control subclass whose only member is an empty constructor.
/// </summary>
public class WidgetControl : Control
{
    public WidgetControl()
    {
    }
}
