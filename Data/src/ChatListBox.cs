/// <summary>
/// Chat list box that fills from bottom to top and is anchored left with a margin of 50. On
/// creation it adds UIForwardEvents and TabsUIDragListBox to its "view/content" object. It forwards
/// drag, scroll and press events to the "view/content" object of its parent's parent. OnClick
/// raises Clicked when it has handlers.
/// </summary>
public class ChatListBox : ListBox 
{
    public delegate void ClickDelegate();

    public event ClickDelegate Clicked;

    public ChatListBox()
    {
    }


    protected override void CreateControls()
    {
        base.CreateControls();

        ListDirection = UIListBox.ListDirection.BottomToTop;
        Anchor = HorizontalAnchor.Left;
        LeftMargin = 50;

        DisableInvisibleItemsOffset = 0.01f;
        var go = Instance.gameObject.transform.Find("view/content").gameObject;
        go.AddComponent(typeof(UIForwardEvents));
        go.AddComponent(typeof(TabsUIDragListBox));
        var fe = go.GetComponent(typeof(UIForwardEvents)) as UIForwardEvents;

        fe.onDrag = true;
        fe.onScroll = true;
        fe.onPress = true;
        // Requires a grandparent whose instance has a "view/content" child; Find returns null
        // otherwise, and reading gameObject then throws.
        fe.target = Parent.Parent.Instance.gameObject.transform.Find("view/content").gameObject;
    }

    // ReSharper disable once UnusedMember.Global
    public void OnClick()
    {
        if (Clicked != null)
        {
            Clicked();
        }
    }
}
