/*
 * Wraps the prefab of one research class's tree and forwards its research clicks through its own
 * Clicked event. CreateControls picks the prefab by class, and showing or hiding this control also
 * activates or deactivates the prefab's game object.
 */
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class ResearchTreeContent : DynamicControl
{
	private ResearchTreeItem _researchContent;
	
	public ResearchTreeContent(ResearchClass researchClass) : base("EmptyControlWithBackground")
	{
		ResearchClass = researchClass;
	}
	public ResearchClass ResearchClass { get; private set; }
	
	public event ParameterHandler<ResearchType> Clicked;
	
	#region Overrides of DynamicControl
	
	/// <summary>
	/// Unsubscribes from the tree item before the base cleanup, so this control stops forwarding
	/// its clicks.
	/// </summary>
	public override void Clean()
	{
		if (_researchContent != null)
		{
			_researchContent.Clicked -= ClickedHandler;
		}
		
		base.Clean();
	}
	
	protected override void CreateControls()
	{
		base.CreateControls();
		
		IsFlexibleHeight = IsFlexibleWidth = true;
		
		switch (ResearchClass)
		{
			case ResearchClass.Economics:
				_researchContent = new ResearchTreeItem("Research/ResearchEconomy");
				break;
			
			case ResearchClass.Army:
				_researchContent = new ResearchTreeItem("Research/ResearchForces");
				break;
			
			case ResearchClass.Ship:
				_researchContent = new ResearchTreeItem("Research/ResearchSpy");
				break;
			
			case ResearchClass.Science:
				_researchContent = new ResearchTreeItem("Research/ResearchLearning");
				break;
			
			// An unknown class logs an error and leaves the control empty.
			default:
				Core.LogError("UNKNOWN RESEARCH CLASS: " + ResearchClass);
				break;
		}

		if (_researchContent != null)
		{
			_researchContent.Clicked += ClickedHandler;
			
			AddChild(_researchContent);
		}
	}

	private void ClickedHandler(ResearchType researchType)
	{
		if (Clicked != null)
		{
			Clicked(researchType);
		}
	}

	/// <summary>
	/// Visibility is pushed to the prefab's game object only while both the item and its instance
	/// exist.
	/// </summary>
	protected override void VisibleChanged()
	{
		base.VisibleChanged();

		if (_researchContent == null || _researchContent.Instance == null)
			return;
		
		_researchContent.Instance.SetActive(Visible);
	}

	#endregion
}
