/*
 * A search field with a button that reports its current text through SearchHandlersList. It does
 * so either when the button is clicked or half a second after the last edit.
 */
using System.Collections;
using UnityEngine;

public class SearchBlock : DynamicControl
{
	private readonly EZData.Property<string> _privateTextProperty = new EZData.Property<string>();
	private readonly EZData.Property<string> _privateButtonTextProperty = new EZData.Property<string>();
	private IEnumerator _coroutine;

	public SearchBlock() : base("BuildingsPanel/Market/SearchBlock")
	{
		IsFlexibleWidth = true;
	}

	public EZData.Property<string> TextProperty
	{
		get { return _privateTextProperty; }
	}

	public string Text
	{
		get
		{
			return TextProperty.GetValue();
		}
		set
		{
			TextProperty.SetValue(value);
		}
	}

	public EZData.Property<string> ButtonTextProperty
	{
		get { return _privateButtonTextProperty; }
	}

	public string ButtonText
	{
		get
		{
			return ButtonTextProperty.GetValue();
		}
		set
		{
			ButtonTextProperty.SetValue(value);
		}
	}

    public event ParameterHandler<string> SearchHandlersList;

	protected override void CreateControls()
	{
		// Expects the prefab to contain a UIInputEx. Every change to that input restarts the delay
		// timer.
		var ipt = UIWidget.GetComponentInChildren<UIInputEx>();
		ipt.Changed += TextChangedHandler;
		ButtonText = Language.Common.Search;
	}

	public void SearchClickHandler()
	{
        SoundManager.Instance.PlaySoundByName("click_base");
        if (SearchHandlersList != null)
        {
            SearchHandlersList(Text);
        }
	}

	public void TextChangedHandler(object sender, System.EventArgs e)
	{
        // Each edit stops the pending coroutine, so a search fires only after typing has paused
        // for 0.5 seconds.
        if (_coroutine != null)
        {
            PanelManager.Instance.StopCoroutine(_coroutine);
        }
	    _coroutine = UpdateTextCoroutine();
	    PanelManager.Instance.StartCoroutine(_coroutine);
	}

    public IEnumerator UpdateTextCoroutine()
    {
        float delay = 0.5f;
        while (delay > 0)
        {
            // Counts down in frame time, so the delay follows game time rather than a frame count.
            // At 60 frames per second it lasts about 30 frames.
            delay -= Time.deltaTime;
            yield return null;
        }
        SearchClickHandler();
    }
}
