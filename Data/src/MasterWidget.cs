/*
 * Account widget that lets the player start a fresh account or toggle the Facebook login. The
 * button caption depends on whether a Facebook token is stored.
 */
using System;
using EZData;

public class MasterWidget : WidgetControl
{
    /*
     * Property name="FacebookButtonText" type="string" value="Login Facebook" description="FacebookButtonText"
     */
    private readonly Property<string> _privateFacebookButtonTextProperty = new Property<string>();
    public Property<string> FacebookButtonTextProperty
    {
        get { return _privateFacebookButtonTextProperty; }
    }
    public string FacebookButtonText
    {
        get { return FacebookButtonTextProperty.GetValue(); }
        set { _privateFacebookButtonTextProperty.SetValue(value); }
    }

    protected override void Showed()
    {
        base.Showed();
        FacebookButtonText = string.IsNullOrEmpty(Core.Params.FacebookToken) ? "Login Facebook" : "Logout Facebook";
    }
    
    public void GenerateNewAccount()
    {
        Visible = false;
        // One new GUID becomes both the base and the current login id. The token is cleared and
        // the profile saved before Preload is called.
        Core.Params.BaseLoginId = Core.Params.LoginId = Guid.NewGuid().ToString();
        Core.Params.FacebookToken = string.Empty;
        Core.Game.SaveProfile();
        Core.Instance.Preload();
    }

    public void Facebook()
    {
        Visible = false;
        // Hides the widget, then logs in when no token is stored and logs out otherwise, matching
        // the caption chosen in Showed.
        if (string.IsNullOrEmpty(Core.Params.FacebookToken))
        {
            Core.Game.FacebookManager.Login();
        }
        else
        {
            Core.Game.FacebookManager.Logout();
        }
    }
}
