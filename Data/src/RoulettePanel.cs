/*
 * Caption panel that shows the roulette dialog title and holds a single 3D card mixer block inside
 * its background.
 */
using UnityEngine;

using Data;

public class RoulettePanel : CaptionPanel
{
    private RouletteCardMixerBlock3D _mixer;

    public RoulettePanel()
    {

    }

    protected override void CreateControls()
    {
        base.CreateControls();

        this.Caption = Language.Roulette_Dialog.Win_Name;

        DynamicControl backgroundControl = this.AddChild(new BackgroundControl());

        _mixer = new RouletteCardMixerBlock3D();
        backgroundControl.AddChild(_mixer);
    }
}
