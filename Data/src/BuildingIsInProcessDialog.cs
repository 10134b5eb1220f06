/// <summary>
/// Shows an Attention caption with a close button, followed by one of two contents chosen at
/// creation. When the user can buy, or already has, the BuildImprove boost, the content is a
/// BuildingIsInProgressWithSecondBuilder and DontCleanPanel is set; otherwise it is a
/// BuildingIsInProcessContainer. Closing the caption goes back one panel, and Clean detaches that
/// handler before the base cleanup. Children are placed under the prefab's child transform named
/// "transform" rather than under its root.
/// </summary>
public class BuildingIsInProcessDialog : DynamicDialog 
{
    public BuildingIsInProcessDialog() : base("EmptyPanelTransparent")
    {
    }

    protected override UnityEngine.Transform ContentTransform
    {
        get
        {
            return Instance.transform.Find("transform");
        }
    }

    protected override void CreateControls()
	{
		base.CreateControls();

		_caption = new DialogCaptionControl(null, null, 570);
        _caption.Text = Language.Message.Attention;
		_caption.CloseButtonVisible = true;
        _caption.CloseClicked += CaptionCloseClickedHandler;
        AddChild(_caption);

        if (DataHelper.UserCanBuyItemOrHaveActiveBoost(Braredex.Vikings.Server.API.Dictionary.BoostType.BuildImprove))
        {
            DontCleanPanel = true;
            _content = new BuildingIsInProgressWithSecondBuilder();
        }
        else
        {
            _content = new BuildingIsInProcessContainer();
        }
        
        AddChild(_content);
	}

    public override void Clean()
    {
        _caption.CloseClicked -= CaptionCloseClickedHandler;
        base.Clean();
    }

    void CaptionCloseClickedHandler()
    {
        PanelManager.Back();
    }

    private DynamicControl _content;
    private DialogCaptionControl _caption;
}
