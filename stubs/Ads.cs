// Stand-ins for the ad SDKs that allAds calls: Unity Ads (UnityEngine.Advertisements), AdMob through
// SA_Singleton<AndroidAdMobController>, AN_PoupsProxy, AppLovin, Leadbolt (AppTrackerUnitySDK) and
// Chartboost (ChartboostSDK). No ad network is reachable here, so nothing ever loads or is ready,
// nothing is shown and no event fires.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static void Initialize(string gameId) { }
        public static bool IsReady(string zone = null) => false;
        /// <summary>
        /// The options' resultCallback is never called here, whereas Unity Ads calls it with
        /// Finished, Skipped or Failed when an ad closes.
        /// </summary>
        public static void Show(string zone = null, ShowOptions options = null) { }
    }
}

public class SA_Singleton<T> where T : new()
{
    public static readonly T instance = new T();
}

public enum GoogleGender { Male }
public enum AndroidMonth { MARCH }
public enum GADInAppResolution { RESOLUTION_SUCCESS }

public class GoogleMobileAdBanner { }

public class AndroidAdMobController
{
    public event Action OnInterstitialLoaded { add { } remove { } }
    public event Action OnInterstitialOpened { add { } remove { } }
    public void Init(string adUnitId) { }
    public void SetInterstisialsUnitID(string adUnitId) { }
    public void SetGender(GoogleGender gender) { }
    public void AddKeyword(string keyword) { }
    public void SetBirthday(int year, AndroidMonth month, int day) { }
    public void TagForChildDirectedTreatment(bool childDirected) { }
    public void LoadInterstitialAd() { }
    public void StartInterstitialAd() { }
    public void ShowInterstitialAd() { }
    public void RecordInAppResolution(GADInAppResolution resolution) { }
}

public static class AN_PoupsProxy
{
    public static void showMessage(string title, string message) { }
}

public static class AppLovin
{
    public static void InitializeSdk() { }
    public static void PreloadInterstitial() { }
    public static bool HasPreloadedInterstitial() => false;
    public static void ShowInterstitial() { }
}

namespace AppTrackerUnitySDK
{
    public static class AppTrackerAndroid
    {
        public static event Action<string> onModuleClosedEvent { add { } remove { } }
        public static event Action<string, string, bool> onModuleFailedEvent { add { } remove { } }
        public static event Action<string> onModuleLoadedEvent { add { } remove { } }
        public static event Action<string> onModuleCachedEvent { add { } remove { } }
        public static void startSession(string appKey) { }
        public static void loadModuleToCache(string placement) { }
        public static bool isAdReady(string placement) => false;
        public static void loadModule(string placement) { }
    }
}

namespace ChartboostSDK
{
    public class CBLocation
    {
        public static readonly CBLocation Default = new CBLocation();
    }

    public static class Chartboost
    {
        public static void setAutoCacheAds(bool autoCache) { }
        public static void cacheInterstitial(CBLocation location) { }
        public static void cacheMoreApps(CBLocation location) { }
        public static bool hasInterstitial(CBLocation location) => false;
        public static void showInterstitial(CBLocation location) { }
        public static bool hasMoreApps(CBLocation location) => false;
        public static void showMoreApps(CBLocation location) { }
    }
}
