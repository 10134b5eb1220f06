/*
 * Body of the peace-treaty warning. It shows the text from Data, a fixed question about ending the
 * treaty, the treaty's remaining time and icon, and Yes/No buttons tied to "yesAction" and
 * "noAction" from Data. CreateControls lays out the buttons, centering Yes when there is no No
 * action, and starts a coroutine on PanelManager's instance that refreshes the remaining time once
 * a second. The coroutine runs on PanelManager rather than on this control, so it keeps running
 * until Clean stops it.
 */
using System.Collections;
using UnityEngine;

public class DeactivateDefenceElements : DynamicControl
{
    public DeactivateDefenceElements() : base("DeactivateDefence/DeactivateDefence")
    {
    }

    public override Point PreferableSize
    {
        get
        {
            return new Point();
        }
    }

    private readonly EZData.Property<string> _privateTextProperty = new EZData.Property<string>();

    public EZData.Property<string> TextProperty
    {
        get { return _privateTextProperty; }
    }

    /// <summary>
    /// InformationText is backed by TextProperty, which is the name bindings must use.
    /// </summary>
    public string InformationText
    {
        get { return TextProperty.GetValue(); }
        set { TextProperty.SetValue(value); }
    }

    private readonly EZData.Property<Vector3> _privateInformationTextLocalPositionProperty = new EZData.Property<Vector3>();

    public EZData.Property<Vector3> InformationTextLocalPositionProperty
    {
        get { return _privateInformationTextLocalPositionProperty; }
    }

    public Vector3 InformationTextLocalPosition
    {
        get { return InformationTextLocalPositionProperty.GetValue(); }
        set { InformationTextLocalPositionProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateInformationText2Property = new EZData.Property<string>();

    public EZData.Property<string> InformationText2Property
    {
        get { return _privateInformationText2Property; }
    }

    public string InformationText2
    {
        get { return InformationText2Property.GetValue(); }
        set { InformationText2Property.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateYesButtonTextProperty = new EZData.Property<string>();

    public EZData.Property<string> YesButtonTextProperty
    {
        get { return _privateYesButtonTextProperty; }
    }

    public string YesButtonText
    {
        get { return YesButtonTextProperty.GetValue(); }
        set { YesButtonTextProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateNoButtonTextProperty = new EZData.Property<string>();

    public EZData.Property<string> NoButtonTextProperty
    {
        get { return _privateNoButtonTextProperty; }
    }

    public string NoButtonText
    {
        get { return NoButtonTextProperty.GetValue(); }
        set { NoButtonTextProperty.SetValue(value); }
    }

    private readonly EZData.Property<bool> _privateNoButtonVisibleProperty = new EZData.Property<bool>();

    public EZData.Property<bool> NoButtonVisibleProperty
    {
        get { return _privateNoButtonVisibleProperty; }
    }

    public bool NoButtonVisible
    {
        get { return NoButtonVisibleProperty.GetValue(); }
        set { NoButtonVisibleProperty.SetValue(value); }
    }

    private readonly EZData.Property<Vector3> _privateYesButtonPositionProperty = new EZData.Property<Vector3>();

    public EZData.Property<Vector3> YesButtonPositionProperty
    {
        get { return _privateYesButtonPositionProperty; }
    }

    public Vector3 YesButtonPosition
    {
        get { return YesButtonPositionProperty.GetValue(); }
        set { YesButtonPositionProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateTimeTextProperty = new EZData.Property<string>();

    public EZData.Property<string> TimeTextProperty
    {
        get { return _privateTimeTextProperty; }
    }

    public string TimeText
    {
        get { return TimeTextProperty.GetValue(); }
        set { TimeTextProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateTimeToEndTextProperty = new EZData.Property<string>();

    public EZData.Property<string> TimeToEndTextProperty
    {
        get { return _privateTimeToEndTextProperty; }
    }

    public string TimeToEndText
    {
        get { return TimeToEndTextProperty.GetValue(); }
        set { TimeToEndTextProperty.SetValue(value); }
    }

    private readonly EZData.Property<Texture2D> _privateImageProperty = new EZData.Property<Texture2D>();

    public EZData.Property<Texture2D> ImageProperty
    {
        get { return _privateImageProperty; }
    }

    public Texture2D Image
    {
        get { return ImageProperty.GetValue(); }
        set { ImageProperty.SetValue(value); }
    }

    /// <summary>
    /// When Data has no "yesAction", this does nothing, not even the click sound.
    /// </summary>
    public void YesClick()
    {
        System.Action yesAction = Data.Get<System.Action>("yesAction");

        if (yesAction == null)
        {
            return;
        }

		SoundManager.Instance.PlaySoundByName("click_base", "\0");
        yesAction();
    }

    /// <summary>
    /// Works like YesClick but uses "noAction" and plays the close sound.
    /// </summary>
    public void NoClick()
    {
        System.Action noAction = Data.Get<System.Action>("noAction");

        if (noAction == null)
        {
            return;
        }

		SoundManager.Instance.PlaySoundByName("window_close", "\0");
        noAction();
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        Data.BoostData boostData;
        // When no peace contract boost is found, the time text is left unset here; the coroutine
        // fills it in later if the boost appears.
        Core.Game.User.Boosts.TryGetValue(Braredex.Vikings.Server.API.Dictionary.BoostType.PeaceContract, out boostData);

        InformationText = Data.Get<string>("text");
        InformationText2 = Language.Message.IfYouWillSpyOrAttackEffectOfPeaceTreatyWillEndYouSureYouWantToContinue;

        if (boostData != null)
        {
            TimeText = Helper.SecondsToString(boostData.RemainingTime," ");
        }
        
        TimeToEndText = Language.Message.TimeOfOperationOfPeaceTreaty;
        YesButtonText = Data.Get<string>("yesText");

        // The No button appears only when there is a "noAction"; its caption is "noText", or the
        // common Bank text when that is null.
        if (Data.Get<System.Action>("noAction") != null)
        {
            NoButtonVisible = true;
            NoButtonText = Data.Get<string>("noText");

            if (Data.Get<string>("noText") == null)
            {
                NoButtonText = Language.Common.Bank;
            }
            else
            {
                NoButtonText = Data.Get<string>("noText");
            }

            // With two buttons, Yes moves 125 to the left to leave room for No; alone it is
            // centered at x 0. In both cases y stays -5.
            YesButtonPosition = new Vector3(-125, -5, 0);
        }
        else
        {
            NoButtonVisible = false;
            YesButtonPosition = new Vector3(0, -5, 0);
        }

        string path = Core.Game.Dictionary.BoostTypes[Braredex.Vikings.Server.API.Dictionary.BoostType.PeaceContract].IconPath;
        SetImage(ImageProperty, path);

        // The enumerator is kept so that Clean can stop exactly this coroutine on PanelManager's
        // instance.
        _updateCoroutine = UpdateCoroutine();
        PanelManager.Instance.StartCoroutine(_updateCoroutine);
    }

    public override void Clean()
    {
        base.Clean();

        // Clean can run without a running coroutine, which the null check covers; clearing the
        // field makes a second Clean do nothing.
        if (_updateCoroutine != null)
        {
            PanelManager.Instance.StopCoroutine(_updateCoroutine);
        }

        _updateCoroutine = null;
    }

    private IEnumerator UpdateCoroutine()
	{
		// The first yield waits one frame before the first refresh; after that the text updates
		// every second for as long as the coroutine runs.
		yield return null;

		while (true)
		{
		    UpdateData();
		    yield return new WaitForSeconds(1);
		}
	}

    private void UpdateData()
    {
        Data.BoostData boostData;

        // Once the boost is gone, the last time shown stays on screen.
        if (!Core.Game.User.Boosts.TryGetValue(Braredex.Vikings.Server.API.Dictionary.BoostType.PeaceContract, out boostData))
        {
            return;
        }

        Debug.Log(boostData.Time.ToString());
        TimeText = Helper.SecondsToString(boostData.RemainingTime, " ");
    }
	
    private System.Collections.IEnumerator _updateCoroutine;

    /// <summary>
    /// Used by DeactivateDefenceDialog when its caption's close is clicked; it only goes back, with
    /// no sound.
    /// </summary>
    public void DefaultClick()
    {
        PanelManager.Back();
    }
}
