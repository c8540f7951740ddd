// Stand-in for the Mintegral ads SDK: no network; every request succeeds at once, and every show
// plays nothing and reports the ad as watched to the end and closed. Only the members the game
// scripts use.
using System;
using System.Collections.Generic;

public static class Mintegral
{
    private static readonly HashSet<string> readyRewardUnits = new HashSet<string>();
    private static readonly HashSet<string> readyInterstitialUnits = new HashSet<string>();

    static Mintegral()
    {
        UnityEngine.Engine.OnReset += () =>
        {
            readyRewardUnits.Clear();
            readyInterstitialUnits.Clear();
        };
    }

    public static void initMTGSDK(string appId, string apiKey)
    {
    }

    public static void loadRewardedVideoPluginsForAdUnits(string[] adUnitIds)
    {
    }

    /// <summary>Marks the unit ready; raises no event.</summary>
    public static void requestRewardedVideo(string adUnitId)
    {
        readyRewardUnits.Add(adUnitId);
    }

    public static bool isVideoReadyToPlay(string adUnitId)
    {
        return readyRewardUnits.Contains(adUnitId);
    }

    /// <summary>
    /// Does nothing unless the unit is ready. Otherwise the unit stops being ready and
    /// onRewardedVideoClosedEvent is raised with converted = true.
    /// </summary>
    public static void showRewardedVideo(string adUnitId, string rewardId, string userId)
    {
        if (!readyRewardUnits.Remove(adUnitId))
        {
            return;
        }
        MintegralManager.RaiseRewardedVideoClosed(new MintegralManager.MTGRewardData
        {
            converted = true,
            rewardName = rewardId,
            rewardAmount = "1"
        });
    }

    public static void loadInterstitialVideoPluginsForAdUnits(MTGInterstitialVideoInfo[] infos)
    {
    }

    /// <summary>Marks the unit loaded and raises onInterstitialVideoLoadedEvent(adUnitId).</summary>
    public static void requestInterstitialVideoAd(string adUnitId)
    {
        readyInterstitialUnits.Add(adUnitId);
        MintegralManager.RaiseInterstitialVideoLoaded(adUnitId);
    }

    /// <summary>
    /// A loaded unit stops being loaded and onInterstitialVideoDismissedEvent("") is raised. A
    /// unit that is not loaded raises onInterstitialVideoShownFailedEvent(adUnitId) instead.
    /// </summary>
    public static void showInterstitialVideoAd(string adUnitId)
    {
        if (readyInterstitialUnits.Remove(adUnitId))
        {
            MintegralManager.RaiseInterstitialVideoDismissed("");
        }
        else
        {
            MintegralManager.RaiseInterstitialVideoShownFailed(adUnitId);
        }
    }
}

/// <summary>
/// Holds the SDK's static events. Every handler is dropped when the engine resets between scenes.
/// </summary>
public class MintegralManager
{
    public class MTGRewardData
    {
        public bool converted;
        public string rewardName;
        public string rewardAmount;
    }

    public static event Action<MTGRewardData> onRewardedVideoClosedEvent;
    public static event Action<string> onInterstitialVideoDismissedEvent;
    public static event Action<string> onInterstitialVideoShownFailedEvent;
    public static event Action<string> onInterstitialVideoLoadedEvent;
    public static event Action<string> onInterstitialVideoFailedEvent;

    static MintegralManager()
    {
        UnityEngine.Engine.OnReset += () =>
        {
            onRewardedVideoClosedEvent = null;
            onInterstitialVideoDismissedEvent = null;
            onInterstitialVideoShownFailedEvent = null;
            onInterstitialVideoLoadedEvent = null;
            onInterstitialVideoFailedEvent = null;
        };
    }

    internal static void RaiseRewardedVideoClosed(MTGRewardData data)
    {
        onRewardedVideoClosedEvent?.Invoke(data);
    }

    internal static void RaiseInterstitialVideoDismissed(string message)
    {
        onInterstitialVideoDismissedEvent?.Invoke(message);
    }

    internal static void RaiseInterstitialVideoShownFailed(string message)
    {
        onInterstitialVideoShownFailedEvent?.Invoke(message);
    }

    internal static void RaiseInterstitialVideoLoaded(string adUnitId)
    {
        onInterstitialVideoLoadedEvent?.Invoke(adUnitId);
    }
}
