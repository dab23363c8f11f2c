// Stand-in for the Google Mobile Ads Unity plug-in's ad classes (GoogleMobileAds.Api): written for
// this project; not the plug-in's code. It is compiled with the game, next to the rest of the plug-in's
// API in src/GoogleMobileAds. No network and no ad: a request loads at once; showing a rewarded video
// raises OnAdRewarded (the ad counted as watched) unless a test sets RewardBasedVideoAd.WatchToEnd to
// false. A shown interstitial or rewarded video must be loaded again, as with the real plug-in.
// Test hooks: BannerView.ShownCount, InterstitialAd.ShowCount, RewardBasedVideoAd.WatchToEnd,
// RewardBasedVideoAd.ShowCount, and Reset() on each of the three.
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        AdRequest() { }

        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdSize
    {
        readonly int width, height;
        AdSize(int width, int height) { this.width = width; this.height = height; }
        public static readonly AdSize Banner = new AdSize(320, 50);
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    // Only the type is used (CustomNativeEventArgs.nativeAd); native ads never load here.
    public class CustomNativeTemplateAd { }

    // A banner is visible from creation (Show/Hide toggle it) and counts as shown once loaded.
    public class BannerView
    {
        static readonly HashSet<BannerView> shown = new HashSet<BannerView>();
        bool loaded, visible = true, destroyed;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }

        public void LoadAd(AdRequest request) { if (!destroyed) { loaded = true; Refresh(); } }
        public void Show() { visible = true; Refresh(); }
        public void Hide() { visible = false; Refresh(); }
        public void Destroy() { destroyed = true; Refresh(); }

        void Refresh() { if (loaded && visible && !destroyed) shown.Add(this); else shown.Remove(this); }

        public static int ShownCount { get { return shown.Count; } }
        public static void Reset() { shown.Clear(); }
    }

    public class InterstitialAd
    {
        public static int ShowCount;
        bool loaded, destroyed;

        public InterstitialAd(string adUnitId) { }

        public void LoadAd(AdRequest request) { if (!destroyed) loaded = true; }
        public bool IsLoaded() { return loaded; }
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            ShowCount++;
        }
        public void Destroy() { destroyed = true; loaded = false; }

        public static void Reset() { ShowCount = 0; }
    }

    public class RewardBasedVideoAd
    {
        static RewardBasedVideoAd instance;
        public static bool WatchToEnd = true;
        public static int ShowCount;

        bool loaded;

        public static RewardBasedVideoAd Instance
        {
            get { if (instance == null) instance = new RewardBasedVideoAd(); return instance; }
        }

        RewardBasedVideoAd() { }

        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId) { loaded = true; }
        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            ShowCount++;
            if (WatchToEnd && OnAdRewarded != null) OnAdRewarded(this, new Reward { Type = "Reward", Amount = 1 });
        }

        // Test hook: a fresh singleton (nothing loaded, no handlers) and default outcome.
        public static void Reset() { instance = null; WatchToEnd = true; ShowCount = 0; }
    }
}
