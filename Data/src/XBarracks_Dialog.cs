/// <summary>
/// Summary description for XBarracks_Dialog
/// </summary>
public class XBarracks_Dialog
{
    #region properties (13)
    /// <summary>
    /// Each getter reads Language.listId with a fixed key on every access and keeps no copy, so the
    /// text returned is whatever that lookup yields at the moment of the call.
    /// </summary>
    public string ReachedLimitOnNumberOfTrainedTroops
    {
        get { return Language.listId["id6075"]; } 
    }
    public string There_Is
    {
        get { return Language.listId["id899"]; } 
    }
    public string Cost
    {
        get { return Language.listId["id1085"]; } 
    }
    /// <summary>
    /// Uses key id1049, not the id2018 read by XCity_Dialog.Training, so the two classes' Training
    /// texts are separate entries and changing one leaves the other as it is.
    /// </summary>
    public string Training
    {
        get { return Language.listId["id1049"]; } 
    }
    /// <summary>
    /// The four Tab_ properties draw on the consecutive keys id892 to id895, in the order Info,
    /// Forces, Training, then Lazaret.
    /// </summary>
    public string Tab_Training
    {
        get { return Language.listId["id894"]; } 
    }
    public string NotEnoughFood
    {
        get { return Language.listId["id2012"]; } 
    }
    public string YouCantDemolishBarracksIfItIsLastOneInCityOrIfWarriorTrainingProcessIsRunning
    {
        get { return Language.listId["id2683"]; } 
    }
    public string Tab_Info
    {
        get { return Language.listId["id892"]; } 
    }
    public string Discount
    {
        get { return Language.listId["id897"]; } 
    }
    public string NoForcesToTrain
    {
        get { return Language.listId["id896"]; } 
    }
    public string GeneralValueRenewal
    {
        get { return Language.listId["id898"]; } 
    }
    public string Tab_Forces
    {
        get { return Language.listId["id893"]; } 
    }
    public string Tab_Lazaret
    {
        get { return Language.listId["id895"]; } 
    }
    #endregion
}
