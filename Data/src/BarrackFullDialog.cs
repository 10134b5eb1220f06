/*
 * Builds the dialog that wraps BarrackFullControl. It reads the unit id, the queued count and the
 * "isBarrackRemoved" flag from Data, then adds an Attention caption and the control. When the flag
 * is set, the description says the barracks cannot be demolished during training; otherwise it
 * asks whether to speed up the training already under way.
 */
using Braredex.Vikings.Server.API.Dictionary;

public class BarrackFullDialog : DynamicDialog
{
    #region Fields

    private BarrackFullControl _content;
    private UnitId _unitId;
    private int _count;
    private bool _isBarrackRemoved;
    BarrackFullControl _control;

    #endregion

    #region Constructors

    public BarrackFullDialog() 
        : base("EmptyDialogWithShading") 
    {
    }

    #endregion

    protected override void CreateControls()
    {
        base.CreateControls();

        _unitId = Data.Get<UnitId>("unitId");
        _count = Data.Get<int>("count");
        _isBarrackRemoved = Data.Get<bool>("isBarrackRemoved");

        DialogCaptionControl caption = new DialogCaptionControl(Language.Message.Attention, "DialogCaption", 570);
        AddChild(caption);
        _control = new BarrackFullControl(_unitId, _count);
        _control.DescriptionText = _isBarrackRemoved
            ? Language.Message.ImpossibleToDemolishBarracksDuringTrainingWarriorsSpeedUpTrainingProcess
            : Language.Message.AtThisMomentForcesAlreadyAreTrainedDoYouWantToSpeedUpProcess;
        AddChild(_control);
    }
}
