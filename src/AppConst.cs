/*
 * Static settings shared across the game: coin amounts, a level count, named key strings, and the
 * ad placement and unit IDs that AdManager passes to the ad SDKs.
 */
using UnityEngine;

/// <summary>
/// Holds only static values; the MonoBehaviour base is not used.
/// </summary>
public class AppConst : MonoBehaviour
{
    public static readonly int WatchAdGetCoin = 100;
    public static readonly int UnlockLevelCoin = 80;
    public static readonly int MajorLevelCount = 14;
    /// <summary>
    /// GameGlobal文件名
    /// </summary>
    public static readonly string GameGlobalFile = "GameGlobal";
    /// <summary>
    /// 玩家金币
    /// </summary>
    public static readonly string KeyPlayerCoins = "PlayerCoins";
    /// <summary>
    /// 震动
    /// </summary>
    public static readonly string KeyShake = "Shake";
    /// <summary>
    /// 背景音乐
    /// </summary>
    public static readonly string KeySoundBGM = "SoundBGM";
    /// <summary>
    /// 按钮音效
    /// </summary>
    public static readonly string KeySoundEffect = "SoundEffect";
    /// <summary>
    /// 语言
    /// </summary>
    public static readonly string KeyLanguage = "Language";
    /// <summary>
    /// 评价
    /// </summary>
    public static readonly string KeyAppraise = "Appraise";
    /// <summary>
    /// 是否看过广告
    /// </summary>
    public static readonly string KeyWatchedAD = "WatchedAD";
    /// <summary>
    ///  看的广告次数
    /// </summary>
    public static readonly string KeyWatchAdCount = "WatchAdCount";
    /// <summary>
    /// 去除广告
    /// </summary>
    public static readonly string KeyRemoveAD = "RemoveAD";


    /// <summary>
    /// Unity Ads placement IDs; ShowRewardAd and ShowInter check these with Advertisement.IsReady
    /// before showing.
    /// </summary>
    public static readonly string UnityRewardPlaceId = "rewardedVideo";

    public static readonly string UnityInterPlaceId = "video";

    public static readonly string UnityBanner = "banner";


    /// <summary>
    /// Read by AdManager.Init for Advertisement.Initialize.
    /// </summary>
    public static readonly string UnityAdId = "YOUR_UNITY_ADS_GAME_ID";

    /// <summary>
    /// AdMobID goes to MobileAds.Initialize, and the three unit IDs below feed the BannerView,
    /// InterstitialAd and rewarded video loads.
    /// </summary>
    public static readonly string AdMobID = "YOUR_ADMOB_APP_ID";
    public static readonly string BannerMedID = "YOUR_ADMOB_BANNER_UNIT_ID";
    public static readonly string InterID = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";
    public static readonly string MobRewardID = "YOUR_ADMOB_REWARDED_UNIT_ID";


    public static readonly string MintegralID = "YOUR_MINTEGRAL_APP_ID";
    public static readonly string MintegralKey = "YOUR_MINTEGRAL_APP_KEY";
    /// <summary>
    /// AdManager reads element 0 of both arrays and passes the whole rewarded array to
    /// loadRewardedVideoPluginsForAdUnits, so each array needs at least one entry.
    /// </summary>
    public static readonly string[] MintegralRewardID = new string[] { "YOUR_MINTEGRAL_REWARDED_UNIT_ID" };
    public static readonly string[] MintegralInterID = new string[] { "YOUR_MINTEGRAL_INTERSTITIAL_UNIT_ID" };
}
