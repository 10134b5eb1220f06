/// <summary>
/// One news item: entry Index of the parallel Language.News arrays.
/// </summary>
public class NewsItemData
{
    public NewsItemData(int index)
    {
        Index = index;
        Title = (string)Language.News.Title[index];
        Date = (string)Language.News.Date[index];
        Content = (string)Language.News.Content[index];
        Image = (string)Language.News.Image[index];
    }

    public int Index { get; private set; }

    public string Title { get; private set; }

    public string Date { get; private set; }

    public string Content { get; private set; }

    public string Image { get; private set; }
}
