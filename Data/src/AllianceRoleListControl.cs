/*
 * Displays one alliance rank section: a caption for the rank and a MembersList child container.
 * The section's height grows with the members placed inside that container.
 */
using EZData;
using Braredex.Vikings.Server.API;
using UnityEngine;

public class AllianceRoleListControl : DynamicControl
{
    private readonly Property<string> _privateCaptionProperty = new Property<string>();
    public Property<string> CaptionProperty
    {
        get { return _privateCaptionProperty; }
    }
    public string Caption
    {
        get
        {
            return CaptionProperty.GetValue();
        }
        set
        {
            CaptionProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateIconProperty = new Property<string>();
    public Property<string> IconProperty
    {
        get { return _privateIconProperty; }
    }
    public string Icon
    {
        get
        {
            return IconProperty.GetValue();
        }
        set
        {
            IconProperty.SetValue(value);
        }
    }

    private readonly Property<int> _privateRoleValueProperty = new Property<int>();
    public Property<int> RoleValueProperty
    {
        get { return _privateRoleValueProperty; }
    }
    public int RoleValue
    {
        get
        {
            return RoleValueProperty.GetValue();
        }
        set
        {
            RoleValueProperty.SetValue(value);
        }
    }

    
	public AllianceRoleListControl(AllianceMemberRoleType rank)
		: base("AlliancePanel/AllianceRoleListControl")
	{
        // Looks up the plural caption by the enum's integer value. The localized Positions_Plural
        // list has to follow the AllianceMemberRoleType order.
        Caption = (string) Language.Alliance_PlayerIn_Dialog.Positions_Plural[(int) rank];
        RoleValue = (int) rank;
    }

    protected override Transform ContentTransform
    {
        get
        {
            // Member rows are added under the "MembersList" child. Before an instance exists, the
            // property returns null.
            return Instance ? Instance.transform.Find("MembersList") : null;
        }
    }
    public override Point PreferableSize
    {
        get
        {
            // The height is the measured bounds of the member list plus 74. For example, a list
            // 300 units tall gives 374. The width is left at 0.
            var bounds = NGUIMath.CalculateRelativeWidgetBounds(ContentTransform);
            var size = new Point(0, Mathf.RoundToInt(bounds.size.y + 74));

            return size;
        }
    }

    
}
