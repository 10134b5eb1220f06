using Braredex.Vikings.Server.API.Dictionary;

public partial class BoostPanelContent
{
    /// <summary>
    /// One item for each boost type of the Boost category in the dictionary (VIP, dignity and
    /// event boosts are not listed), active ones first.
    /// </summary>
    private void FillContent()
    {
        foreach (BoostTypeInfo info in Core.Game.Dictionary.BoostTypes.Values)
        {
            if (info.Category != BoostCategory.Boost)
            {
                continue;
            }

            AddBoostItem(info.Type, new BoostItem(info.Type));
        }

        SortItems();
    }
}
