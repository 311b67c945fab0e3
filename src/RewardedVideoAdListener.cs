/*
 * Tracks whether a rewarded video finished: the finish callback sets the flag, the close callback
 * overwrites it with its finished argument, and the other callbacks do nothing.
 */
using UnityEngine;

public class RewardedVideoAdListener : AppodealAds.Unity.Common.IRewardedVideoAdListener
{
    public bool rewardedVideoFinished;
    public void onRewardedVideoClosed(bool finished)
    {
        rewardedVideoFinished = finished;
    }

    public void onRewardedVideoFailedToLoad() { }

    public void onRewardedVideoFinished(int amount, string name)
    {
        rewardedVideoFinished = true;
    }

    public void onRewardedVideoLoaded() { }

    public void onRewardedVideoShown() { }
}
