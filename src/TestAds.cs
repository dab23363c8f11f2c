/*
 * Each frame, pressing A shows the Unity Ads placement named RewardVideoID, but only once
 * Advertisement reports it ready.
 */
using UnityEngine;
using UnityEngine.Advertisements;


public class TestAds : MonoBehaviour
{

    [SerializeField] private string RewardVideoID = "rewardedvideo";

    private string BannerID = "banner";

    private void Update()
    {
        if ((Input.GetKeyDown(KeyCode.A)))
        {
            if (Advertisement.IsReady(RewardVideoID))
                Advertisement.Show(RewardVideoID);
        }
       
    }

}
