/*
 * Offers a revive when the game ends. On each game-over event it prices the revive at
 * PricePerCountFactor raised to the number of earlier game-overs, then shows a panel whose fill
 * bar counts down before hiding it. Buying pays that price in gems and sends the revive message to
 * each listed receiver; skipping only hides the panel. Whether the panel appears depends on
 * whether a reward ad has started and whether the ads manager reports a loaded video.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class ReviveSystem : MonoBehaviour {

    private int ReviveCount;
    private int ValueResult;
    [SerializeField]
    private GameObject PanelRevive;
    [SerializeField]
    private Image ImageFill;
    [SerializeField]
    private Text TextPrice;
    [Space(5)]
    [SerializeField]
    private Message[] ObjectReciveRevive;
    [Space(10)]
    [SerializeField]
    private Button ButtonBuyRevive;

    [SerializeField]
    private Button ButtonSkip;

    private bool VideShowed;
    private AdsUnityManager AM;
    private bool EventSubscribed;
    private int PricePerCountFactor = 2;
    [Space(5)]
    [SerializeField]
    private float TimeToOff = 5f;

    private void Awake()
    {
        PanelRevive.SetActive(false);
    }

    private void Start()
    {
        AM = AdsUnityManager.adsUnityManager;

        ButtonBuyRevive.onClick.AddListener(BuyRevive);
        ButtonSkip.onClick.AddListener(SkipRevive);

        // These are static events, so OnDestroy removes the same handlers to keep a destroyed
        // instance from being called.
        RewardVideo.OnGameOver += OnGameOverHandler;
        RewardVideo.AdStartedEditor += OnAdOpeningHandler;
    }

    private void OnDestroy()
    {
        RewardVideo.OnGameOver -= OnGameOverHandler;
        RewardVideo.AdStartedEditor -= OnAdOpeningHandler;
    }

    private void OnRewardVideoCreatedHandler(object sender, EventArgs arg)
    {
        EventSubscribed = true;
    }

    private void BuyRevive()
    {
        // Every listed receiver gets the revive message, but only if the player has enough gems,
        // which are taken from the wallet.
        if(ItemsManager.IsEnoughMoney(ValueResult, Item.Types.Gems))
        {
            ItemsManager.Gems -= ValueResult;
            ItemsManager.AddStaticGems(-ValueResult);
            for(int i = 0; i < ObjectReciveRevive.Length; i++)
            {
                ObjectReciveRevive[i].SendMessage(SendMessageOptions.DontRequireReceiver, true);
                PanelRevive.SetActive(false);
            }
        }

    }

    void OnAdOpeningHandler(object sender, EventArgs Arg)
    {
        VideShowed = true;
    }

    void OnGameOverHandler(object sender, GameOverArg arg)
    {
        // The count rises only after pricing, so with factor 2 successive game-overs cost 1, 2, 4
        // and 8 gems.
        ValueResult = (int)Mathf.Pow(PricePerCountFactor, ReviveCount);
        if (!VideShowed)
        {
            // Before any ad has started, the panel shows only when no video is loaded; when one is
            // loaded, the panel is hidden.
            if (!AM.IsLoadedVideo)
            {
                StartCoroutine("ShowPanel");
                Debug.Log("Panel showed");
                if (TextPrice)
                {
                    TextPrice.text = ValueResult.ToString();
                }
            }
            else
            {
                if (PanelRevive)
                {
                    PanelRevive.SetActive(false);
                }
            }
        }
        else
        {
            if (PanelRevive)
            {
                StartCoroutine("ShowPanel");
                Debug.Log("Panel showed");
            }
            if (TextPrice)
            {
                TextPrice.text = ValueResult.ToString();
            }
        }

        ReviveCount++;
    }

    private IEnumerator ShowPanel()
    {

        PanelRevive.SetActive(true);
        ImageFill.fillAmount = 1;
        while (!Mathf.Approximately(ImageFill.fillAmount, 0f))
        {
            // Each step removes 1/(TimeToOff * 40) and then waits at least 0.02 s, so the bar
            // takes at least 0.8 × TimeToOff seconds: 4 s for the default 5.
            ImageFill.fillAmount = Mathf.MoveTowards(ImageFill.fillAmount, 0, 1f / (TimeToOff * 40f));
            yield return new WaitForSeconds(0.02f);
        }
        PanelRevive.SetActive(false);
    }

    private void SkipRevive()
    {
        // The countdown coroutine keeps running after a skip and hides the panel again when it
        // ends.
        PanelRevive.SetActive(false);
    }
}
