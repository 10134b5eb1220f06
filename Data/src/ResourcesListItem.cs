/// <summary>
/// Single resource tile with a fixed preferred size of 158 by 200. The constructor formats the
/// count as text and loads the icon through SetImage, using the path the client settings give for
/// the resource type. The tile therefore shows the data it was created with and has no way to
/// refresh it later.
/// </summary>
public class ResourcesListItem : DynamicControl
{
	public ResourcesListItem(ResourcesListBaseBlock.ResourceData resource) : base("Common/ResourcesListItem")
	{
		Count = Helper.FormatNumberWithSeparator(resource.Count);
		SetImage(TextureProperty, Core.Game.Dictionary.ClientSettings.GetResourceIconPath(resource.Type));
	}

	#region Bindings

	private readonly EZData.Property<UnityEngine.Texture2D> _privateTextureProperty = new EZData.Property<UnityEngine.Texture2D>();
	public EZData.Property<UnityEngine.Texture2D> TextureProperty { get { return _privateTextureProperty; } } 
	public UnityEngine.Texture2D Texture
	{
	  get { return TextureProperty.GetValue(); }
	  set { TextureProperty.SetValue(value); }		    
	}

	public override Point PreferableSize
	{
		get { return new Point(158, 200); }
	}

	private readonly EZData.Property<string> _privateCountProperty = new EZData.Property<string>();
	public EZData.Property<string> CountProperty { get { return _privateCountProperty; } } 
	public string Count
	{
	  get { return CountProperty.GetValue(); }
	  set { CountProperty.SetValue(value); }		    
	}

	#endregion
}
