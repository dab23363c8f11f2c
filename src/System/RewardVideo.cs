/*
 * Message pairs a target object with two method names and sends one of them depending on Active.
 * RewardVideo watches gameOverState in FixedUpdate. On the first game over, EndMatch refills
 * FillImage and raises OnGameOver with the rewarded-video load state. It shows the revive panel
 * only when a video is loaded and the static reload cooldown has ended. While the offer runs,
 * FillImage drains to 0 over WaitTime, then the panel hides and a ReloadTime cooldown starts. The
 * buttons play the video or hide the panel.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;

[Serializable] public class Message
{
    [SerializeField] private GameObject ObjectM;
    [SerializeField] private string ActiveMessage = string.Empty;
    [SerializeField] private string UnactiveMessage = string.Empty;

    public GameObject objectM { get { return ObjectM; } }
    public string activeMessage { get { return ActiveMessage; } }
    public string unactiveMessage { get { return UnactiveMessage; } }


    public void SendMessage(SendMessageOptions Option, bool Active)
    {
        if (Active)
        ObjectM.SendMessage(ActiveMessage, Option);
        else
        ObjectM.SendMessage(UnactiveMessage, Option);
    }
}

public class RewardVideo : MonoBehaviour
{
    [SerializeField] private GameObject PanelRewardVideo;


    [Space(10)]
    [SerializeField] private Image FillImage;

    [Space(10)]
    [SerializeField] private Button ButtonPlayVideoReward;

    [Space(10)]
    [SerializeField] private Message[] ObjectReciveRevive;
    [Space(10)]
    [SerializeField] private Button ButtonSkip;


    [SerializeField] private float ReloadTime = 150;
    [SerializeField] private float WaitTime = 6;
    //variables
    public float reloadTime { get { return ReloadTime; } }
    public float waitTime { get { return WaitTime; } }
    public static bool isWaitTimeEnded { get { return IsWaitTimeEnded; } }
   

    private bool ShowingRequest;

    //refers
    private GameManagerIsometric GMI;
    private bool setVideo;
    private bool DetectingUpdate;

    /// <summary>
    /// Static, so the cooldown is shared across all RewardVideo instances; Start sets it true.
    /// </summary>
    private static bool IsWaitTimeEnded = false;

    public bool showingRequest { get { return ShowingRequest; } }

    /// <summary>
    /// Reports SetVideo, which is set on the first game over.
    /// </summary>
    public bool VideoShowed { get { return SetVideo; } }

    public static event EventHandler<GameOverArg> OnGameOver;
    public static event EventHandler<EventArgs> AdStartedEditor;

    private bool SetVideo;
    private bool SetEvent;

    private GoogleAdsManager GAM;


    //main script

    private void Awake()
    {
        PanelRewardVideo.SetActive(false);
    }

    void Start()
    {
        GMI = GameManagerIsometric.GManagerI;
        GAM = GoogleAdsManager.googleAdsM;
        ButtonPlayVideoReward.onClick.AddListener(PlayVideo);
        IsWaitTimeEnded = true;

        ButtonSkip.onClick.AddListener(SkipRevive);
    }


    void FixedUpdate()
    {
       
        if (GMI.gameOverState)
        {
            // The first game over runs EndMatch, which raises OnGameOver; later ones only raise
            // the event. Either way it is raised once per game over.
            if (!SetVideo)
            {
                EndMatch();
                SetVideo = true;
                SetEvent = true;
            }
            else if(!SetEvent)
            {
                CallGameOverEvent(GAM.isRewardVideoLoaded);
                SetEvent = true;
            }
        }
        else
        {
            SetEvent = false;
        }

        if (ShowingRequest)
        {
            if (!Mathf.Approximately(FillImage.fillAmount, 0))
                FillImage.fillAmount = Mathf.MoveTowards(FillImage.fillAmount, 0, WaitTime > 0 ? Time.fixedDeltaTime / WaitTime : 1);
            else
            {
                // PlayVideo and SkipRevive only hide the panel, so the fill keeps draining and the
                // cooldown still starts when it reaches 0.
                PanelRewardVideo.SetActive(false);
                StartCoroutine("WaitToResetRequest");
                ShowingRequest = false;
            }
        }


    }

    IEnumerator WaitToResetRequest()
    {
        IsWaitTimeEnded = false;
        yield return new WaitForSeconds(ReloadTime);
        IsWaitTimeEnded = true;
    }

    /// <summary>
    /// The panel opens only when a rewarded video is loaded and the cooldown has ended; every other
    /// case keeps it hidden.
    /// </summary>
    private void EndMatch()
    {
        ResetParams();
        CallGameOverEvent(GAM.isRewardVideoLoaded);
        if (GAM.isRewardVideoLoaded)
        {
            if (IsWaitTimeEnded)
            {
                PanelRewardVideo.SetActive(true);
                ShowingRequest = true;
            }
            else
            {
                PanelRewardVideo.SetActive(false);
            }
        }
        else
        {
            PanelRewardVideo.SetActive(false);
        }
        
    }

    private void CallGameOverEvent(bool loadState)
    {
        if (OnGameOver != null)
            OnGameOver(this, new GameOverArg(loadState));
    }


    private void ResetParams()
    {
        FillImage.fillAmount = 1;
    }

   

    private void PlayVideo()
    {
        GAM.ShowRewardVideo();
        // Raises AdStartedEditor.
        AdOpening();
        PanelRewardVideo.SetActive(false);
    }

    private void CallEditorEvent()
    {
        if (AdStartedEditor != null)
            AdStartedEditor(this, new EventArgs());
    }

    

    /// <summary>
    /// Has no caller here. It shares the name of GoogleAdsManager's default reward message, so it
    /// runs when this object is that manager's Reciver.
    /// </summary>
    void AdRewarded()
    {
        foreach (Message obj in ObjectReciveRevive)
        {
            // Each target receives its active message.
            obj.SendMessage(SendMessageOptions.DontRequireReceiver,true);
            PanelRewardVideo.SetActive(false);
        }
    }


    void AdOpening()
    {
        CallEditorEvent();
    }


    private void OnDestroy()
    {
       
    }

    void SkipRevive()
    {
        PanelRewardVideo.SetActive(false);
    }






}

namespace System
{
    /// <summary>
    /// Carries whether a rewarded video was loaded when the game over was raised.
    /// </summary>
    public class GameOverArg : EventArgs
    {
        private bool IsRewardVideoLoaded;

        public GameOverArg(bool IsRewardVideoLoaded)
        {
            this.IsRewardVideoLoaded = IsRewardVideoLoaded;
        }

        public bool isRewardVideoLoaded { get { return IsRewardVideoLoaded; } }
    }
}
