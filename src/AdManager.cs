/*
 * Shows ads from three SDKs (GoogleMobileAds, UnityEngine.Advertisements and Mintegral) and keeps
 * each of them stocked with loaded ads. Init must run first: it initializes every SDK, builds the
 * shared AdRequest and starts the first loads. GoogleMobileAds event handlers only enqueue a
 * MobInfo under a lock. Update then drains that queue to restore sound and Time.timeScale, to
 * reload after a close, or to retry a failed load after a real-time delay that doubles with each
 * failure. ShowInter and ShowRewardAd each rotate through the three SDKs from call to call, while
 * Unity Ads and Mintegral results are handled directly in their own callbacks.
 */
using GoogleMobileAds.Api;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
public class AdManager : MonoBehaviour
{
    /// <summary>
    /// Events raised by GoogleMobileAds callbacks; the handlers enqueue them and Update performs
    /// the matching work.
    /// </summary>
    private enum MobInfo
    {
        RewardClosed,
        Reward,
        RewardLoadFailed,
        RewardLoaded,

        InterClosed,
        InterLoadFailed,
        InterLoaded,

        BannerDownLoaded,
        BannerDownLoadFailed,

        BannerMedLoaded,
        BannerMedLoadFailed
    }



    /// <summary>
    /// The instance is created lazily on first access by adding the component to the GameObject
    /// named bg_map. If GameObject.Find finds no such active object it returns null, and the access
    /// throws NullReferenceException.
    /// </summary>
    static AdManager m_Instance;
    public static AdManager Instance {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = GameObject.Find("bg_map").gameObject.AddComponent<AdManager>();
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// Callback run when a reward is granted, for example on a GoogleMobileAds OnAdRewarded event,
    /// a Unity Ads Finished result or a Mintegral close with converted set.
    /// </summary>
    public Action m_RewardVideoFinish;

    /// <summary>
    /// Shared between the GoogleMobileAds handlers, which only add to it, and Update, which empties
    /// it. Both sides lock on the queue itself, so the work for these events runs in Update instead
    /// of inside the handlers.
    /// </summary>
    Queue<MobInfo> m_AdmobInfos = new Queue<MobInfo>();


    /// <summary>
    /// True only between a processed BannerMedLoaded event and the next LoadBannerMed call or
    /// banner load failure.
    /// </summary>
    internal bool m_LoadedMed;

    /// <summary>
    /// Built once in Init and reused for every GoogleMobileAds load, including retries; it is null
    /// before Init.
    /// </summary>
    AdRequest m_Request;

    RewardBasedVideoAd m_RewardVideo;

    InterstitialAd m_InterVideo;

    BannerView m_BannerMed;

    /// <summary>
    /// Rotation position for ShowInter: 0 tries GoogleMobileAds, 1 tries Unity Ads, 2 tries
    /// Mintegral, and then it returns to 0.
    /// </summary>
    int interAd = 0;

    /// <summary>
    /// Same three-step rotation, used by ShowRewardAd.
    /// </summary>
    int rewardAd = 0;

    bool m_MintegralInterLoaded = false;

    /// <summary>
    /// Retry delays in seconds, one per ad type. Each failure schedules a retry after the current
    /// value and then doubles it, and a successful load resets it to 3. Three failures in a row
    /// retry after 3, 6 and 12 seconds.
    /// </summary>
    int m_BannerMedDelayTime = 3;

    int m_RewardVideoDelayTime = 3;

    int m_InterVideoDelayTime = 3;


    void Update()
    {
        // The lock is held for the whole drain, so a handler that fires meanwhile waits until the
        // drain ends.
        lock (m_AdmobInfos)
        {
            while (m_AdmobInfos.Count > 0)
            {

                MobInfo info = m_AdmobInfos.Dequeue();

                switch (info)
                {
                    // After a rewarded ad closes, sound and normal game speed are restored and the
                    // next rewarded ad is requested at once with the shared request.
                    case MobInfo.RewardClosed:
                        SoundManager.Instance.Mute(false);
                        Time.timeScale = 1;
                        m_RewardVideo.LoadAd(m_Request, AppConst.MobRewardID);
                        break;

                    case MobInfo.Reward:
                        if (m_RewardVideoFinish != null) { m_RewardVideoFinish(); }
                        break;


                    case MobInfo.RewardLoaded:
                        {
                            m_RewardVideoDelayTime = 3;
                            break;
                        }

                    case MobInfo.RewardLoadFailed:
                        {
                            // DelayRealTime ignores Time.timeScale, so the retry still fires while
                            // the game runs at scale 0. The delay is doubled only after the retry
                            // is scheduled, so the first retry waits 3 seconds.
                            CoroutineManager.Instance.DelayRealTime(m_RewardVideoDelayTime, () =>
                             {
                                 m_RewardVideo.LoadAd(m_Request, AppConst.MobRewardID);
                             });
                            m_RewardVideoDelayTime *= 2;
                        }
                        break;

                    // Reloads the same InterstitialAd object instead of calling LoadInter, which
                    // would create another one.
                    case MobInfo.InterClosed:
                        {
                            SoundManager.Instance.Mute(false);
                            Time.timeScale = 1f;
                            m_InterVideo.LoadAd(m_Request);
                        }
                        break;


                    case MobInfo.InterLoaded:
                        {
                            m_InterVideoDelayTime = 3;
                            break;
                        }

                    case MobInfo.InterLoadFailed:
                        {
                            CoroutineManager.Instance.DelayRealTime(m_InterVideoDelayTime, () =>
                            {
                                m_InterVideo.LoadAd(m_Request);
                            });
                            m_InterVideoDelayTime *= 2;
                        }
                        break;


                    case MobInfo.BannerMedLoaded:
                        {
                            m_LoadedMed = true;
                            m_BannerMedDelayTime = 3;
                            break;
                        }

                    // A banner retry goes through LoadBannerMed, which replaces the whole
                    // BannerView rather than reloading it.
                    case MobInfo.BannerMedLoadFailed:
                        {
                            m_LoadedMed = false;
                            CoroutineManager.Instance.DelayRealTime(m_BannerMedDelayTime, () =>
                             {
                                 LoadBannerMed();
                             });
                            m_BannerMedDelayTime *= 2;
                            break;
                        }
                }

            }
        }




    }

    /// <summary>
    /// Order matters: m_Request must exist before the three Load calls, which pass it to LoadAd.
    /// The Mintegral handlers are added with +=, so a second Init call would subscribe them again
    /// and run each handler twice per event.
    /// </summary>
    public void Init()
    {
        Advertisement.Initialize(AppConst.UnityAdId, true);

        // 初始化 谷歌广告
        MobileAds.Initialize(AppConst.AdMobID);

        m_Request = new AdRequest.Builder().Build();

        LoadBannerMed();

        LoadRewardVideo();

        LoadInter();

        Mintegral.initMTGSDK(AppConst.MintegralID, AppConst.MintegralKey);

        MintegralManager.onRewardedVideoClosedEvent += onRewardedVideoClosedEvent;
        MintegralManager.onInterstitialVideoDismissedEvent += onInterstitialVideoDismissedEvent;
        MintegralManager.onInterstitialVideoShownFailedEvent += onInterstitialVideoShownFailedEvent;
        MintegralManager.onInterstitialVideoLoadedEvent += onInterstitialVideoLoadedEvent;
        MintegralManager.onInterstitialVideoFailedEvent += onInterstitialVideoFailedEvent;


        //要先把对应视频类型的adUnitId数组放在播放前被传入,这样能事先缓存视频
        Mintegral.loadRewardedVideoPluginsForAdUnits(AppConst.MintegralRewardID);
        //这个是调用原生API的请求方式
        Mintegral.requestRewardedVideo(AppConst.MintegralRewardID[0]);


        // Only index 0 of MintegralInterID is registered and requested.
        Mintegral.loadInterstitialVideoPluginsForAdUnits(new MTGInterstitialVideoInfo[1] { new MTGInterstitialVideoInfo { adUnitId = AppConst.MintegralInterID[0] } });
        Mintegral.requestInterstitialVideoAd(AppConst.MintegralInterID[0]);
    }


    /// <summary>
    /// Subscribes to the shared RewardBasedVideoAd.Instance every time it runs, so repeated calls
    /// add duplicate handlers and enqueue each event more than once. The reload and retry paths in
    /// Update call LoadAd directly, so they add no handlers.
    /// </summary>
    public void LoadRewardVideo()
    {
        m_RewardVideo = RewardBasedVideoAd.Instance;

        // Called when the user should be rewarded for watching a video.
        m_RewardVideo.OnAdClosed += OnMobRewardClosed;
        m_RewardVideo.OnAdRewarded += OnMobReward;
        m_RewardVideo.OnAdFailedToLoad += OnMobRewardLoadFailed;
        m_RewardVideo.OnAdLoaded += OnMobRewardLoaded;

        m_RewardVideo.LoadAd(m_Request, AppConst.MobRewardID);
    }

    /// <summary>
    /// Creates a new InterstitialAd with its own handlers on every call; the reload and retry paths
    /// in Update reuse m_InterVideo instead.
    /// </summary>
    public void LoadInter()
    {
        m_InterVideo = new InterstitialAd(AppConst.InterID);

        m_InterVideo.OnAdClosed += OnMobInterClosed;
        m_InterVideo.OnAdFailedToLoad += OnMobInterLoadFailed;
        m_InterVideo.OnAdLoaded += OnMobInterLoaded;

        m_InterVideo.LoadAd(m_Request);
    }

    public void LoadBannerMed()
    {
        // Cleared first so the banner reads as not loaded until the new view's OnAdLoaded event is
        // processed in Update.
        m_LoadedMed = false;
        if (m_BannerMed != null)
        {
            m_BannerMed.Destroy();
        }

        m_BannerMed = new BannerView(AppConst.BannerMedID, AdSize.MediumRectangle, AdPosition.Center);
        m_BannerMed.OnAdLoaded += OnMobBannerMedLoaded;
        m_BannerMed.OnAdFailedToLoad += OnMobBannerMedLoadFailed;
        m_BannerMed.LoadAd(m_Request);
        // Hidden right after the load request so the banner stays off screen until ShowBannerMed.
        m_BannerMed.Hide();


        // A Unity Ads banner is loaded alongside it, and ShowBannerMed shows it once isLoaded is
        // true.
        Advertisement.Banner.Load();
    }



    /// <summary>
    /// m_BannerMed is only created by LoadBannerMed, so calling this before Init throws
    /// NullReferenceException.
    /// </summary>
    public void ShowBannerMed()
    {
        m_BannerMed.Show();
        if (Advertisement.Banner.isLoaded)
        {
            Advertisement.Banner.Show();
        }

    }

    public void HideBannerMed()
    {
        if (m_BannerMed != null)
        {
            m_BannerMed.Hide();
        }
    }

    /// <summary>
    /// The counter advances whether or not an ad was shown, so a network with nothing ready loses
    /// its turn. If the first call finds no loaded GoogleMobileAds interstitial, nothing is shown
    /// and the next call tries Unity Ads.
    /// </summary>
    public void ShowInter()//全屏视频
    {
        if (interAd == 0)
        {
            if (m_InterVideo != null && m_InterVideo.IsLoaded())
            {
                m_InterVideo.Show();
                if (m_RewardVideoFinish != null) { m_RewardVideoFinish(); }
            }
            interAd += 1;
        }
        else if (interAd == 1)
        {
            if (Advertisement.IsReady(AppConst.UnityInterPlaceId))
            {
                Advertisement.Show(AppConst.UnityInterPlaceId, new ShowOptions
                {
                    resultCallback = HandleInterResult
                });

                if (m_RewardVideoFinish != null) { m_RewardVideoFinish(); }
            }
            interAd += 1;
        }
        else if (interAd == 2)
        {
            if (m_MintegralInterLoaded)
            {
                Mintegral.showInterstitialVideoAd(AppConst.MintegralInterID[0]);
                if (m_RewardVideoFinish != null) { m_RewardVideoFinish(); }
            }
            interAd = 0;
        }
    }

    /// <summary>
    /// Rotates like ShowInter. FinishCallBack is used only in the Mintegral branch, and the Unity
    /// Ads branch reports through HandleRewardResult.
    /// </summary>
    public void ShowRewardAd(Action FinishCallBack = null)
    {
        if (rewardAd == 0)
        {
            if (m_RewardVideo != null && m_RewardVideo.IsLoaded()) 
            {
                m_RewardVideo.Show();
                m_RewardVideoFinish();
            }
            rewardAd += 1;
        }
        else if (rewardAd == 1)
        {
            if (Advertisement.IsReady(AppConst.UnityRewardPlaceId))
            {
                ShowOptions options = new ShowOptions();
                options.resultCallback = HandleRewardResult;
                Advertisement.Show(AppConst.UnityRewardPlaceId, options);
            }
            rewardAd += 1;
        }
        else if (rewardAd == 2)
        {
            if (Mintegral.isVideoReadyToPlay(AppConst.MintegralRewardID[0]))
            {
                Mintegral.showRewardedVideo(AppConst.MintegralRewardID[0], "rewardid", "userId");
                if (FinishCallBack != null) { FinishCallBack(); }
            }
            rewardAd = 0;
        }
    }

    /// <summary>
    /// Every outcome restores sound and sets Time.timeScale to 1; only Finished runs the reward
    /// callback.
    /// </summary>
    void HandleRewardResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                if (m_RewardVideoFinish != null) { m_RewardVideoFinish(); }
                SoundManager.Instance.Mute(false);
                Time.timeScale = 1;
                break;
            case ShowResult.Skipped:
                SoundManager.Instance.Mute(false);
                Time.timeScale = 1;
                break;
            case ShowResult.Failed:
                SoundManager.Instance.Mute(false);
                Time.timeScale = 1;
                break;
        }
    }



    void HandleInterResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                SoundManager.Instance.Mute(false);
                Time.timeScale = 1;
                break;
            case ShowResult.Skipped:
                SoundManager.Instance.Mute(false);
                Time.timeScale = 1;
                break;
            case ShowResult.Failed:
                SoundManager.Instance.Mute(false);
                Time.timeScale = 1;
                break;
        }
    }

    /// <summary>
    /// This handler and the ones below do nothing but enqueue their MobInfo under the queue lock;
    /// the matching work happens in Update.
    /// </summary>
    public void OnMobRewardClosed(object sender, EventArgs args)
    {
        lock (m_AdmobInfos)
        {
            m_AdmobInfos.Enqueue(MobInfo.RewardClosed);
        }
    }

    public void OnMobReward(object sender, EventArgs args)
    {
        lock (m_AdmobInfos)
        {
            m_AdmobInfos.Enqueue(MobInfo.Reward);
        }
    }

    public void OnMobRewardLoaded(object sender, EventArgs args)
    {
        lock (m_AdmobInfos)
        {
            m_AdmobInfos.Enqueue(MobInfo.RewardLoaded);
        }
    }



    public void OnMobRewardLoadFailed(object sender, EventArgs args)
    {
        lock (m_AdmobInfos)
        {
            m_AdmobInfos.Enqueue(MobInfo.RewardLoadFailed);
        }
    }
    public void OnMobInterLoaded(object sender, EventArgs args)
    {
        lock (m_AdmobInfos)
        {
            m_AdmobInfos.Enqueue(MobInfo.InterLoaded);
        }
    }

    public void OnMobInterClosed(object sender, EventArgs args)
    {
        lock (m_AdmobInfos)
        {
            m_AdmobInfos.Enqueue(MobInfo.InterClosed);
        }
    }

    public void OnMobInterLoadFailed(object sender, EventArgs args)
    {
        lock (m_AdmobInfos)
        {
            m_AdmobInfos.Enqueue(MobInfo.InterLoadFailed);
        }
    }
    public void OnMobBannerDownLoaded(object sender, EventArgs args)
    {
        lock (m_AdmobInfos)
        {
            m_AdmobInfos.Enqueue(MobInfo.BannerDownLoaded);
        }
    }

    public void OnMobBannerDownLoadFailed(object sender, EventArgs args)
    {
        lock (m_AdmobInfos)
        {
            m_AdmobInfos.Enqueue(MobInfo.BannerDownLoadFailed);
        }
    }

    public void OnMobBannerMedLoaded(object sender, EventArgs args)
    {
        lock (m_AdmobInfos)
        {
            m_AdmobInfos.Enqueue(MobInfo.BannerMedLoaded);
        }
    }


    public void OnMobBannerMedLoadFailed(object sender, EventArgs args)
    {
        lock (m_AdmobInfos)
        {
            m_AdmobInfos.Enqueue(MobInfo.BannerMedLoadFailed);
        }
    }



    /// <summary>
    /// The reward callback runs only when rewardData.converted is true; sound and game speed are
    /// restored in every case.
    /// </summary>
    void onRewardedVideoClosedEvent(MintegralManager.MTGRewardData rewardData)
    {
        if (rewardData.converted)
        {
            m_RewardVideoFinish();
        }
        SoundManager.Instance.Mute(false);
        Time.timeScale = 1;
    }

    void onInterstitialVideoShownFailedEvent(string adUnitId)
    {
        SoundManager.Instance.Mute(false);
        Time.timeScale = 1;
        // After a failed show a new Mintegral interstitial is requested, so the load events update
        // m_MintegralInterLoaded again.
        Mintegral.requestInterstitialVideoAd(AppConst.MintegralInterID[0]);
    }

    void onInterstitialVideoDismissedEvent(string errorMsg)
    {
        SoundManager.Instance.Mute(false);
        Time.timeScale = 1;
    }

    /// <summary>
    /// m_MintegralInterLoaded is only changed by these two Mintegral load events; ShowInter reads
    /// it.
    /// </summary>
    void onInterstitialVideoLoadedEvent(string adUnitId)
    {
        m_MintegralInterLoaded = true;
    }

    void onInterstitialVideoFailedEvent(string errorMsg)
    {
        m_MintegralInterLoaded = false;
    }
}
