/*
 * Abstract block that lists resource amounts under a caption; subclasses supply the list through
 * the Resources property. CreateControls hides the whole block when that list is null or empty.
 * Otherwise it lays the items out in centered horizontal rows of at most four. The preferred
 * height is the measured content height plus 100, and the width is reported as zero.
 */
using System.Collections.Generic;
using SrvResourceType = Braredex.Vikings.Server.API.Dictionary.ResourceType;

public abstract class ResourcesListBaseBlock : DynamicControl
{
	#region Subtypes

	public class ResourceData
	{
		public SrvResourceType Type;
		public int Count;
	}

	#endregion

	/// <summary>
	/// A null or empty prefab name falls back to the shared resources-list prefab.
	/// </summary>
	protected ResourcesListBaseBlock(string prefab = null) : base(!string.IsNullOrEmpty(prefab) ? prefab : "Common/ResourcesList")
	{
	}

	#region Resources
	protected abstract List<ResourceData> Resources { get; }
	#endregion
	#region Bindings

	private readonly EZData.Property<string> _privateCaptionProperty = new EZData.Property<string>();
	public EZData.Property<string> CaptionProperty { get { return _privateCaptionProperty; } } 
	public string Caption
	{
	  get { return CaptionProperty.GetValue(); }
	  set { CaptionProperty.SetValue(value); }		    
	}

	#endregion

	protected override UnityEngine.Transform ContentTransform
	{
		get { return Instance.transform.Find("content"); }
	}

	public override Point PreferableSize
	{
		get
		{
			UnityEngine.Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(ContentTransform);
			return new Point(UnityEngine.Mathf.RoundToInt(0), UnityEngine.Mathf.RoundToInt(bounds.size.y + 100));
		}
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		Caption = Language.CommandCenter_MarchMoreDetailed_Screen.Resources;
		List<ResourceData> resources = Resources;
		if (resources == null || resources.Count == 0)
		{
			Visible = false;
			return;
		}

		DynamicControl layout = null;
		foreach (ResourceData resource in resources)
		{
            // A new row starts for the first item and after every fourth one, so 10 resources give
            // rows of 4, 4 and 2.
            if (layout == null || layout.ChildCount == 4)
            {
                layout = new HorizontalLayout(HorizontalAnchor.Center);
                AddChild(layout);
            }
			
			layout.AddChild(new ResourcesListItem(resource));
		}
	}
}
