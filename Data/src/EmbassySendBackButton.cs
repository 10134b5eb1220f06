/// <summary>
/// Button that shows the localized send-back label from its prefab and raises Clicked when Click is
/// called.
/// </summary>
internal class EmbassySendBackButton : DynamicControl
{
    #region Data properties

	private readonly EZData.Property<string> _privateButtonTextProperty = new EZData.Property<string>();

	public EZData.Property<string> ButtonTextProperty
	{
		get { return _privateButtonTextProperty; }
	}

	public string ButtonText
	{
		get { return ButtonTextProperty.GetValue(); }
		set { ButtonTextProperty.SetValue(value); }
	}
    #endregion

    public event EmptyHandler Clicked;

    public EmbassySendBackButton()
        : base("BuildingsPanel/Embassy/ButtonSendBack")
    {
		ButtonText = Language.Common.SendBack;
    }

    /// <summary>
    /// Does nothing when no handler is subscribed.
    /// </summary>
    public void Click()
    {
        if (Clicked != null)
            Clicked();
    }

}
