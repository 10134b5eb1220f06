/// <summary>
/// One quest (PanelData.QuestKey): its description, then its rewards with the buttons to start it
/// or claim it.
/// </summary>
public class QuestPanel : CaptionPanel
{
    protected override void CreateControls()
    {
        base.CreateControls();
        IsFlexibleHeight = IsFlexibleWidth = true;
        Caption = Language.Quests_Dialog.Win_Name;
        Scroll scroll = AddChild<Scroll>();
        scroll.AddChild(new QuestDescriptionBlock());
        scroll.AddChild(new QuestListCategory(Language.Quests_Dialog.QuestReward));
        scroll.AddChild(new QuestAwardBlock());
    }
}
