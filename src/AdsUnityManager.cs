/*
 * Wraps Unity Ads for the scene. Awake publishes this instance through a static accessor, and
 * Start initializes the SDK. Each Show method plays its placement only when IsReady reports it
 * loaded. A finished rewarded video sends Message to ObjectResult, so a component there can grant
 * the reward from a method of that name.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdsUnityManager : MonoBehaviour
{
    /// <summary>
    /// These placement IDs are passed to IsReady and Show.
    /// </summary>
    private static string BannerID = "banner", InterstitialID = "video", RewardVideoID = "rewardedVideo";

    private static AdsUnityManager AdsUnityM;

    [Space(10)]
    [SerializeField] private GameObject ObjectResult;
    [SerializeField] private string Message = string.Empty;

    public static AdsUnityManager adsUnityManager
    {
        get
        {
            return AdsUnityM;
        }
    }

    public GameObject objectResult
    {
        get
        {
            return ObjectResult;
        }
    }

    public string message
    {
        get
        {
            return Message;
        }
    }

    void Awake()
    {
        // The last instance to run Awake replaces any earlier one in the static field.
        AdsUnityM = this;
    }

    void Start()
    {
        Advertisement.Initialize(Advertisement.gameId);
    }

    public bool IsLoadedBanner
    {
        get
        {
            return Advertisement.IsReady(BannerID);
        }
    }

    public void ShowBanner()
    {
        if (IsLoadedBanner)
        {
            Advertisement.Show(BannerID);
        }
    }



    public bool IsLoadedInterstitial
    {
        get
        {
            return Advertisement.IsReady(InterstitialID);
        }
    }

    public void ShowInsterstitial()
    {
        if (IsLoadedInterstitial)
        {
            Advertisement.Show(InterstitialID);
        }
    }

    public bool IsLoadedVideo
    {
        get
        {
            return Advertisement.IsReady(RewardVideoID);
        }
    }

    public void ShowRewardVideo()
    {
        if (IsLoadedVideo)
        {
            ShowOptions o = new ShowOptions();
            o.resultCallback = HandleShowResult;
            Advertisement.Show(RewardVideoID, o);
        }
    }


    private void HandleShowResult(ShowResult result)
    {
        // Skipped or failed views give no reward. DontRequireReceiver lets the message pass
        // silently when no component on ObjectResult has a method named Message.
        if (result == ShowResult.Finished)
        {
            Debug.Log("Unity ads reward obtained");
            objectResult.SendMessage(Message, SendMessageOptions.DontRequireReceiver);
        }
    }
}
