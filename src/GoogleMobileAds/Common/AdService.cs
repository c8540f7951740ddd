using System;
using System.Collections.Generic;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// LoadAd returns nothing, so success or failure reaches callers only through the two events.
    /// C# events reach only handlers already attached, so attach them before calling LoadAd.
    /// </summary>
    public interface IAdLoaderClient
    {

        /// <summary>
        /// Loads an ad with the given request.
        /// </summary>
        /// <param name="request">The ad request.</param>
        void LoadAd(AdRequest request);

        /// <summary>
        /// Used to register an event handler when a template ad loader fails to
        /// load an ad.
        /// </summary>
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        /// <summary>
        /// Used to register an event handler when a
        /// Custom Native Template ad is loaded.
        /// https://support.google.com/nativeexpress/answer/9066573
        /// </summary>
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;
    }

    /// <summary>
    /// Custom native client interface.
    /// https://support.google.com/nativeexpress/answer/9066573
    /// </summary>
    public interface ICustomNativeTemplateClient
    {

        /// <summary>
        /// Returns the template ID of this custom native template ad.
        /// </summary>
        /// <returns>The template ad ID.</returns>
        string GetTemplateId();

        /// <summary>
        /// Returns the image byte array that you get from key.
        /// </summary>
        /// <returns>
        /// The byte array you get from ICustomNativeAd.GetImage(key). Null if no image exists.
        /// </returns>
        byte[] GetImageByteArray(string key);

        /// <summary>
        /// Returns a list of asset names handled in your project.
        /// </summary>
        /// <returns>The list of available asset names.</returns>
        List<string> GetAvailableAssetNames();

        /// <summary>
        /// Returns the text associcated with the asset key.
        /// </summary>
        /// <returns>Text for key, null if not available.</returns>
        string GetText(string key);

        /// <summary>
        /// Performs a click action for the given asset.
        /// </summary>
        /// <param name="assetName">The asset name.</param>
        void PerformClick(string assetName);

        /// <summary>
        /// Performs an impression record for the ICustomNativeAd.
        /// </summary>
        void RecordImpression();
    }

    /// <summary>
    /// Mobile ads client interface.
    /// </summary>
    public interface IMobileAdsClient
    {
        /// <summary>
        /// Initialize the Mobile Ads SDK with the specified app ID.
        /// </summary>
        /// <param name="appId">Your Google AdMob app ID.</param>
        void Initialize(string appId);

        /// <summary>
        /// Sets the application wide volume setting on all video ads.
        /// </summary>
        void SetApplicationVolume(float volume);

        /// <summary>
        /// Sets the application wide muting setting on all video ads.
        /// </summary>
        void SetApplicationMuted(bool muted);

        /// <summary>
        /// Sets whether application should be paused on background on all video ads.
        /// </summary>
        void SetiOSAppPauseOnBackground(bool pause);
    }
}
