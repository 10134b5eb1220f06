using UnityEngine;
public class Parameters : MonoBehaviour
{
    public bool IsDebug = true;
    public bool IsDebugVerbose = true;
    public string BaseLoginId;

    public string LoginId;
    public string FacebookToken;
    public string FacebookUID;

    public string Ip = "192.168.0.222";
    public int Port = 9999;

    public string VersionValue;
    [HideInInspector] public System.Version Version;

    public bool IsDebugVerbose2;
    public bool DebugFacebook;
    public bool ShowPlacements;
    public bool CustomCaching;

    [HideInInspector] public bool LowMemoryConfig;
    [HideInInspector] public bool LowTexturesConfig;

    public string FaqUrl = "http://faq.example/vikings/{0}/main.html";

    public string DictionaryUrl = "http://dictionary.example:81/Dictionary/vikings.dictionary.export.json";

    public string TextureCompression = "atc";
    public bool CacheBundles = true;
    public bool RateUsEnabled = true;

    [HideInInspector]
    public readonly float LoadStepLength = 5f/85;
    public int MaxPauseTime = 300;

#if UNITY_IPHONE
    [HideInInspector] public bool UnloadCityMap = true;
    [HideInInspector] public bool UnloadGlobalMap = true;
#else
    [HideInInspector]public bool UnloadCityMap = true;
    [HideInInspector] public bool UnloadGlobalMap = true;
#endif
    [HideInInspector] public int UnloadTextureDelay = 15;

    [System.NonSerialized] public bool FreezeAnimationOnScroll = false;
    [System.NonSerialized] public bool FreezeOffectsOnScroll = false;

    [System.NonSerialized]
    #if UNITY_IPHONE
    public int CityMapStaticFramerate = 30;
    #else
    public int CityMapStaticFramerate = 30;
    #endif

    [System.NonSerialized]
    #if UNITY_IPHONE
    public int CityMapDynamicFramerate = 60;
    #else
    public int CityMapDynamicFramerate = 60;
    #endif

    [System.NonSerialized]
    #if UNITY_IPHONE
    public int UIFramerate = 30;
    #else
    public int UIFramerate = 30;
    #endif

    public bool IsSameLoginId
    {
        get { return BaseLoginId == LoginId; }
    }
}
