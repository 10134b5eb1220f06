using System.Collections.Generic;

/// <summary>
/// Scrolled list of the news, the latest first under its own header, the older ones under
/// another.
/// </summary>
public class NewsList : DynamicControl
{
    private readonly List<NewsItemBlock> _items = new List<NewsItemBlock>();

    public event ParameterHandler<NewsItemBlock> NewsItemSelected;

    public NewsList() : base("EmptyControl")
    {
    }

    public override void Clean()
    {
        foreach (NewsItemBlock item in _items)
        {
            item.Clicked -= ItemClickedHandler;
        }
        _items.Clear();
        base.Clean();
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        IsFlexibleHeight = IsFlexibleWidth = true;
        Scroll scroll = AddChild<Scroll>();
        int count = Language.News.Title.Count;
        for (int i = 0; i < count; i++)
        {
            if (i == 0)
                scroll.AddChild(new QuestListCategory(Language.News.LatestNews));
            else if (i == 1)
                scroll.AddChild(new QuestListCategory(Language.News.PreviousNews));
            NewsItemBlock item = new NewsItemBlock(new NewsItemData(i));
            item.Clicked += ItemClickedHandler;
            _items.Add(item);
            scroll.AddChild(item);
        }
    }

    private int IndexOf(NewsItemData itemData)
    {
        return _items.FindIndex(item => item.ItemData == itemData);
    }

    /// <summary>
    /// The item after the given one, or null at the end of the list.
    /// </summary>
    public NewsItemBlock GetNextItem(NewsItemData itemData)
    {
        int index = IndexOf(itemData);
        return index >= 0 && index + 1 < _items.Count ? _items[index + 1] : null;
    }

    /// <summary>
    /// The item before the given one, or null at the start of the list.
    /// </summary>
    public NewsItemBlock GetPreviousItem(NewsItemData itemData)
    {
        int index = IndexOf(itemData);
        return index > 0 ? _items[index - 1] : null;
    }

    private void ItemClickedHandler(NewsItemBlock item)
    {
        if (NewsItemSelected != null)
            NewsItemSelected(item);
    }
}
