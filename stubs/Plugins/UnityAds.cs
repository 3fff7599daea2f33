// Stand-in for UnityAds, the ad plugin's C# side: it has no ad to show, so every interstitial fails.
using UnityEngine;

public class UnityAds
{
    static UnityAds mInstance;

    public static UnityAds instance
    {
        get
        {
            if (mInstance == null) mInstance = new UnityAds();
            return mInstance;
        }
    }

    /// <summary>Shows nothing and answers false: no ad was shown.</summary>
    public bool ShowInterstitial()
    {
        Debug.Log("UnityAds: no interstitial to show");
        return false;
    }

    public void InitAd(bool value)
    {
        Debug.Log("UnityAds: InitAd(" + value + ")");
    }
}
