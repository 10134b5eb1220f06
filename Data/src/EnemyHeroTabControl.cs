/// <summary>
/// Tab content for another player's hero. Over a background prefab it stacks a spacing of 16, then
/// an EnemyPlayerHeroControl for the given statistics, then a spacing of 9.
/// </summary>
class EnemyHeroTabControl : DynamicControl
{
    public Data.UserStatistic UserStatistic;
    public EnemyHeroTabControl(Data.UserStatistic userStatistic)
        : base("EmptyControlWithBackground")
    {
        UserStatistic = userStatistic;
    }

    public override Point PreferableSize
    {
        get { return new Point(); }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        AddChild(new VBorderSpacingControl(16));
        AddChild(new EnemyPlayerHeroControl(UserStatistic));
        AddChild(new VBorderSpacingControl(9));
    }
}
