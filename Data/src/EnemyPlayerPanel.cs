/// <summary>
/// A captioned panel about another player, built from the "user" panel data entry. It has Player
/// and Hero tabs, and a Mail tab only when that user is not the current player. When the statistics
/// are missing, it goes back before the base build runs. The caption is the user's name. The
/// "activeTab" entry selects Info as index 0, Hero as 1 and Mail as 2; Mail falls back to 0 on the
/// player's own profile, because that tab is not added there. DontCleanPanel is set to true first.
/// </summary>
public class EnemyPlayerPanel : CaptionPanel
{
    private TabControl _tabs;

    public EnemyPlayerPanel()
    { }

    protected override void CreateControls()
    {
        DontCleanPanel = true;
        var data = GetData<Data.UserStatistic>("user");
        if (data == null)
        {
            PanelManager.Back();
            return;
        }

        var user = data.User;

        base.CreateControls();
        // Without a User the panel goes back before building its tabs.
        if (user == null)
        {
            PanelManager.Back();
            return;
        }
        Caption = DataHelper.GetUserName(user);
        _tabs = (TabControl) AddChild(new TabControl());
        _tabs.AddTab(new EnemyPlayerStatsControl(), TabButtonIcons.Player).Text =
            Language.Information_AboutOtherPlayers_Dialog.Tab_Player;
        _tabs.AddTab(new EnemyHeroTabControl(data), TabButtonIcons.Hero).Text =
           Language.Information_AboutOtherPlayers_Dialog.Tab_Hero;
        if (user.Id != Core.Game.User.Id)
            _tabs.AddTab(new EnemyPlayerMailControl(data), TabButtonIcons.Mail).Text =
                Language.Information_AboutOtherPlayers_Dialog.Tab_Mail;

        switch (GetData<EnemyPlayerPanelTab>("activeTab"))
        {
            case EnemyPlayerPanelTab.Info:
                SetTab(0);
                break;
            case EnemyPlayerPanelTab.Hero:
                SetTab(1);
                break;
            case EnemyPlayerPanelTab.Mail:
                if (user.Id != Core.Game.User.Id)
                    SetTab(2);
                else
                    SetTab(0);
                break;
        }
    }

    public void SetTab(int index)
    {
        _tabs.SetSelectedIndex(index, false);
    }

    public enum EnemyPlayerPanelTab
    {
        Info,
        Hero,
        Mail
    }
}
