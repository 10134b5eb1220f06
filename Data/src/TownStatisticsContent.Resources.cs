using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// Resource part of the city statistics: one row per produced resource, each opening its detail.
/// </summary>
public partial class TownStatisticsContent
{
	private void FillResourceProduction()
	{
		_scroll.AddChild(new TownStatisticsItemSepatator(Language.Stronghold_Dialog.ProductionOfResources));
		_scroll.AddChild(new VBottomBorderSpacingControl(2));

		foreach (ResourceType type in new[] { ResourceType.Food, ResourceType.Wood, ResourceType.Stone, ResourceType.Metal, ResourceType.Silver })
		{
			TownResourceStatisticsItem item = new TownResourceStatisticsItem(type);
			item.Clicked += ResourceItemClicked;

			_scroll.AddChild(item);
		}
	}
}
