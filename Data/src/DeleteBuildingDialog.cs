/*
 * Dialog sized 560 by 575 that shows a building-removal caption above a DeleteBuidingContainer and
 * reads nothing from Data. The caption keeps its default width of 570.
 */
using UnityEngine;
using Braredex.Vikings.Server.API.Dictionary;

public class DeleteBuildingDialog : DynamicDialog
{
    public DeleteBuildingDialog() : base("EmptyDialogWithShading")
    {
    }

    public override Point PreferableSize
    {
        get
        {
            return new Point(560, 575, 0);
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        DialogCaptionControl caption = new DialogCaptionControl(Language.BuildingInfo.BuildingRemoval);
        AddChild(caption);

        AddChild(new DeleteBuidingContainer());
    }
}
