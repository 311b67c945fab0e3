// Stand-in for the Appodeal ad SDK, an ad service that can't be had here: an initialised ad
// type counts as loaded, and a rewarded video plays at once, watched to the end.
namespace AppodealAds.Unity.Common
{
    public interface IRewardedVideoAdListener
    {
        void onRewardedVideoLoaded();
        void onRewardedVideoFailedToLoad();
        void onRewardedVideoShown();
        void onRewardedVideoFinished(int amount, string name);
        void onRewardedVideoClosed(bool finished);
    }
}

namespace AppodealAds.Unity.Api
{
    using AppodealAds.Unity.Common;

    public static class Appodeal
    {
        public const int BANNER = 1;
        public const int REWARDED_VIDEO = 2;

        private static int initializedTypes;
        private static IRewardedVideoAdListener rewardedVideoListener;

        public static void initialize(string appKey, int adTypes) { initializedTypes |= adTypes; }

        public static void setRewardedVideoCallbacks(IRewardedVideoAdListener listener) { rewardedVideoListener = listener; }

        public static bool isLoaded(int adTypes) { return (initializedTypes & adTypes) == adTypes; }

        public static void show(int adTypes)
        {
            if ((adTypes & BANNER) != 0)
                System.Console.WriteLine("banner ad shown");
            if ((adTypes & REWARDED_VIDEO) != 0)
            {
                System.Console.WriteLine("rewarded video shown");
                rewardedVideoListener.onRewardedVideoShown();
                rewardedVideoListener.onRewardedVideoFinished(1, "second chance");
                rewardedVideoListener.onRewardedVideoClosed(true);
            }
        }
    }
}
