/*
 * Declares plain data structs and enums that describe ad units: unit ids, a user id, alert button
 * texts, a category and the native templates each unit supports.
 */
using System;
using UnityEngine;



/// <summary>
/// Of the types here, only MTGTemplate and MTGAdCategory carry [Serializable].
/// </summary>
[Serializable]
public struct MTGTemplate
{
    public MTGAdTemplateType templateType;
    public int adsNum;
};
public struct MTGInterstitialInfo
{
    public string adUnitId;
    public MTGAdCategory adCategory;
};

public struct MTGInterActiveInfo
{
    public string adUnitId;

};

public struct MTGOfferWallAlertTips
{
    public string leftButtonTitle;
    public string rightButtonTitle;
    public string alertContent;
};

public struct MTGOfferWallInfo
{
    public string adUnitId;
    public string userId;
    public MTGOfferWallAlertTips alertTips;
    public MTGAdCategory adCategory;
};

public struct MTGInterstitialVideoInfo
{

    public string adUnitId;

};
public struct MTGNativeInfo { 
    public string adUnitId;
    public string fb_placement_id;
    public bool autoCacheImage;
    public MTGAdCategory adCategory;
    public MTGTemplate[] supportedTemplate;
};
////////////////ENUM/////////////////

[Serializable]
public enum MTGAdCategory
{
    MTGAD_CATEGORY_ALL,
    MTGAD_CATEGORY_GAME,
    MTGAD_CATEGORY_APP
};

/// <summary>
/// Numbered from 1, so the default value 0 matches no member.
/// </summary>
public enum MTGAdSourceType
{
    MTGAD_SOURCE_API_OFFER = 1,

    MTGAD_SOURCE_MY_OFFER = 2,

    MTGAD_SOURCE_FACEBOOK = 3,

    MTGAD_SOURCE_MINTEGRAL = 4,

    MTGAD_SOURCE_PUBNATIVE = 5,

    MTGAD_SOURCE_ADMOB = 6,

    MTGAD_SOURCE_MYTARGET = 7,

    MTGAD_SOURCE_NATIVEX = 8,

    MTGAD_SOURCE_APPLOVIN = 9
};

/// <summary>
/// Starts at 2, so the default value 0 matches no member.
/// </summary>
public enum MTGAdTemplateType
{
    MTGAD_TEMPLATE_BIG_IMAGE = 2,
    MTGAD_TEMPLATE_ONLY_ICON = 3
};
