/*
 * Loads a full-screen interstitial ad through the Google Mobile Ads plugin and shows it at game
 * over. LoadInterstitial must run first, because GameOver uses the interstitial it creates.
 * GameOver shows the ad only once it has finished loading and the stored firstTimeOpen value is
 * true.
 */
using UnityEngine;
using GoogleMobileAds.Api;


public class PluginAdmob : MonoBehaviour
{

    private InterstitialAd interstitial;

 
    private bool warTutorial;

    public int levelsTilAds = 1;

    public void Init()
    {
    }

    // Funktionen fuer Interstitial

    // Startet das laden des Interstitials
    public void LoadInterstitial()
    {
        string adUnitId = "ca-app-pub-0000000000000000/0000000000";

        // Create an interstitial.
        interstitial = new InterstitialAd(adUnitId);

        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder()
            .AddTestDevice("SIMULATOR")
            .AddTestDevice("TEST_DEVICE_ID_1")
            .AddTestDevice("TEST_DEVICE_ID_2")
            .AddTestDevice("TEST_DEVICE_ID_3")
            .AddTestDevice("TEST_DEVICE_ID_4")
            .AddTestDevice("TEST_DEVICE_ID_5")
            .AddTestDevice("TEST_DEVICE_ID_6")
            .Build();


        // Load the interstitial with the request.
        interstitial.LoadAd(request);
    }

    void Start()
    {

        warTutorial = !PFSaveData.instance.getValue<bool>("firstTimeOpen");   

    }

    public void GameOver()
    {
        warTutorial = !PFSaveData.instance.getValue<bool>("firstTimeOpen");

        if (!warTutorial && interstitial.IsLoaded())
            interstitial.Show();
    }
}
