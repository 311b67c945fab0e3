using AppodealAds.Unity.Api;

/// <summary>
/// Handles the ads: the banner and the rewarded video of the second chance
/// </summary>
public static class AdsController
{
    private static readonly string APP_KEY = "APPODEAL_APP_KEY";

    private static RewardedVideoAdListener rewardedVideoAdListener;

    public static void Initialize()
    {
        // listen to the rewarded video, then start both ad types
        rewardedVideoAdListener = new RewardedVideoAdListener();
        Appodeal.setRewardedVideoCallbacks(rewardedVideoAdListener);
        Appodeal.initialize(APP_KEY, Appodeal.BANNER | Appodeal.REWARDED_VIDEO);
    }

    public static void ShowBannerAd()
    {
        Appodeal.show(Appodeal.BANNER);
    }

    public static bool IsRewardedVideoAdLoaded()
    {
        return Appodeal.isLoaded(Appodeal.REWARDED_VIDEO);
    }

    public static void ShowRewardedVideoAd()
    {
        // a new video counts as finished only once the listener hears so
        rewardedVideoAdListener.rewardedVideoFinished = false;
        Appodeal.show(Appodeal.REWARDED_VIDEO);
    }

    public static bool IsRewardedVideoAdFinished()
    {
        return rewardedVideoAdListener.rewardedVideoFinished;
    }
}
