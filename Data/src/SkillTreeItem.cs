/*
 * Hosts the skill tree and shows the current hero's free skill points as bound text. It forwards
 * skill clicks with a sound.
 */
using EZData;
using UnityEngine;

public class SkillTreeItem : DynamicControl
{
    public SkillTreeItem(string prefabName)
        : base(prefabName)
    {
    }

    readonly Property<string> _privateSkillPointsProperty = new Property<string>();
    public Property<string> SkillPointsProperty
    {
        get { return _privateSkillPointsProperty; }
    }
    public string SkillPoints
    {
        get { return SkillPointsProperty.GetValue(); }
        set { SkillPointsProperty.SetValue(value); }
    }

    public event ParameterHandler<int> Clicked;

    /// <summary>
    /// The skill id arrives as an object and is cast to int. The sound plays only when a handler is
    /// subscribed.
    /// </summary>
    public void Click(object skillId)
    {
        if(Clicked != null)
        {
            SoundManager.Instance.PlaySoundByName("click_base", false); 
            Clicked((int)skillId);
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        IsFlexibleHeight = IsFlexibleWidth = true;

        // Read once at creation; nothing here refreshes it afterwards.
        SkillPoints = Core.Game.User.CurrentCity.Hero.FreePoints.ToString();
    }

    public int CityId;
}
