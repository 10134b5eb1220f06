/*
 * Shows one unit in a full-screen view. The unit id comes from the panel data under "unitId", and
 * the game dictionary entry for that id supplies the skin, while the caption uses the localized
 * unit name.
 */
using Braredex.Vikings.Server.API.Dictionary;

public class FullScreenImagePanel : CaptionPanel
{
	public FullScreenImagePanel()
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		UnitId unitData = this.Data.Get<UnitId>("unitId");
		DictionaryInfo.Unit unitInfo = Core.Game.Dictionary.Units[unitData];
		if (unitInfo != null)
		{
			this.Caption = (string)Language.Units.Name[(int)unitData];
		}
		base.AddChild(new UnitFullscreenContent(unitInfo.Skin), -1);
	}
}
