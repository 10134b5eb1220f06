/*
 * The top-level wall panel: it sets the wall tab caption, adds a background, and places the wall
 * content inside it for the alliance taken from the panel data under the key alliance.
 */
using Data;
using UnityEngine;


/**
  * Главная панель View
  */
public class AllianceWallPanel: CaptionPanel
{
    public AllianceWallPanel():
        base()
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        Caption = Language.AnotherAlliance_Information_Dialog.Tab_ClanWall;
        BackgroundControl background = new BackgroundControl();
        AddChild(background, -1);

        Data.AllianceData allianceData = this.Data.Get<Data.AllianceData>("alliance");

        // Content
        background.AddChild(new AllianceWallPanelContent(allianceData), -1);
    }
}
