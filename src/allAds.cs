/*
 * Sets up several ad SDKs once in Start and offers static helpers that show an ad from whichever
 * network reports one ready, trying networks in fixed fallback orders. Start initialises Unity
 * Ads, configures and loads an AdMob interstitial, preloads an AppLovin interstitial, starts a
 * Leadbolt session and caches its inapp module, and turns on Chartboost caching.
 * IsInterstisialsAdReady is written by an instance's AdMob handlers but read by the static
 * helpers, so an allAds component must have run Start before an interstitial can be marked ready.
 * Apart from the AdMob helpers, each helper does nothing when no ad is ready.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class allAds : MonoBehaviour {
    private const string MY_INTERSTISIALS_AD_UNIT_ID = "YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID";
    private string suggestedAdNumber;
    private GoogleMobileAdBanner banner2;
    /// <summary>
    /// Tracks the Leadbolt inapp module: set true when it is cached and false after a loaded event.
    /// </summary>
    private bool hasInterstitial = false;
    /// <summary>
    /// Static so the static helpers can read it. It is set true when AdMob reports a loaded
    /// interstitial and false once one opens.
    /// </summary>
    static bool IsInterstisialsAdReady = false;
    int count = -1;
    private int adNum = 1;



    /// <summary>
    /// Public static values for other scripts; this class does not read them.
    /// </summary>
    public static string PACKAGE_NAME = "com.example.carapp";
    public static string GAME_FULLNAME = "Ultimate Dr Driving Parking";
    public static string MORE_APPS_URL = "https://play.google.com/store/apps/developer?id=Sample+Studio";



    // Use this for initialization
    void Start() {

        Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");

        // Init and the interstitial unit ID must be set before LoadInterstitialAd is called at the
        // end of this block.
        SA_Singleton<AndroidAdMobController>.instance.Init(MY_INTERSTISIALS_AD_UNIT_ID);
        SA_Singleton<AndroidAdMobController>.instance.SetInterstisialsUnitID(MY_INTERSTISIALS_AD_UNIT_ID);

        SA_Singleton<AndroidAdMobController>.instance.SetGender(GoogleGender.Male);
        SA_Singleton<AndroidAdMobController>.instance.AddKeyword("game");
        SA_Singleton<AndroidAdMobController>.instance.SetBirthday(1989, AndroidMonth.MARCH, 18);
        SA_Singleton<AndroidAdMobController>.instance.TagForChildDirectedTreatment(false);


        // These handlers keep IsInterstisialsAdReady in step with the interstitial's state.
        SA_Singleton<AndroidAdMobController>.instance.OnInterstitialLoaded += OnInterstisialsLoaded;
        SA_Singleton<AndroidAdMobController>.instance.OnInterstitialOpened += OnInterstisialsOpen;
        SA_Singleton<AndroidAdMobController>.instance.LoadInterstitialAd();

       
        AppLovin.InitializeSdk();
        AppLovin.PreloadInterstitial();

        AppTrackerUnitySDK.AppTrackerAndroid.startSession("YOUR_LEADBOLT_APP_KEY");
        // These handlers log each placement event and update hasInterstitial.
        AppTrackerUnitySDK.AppTrackerAndroid.onModuleClosedEvent += onModuleClosedEvent;
        AppTrackerUnitySDK.AppTrackerAndroid.onModuleFailedEvent += onModuleFailedEvent;
        AppTrackerUnitySDK.AppTrackerAndroid.onModuleLoadedEvent += onModuleLoadedEvent;
        AppTrackerUnitySDK.AppTrackerAndroid.onModuleCachedEvent += onModuleCachedEvent;

        AppTrackerUnitySDK.AppTrackerAndroid.loadModuleToCache("inapp");

        // Caches a Chartboost interstitial and More Apps page at the default location;
        // chartboostAdsInter and CBMoreAppsAds check these.
        ChartboostSDK.Chartboost.setAutoCacheAds(true);
        ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.Default);
		ChartboostSDK.Chartboost.cacheMoreApps (ChartboostSDK.CBLocation.Default);
    }

    void Awake() {
    }

    // Update is called once per frame
    void Update() {
    }

    /// <summary>
    /// Shows a Unity Ads zone, rewardedVideo by default, only when it is ready, and sends the
    /// result to AdCallbackhanler.
    /// </summary>
    public void ShowAd(string zone = "rewardedVideo")
    {
        ShowOptions options = new ShowOptions();
        options.resultCallback = AdCallbackhanler;

        if (Advertisement.IsReady(zone))
        {
            Advertisement.Show(zone, options);
        }
    }

    /// <summary>
    /// A Finished result grants nothing here; Skipped and Failed results are only logged.
    /// </summary>
    void AdCallbackhanler(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                break;
            case ShowResult.Skipped:
                Debug.Log("Ad Skipped");
                break;
            case ShowResult.Failed:
                Debug.Log("Ad failed");
                break;
        }
    }

    public void LoadAdsInterstitial() {

    }

    /// <summary>
    /// When no interstitial is flagged as loaded, it calls StartInterstitialAd instead of
    /// ShowInterstitialAd.
    /// </summary>
    public static void adMobInt() {
        if (!IsInterstisialsAdReady)
        {
            SA_Singleton<AndroidAdMobController>.instance.StartInterstitialAd();

        }
        else
        {
            SA_Singleton<AndroidAdMobController>.instance.ShowInterstitialAd();
        }
    }
    /// <summary>
    /// Tries Unity Ads first and falls back to the same AdMob logic as adMobInt when Unity has no
    /// ad ready.
    /// </summary>
    public static void adMobIntWithUnity()
    {
        if (Advertisement.IsReady())
        {
            Advertisement.Show();

        }
        else
        {
            if (!IsInterstisialsAdReady)
            {
                SA_Singleton<AndroidAdMobController>.instance.StartInterstitialAd();

            }
            else
            {
                SA_Singleton<AndroidAdMobController>.instance.ShowInterstitialAd();
            }
        }
    }

    /// <summary>
    /// Shows AppLovin's preloaded interstitial first, otherwise Leadbolt's inapp module if it is
    /// ready; does nothing when neither is ready.
    /// </summary>
    public static void appLovinAd()
    {
        //AppLovin - Interstitial Ads
        if (AppLovin.HasPreloadedInterstitial())     //Shows Common Interstitial Ads
        {
            AppLovin.ShowInterstitial();
        }
        else if (AppTrackerUnitySDK.AppTrackerAndroid.isAdReady("inapp"))    //Shows Leadbolt Interstitial Ads
        {
            AppTrackerUnitySDK.AppTrackerAndroid.loadModule("inapp");
        }
    }

    public static void leadboltAds()
    {
        if (AppTrackerUnitySDK.AppTrackerAndroid.isAdReady("inapp"))
        {
            AppTrackerUnitySDK.AppTrackerAndroid.loadModule("inapp");
        }
    }

    public static void leadboltVideoAds()
    {
        // Leadbolt video is tried only on Android.
        if (Application.platform == RuntimePlatform.Android)
        {
            if (AppTrackerUnitySDK.AppTrackerAndroid.isAdReady("video"))
            {
                AppTrackerUnitySDK.AppTrackerAndroid.loadModule("video");
            }
        }
    }

    public static void unityAds()
    {
        if (Advertisement.IsReady())
        {
            Advertisement.Show();
        }
    }

    /// <summary>
    /// Tries Unity Ads first, then Leadbolt inapp.
    /// </summary>
    public static void unityAdsWLeadbolt()
    {
        if (Advertisement.IsReady())
        {
            Advertisement.Show();
        }
        else
        {
            if (AppTrackerUnitySDK.AppTrackerAndroid.isAdReady("inapp"))
            {
                AppTrackerUnitySDK.AppTrackerAndroid.loadModule("inapp");
            }
        }
    }

    public static void chartboostAdsInter()
    {
        if (ChartboostSDK.Chartboost.hasInterstitial(ChartboostSDK.CBLocation.Default))
        {
            ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.Default);
        }
    }

    public static void CBMoreAppsAds()
    {
        if (ChartboostSDK.Chartboost.hasMoreApps(ChartboostSDK.CBLocation.Default))
        {
            ChartboostSDK.Chartboost.showMoreApps(ChartboostSDK.CBLocation.Default);
        }
    }

    private void OnInterstisialsLoaded()
    {
        IsInterstisialsAdReady = true;
    }

    private void OnInterstisialsOpen()
    {
        IsInterstisialsAdReady = false;
    }

    private void OnInterstitialLoaded()
    {
        Debug.Log("OnInterstitialLoaded catched with C# Actions usage");
    }

    private void OnInAppRequest(string productId)
    {
        // Shows a popup naming the product and records a successful resolution with AdMob.
        AN_PoupsProxy.showMessage("In App Request", "In App Request for product Id: " + productId + " received");

        SA_Singleton<AndroidAdMobController>.instance.RecordInAppResolution(GADInAppResolution.RESOLUTION_SUCCESS);

    }

    private void onModuleClosedEvent(string placement)
    {
        print("onModuleClosed:" + placement);
    }

    private void onModuleFailedEvent(string placement, string error, bool cached)
    {
        print("onModuleFailed:" + placement + ":" + error + ":" + cached);
        // A failure reported with cached set to true still counts the inapp module as available.
        if (cached && placement.Equals("inapp"))
        {
            hasInterstitial = true;
        }
    }

    private void onModuleLoadedEvent(string placement)
    {
        print("onModuleLoaded:" + placement);
        if (placement.Equals("inapp"))
        {
            hasInterstitial = false;
        }
    }

    private void onModuleCachedEvent(string placement)
    {
        if (placement.Equals("inapp"))
        {
            hasInterstitial = true;
        }
        print("onModuleCached:" + placement);
    }

    private void onModuleClickedEvent(string placement)
    {
        print("onModuleClicked:" + placement);
    }

    private void onMediaFinishedEvent(bool viewCompleted)
    {
        print("onMediaFinished:" + viewCompleted);
    }
}
