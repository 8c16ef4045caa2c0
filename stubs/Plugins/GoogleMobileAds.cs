// Stand-in for the Google Mobile Ads Unity plug-in (GoogleMobileAds.Api): no real ads; a load succeeds at once,
// a shown interstitial or rewarded video closes on a later frame.
using System;
using System.Collections;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        static AdRunner _runner;

        public static void Initialize(string appId)
        {
            Debug.Log("MobileAds.Initialize " + appId);
        }

        // Runs the action on the next frame, on a hidden object that survives scene loads.
        internal static void NextFrame(Action action)
        {
            if (_runner == null)
            {
                GameObject go = new GameObject("GoogleMobileAdsRunner");
                UnityEngine.Object.DontDestroyOnLoad(go);
                _runner = go.AddComponent<AdRunner>();
            }
            _runner.StartCoroutine(Later(action));
        }

        static IEnumerator Later(Action action)
        {
            yield return null;
            action();
        }
    }

    class AdRunner : MonoBehaviour { }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdSize
    {
        public readonly int Width, Height;

        public AdSize(int width, int height) { Width = width; Height = height; }
    }

    public class Reward : EventArgs { }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; }
    }

    public class BannerView
    {
        public static bool IsShowing { get; private set; } // test hook: the banner is on screen

        readonly AdSize _size;
        int _x, _y;

        public BannerView(string adUnitId, AdSize adSize, int x, int y)
        {
            _size = adSize;
            SetPosition(x, y);
        }

        public void LoadAd(AdRequest request) { Debug.Log("Banner loaded"); }

        public void SetPosition(int x, int y) { _x = x; _y = y; }

        public void Show()
        {
            IsShowing = true;
            Debug.Log("Banner shown at " + _x + "," + _y + " dp, " + _size.Width + "x" + _size.Height + " dp");
        }

        public void Hide()
        {
            IsShowing = false;
            Debug.Log("Banner hidden");
        }
    }

    // What interstitials and rewarded videos share: load at once, show, close on a later frame.
    public abstract class FullScreenAd
    {
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad { add { } remove { } } // a load never fails here

        bool _loaded;

        protected void Load()
        {
            _loaded = true;
        }

        public bool IsLoaded() { return _loaded; }

        public void Show()
        {
            if (!_loaded) return;
            _loaded = false;
            Debug.Log(GetType().Name + " shown");
            Shown();
            MobileAds.NextFrame(() =>
            {
                Finished();
                Debug.Log(GetType().Name + " closed");
                if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
            });
        }

        protected virtual void Shown() { }

        protected virtual void Finished() { }
    }

    public class InterstitialAd : FullScreenAd
    {
        public static int ShownCount; // test hook

        public InterstitialAd(string adUnitId) { }

        public void LoadAd(AdRequest request) { Load(); }

        public void Destroy() { Debug.Log("InterstitialAd destroyed"); }

        protected override void Shown() { ShownCount++; }
    }

    public class RewardBasedVideoAd : FullScreenAd
    {
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();

        public event EventHandler<Reward> OnAdRewarded;

        RewardBasedVideoAd() { }

        public void LoadAd(AdRequest request, string adUnitId) { Load(); }

        // The video is watched to the end: the reward comes before the close.
        protected override void Finished()
        {
            if (OnAdRewarded != null) OnAdRewarded(this, new Reward());
        }
    }
}
