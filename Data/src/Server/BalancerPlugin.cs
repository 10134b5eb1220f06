using System;
using Braredex.Vikings.Server.API;
using SimpleJson;
using UnityEngine;

namespace Server
{
    public class BalancerPlugin
    {
        #region Const

        public const string BalancerLoginSuccess = "scl.atn";

        #endregion

        #region Delegates

        public delegate void LoginSuccessHandler(Data.BalancerLoginData data);

        #endregion

        #region Events

        public event LoginSuccessHandler LoginSuccess;

        #endregion

        public BalancerPlugin(ServerController server)
        {
            server.AddServerEventListener(BalancerLoginSuccess, BalancerLoginSuccessHandler);
        }

        #region Handlers

        private void BalancerLoginSuccessHandler(SocketEventData data)
        {
            if (LoginSuccess != null)
                LoginSuccess(new Data.BalancerLoginData(data));
        }

        #endregion

        #region Public methods

        public bool Authenticate()
        {
            Core.Log("Authenticating on login server");

            if (Core.Params == null)
            {
                Core.LogError("Authenticate: Params is null");
                return false;
            }

            if (Core.Game.Dictionary == null)
            {
                Core.LogError("Authenticate: Dictionary is null");
                return false;
            }

            if (Core.Socket == null)
            {
                Core.LogError("Authenticate: Socket is null");
                return false;
            }

            if (Core.Params.IsDebug)
                Ngui.gui.LoadScreenPanel.DebugText = "5. Authenticating on login server";

            var json = new JSONClass();
            json["e"] = BalancerLoginSuccess;
            json["v"] = 1;
            json["nid"] = "AN";
            json["d"] = Core.Game.Dictionary.Version;

            string tn = string.Empty;

            if (!Application.isEditor || Core.Params.DebugFacebook)
            {
                json["lid"] = Core.Params.LoginId;
                tn = Helper.MD5("1_" + Core.Params.LoginId + "_1");
            }
            else
            {
                string editorUserId = PlayerPrefs.GetString("EditorUserId", string.Empty);

                string loginId = !string.IsNullOrEmpty(editorUserId) ? editorUserId : Core.Params.LoginId;

                json["lid"] = loginId;
                tn = Helper.MD5("1_" + loginId + "_1");
            }

            json["tn"] = tn;

            json["sx"] = 1;
            json["u"] = BackofficeTracker.instance != null ?BackofficeTracker.instance.AdvetisingId: string.Empty;
            json["inr"] = string.Empty;
            json["loc"] = DataHelper.GetLanguage();
            json["pv"] = SystemInfo.operatingSystem;
            json["dn"] = SystemInfo.deviceModel;
            json["dai"] = BackofficeTracker.instance != null ? BackofficeTracker.instance.AdvetisingId:  string.Empty;
            json["dc"] = LanguageInitializer.systemLanguage();

            string packageName = string.Empty;
#if (UNITY_IPHONE)
        packageName = "com.braredex.vikings";
#else
            packageName = "com.braredex.vikings";
#endif
            
            json["cn"] = packageName;
            json["cv"] = Core.Params.VersionValue;

            json["gpa"] = BackofficeTracker.instance != null ?BackofficeTracker.instance.GetGoogleAccounts(): new JSONArray();

            Core.Socket.SendBalanser(0, "[" + json + "]");

            return true;
        }

        #endregion
    }
}
