using GoogleMobileAds.Api;
using UnityEngine;

public class AdmobSystem : MonoBehaviour
{
    public string interstitialId = "INTERSTITIAL_ID_PLACEHOLDER";

    /// <summary>
    /// Static, so the count of finished runs survives the scene reload at game over.
    /// </summary>
    public static int startCount;
    private InterstitialAd interstitial;

    void Start()
    {
        RequestInterstitial();
    }

    void RequestInterstitial()
    {
        interstitial = new InterstitialAd(interstitialId);
        interstitial.LoadAd(new AdRequest.Builder().Build());
    }

    /// <summary>
    /// Every third finished run shows the interstitial, unless No Ads was bought.
    /// </summary>
    public void AddStartCount()
    {
        startCount++;

        if (startCount % 3 == 0 && PlayerPrefs.GetInt("NoADS") != 1 && interstitial.IsLoaded())
        {
            interstitial.Show();
            RequestInterstitial();
        }
    }
}
