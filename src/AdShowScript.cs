using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using CodeStage.AntiCheat.Examples;

public class AdShowScript : MonoBehaviour
{
    private const string appVersion = "1.0";

    private const string zoneString = "YOUR_ADCOLONY_ZONE_ID";
    private const string appId = "YOUR_ADCOLONY_APP_ID";

    public GameObject CoinsGiftPanel, GameOver_AdShow;
    public Text Coins;

    /// <summary>
    /// Configures the same single zone that ShowVideo and LoadVideoCheck use.
    /// </summary>
    public void Initialize()
    {
        // Set delegate method that will broadcast ad video completion events
        AdColony.OnVideoFinished = OnVideoFinished;
        // Set your AdColony credentials and configure the SDK.
        AdColony.Configure(appVersion, appId, new string[] { zoneString });
    }

    public void ShowVideo()
    {
        AdColony.ShowVideoAd(zoneString);
    }

    public bool LoadVideoCheck()
    {
        if (AdColony.IsVideoAvailable(zoneString))
        {
            return true;
        }
        else
            return false;
    }

    /// <summary>
    /// When the ad was shown, adds twenty to the stored coin total and saves it at once, so 35 stored
    /// coins become 55 before the reward panel appears.
    /// </summary>
    private void OnVideoFinished(bool ad_was_shown)
    {
        if (!ad_was_shown) return;
        ObscuredInt coins = ObscuredPrefs.GetInt("Coins");
        coins = coins + 20;
        ObscuredPrefs.SetInt("Coins", coins);
        ObscuredPrefs.Save();
        // The label shows the amount just granted, not the new total.
        Coins.text = 20.ToString();
        CoinsGiftPanel.SetActive(true);
        GameOver_AdShow.SetActive(false);
    }
}
