/*
 * Offers a rewarded video after repeated attempts. IncrementAttempts counts tries in a static
 * counter and reveals the ad button once the count reaches maxAttempts. ShowAd plays a Unity ad,
 * and a finished view grants 20 Cloud Crystals, resets the counter and hides the button again.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdvertManager : MonoBehaviour 
{
    public static AdvertManager _instance;

    private string ANDROID_ID = "UNITY_ADS_GAME_ID"; 
    public static int noAttempts = 0;
    public static int maxAttempts = 2;

    public UIGrid grid;

    void Awake()
    {
        _instance = this;
            Advertisement.debugLevel = Advertisement.DebugLevel.DEBUG;
            if (Advertisement.isSupported)
            {
                Advertisement.Initialize(ANDROID_ID, false);
                Debug.Log("Unity Ads Inited");
            }
        

    }

    /// <summary>
    /// With maxAttempts 2, the button appears on the second call and stays shown on later calls;
    /// Reposition lays the grid out again around the changed button.
    /// </summary>
    public static void IncrementAttempts()
    {
        noAttempts++;

        if(noAttempts >= maxAttempts)
        {
            _instance.adButton.SetActive(true);
            _instance.grid.Reposition();
        }
    }

    public static void ShowAd()
    {
        Debug.Log("Showing Ads");
        if (Advertisement.IsReady())
        {
            ShowOptions options = new ShowOptions();
            // Only a finished view pays out; skipped views change nothing and failures are only
            // logged.
            options.resultCallback = result =>
            {
                Debug.Log(result);
                if (result == UnityEngine.Advertisements.ShowResult.Finished)
                {
                    noAttempts = 0;
                    Unibiller.CreditBalance("Cloud Crystals", 20);
                    _instance.adButton.SetActive(false);
                    _instance.grid.Reposition();
                    DialogLogic._instance.SetupDialog("Ad Completed!", "Thank you for watching that ad! You've earned 20 Cloud Crystals! You now have: " + Unibiller.GetCurrencyBalance("Cloud Crystals"), DialogType.ALERT);
                } else if(result == UnityEngine.Advertisements.ShowResult.Failed)
                {
                    Debug.Log("UNITY ADS FAILED");
                }
            };
            // A null placement id shows the default placement.
            Advertisement.Show(null, options);
        }
        else
        {
            Debug.Log("Unity Ads not ready");
        }
    }

    public GameObject adButton;

    public void StartAd()
    {
        ShowAd();
    }
}
