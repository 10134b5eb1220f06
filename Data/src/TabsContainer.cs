/// <summary>
/// Holds a horizontal strip of group tabs and forwards their clicks as SelectedTabChanged, playing
/// a click sound first. With no subscriber, a click plays no sound and is dropped.
/// </summary>
public class TabsContainer : DynamicControl
{
    public TabsContainer()
        : base("CommonTabControl")
    {
        GroupTabs = new Tabs("GroupTab") {IsHorizontal = true};
        GroupTabs.TabClicked += GroupTabClickedHandler;
        AddChild(GroupTabs);
    }

    public event ParameterHandler<int> SelectedTabChanged;
    public Tabs GroupTabs { get; private set; }

    protected void GroupTabClickedHandler(int v)
    {
        if (SelectedTabChanged == null)
            return;

        SoundManager.Instance.PlaySoundByName("click_base", false);
        SelectedTabChanged(v);
    }
}
