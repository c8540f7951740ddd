// Stand-in for the Google Mobile Ads (AdMob) SDK: no network; every load succeeds at once and
// raises OnAdLoaded inside LoadAd; every show plays nothing and reports the ad as watched to the
// end and closed. Only the members the game scripts use.
using System;

// The OnAdFailedToLoad events are never raised, since loads always succeed.
#pragma warning disable CS0067

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId)
        {
        }
    }

    public class AdRequest
    {
        private AdRequest()
        {
        }

        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdSize
    {
        public static readonly AdSize MediumRectangle = new AdSize(300, 250);

        public AdSize(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; private set; }

        public int Height { get; private set; }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }

        public double Amount { get; set; }
    }

    public class CustomNativeEventArgs : EventArgs
    {
    }

    /// <summary>
    /// One shared instance, dropped when the engine resets between scenes, so handlers attached
    /// in one scene do not carry over to the next.
    /// </summary>
    public class RewardBasedVideoAd
    {
        private static RewardBasedVideoAd instance;

        private bool loaded;

        static RewardBasedVideoAd()
        {
            UnityEngine.Engine.OnReset += () => { instance = null; };
        }

        private RewardBasedVideoAd()
        {
        }

        public static RewardBasedVideoAd Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new RewardBasedVideoAd();
                }
                return instance;
            }
        }

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        /// <summary>Does nothing unless an ad is loaded.</summary>
        public void Show()
        {
            if (!loaded)
            {
                return;
            }
            loaded = false;
            OnAdRewarded?.Invoke(this, new Reward { Type = "reward", Amount = 1 });
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class InterstitialAd
    {
        private bool loaded;

        public InterstitialAd(string adUnitId)
        {
        }

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request)
        {
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        /// <summary>Does nothing unless an ad is loaded.</summary>
        public void Show()
        {
            if (!loaded)
            {
                return;
            }
            loaded = false;
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// A banner is shown from creation, as in the SDK, until Hide or Destroy. After Destroy it
    /// cannot be shown again.
    /// </summary>
    public class BannerView
    {
        private bool destroyed;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            IsShown = true;
        }

        public bool IsShown { get; private set; }

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public void LoadAd(AdRequest request)
        {
            if (destroyed)
            {
                return;
            }
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public void Show()
        {
            if (!destroyed)
            {
                IsShown = true;
            }
        }

        public void Hide()
        {
            IsShown = false;
        }

        public void Destroy()
        {
            destroyed = true;
            IsShown = false;
        }
    }
}
