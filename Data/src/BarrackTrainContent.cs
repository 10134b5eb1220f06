/*
 * Builds the barracks training tab as a flexible-size panel: a top border spacer, a no-forces
 * message, the training unit icon block and the progress block, separated by fixed vertical
 * spacers.
 */
#pragma warning disable 67, 1591

public class BarrackTrainContent : DynamicControl
{
    public BarrackTrainContent() : base("EmptyControlWithBackground")
    {
    }

    protected override void CreateControls()
    {
        IsFlexibleWidth = IsFlexibleHeight = true;
        base.CreateControls();

        AddChild(new VBorderSpacingControl(16));
        AddChild(new BarrackMessageBlock(Language.Barracks_Dialog.NoForcesToTrain));
        AddChild(new BarrackTrainingUnitIconBlock());
        AddChild(new SpacingControl(0, 7));
        AddChild(new BarrackTrainingProgressBlock());
        AddChild(new SpacingControl(0, 14));
    }
}
