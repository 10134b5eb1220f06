/// <summary>
/// Flexible mail background that places its children under its "Container" child, or returns null
/// before the prefab instance exists.
/// </summary>
public class MailBackgroundControl : DynamicControl
{
	public MailBackgroundControl() : base("EnemyPlayerPanel/BackMail")
	{
		IsFlexibleWidth = IsFlexibleHeight = true;
	}

	protected override UnityEngine.Transform ContentTransform
	{
		get { return Instance ? Instance.transform.Find("Container") : null; }
	}
}
