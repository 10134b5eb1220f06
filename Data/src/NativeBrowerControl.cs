/*
 * Embeds the Android activity's native browser in a panel area. On creation it builds the page
 * address from Core.Params.FaqUrl and the current language, then attaches an event receiver to the
 * widget's GameObject. Outside the editor it then asks the current activity to show the browser.
 * When the receiver reports BrowserShowed, the control resizes the native view to the widget's
 * pixel size and navigates. Rect changes resize the view again, and Clean hides it one frame
 * later.
 */
using System;
using UnityEngine;

public class NativeBrowerControl : DynamicControl
{
    private AndroidJavaObject _activity;
    private string currentURL;
    private string DEFAULT_URL = "http://faq.example/game/{0}/main.html";

    public NativeBrowerControl() : base("Common/NativeBrowerControl") { }

    public bool CanGoBack { get; set; }
    
    protected override void CreateControls()
    {
        base.CreateControls();

        // The field's initial value is replaced by the configured format string; currentLang fills
        // its {0}, and the current millisecond is appended as a query value.
        DEFAULT_URL = Core.Params.FaqUrl;
        currentURL = string.Format(DEFAULT_URL, LanguageInitializer.currentLang) + "?nc=" + DateTime.Now.Millisecond;
        Debug.LogWarning(currentURL);

        IsFlexibleWidth = IsFlexibleHeight = true;

        var eventReceiver = UIWidget.gameObject.AddComponent<NativeBrowserEventReceiver>();
        eventReceiver.BrowserShowed += BrowserShowedHandler;

        // In the editor no Android player class is created, so the native calls are skipped and
        // _activity stays null.
        AndroidJavaClass jc = Application.isEditor ? null : new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        if (jc == null)
            return;
        _activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        _activity.Call("showBrowser");
    }

    public override void Clean()
    {
        base.Clean();

        if (_activity == null)
            return;

        // _activity is cleared at once so that later resizes are skipped, while the captured
        // reference still receives hideBrowser one frame later.
        var activity = _activity;
        _activity = null;
        Helper.Wait1Frame(() => { activity.Call("hideBrowser"); });
    }

    protected override void RectChanged()
    {
        base.RectChanged();
        ResizeBrowser();
    }

    private void ResizeBrowser()
    {
        // Native size in pixels; for example, a widget width of 800 at a scale of 1.5 gives 1200.
        var width = Mathf.RoundToInt(UIWidget.width * PanelManager.Instance.Scale);
        var height = Mathf.RoundToInt(UIWidget.height * PanelManager.Instance.Scale);

        if (_activity == null)
            return;

        _activity.Call("resizeBrowser", width, height);
    }

    private void BrowserShowedHandler()
    {
        ResizeBrowser();
        // Navigation happens only after the receiver reports BrowserShowed and the view has been
        // resized; a random value is appended to the address each time.
        _activity.Call("navigateBrowser", currentURL + "?" + UnityEngine.Random.Range(0f, float.MaxValue));
    }

    private class NativeBrowserEventReceiver : MonoBehaviour
    {
        public event EmptyHandler BrowserShowed;

        private void BrowserShowedEvent(string data)
        {
            Core.Log("NativeBrowserEventReceiver.BrowserShowed");

            if (BrowserShowed != null)
                BrowserShowed();
        }
    }

    public bool Back()
    {
        // Returns the boolean answer of the activity's goBack call.
        if (_activity.Call<bool>("goBack"))
            return true;

        return false;
    }
}
