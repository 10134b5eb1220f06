/// <summary>
/// Compact dialog that hosts ChangeTownNameBlock under a 570-wide caption and sets its compact
/// width to match.
/// </summary>
internal class ChangeTownNamePanel : CompactDialog
{
    public ChangeTownNamePanel() : base(null)
    {
    }


    protected override void CreateControls()
    {
        base.CreateControls();

        // Width 570 matches the caption control width.
        this._compactSize.X = 570;

        // header
        this.AddCompactControl(
            this.AddChild(
                          new DialogCaptionControl(Language.Stronghold_Dialog.Connected_Win_Name_ChangeCityName, null,
                                                   570)));

        var alertBg = this.AddChild(new AlertBackgroundControl());

        // alertBg itself is not passed to AddCompactControl, only the result of adding the block
        // to it.
        this.AddCompactControl(alertBg.AddChild(new ChangeTownNameBlock()));
    }
}
