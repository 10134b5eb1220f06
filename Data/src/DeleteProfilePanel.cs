/// <summary>
/// Builds a 570-wide shaded dialog with an Attention caption and an alert background. The dialog
/// data value "step" selects which confirmation block goes on that background.
/// </summary>
internal class DeleteProfilePanel : CompactDialog
{
    public DeleteProfilePanel() : base("EmptyDialogWithShading")
    {
    }

    public void Click()
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        // The width here matches the 570 passed to the caption control below; change both
        // together.
        _compactSize.X = 570;

        AddCompactControl(
            AddChild(
                new DialogCaptionControl(Language.Message.Attention,
                    null, 570)));

        var backGround = AddChild(new AlertBackgroundControl());



        // Only a step of exactly 0 shows the first block. Any other value, including a negative
        // one, shows the second block.
        if (Data.Get<int>("step") == 0)
        {
            AddCompactControl(
            backGround.AddChild(
                    new DeleteProfileBlock_1()
                )
            );
        }
        else
        {
            AddCompactControl(
            backGround.AddChild(
                    new DeleteProfileBlock_2()
                )
            );
        }
    }
}
