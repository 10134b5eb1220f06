using System;
using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// Item shop opened for a missing required item (PanelManager.OpenRequirementItemShop): the caption
/// comes from "captionName" and the list from RequirementItemContent, which reads the rest of the
/// panel data.
/// </summary>
public class RequirementItemPanel : CaptionPanel
{
	RequirementItemContent _content;

	protected override void CreateControls()
	{
		base.CreateControls();

		Caption = Data.Get<String>("captionName");

		_content = new RequirementItemContent();
		AddChild(_content);
	}

	protected override void Reset()
	{
		base.Reset();

		_content.RebuildItems(Data.Get<ItemGroup>("itemGroup"));
	}
}
