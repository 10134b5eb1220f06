/*
 * Panel showing the task list under the tasks caption. It is marked not to be cleaned, and going
 * back first clears the caption's back-clicked flag.
 */
using Braredex.Vikings.Server.API.Dictionary;

public class TasksPanel : CaptionPanel
{
    public override bool Back()
    {
        if (CaptionControl != null)
        {
            CaptionControl.BackWasClicked = false;
        }
        return base.Back();
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        DontCleanPanel = true;

        Caption = Language.Tasks_Dialog.Win_Name;

        AddChild(new TasksContent());
    }
}
