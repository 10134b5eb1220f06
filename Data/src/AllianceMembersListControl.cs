/*
 * A titled group that holds the member rows for one alliance rank. The constructor takes the
 * rank's caption from a language table indexed by the rank's numeric value and stores that value
 * for binding. Child rows are placed under the prefab's MembersList transform.
 */
using Braredex.Vikings.Server.API;
using UnityEngine;

public class AllianceMembersListControl : DynamicControl
{
	private readonly EZData.Property<string> _privateCaptionProperty = new EZData.Property<string>();
	private readonly EZData.Property<string> _privateIconProperty = new EZData.Property<string>();
	private readonly EZData.Property<int> _privateRoleValueProperty = new EZData.Property<int>();

	public AllianceMembersListControl(AllianceMemberRoleType rank) : base("BuildingsPanel/Market/AllianceMembersListControl")
	{
		// The enum value is used directly as the index into Positions, so that table needs an
		// entry for every rank passed in.
		Caption = Language.Alliance_PlayerIn_Dialog.Positions[(int) rank].Value;
		Icon = string.Empty;
		RoleValue = (int) rank;
	}

	public EZData.Property<string> CaptionProperty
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

	public EZData.Property<string> IconProperty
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

	public EZData.Property<int> RoleValueProperty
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

	protected override Transform ContentTransform
	{
		// Until the prefab is instantiated there is no transform, so null is returned.
		get { return Instance ? Instance.transform.Find("MembersList") : null; }
	}
}
