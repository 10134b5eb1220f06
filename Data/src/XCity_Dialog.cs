/// <summary>
/// Summary description for XCity_Dialog
/// </summary>
public class XCity_Dialog
{
    #region properties (15)
    /// <summary>
    /// Every property reads Language.listId afresh with its own key and caches nothing, so adding
    /// one only means picking a key; declaration order has no effect on the lookups.
    /// </summary>
    public string RecoveringWarriors
    {
        get { return Language.listId["id3136"]; } 
    }
    /// <summary>
    /// ConstructingBuilding, UpgradingBuilding, DemolishingBuilding, CreatingItem,
    /// RecoveringWarriors, UpgradingResearch and TrainingWarriors use the consecutive keys id3132
    /// to id3138.
    /// </summary>
    public string ConstructingBuilding
    {
        get { return Language.listId["id3132"]; } 
    }
    public string TroopReturns
    {
        get { return Language.listId["id2371"]; } 
    }
    public string CreatingItem
    {
        get { return Language.listId["id3135"]; } 
    }
    /// <summary>
    /// Training here reads id2018 and Construction reads id2019, while XBarracks_Dialog.Training
    /// reads a different key, id1049.
    /// </summary>
    public string Training
    {
        get { return Language.listId["id2018"]; } 
    }
    public string UpgradingBuilding
    {
        get { return Language.listId["id3133"]; } 
    }
    public string Improvement
    {
        get { return Language.listId["id2337"]; } 
    }
    public string Power
    {
        get { return Language.listId["id1081"]; } 
    }
    public string UpgradingResearch
    {
        get { return Language.listId["id3137"]; } 
    }
    public string GoldAccount
    {
        get { return Language.listId["id1079"]; } 
    }
    public string Construction
    {
        get { return Language.listId["id2019"]; } 
    }
    public string OnslaughtStartsIn
    {
        get { return Language.listId["id6292"]; } 
    }
    public string DemolishingBuilding
    {
        get { return Language.listId["id3134"]; } 
    }
    public string MarchIsPerformed
    {
        get { return Language.listId["id2372"]; } 
    }
    public string TrainingWarriors
    {
        get { return Language.listId["id3138"]; } 
    }
    #endregion
}
