/// <summary>
/// Captioned panel that stacks a flexible background block, a scroll inside it, and one
/// AboutGameBlock inside the scroll.
/// </summary>
public class AboutGamePanel : CaptionPanel
{
	protected override void CreateControls ()
	{
		base.CreateControls ();
		
		Caption = Language.Menu_Dialog.AboutGame; 

		DynamicControl backHelpBlock = AddChild(new DynamicControl("AboutGame/BackHelp"));
		backHelpBlock.IsFlexibleWidth = true;
		backHelpBlock.IsFlexibleHeight = true;

		DynamicControl addChild = backHelpBlock.AddChild(new Scroll());

		addChild.AddChild(new AboutGameBlock());
	}
}
