/// <summary>
/// Captioned panel titled with the localized store window name, holding one BuildingStoreContent.
/// </summary>
public class BuildingsStorePanel : CaptionPanel
{
   public BuildingsStorePanel()
	{
	}

    protected override void CreateControls()
    {
        base.CreateControls();
        Caption = Language.Buildings_Store_Dialog.WindowName;
        AddChild(new BuildingStoreContent());
    }
}
