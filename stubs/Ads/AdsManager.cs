// Stand-in for the ad service: shows nothing, reports every ad as watched.
public static class AdsManager
{
    public static bool unityAdsEnabled = true;

    public static void ShowInterstitial(System.Action callback) => callback?.Invoke();

    public static void ShowRewarded(System.Action<bool> callback) => callback?.Invoke(true);
}
