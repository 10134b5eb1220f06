/*
 * Control for a research tree prefab. Its Click receives a boxed integer research type, converts
 * it, plays the click sound and raises Clicked, and does nothing without subscribers.
 */
using Braredex.Vikings.Server.API.Dictionary;

public class ResearchTreeItem : DynamicControl
{
	public ResearchTreeItem(string prefabName) : base(prefabName)
	{
	}

	public event ParameterHandler<ResearchType> Clicked;
	
	/// <summary>
	/// The argument must box an int; any other boxed type makes the unboxing cast throw.
	/// </summary>
	public void Click(object researchType){
		if (Clicked != null){
			SoundManager.Instance.PlaySoundByName(SoundName.click_base, false);
			Clicked((ResearchType)(int) researchType);
		}
	}

	#region Overrides of DynamicControl

	protected override void CreateControls()
	{
		base.CreateControls();
		
		IsFlexibleHeight = IsFlexibleWidth = true;
	}
	#endregion
}
