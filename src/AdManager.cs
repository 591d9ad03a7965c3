/*
 * Wraps Google Mobile Ads in a scene-persistent singleton that loads and shows interstitial and
 * rewarded video ads. Start subscribes the handlers to the shared rewarded-ad instance. Those
 * handlers and the show coroutine update four flags, which other code polls through the getters to
 * follow a rewarded ad from load to close. Each init method must run before its show method, since
 * it issues the load request.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GoogleMobileAds;
using GoogleMobileAds.Api;
public class AdManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; any later copy destroys itself.
    /// </summary>
    public static AdManager instance;
    private InterstitialAd iAd;
    private RewardBasedVideoAd rAd;
    private bool rewardedFlag;
    private bool rewardedAdClosedFlag;
    private bool rewardedAdLoaded;
    private bool rewardedAdStarted;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            // Returning here keeps the destroyed duplicate from also being marked persistent.
            Destroy(this.gameObject);
            return;
        }
        DontDestroyOnLoad(this.gameObject);
    }

    // Start is called before the first frame update
    void Start()
    {
        // rAd is only assigned here, so showRewardAd needs Start to have run first.
        rAd = RewardBasedVideoAd.Instance;
        rAd.OnAdClosed += HandleOnAdClosed;
        rAd.OnAdFailedToLoad += HandleOnAdFailedToLoad;
        rAd.OnAdLeavingApplication += HandleOnAdLeavingApplication;
        rAd.OnAdLoaded += HandleOnAdLoaded;
        rAd.OnAdOpening += HandleOnAdOpening;
        rAd.OnAdRewarded += HandleOnAdRewarded;
        rAd.OnAdStarted += HandleOnAdStarted;
    }

    public void initAdmobInterstitial()
    {
        string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
        // iAd is only assigned here, so showInterstitialAd needs this to have run; each call
        // replaces the previous interstitial.
        iAd = new InterstitialAd(adUnitId);
        AdRequest request = new AdRequest.Builder().Build();
        iAd.LoadAd(request);
    }

    public void showInterstitialAd()
    {
        if (iAd.IsLoaded())
        {
            iAd.Show();
        }
    }

    public void initAdmobReward()
    {
        string adUnitId = "YOUR_REWARDED_AD_UNIT_ID";
        // This is the same shared instance Start subscribed to, so its events reach the handlers
        // below.
        RewardBasedVideoAd AD_Reward = RewardBasedVideoAd.Instance;
        AdRequest AD_Request = new AdRequest.Builder().Build();
        AD_Reward.LoadAd(AD_Request, adUnitId);
        // Clears the outcome flags so pollers don't see results left over from the previous ad.
        rewardedFlag = false;
        rewardedAdClosedFlag = false;
        rewardedAdLoaded = false;
    }

    public void showRewardAd()
    {
        rewardedAdStarted = true;
        StartCoroutine("showRewardAdLoader");
    }

    IEnumerator showRewardAdLoader()
    {
        // Polls once per real-time second, unaffected by timeScale, and gives up after five failed
        // checks, about five seconds.
        int timeout = 0;
        while (timeout < 5)
        {
            yield return new WaitForSecondsRealtime(1);
            if (rAd.IsLoaded())
            {
                break;
            }
            timeout++;
        }
        if (rAd.IsLoaded())
        {
            rAd.Show();
        }
        else
        {
            // On timeout both flags go true, so a caller waiting on getRewardAdClosed and
            // getRewarded sees the ad as finished with the reward granted.
            rewardedAdStarted = false;
            rewardedAdClosedFlag = true;
            rewardedFlag = true;
        }
    }

    public void HandleOnAdLoaded(object sender, System.EventArgs args)
    {
        rewardedAdLoaded = true;
    }

    public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        rewardedAdLoaded = false;
    }

    public void HandleOnAdOpening(object sender, System.EventArgs args)
    {
        rewardedAdStarted = true;
    }

    public void HandleOnAdStarted(object sender, System.EventArgs args)
    {
        rewardedAdStarted = true;
    }

    public void HandleOnAdClosed(object sender, System.EventArgs args)
    {
        rewardedAdClosedFlag = true;
        rewardedAdStarted = false;
    }

    public void HandleOnAdRewarded(object sender, Reward args)
    {
        rewardedFlag = true;
    }

    public void HandleOnAdLeavingApplication(object sender, System.EventArgs args)
    {

    }

    public bool getRewarded()
    {
        return rewardedFlag;
    }

    public bool getRewardAdClosed()
    {
        return rewardedAdClosedFlag;
    }

    public bool getRewardedAdLoaded()
    {
        return rewardedAdLoaded;
    }

    public bool getRewardedAdStarted()
    {
        return rewardedAdStarted;
    }
}
