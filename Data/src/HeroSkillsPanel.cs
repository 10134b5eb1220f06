/*
 * Shows the hero skill tree in a captioned panel and opens a skill's details panel on click.
 * Before opening the details, it stores the tree's vertical scroll position in Data under
 * "DragAmountY". The next time the controls are created, that stored value is used to restore the
 * scroll position.
 */
using UnityEngine;

public class HeroSkillsPanel : CaptionPanel
{
    private SkillTreeItem _researchContent;

    protected override void CreateControls()
    {
        base.CreateControls();

        Caption = Language.PalaceWarrior_HeroSkills_Screen.Win_Name;
        
        _researchContent = new SkillTreeItem("Hero/HeroSkillsTree");
        _researchContent.Clicked += ClickedHandler;

        AddChild(_researchContent);

        // Reads back the value that ClickedHandler saved.
        float dragAmountY = Data.Get<float>("DragAmountY");

        var researchesPanel = _researchContent.UIWidget.transform.FindChild("ResearchesPanel");
        UIScrollView scroll = researchesPanel.GetComponent<UIScrollView>();

        // Only the vertical position is restored; the horizontal amount is set to 0.
        scroll.SetDragAmount(0f, dragAmountY, false);
    }

    private void ClickedHandler(int skillId)
    {
        var researchesPanel = _researchContent.UIWidget.transform.FindChild("ResearchesPanel");
        UIScrollView scroll = researchesPanel.GetComponent<UIScrollView>();

        float y;
        y = scroll.GetDragAmount().y;
        // Saved before the details panel opens, so coming back restores the same place in the
        // tree.
        Data.Set("DragAmountY", y);

        PanelManager.Instance.OpenPanel(typeof (HeroSkillDetailsPanel), new PanelData {CityId = Data.CityId, SkillId = skillId});
    }
}
