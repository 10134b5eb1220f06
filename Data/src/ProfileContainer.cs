/*
 * Builds the castle profile column in CreateControls by stacking child blocks top to bottom: user
 * info, town info, hero and alliance, separated by spacers. Only ProfileInfoBlock receives the
 * statistics passed to the constructor.
 */
using Data;

public class ProfileContainer : DynamicControl
{
    readonly UserStatistic _userStatistic;

    public ProfileContainer(UserStatistic userStatistic)
        : base("BuildingsPanel/Castle/ProfileContainer")
    {
        _userStatistic = userStatistic;
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        AddChild(new VBorderSpacingControl(16));
        AddChild(new ProfileInfoBlock(_userStatistic));
        AddChild(new VBorderSpacingControl(9));
        AddChild(new TownInfoBlock());
        AddChild(new VBorderSpacingControl(9));
        AddChild(new ProfileHeroBlock());
        AddChild(new ProfileAllianceBlock());
    }
}
