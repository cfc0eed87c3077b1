// Stand-in for the Google Mobile Ads plug-in (GoogleMobileAds.Api): no network, no ads shown.
// LoadAd makes an ad loaded; Show raises the events an ad raises and leaves it unloaded.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message;
    }

    public class Reward : EventArgs
    {
        public string Type;
        public double Amount;
    }

    public class NativeExpressAdView { }

    /// <summary>What both kinds of ad share: loading, and the events around showing.</summary>
    public class Ad
    {
        protected bool loaded;
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        protected void Load()
        {
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded() => loaded;

        /// <summary>A shown ad is no longer loaded.</summary>
        protected void Open()
        {
            loaded = false;
            OnAdOpening?.Invoke(this, EventArgs.Empty);
        }

        protected void Close() => OnAdClosed?.Invoke(this, EventArgs.Empty);
    }

    public class InterstitialAd : Ad
    {
        public InterstitialAd(string adUnitId) { }

        public void LoadAd(AdRequest request) => Load();

        public void Show()
        {
            if (!loaded) return;
            Open();
            Close();
        }

        public void Destroy() => loaded = false;
    }

    public class RewardBasedVideoAd : Ad
    {
        static RewardBasedVideoAd instance;
        public static RewardBasedVideoAd Instance => instance ??= new RewardBasedVideoAd();

        /// <summary>Only a test sets this: the next video is closed before its reward.</summary>
        public static bool CloseBeforeReward;

        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId) => Load();

        public void Show()
        {
            if (!loaded) return;
            Open();
            OnAdStarted?.Invoke(this, EventArgs.Empty);
            if (CloseBeforeReward) CloseBeforeReward = false;
            else OnAdRewarded?.Invoke(this, new Reward { Type = "coins", Amount = 1 });
            Close();
        }
    }
}
