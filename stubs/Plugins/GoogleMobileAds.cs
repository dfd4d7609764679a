// Stand-in for the Google Mobile Ads SDK (an ad service: a plain stand-in). A request fills at once
// and raises OnAdLoaded, unless AdNetwork.Fill is off; showing an interstitial prints it and closes
// it at once (OnAdClosed), and a shown or destroyed one is no longer loaded.
using System;
using UnityEngine;

namespace GoogleMobileAds
{
}

namespace GoogleMobileAds.Api
{
    /// <summary>The stand-in's network: whether requests are filled. The host may turn it off.</summary>
    public static class AdNetwork
    {
        public static bool Fill = true;
    }

    public enum AdPosition
    {
        Top
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
    }

    public class AdRequest
    {
        public class Builder
        {
            public Builder AddKeyword(string keyword) { return this; }
            public Builder AddExtra(string key, string value) { return this; }
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class BannerView
    {
        readonly string unitId;
        readonly AdPosition position;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public BannerView(string adUnitId, AdSize size, AdPosition position)
        {
            unitId = adUnitId;
            this.position = position;
        }

        public void LoadAd(AdRequest request)
        {
            Engine.Output.WriteLine("[ad] banner requested at the " + position.ToString().ToLowerInvariant() + " (" + unitId + ")");
            if (AdNetwork.Fill) OnAdLoaded?.Invoke(this, EventArgs.Empty);
            else OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs());
        }

        public void Show() { Engine.Output.WriteLine("[ad] banner shown"); }
        public void Destroy() { Engine.Output.WriteLine("[ad] banner destroyed"); }
    }

    public class InterstitialAd
    {
        readonly string unitId;
        bool loaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId) { unitId = adUnitId; }

        public void LoadAd(AdRequest request)
        {
            loaded = AdNetwork.Fill;
            if (loaded) OnAdLoaded?.Invoke(this, EventArgs.Empty);
            else OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs());
        }

        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Engine.Output.WriteLine("[ad] interstitial shown (" + unitId + ")");
            Engine.Output.WriteLine("[ad] interstitial closed");
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        public void Destroy()
        {
            loaded = false;
            Engine.Output.WriteLine("[ad] interstitial destroyed");
        }
    }
}
