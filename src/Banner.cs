using UnityEngine;

public class Banner : MonoBehaviour
{
    private GoogleAdsManager GAM;
    private GameManagerIsometric GMI;

    private bool SetBanner;

    // Start is called before the first frame update
    void Start()
    {
        // Both managers are read from static instances, which must be set in Awake so they exist
        // here.
        GAM = GoogleAdsManager.googleAdsM;
        GMI = GameManagerIsometric.GManagerI;
    }
}
