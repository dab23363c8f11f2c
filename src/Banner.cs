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
        // Requested once; a loaded banner shows at once.
        GAM.RequestBanner();
        SetBanner = true;
    }

    // Shown while the match is paused or over, hidden in play; GAM is told only on a change.
    void Update()
    {
        bool show = GMI.GamePause || GMI.gameOverState;
        if (show != SetBanner)
        {
            SetBanner = show;
            GAM.SetBanner(show);
        }
    }
}
