/*
 * Hosts the profile page. CreateControls asks EnemyManager for the player's statistics. The
 * StatisticReceived handler, subscribed in the constructor and removed in Clean, builds the
 * content once the answer arrives.
 */
using Data;

public class ProfileContent : BuildingContentControl
{
    protected TabControl _tabControl;
    UserStatistic _userStatistic;

    public ProfileContent(string prefab = null)
        : base(!string.IsNullOrEmpty(prefab) ? prefab : "EmptyControlWithBackground")
    {
        IsFlexibleWidth = IsFlexibleHeight = true;
        Core.Game.EnemyManager.StatisticReceived += EnemyManager_StatisticReceived;
    }

    public override void Clean()
    {
        base.Clean();
        Core.Game.EnemyManager.StatisticReceived -= EnemyManager_StatisticReceived;
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        Core.Game.EnemyManager.RequestMyStatistics();
    }

    /// <summary>
    /// Only the first statistic is kept; later events return early, so FillPanel and its
    /// ProfileContainer are added once.
    /// </summary>
    void EnemyManager_StatisticReceived(UserStatistic v)
    {
        if (_userStatistic != null)
            return;
        _userStatistic = v;
        FillPanel();
    }

    protected void FillPanel()
    {
        AddChild(new VBottomBorderSpacingControl(12));
        AddChild(new ProfileContainer(_userStatistic));
        AddChild(new VBottomBorderSpacingControl(30));
        Update();
    }
}
