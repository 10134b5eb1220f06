/*
 * Dialog that reads "unitId" and "count" from its Data and adds an Attention caption 570 wide. It
 * then adds a BarrackRemoveControl for that unit and count, with the question about dismissing the
 * troop as its description.
 */
using Braredex.Vikings.Server.API.Dictionary;

public class BarrackRemoveDialog : DynamicDialog 
{
	private BarrackRemoveControl _content;
    private UnitId _unitId;
    private int _count;

    public BarrackRemoveDialog() : base("EmptyDialogWithShading")
    {
    }

	protected override void CreateControls()
	{
		base.CreateControls();
		_unitId = Data.Get<UnitId>("unitId");
		_count = Data.Get<int>("count");
		DialogCaptionControl caption = new DialogCaptionControl(Language.Message.Attention, "DialogCaption", 570);
		AddChild(caption);
        _control = new BarrackRemoveControl(_unitId, _count);
        _control.DescriptionText = Language.Message.YouSureYouWantToDismissTroopOfWarriors;
		AddChild(_control);
	}

    private BarrackRemoveControl _control;
}
