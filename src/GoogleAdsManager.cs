/*
 * Wraps Google Mobile Ads behind one instance that Awake publishes through the static googleAdsM.
 * Start takes the shared RewardBasedVideoAd, loads a rewarded video and subscribes to
 * OnAdRewarded. Banners and interstitials load only when a caller requests them. Every request
 * uses the test unit ID when UseTestAds is set, otherwise the serialized ID. A granted reward is
 * forwarded by sending the method name in Message to Reciver, and OnDestroy releases the banner
 * and interstitial and unsubscribes.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class GoogleAdsManager : MonoBehaviour
{
    [Space(5)]
    [SerializeField] private GameObject Reciver;
    [SerializeField] private string AppID      = "ADMOB_APP_ID_PLACEHOLDER";
    private string appTestID = "ca-app-pub-3940256099942544~3347511713";
    [SerializeField] private string BannerUnitID = "ADMOB_BANNER_UNIT_ID_PLACEHOLDER";
    private string bannerUnitTestID = "ca-app-pub-3940256099942544/6300978111";
    [SerializeField] private string InterstitialUnitID = "ADMOB_INTERSTITIAL_UNIT_ID_PLACEHOLDER";
    private string interstitialUnitTestID = "ca-app-pub-3940256099942544/1033173712";
    [SerializeField] private string RewardVideoUnitID = "ADMOB_REWARD_VIDEO_UNIT_ID_PLACEHOLDER";
    private string rewardVideoUnitTestID = "ca-app-pub-3940256099942544/5224354917";
    [SerializeField] private string Message = "AdRewarded";

    /// <summary>
    /// Awake overwrites it, so with several instances the last one awakened is what googleAdsM
    /// returns.
    /// </summary>
    private static GoogleAdsManager GoogleAdsM = null;

    [Space(10)]
    [SerializeField] private bool UseTestAds;

    //variables
    private BannerView bannerView;
    private InterstitialAd interstitial;
    private RewardBasedVideoAd rewardBasedVideo;

    public static GoogleAdsManager googleAdsM { get { return GoogleAdsM; } }
    public string appID { get { return AppID; } }
    public string bannerUnitID { get { return BannerUnitID; } }
    public string interstitialUnitID { get { return InterstitialUnitID; } }
    public string rewardVideoUnitID { get { return RewardVideoUnitID; } }
    public GameObject reciver { get { return Reciver; } }
    public string message { get { return Message; } }
    public bool useTestAds { get { return UseTestAds; } }
    private static bool AdsInitialized = false;


    //main script
    private void Awake()
    {
        // Set in Awake so that other scripts reading googleAdsM in their Start find it assigned.
        GoogleAdsM = this;
    }
    // Use this for initialization
    void Start()
    {
        StartAds();
        // Must follow StartAds, which assigns rewardBasedVideo.
        RewardVideoEventsSubscription();
    }

    private void StartAds()
    {
        rewardBasedVideo = RewardBasedVideoAd.Instance;
        RequestRewardVideo();

    }
    /// <summary>
    /// Each call destroys the previous BannerView before creating a new one, and only the latest
    /// is kept for SetBanner and OnDestroy.
    /// </summary>
    public void RequestBanner(AdPosition position)
    {
        if (bannerView != null)
            bannerView.Destroy();
        if (UseTestAds)
        bannerView = new BannerView(bannerUnitTestID, AdSize.Banner, position);
        else
        bannerView = new BannerView(BannerUnitID, AdSize.Banner, position);

        AdRequest request = new AdRequest.Builder().Build();
        bannerView.LoadAd(request);
    }
    /// <summary>
    /// Same as the overload above, with the banner fixed at AdPosition.Bottom.
    /// </summary>
    public void RequestBanner()
    {
        if (bannerView != null)
            bannerView.Destroy();
        if (UseTestAds)
        bannerView = new BannerView(bannerUnitTestID, AdSize.Banner, AdPosition.Bottom);
        else
        bannerView = new BannerView(BannerUnitID, AdSize.Banner, AdPosition.Bottom);

        AdRequest request = new AdRequest.Builder().Build();
        bannerView.LoadAd(request);
    }

    public void SetBanner(bool state)
    {
        // Before any RequestBanner call this does nothing.
        if (bannerView != null)
        {
            if (state) bannerView.Show();
            else bannerView.Hide();
        }
    }

  
    /// <summary>
    /// Each call replaces the field with a new InterstitialAd, and ShowInterstitial and
    /// isInterstitialLoaded use only the latest one.
    /// </summary>
    public void RequestInterstitial()
    {
        if (UseTestAds)
        interstitial = new InterstitialAd(interstitialUnitTestID);
        else
        interstitial = new InterstitialAd(InterstitialUnitID);

        AdRequest request = new AdRequest.Builder().Build();
        interstitial.LoadAd(request);
    }

    public void ShowInterstitial()
    {
        // RequestInterstitial must have run first, since this dereferences interstitial.
        if (interstitial.IsLoaded())
        interstitial.Show();
    }
    public bool isInterstitialLoaded { get { return interstitial.IsLoaded(); } }
    public void RequestRewardVideo()
    {
        AdRequest request = new AdRequest.Builder().Build();
        // Reloads the same shared rewarded-video instance obtained in StartAds.
        if (UseTestAds)
        rewardBasedVideo.LoadAd(request, rewardVideoUnitTestID);
        else
        rewardBasedVideo.LoadAd(request, RewardVideoUnitID);
    }
    public void ShowRewardVideo()
    {
        if (rewardBasedVideo.IsLoaded())
        rewardBasedVideo.Show();
    }

    public bool isRewardVideoLoaded { get { return rewardBasedVideo.IsLoaded(); } }


    private void RewardVideoEventsSubscription()
    {
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
    }

  
    private void HandleRewardBasedVideoRewarded(object sender, Reward result)
    {
        // DontRequireReceiver means no error is raised when Reciver has no method with that name.
        Reciver.SendMessage(Message, SendMessageOptions.DontRequireReceiver);
    }

    void OnDestroy()
    {
        if (bannerView != null)
            bannerView.Destroy();

        if (interstitial != null)
            interstitial.Destroy();


        RewardVideoUnsubscriptions();
    }

    private void RewardVideoUnsubscriptions()
    {
        // The null check covers destruction before Start assigned rewardBasedVideo.
        if (rewardBasedVideo != null)
            rewardBasedVideo.OnAdRewarded -= HandleRewardBasedVideoRewarded;
    }


}
