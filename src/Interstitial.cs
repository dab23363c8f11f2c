/*
 * Shows an interstitial on game pauses, throttled by a pause count and a cooldown. Each transition
 * of GamePause to true counts once, using SetPause. When the count reaches PauseCountToShow and
 * TimeEnded is set, it shows the ad, resets the count and starts a TimeToShow cooldown. It then
 * requests a fresh ad one second later.
 */
using System.Collections;
using UnityEngine;

public class Interstitial : MonoBehaviour
{
    private GameManagerIsometric GMI;
    private GoogleAdsManager GAM;
    private bool TimeEnded;
    private int CurrentPauseCount;
    private bool SetPause;

    [SerializeField] private float TimeToShow = 60;
    [SerializeField] private int PauseCountToShow = 3;
    public bool isReadyToLoad
    {
        get
        {
            return CurrentPauseCount >= PauseCountToShow && TimeEnded;
        }
    }

	void Start ()
    {
        GMI = GameManagerIsometric.GManagerI;
        GAM = GoogleAdsManager.googleAdsM;
        // Starts true, so the first ad needs only the pause count.
        TimeEnded = true;

        GAM.RequestInterstitial();
    }
	
	void Update ()
    {
		if (GMI.GamePause)
        {
            if (!SetPause)
            {
                // The count keeps rising during the cooldown. With 3 and 60 s, the first pause
                // after the cooldown shows an ad if three pauses have occurred since the last one.
                CurrentPauseCount ++;
                if (isReadyToLoad)
                {
                    StartCoroutine("ShowInterstitialC");
                    TimeEnded = false;
                    CurrentPauseCount = 0;
                    Debug.Log("Interstitial showed");
                    StartCoroutine("CountTimeC");    
                }
                SetPause = true;
            }
        }
        else
        {
            if (SetPause)
            {
                SetPause = false;
            }

        }
	}

    IEnumerator ShowInterstitialC()
    {
        if (!GAM.isInterstitialLoaded)
        {
            // Waits a single 0.02 s at most. ShowInterstitial then skips the ad if it is still not
            // loaded.
            yield return new WaitForSeconds( 0.02f  );
        }
        GAM.ShowInterstitial();
        StartCoroutine( "RequestIC" );
    }

    IEnumerator RequestIC()
    {
        yield return new WaitForSeconds(1);
        GAM.RequestInterstitial();
    }

    IEnumerator CountTimeC()
    {
        yield return new WaitForSeconds(TimeToShow);
        TimeEnded = true;
    }
  }
