/*
 * Dialog showing a chat player. It adds a 570-wide caption with the connected-window title first,
 * then a ChatPlayerBlock built from the dialog's Data. CreateDialogCaprion is virtual so
 * subclasses can replace the caption.
 */
using UnityEngine;

public class ChatPlayerDialog : DynamicDialog
{
	private DialogCaptionControl caption;
	private ChatPlayerBlock block;
	
	public override Point PreferableSize
	{
		get { return new Point(569, 642); }
	}
	
	protected override void CreateControls ()
	{
		base.CreateControls ();
		
		CreateDialogCaprion();
		CreatePlayerBlock();
	}
	
	private void CreatePlayerBlock()
	{
        block = new ChatPlayerBlock(Data);
		AddChild(block);
    }
	
	protected virtual void CreateDialogCaprion()
	{
		caption = new DialogCaptionControl(null, null, 570);
		caption.Text = Language.Chat_Dialog.Connected_Win_Name;
		AddChild(caption);
	}
	
	public ChatPlayerDialog() : base("EmptyDialogWithShading")
	{
	}
}
