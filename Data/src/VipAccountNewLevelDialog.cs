/*
 * Dialog that reads the isAnimation flag from its panel data when it is built, passes it to its
 * content, and cleans that content along with itself.
 */
using System;

class VipAccountNewLevelDialog : DynamicDialog
{
	VipAccountNewLevelContent _content;
	bool _isAnimation;

	public VipAccountNewLevelDialog()
		: base("EmptyDialogWithShading")
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		_isAnimation = Data.Get<Boolean>("isAnimation");

		_content = new VipAccountNewLevelContent(_isAnimation);
		AddChild(_content);
	}

	public override void Clean()
	{
		base.Clean();

		_content.Clean();
	}
}
