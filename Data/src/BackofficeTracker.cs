using UnityEngine;
using SimpleJson;
using Data;

public class BackofficeTracker : MonoBehaviour {

	public static BackofficeTracker instance = null;
	bool _matInited = false;
	bool _adjustInited = false;
	
	public string MAT_ADVERTISER_ID = "YOUR_MAT_ADVERTISER_ID";

	public string MAT_KEY_ANDROID = "YOUR_MAT_CONVERSION_KEY";
	public string MAT_KEY_IOS = "YOUR_MAT_CONVERSION_KEY";

	private enum MATEventTypes
	{
		Undefined = 0,
		BecomDepositor = 1,
		Reaches5Level = 2,
		Day1Retention = 3,
		Day7Retention = 4,
		JoinOrCreateAlliance = 5,
		Reaches10Level = 6,
		FacebookLogin = 7,
		TutorialComplete = 8,
		
	}

	private string ACTION_BECOME_DEPOSITOR = "become_depositor";
	private string ACTION_REACH_5TH_LEVEL = "reaches_fifth_level";
	private string ACTION_REACH_10TH_LEVEL = "reaches_tenth_level";
	private string ACTION_DAY_1_RETENTION = "day_1_retention";
	private string ACTION_DAY_7_RETENTION = "day_7_retention";
	private string ACTION_JOIN_CREATE_ALLIANCE = "join_or_create_alliance";
	private string ACTION_FACEBOOK_LOGIN = "facebook_login";
	private string ACTION_TUTORIAL_COMPLETE = "complete_tutorial";

	private string _advetisingId = string.Empty;
	public string AdvetisingId {get{
		if(_advetisingId.Length == 0 )InitAdId();
		return _advetisingId;}}

	// Use this for initialization
	void Awake () 
	{
		instance = this;
		DontDestroyOnLoad(instance.gameObject);
		InitAdId ();
		InitMAT();
		InitAdjust ();

	}

	public void InitListeners()
	{
		Core.Server.Mat.MatEvent += StatsEventHandler;
	}

	private void InitMAT()
	{
		try
		{
			string KEY = string.Empty;
			
			#if UNITY_ANDROID
			KEY = MAT_KEY_ANDROID;
			#elif UNITY_IPHONE
			KEY = MAT_KEY_IOS;
			#endif
			
			MATSDK.MATBinding.Init(MAT_ADVERTISER_ID, KEY);
			MATSDK.MATBinding.SetDelegate(true);
			MATSDK.MATBinding.SetPackageName("com.braredex.vikings");
			MATSDK.MATBinding.SetFacebookEventLogging(true,false);
			MATSDK.MATBinding.MeasureSession();			
			_matInited = true;
			Core.Log("MAT inited succesfuly");
		}
		catch (System.Exception)
		{
			Core.LogWarning("Could not init MAT");
		}
	}

	private void InitAdjust()
	{
		try
		{
			_adjustInited = true;
			Core.Log("Adjust inited succesfuly");
		}
		catch (System.Exception)
		{
			Core.LogWarning("Could not init Adjust");
		}
	}

	void StatsEventHandler (UpdateTypes type, MatData data)
	{
		switch (data.MatId)
		{
		case 1:

			string key = Core.Game.User.Id +ACTION_BECOME_DEPOSITOR;
			string currentVersion = PlayerPrefs.GetString(key,string.Empty);
			string versionValue = Core.Params.VersionValue;
			if(currentVersion != versionValue)
			{
				MATTrackEvent(ACTION_BECOME_DEPOSITOR);
				AdjustTrackEvent(GetAdjustEventToken(MATEventTypes.BecomDepositor));
				PlayerPrefs.SetString(key,versionValue);
			}
			break;
		case 3:
			MATTrackEvent (ACTION_DAY_1_RETENTION);
			AdjustTrackEvent(GetAdjustEventToken(MATEventTypes.Day1Retention));
			break;
		case 4:
			MATTrackEvent (ACTION_DAY_7_RETENTION);
			AdjustTrackEvent(GetAdjustEventToken(MATEventTypes.Day7Retention));
			break;
		case 2:
			MATTrackEvent (ACTION_REACH_5TH_LEVEL);
			AdjustTrackEvent(GetAdjustEventToken(MATEventTypes.Reaches5Level));
			break;
		case 6:
			MATTrackEvent (ACTION_REACH_10TH_LEVEL);
			AdjustTrackEvent(GetAdjustEventToken(MATEventTypes.Reaches10Level));
			break;
		case 5:
			MATTrackEvent (ACTION_JOIN_CREATE_ALLIANCE);
			AdjustTrackEvent(GetAdjustEventToken(MATEventTypes.JoinOrCreateAlliance));
			break;
		case 7:
			MATTrackEvent (ACTION_FACEBOOK_LOGIN);
			AdjustTrackEvent(GetAdjustEventToken(MATEventTypes.FacebookLogin));
			break;
		case 8:
			MATTrackEvent(ACTION_TUTORIAL_COMPLETE);
			AdjustTrackEvent(GetAdjustEventToken(MATEventTypes.TutorialComplete));
			break;
		}
	}

	public void MATTrackEvent(string name)
	{
		if(!_matInited)return;
		MATSDK.MATBinding.MeasureEvent(name);
		Core.Log("MAT track event "+name);
	}

	public void AdjustTrackEvent(string name)
	{
		if(!_adjustInited)return;
		Adjust.trackEvent (name, null);
		Core.Log("Adjust track event "+name);
	}

	private string GetAdjustEventToken(MATEventTypes type)
	{
		string key = string.Empty;
		switch (type)
		{
		case MATEventTypes.BecomDepositor:
			key = "ADJUST_TOKEN_BECOME_DEPOSITOR";
			break;
		case MATEventTypes.Day1Retention:
			key = "ADJUST_TOKEN_DAY_1_RETENTION";
			break;
		case MATEventTypes.Day7Retention:
			key = "ADJUST_TOKEN_DAY_7_RETENTION";
			break;
		case MATEventTypes.Reaches5Level:
			key = "ADJUST_TOKEN_REACH_5TH_LEVEL";
			break;
		case MATEventTypes.Reaches10Level:
			key = "ADJUST_TOKEN_REACH_10TH_LEVEL";
			break;
		case MATEventTypes.JoinOrCreateAlliance:
			key = "ADJUST_TOKEN_JOIN_CREATE_ALLIANCE";
			break;
		case MATEventTypes.FacebookLogin:
			key = "ADJUST_TOKEN_FACEBOOK_LOGIN";
			break;
		case MATEventTypes.TutorialComplete:
			key = "ADJUST_TOKEN_TUTORIAL_COMPLETE";
			break;
		}
		return key;
	}

	void InitAdId ()
	{
		_advetisingId = GetGAID ();
	}

	string GetGAID ()
	{
		string ID = string.Empty;
		try
		{
			#if UNITY_ANDROID
			AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			
			AndroidJavaClass client = new AndroidJavaClass("com.google.android.gms.ads.identifier.AdvertisingIdClient");
			AndroidJavaObject adInfo = client.CallStatic<AndroidJavaObject> ("getAdvertisingIdInfo", currentActivity);
			ID = adInfo.Call<string> ("getId");
			#endif
		}
		catch(System.Exception)
		{
			Debug.LogError("Could not get GAID");
			return string.Empty;
		}
		return ID;
	}

	string GetIFA ()
	{
		string ID = string.Empty;
		return ID;
	}
	
	public JSONNode GetGoogleAccounts ()
	{
		string accs = string.Empty;
		try {
			#if UNITY_ANDROID
			AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

			AndroidJavaClass client = new AndroidJavaClass("com.google.android.gms.ads.identifier.AdvertisingIdClient");
			AndroidJavaObject adInfo = client.CallStatic<AndroidJavaObject> ("getAdvertisingIdInfo", currentActivity);


			AndroidJavaObject context = currentActivity.Call<AndroidJavaObject>("getApplication");
			AndroidJavaClass manager = new AndroidJavaClass("android.accounts.AccountManager");

			AndroidJavaObject accountManager = manager.CallStatic<AndroidJavaObject> ("get", context);
			AndroidJavaObject accountsByType = accountManager.Call<AndroidJavaObject> ("getAccountsByType","com.google");

			AndroidJavaObject[] accounts = AndroidJNIHelper.ConvertFromJNIArray<AndroidJavaObject[]> (accountsByType.GetRawObject());

			string[] accountNames = new string[accounts.Length];

			for(int i =0; i<accounts.Length; i++)
			{
				accountNames[i] = accounts[i].Get<string>("name");
			}

			accs = string.Join(",",accountNames);
			#endif

		} catch (System.Exception e) {
			Debug.LogWarning("!!!!!!!!!!!!!!!!!!!! "+e.Message);
		}
		return SimpleJson.JSON.Parse("[" + accs + "]");
	}

}
