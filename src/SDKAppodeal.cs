/*
 * Wraps Google Mobile Ads banner, interstitial and rewarded-video units behind one persistent
 * component. Init must run before any show method, because the ad objects stay null until it
 * creates them. Each interstitial is used once: showing it immediately starts loading a
 * replacement. The rewarded video reuses the library's shared instance and is only reloaded.
 * Caller callbacks are stored while an ad is on screen and cleared after firing once, and any load
 * failure schedules a retry one second later.
 */
using GoogleMobileAds.Api;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SDKAppodeal : MonoBehaviour
{
    private RewardBasedVideoAd _rewardBasedVideo = null;
    private Action<bool> _rewardVideoCallback = null;

    private InterstitialAd _interstitialAd = null;
    private Action _interstitialCallback = null;

    private BannerView _bannerView = null;
    int _bannerPositionYDP = 0; //单位dp

    private static SDKAppodeal _instance;
    public SDKAppodeal() { }

    public void Init()
    {
        MobileAds.Initialize(LowPolySDKConstant.Instance.ADMOB_APPID);
        // The rewarded video object is a library-wide singleton, so its handlers are attached once
        // here rather than on each load.
        _rewardBasedVideo = RewardBasedVideoAd.Instance;
        _rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        _rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
        _rewardBasedVideo.OnAdFailedToLoad+= HandleRewardBasedVideoFailed;

        RequestBannerView();
        RequestRewardVideo();
        RequestInterstitialAd();
    }

    private void RequestBannerView()
    {
        // Pixels per dp, since dp are based on 160 dpi. Example: at dpi 480 on a 1080x1920 screen
        // the factor is 3, the width is 360 dp, the height is 137 px or 45 dp, and the top edge Y
        // is 640 - 45 = 595, so the banner ends at the bottom of the screen.
        float density = Screen.dpi / 160.0f;
        float widthP = Screen.width;
        float heightP = 2.0f / 28.0f * Screen.height;
        int widthDP = (int)(widthP / density);
        int heightDP = (int)(heightP / density);
        AdSize adSize = new AdSize(widthDP, heightDP);
        _bannerPositionYDP = (int)(Screen.height / density - heightDP);
        // The banner is anchored at x 0 and the computed Y in dp, which makes it span the full
        // width along the bottom edge.
        _bannerView = new BannerView(LowPolySDKConstant.Instance.ADMOB_BANNNERID, adSize, 0, _bannerPositionYDP);

        // Load a banner ad.
        AdRequest request = new AdRequest.Builder().Build();
        _bannerView.LoadAd(request);
        // It loads hidden, and only showBannerView makes it visible.
        _bannerView.Hide();
        Debug.Log("BannerSize Screen.dpi : " + Screen.dpi + ",widthDP:" + widthDP + ",heightDP:" + heightDP + ",posXDP:" + 0 + ",posYDP:" + _bannerPositionYDP);
    }

    public void showBannerView()
    {
        _bannerView.SetPosition(0, _bannerPositionYDP);
        _bannerView.Show();
    }

    public void hideBannerView()
    {
        _bannerView.Hide();        
    }

    /// <summary>
    /// Returns true when an ad was shown, with callBack held until that ad closes; otherwise
    /// callBack runs at once and false is returned.
    /// </summary>
    public bool showInterstitial(Action callBack)
    {                
        if (_interstitialAd.IsLoaded())
        {
            _interstitialAd.Show();
            _interstitialCallback = callBack;
            // The field now points at a new ad, so the one on screen can be reached only as the
            // sender in HandleInterstitialAdClosed.
            RequestInterstitialAd();
            return true;
        }
        else
        {
            if (callBack != null)
            {
                callBack();
                callBack = null;
            }
        }
        return false;
    }

    public bool IsCanShowRewardedVideo()
    {
        return _rewardBasedVideo.IsLoaded();
    }

    /// <summary>
    /// Unlike showInterstitial, a video that has not loaded returns false without calling callBack,
    /// so the caller has to handle that case itself.
    /// </summary>
    public bool showRewardedVideo(Action<bool> callBack)
    {
        bool bIsSuccess = false;
        if (_rewardBasedVideo.IsLoaded())
        {
            _rewardBasedVideo.Show();
            _rewardVideoCallback = callBack;
            bIsSuccess = true;
        }
        else
        {
            bIsSuccess = false;
        }
        return bIsSuccess;
    }

    /// <summary>
    /// Each call builds a fresh InterstitialAd with both handlers attached and replaces the field;
    /// the previous object is released by the close handler or by the retry coroutine.
    /// </summary>
    public void RequestInterstitialAd()
    {
        _interstitialAd = new InterstitialAd(LowPolySDKConstant.Instance.ADMOB_INTERSTITIALID);        
        _interstitialAd.OnAdClosed += HandleInterstitialAdClosed;
        _interstitialAd.OnAdFailedToLoad += HandleInterstitialAdFailed;
        AdRequest request = new AdRequest.Builder().Build();
        _interstitialAd.LoadAd(request);
    }

    public void HandleInterstitialAdClosed(object sender, EventArgs args)
    {
        // The closed ad has already been replaced by the next one, so it is released here.
        ((InterstitialAd)sender).Destroy();
        if (_interstitialCallback != null)
        {
            _interstitialCallback();
            _interstitialCallback = null;
        }        
    }

    public void HandleInterstitialAdFailed(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("Interstitial AD Load Failed: " + args.Message);
        // A failed load retries after one second, and every further failure schedules another
        // retry, so loading repeats until one succeeds.
        StartCoroutine(RequestInterstitialAdCoroutine(1));
    }

    IEnumerator RequestInterstitialAdCoroutine(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        // The ad that failed to load is released before its replacement is made.
        _interstitialAd.Destroy();
        RequestInterstitialAd();
    }

    /// <summary>
    /// When OnAdRewarded is raised before OnAdClosed, the callback receives true here and is
    /// cleared, so the close handler skips it; a video closed with no reward reaches the close
    /// handler with the callback still set and reports false.
    /// </summary>
    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        if (_rewardVideoCallback != null)
        {
            _rewardVideoCallback(true);
            _rewardVideoCallback = null;
        }
    }

    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        // The next video starts loading before the callback runs, so a callback that checks
        // IsCanShowRewardedVideo may still see false while that load is in progress.
        RequestRewardVideo();
        if (_rewardVideoCallback != null)
        {
            _rewardVideoCallback(false);
            _rewardVideoCallback = null;
        }                
    }

    public void RequestRewardVideo()
    {
        AdRequest request = new AdRequest.Builder().Build();
        _rewardBasedVideo.LoadAd(request, LowPolySDKConstant.Instance.ADMOB_REWARDVIDEOID);
    }

    public void HandleRewardBasedVideoFailed(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("RewardBasedVideo AD Load Failed: " + args.Message);
        StartCoroutine(RequestRewardAdCoroutine(1));
    }

    IEnumerator RequestRewardAdCoroutine(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        RequestRewardVideo();
    }

    static public SDKAppodeal Instance
    {
        get
        {
            if (_instance == null)
            {
                // Lazy creation on a persistent GameObject also gives the retry coroutines a live
                // host across scene loads.
                GameObject instanceGameObject = new GameObject("SDKAppodeal");
                DontDestroyOnLoad(instanceGameObject);
                _instance = instanceGameObject.AddComponent<SDKAppodeal>();
            }
            return _instance;
        }
    }
}
