/*
 * Drives Facebook SDK sign-in and links the profile to the game account. Init and Login both lead
 * to the same chain: profile fields from /me, then the friend count from /me/friends, then a
 * coroutine that waits for the game to start and sends everything to the server. The server
 * answers through association events. A success or an existing link stores the token and user id
 * and saves the profile. OtherAssociated offers to switch to a server-supplied login id,
 * HasFacebookId offers a fresh random login id, and declining either logs out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Facebook.MiniJSON;
using static Ngui;
using UnityEngine;
// ReSharper disable FieldCanBeMadeReadOnly.Local

public class FacebookManager
{
    /// <summary>
    /// Profile data kept between the /me callback and the server call. Each field stays empty, or 0
    /// for the friend count, when not supplied.
    /// </summary>
    private string _birthday = string.Empty;
    private string _city = string.Empty;
    private string _country = string.Empty;
    private string _email = string.Empty;
    private string _gender = string.Empty;
    private int _friendsCount;

    public event EmptyHandler FbLoggedIn;
    public event ParameterHandler<FBResult> FbNotLoggedIn;
    public event EmptyHandler FbInitialized;
    public event EmptyHandler UserNameLoaded;
    public event EmptyHandler UserAvatarLoaded;

    public FacebookManager()
    {
        Core.Server.Facebook.OnSuccessAssociation += SuccessAssociationHandler;
        Core.Server.Facebook.OnAlreadyAssociated += AlreadyAssciatedHandler;
        Core.Server.Facebook.OnOtherAssociated += OtherAssociatedHandler;
        Core.Server.Facebook.OnHasFacebookId += HasFacebookIdHandler;
    }

    public string UserName { get; set; }
    public string UserAvatarURL
    {
        get
        {
            // Empty while the SDK is not logged in.
            if (FB.IsLoggedIn)
            {
                return "https://graph.facebook.com/" + FB.UserId + "/picture/?width=168&height=168";
            }
            return string.Empty;
        }
    }
    public Texture2D UserAvatar { get; set; }

    /// <summary>
    /// Epoch used by DateTimeToUnixTime.
    /// </summary>
    private static DateTime _unixStartDate = new DateTime(1970, 1, 1, 0, 0, 0);
    public static int SecondsInDay = 86400;
    public static int SecondsInHour = 3600;
    
    #region New API

    public void Init()
    {
        Core.Log("-----------------FB.IsInitialized = {0}", FB.IsInitialized);
        // Repeated calls after a successful initialization do nothing.
        if (FB.IsInitialized)
            return;
        
        FB.Init(FacebookInitHandler, FacebookHideUnityHandler);
    }

    public void Login()
    {
        if (!FB.IsInitialized)
            return;

        // An already logged-in session skips the dialog and goes straight to the profile request,
        // the same step FacebookLoginHandler takes after login.
        if (!FB.IsLoggedIn)
        {
            FacebookLogin();
        }
        else
        {
            Core.Log("Facebook login else if FB.IsLoggedIn(==true) = " + FB.IsLoggedIn);
            FB.API("/me", Facebook.HttpMethod.GET, UserInfoCallback);
        }
    }
    
    public static long DateTimeToUnixTime(DateTime dateTime)
    {
        // Seconds from the epoch to dateTime as written. DateTime subtraction ignores Kind, so no
        // time-zone conversion is applied.
        return (long)(dateTime - _unixStartDate).TotalSeconds;
    }

    public void Logout(bool onlyLogout = false)
    {
        if (FB.IsLoggedIn)
        {
            FB.Logout();
        }
        // With onlyLogout or an unchanged login id, only the SDK session ends. Otherwise the login
        // id reverts to the base one, is saved, and the game preloads again.
        if (Core.Params.IsSameLoginId || onlyLogout)
            return;

        Core.Params.LoginId = Core.Params.BaseLoginId;
        Core.Game.SaveProfile();
        Core.Instance.Preload();
    }

    public void useFBAvatar(bool value)
    {
        // Stored locally and sent to the server together with the SDK user id.
        Core.Game.User.UseFbAvatar = value;
        Core.Server.Facebook.UseFBAvatar(FB.UserId, value);
    }

    #endregion
    
    #region Event handlers

    private void FacebookInitHandler()
    {
        Core.Log("Facebook inited: is initialized {0}, is logged in {1}", FB.IsInitialized, FB.IsLoggedIn);
        
        // A session restored at init starts the profile chain without any Login call.
        if (FB.IsInitialized && FB.IsLoggedIn)
        {
            FB.API("/me", Facebook.HttpMethod.GET, UserInfoCallback);
        }

        // FbInitialized fires only when initialization succeeded.
        if (FB.IsInitialized && FbInitialized != null)
            FbInitialized();
    }

    private void FacebookLogin()
    {
        FB.Login("email,user_about_me,user_birthday,user_friends,user_hometown,user_location", FacebookLoginHandler);
    }

    private void FacebookHideUnityHandler(bool isUnityShown)
    {
        Core.Log("Facebook hide unity: {0}", isUnityShown);
    }

    private void FacebookLoginHandler(FBResult result)
    {
        Core.Log("Facebook login: result.text={0}, result.text={1}, isLoggedIn={2}",
            result.Text, result.Error, FB.IsLoggedIn);

        // Without a session, the chain stops here after FbNotLoggedIn receives the result.
        if (!FB.IsLoggedIn)
        {
            if (FbNotLoggedIn != null)
                FbNotLoggedIn(result);

            return;
        }

        Core.Log("FB.AccessToken received = {0}", !string.IsNullOrEmpty(FB.AccessToken));
        if (FB.IsLoggedIn)
        {
            FB.API("/me", Facebook.HttpMethod.GET, UserInfoCallback);
        }
    }

    private void UserInfoCallback(FBResult result)
    {
        var dict = Json.Deserialize(result.Text) as IDictionary;

        if (dict != null)
        {
            Core.Log("birthday = {0}, email = {1}, gender = {2}, name = {3}",
                dict["birthday"], dict["email"], dict["gender"], dict["name"]);

            // Null fields become empty strings.
            _birthday = dict["birthday"] != null ? dict["birthday"] as string : string.Empty;

            if (dict["hometown"] != null && (dict["hometown"] as IDictionary)["name"] != null)
            {
                Core.Log("hometown = {0}", (dict["hometown"] as IDictionary)["name"].ToString());

                var hometown = (dict["hometown"] as IDictionary)["name"].ToString();
                // The hometown name is split on commas. One part sets only the city and two parts
                // set city and country. Three or more parts set only the city and leave the
                // country as it was.
                var hometownArray = hometown.Split(',');

                if(hometownArray.Length >= 1)
                    _city = hometownArray[0].Trim();

                if(hometownArray.Length == 2)
                    _country = hometownArray[1].Trim();
            }

            _email = dict["email"] != null ? dict["email"] as string : string.Empty;
            _gender = dict["gender"] != null ? dict["gender"] as string : string.Empty;
            UserName = dict["name"] != null ? dict["name"] as string : string.Empty;
        }

        // UserNameLoaded and the friends request happen even when the response could not be
        // parsed.
        if (UserNameLoaded != null)
            UserNameLoaded();

        FB.API("/me/friends", Facebook.HttpMethod.GET, UserFriendsInfoCallback);
    }
    
    private void UserFriendsInfoCallback(FBResult result)
    {
        var dict = Json.Deserialize(result.Text) as IDictionary;
        
        if (dict != null)
        {
            var summary = dict["summary"] as IDictionary;
            if (summary != null && summary["total_count"] != null)
            {
                // The previous count is kept when the summary or its total_count is missing;
                // int.Parse throws on a non-numeric value.
                _friendsCount = int.Parse(summary["total_count"].ToString());
            }
        }

        if (FbLoggedIn != null)
            FbLoggedIn();

        // FbLoggedIn fires before the server is contacted; the coroutine is started through
        // Core.Game.
        Core.Game.StartCoroutine(FBLoginCoroutine());
    }

    IEnumerator FBLoginCoroutine()
    {
        // Waits half a second, then polls once a second until the game reports it has started, so
        // ConnectFacebook never runs before that.
        yield return new WaitForSeconds(0.5f);
        while (!Core.Game.IsStarted)
        {
            yield return new WaitForSeconds(1);
        }
        ConnectFacebook();
    }

    private void ConnectFacebook()
    {
        Core.Log("Facebook start game: userId={0}", FB.UserId);

        // Stays 0 when no birthday was received.
        long birthday = 0;
        
        if (!String.IsNullOrEmpty(_birthday))
        {
            // DateTime.Parse uses the invariant (month-first) culture and throws on text it cannot read.
            DateTime dateTime = DateTime.Parse(_birthday, CultureInfo.InvariantCulture);
            birthday = DateTimeToUnixTime(dateTime);
        }
            
        // UserAvatarURL is computed at this moment, so it is empty if the session has ended by
        // now.
        Core.Server.Facebook.Add(FB.UserId, UserName, birthday, _city, _country, _email, _gender, _friendsCount, UserAvatarURL);
    }

    #endregion

    private void SuccessAssociationHandler(Data.FacebookEventData v)
    {
        // Token and user id are saved only after the server confirms the link. This handler also
        // opens the award dialog, which AlreadyAssciatedHandler does not.
        Core.Params.FacebookToken = FB.AccessToken;
        Core.Params.FacebookUID = FB.UserId;
        Core.Game.SaveProfile();
        PanelManager.OpenFBConectAwardDialog();
    }

    private void AlreadyAssciatedHandler(Data.FacebookEventData v)
    {
        Core.Params.FacebookToken = FB.AccessToken;
        Core.Params.FacebookUID = FB.UserId;
        Core.Game.SaveProfile();
    }

    private void OtherAssociatedHandler(Data.FacebookEventData v)
    {
        // Declining calls a full Logout(false), so the login id reverts to the base one unless it
        // is the same login.
        Action cancelAction = () =>
        {
            Logout(false);
            PanelManager.CloseAll();
            return;
        };
        
        PanelManager.OpenAlertDialog(Language.Message.Attention, string.Format(Language.Message.YouAlreadyHaveAccountWhereReachedNLevelOfCityYourCurrentLevelIsNWouldYouLikeToSwitchToAnotherAccount, v.Level, Core.Game.User.CurrentCity.Castle.Level),
                                     () =>
                                     {
                                         // Accepting adopts the login id from the server event and
                                         // saves it with the SDK credentials. It then shows the
                                         // waiting sign and asks the server to switch.
                                         Core.Params.LoginId = v.LoginId;
                                         Core.Params.FacebookToken = FB.AccessToken;
                                         Core.Params.FacebookUID = FB.UserId;
                                         Core.Game.SaveProfile(); 
                                         gui.Waiting.SignVisible = true;
                                         Core.Server.Facebook.ChangeLoginID(v.LoginId);
                                         // The handler removes itself on the first ChangeUserId,
                                         // so each accepted switch is handled once.
                                         Core.Server.Facebook.ChangeUserId += ChangeUserIdHandler;
                                     }, null, cancelAction);
    }

    private void ChangeUserIdHandler()
    {
        Core.Server.Facebook.ChangeUserId -= ChangeUserIdHandler;
        gui.Waiting.SignVisible = false;
        PanelManager.Back();
        // Preload runs after the waiting sign is hidden and the panel stack steps back.
        Core.Instance.Preload();
    }

	private void HasFacebookIdHandler()
	{
        Action cancelAction = () =>
        {

            Logout(false);
            PanelManager.CloseAll();
            return;

        };


		PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.ThisAccountAlreadyConnectedToFBProfileWouldYouLikeToCreateNewAccountAndLinkItToYourProfile,
                                         () =>
                                         {
                                             PanelManager.CloseAll();

                                             // Accepting replaces the login id with a new random
                                             // GUID and preloads, leaving the current login
                                             // behind.
                                             Core.Params.LoginId = Guid.NewGuid().ToString();
                                             Core.Game.SaveProfile();

                                             Core.Instance.Preload();
                                         }, null, cancelAction);
	}

    private void GameStartedHandler()
    {
        Core.Game.GameStarted -= GameStartedHandler;
    }

}
