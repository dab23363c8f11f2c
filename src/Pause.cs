/*
 * Runs the in-game pause, options and game-over UI. Buttons wired in Start set PauseState and
 * OptionsState and mirror the pause into GameManagerIsometric. Update turns these flags into panel
 * visibility, camera blur and a sliding layout in which the centre and options panels swap
 * horizontal slots one screen width apart. When the player dies, a coroutine waits GameOverTime
 * before switching to the game-over panel, and Revive can cancel it. Exit raises ExitSceneEvent,
 * loads ManagerScene asynchronously behind a loading panel and banks coins and gems.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.ImageEffects;

public class Pause : MonoBehaviour
{
    public Blur CameraBlur;

    public static Pause PauseM = null;

    public string SceneName;
    public int SceneIndex;
    public static int sceneIndex;

    public LoadPanel PanelL;
    private AsyncOperation AOperator;

    public string ManagerScene = "Guard";

    [Space(10)][Header("Panels")]
    public GameObject GamePlayPanel;
    public GameObject PausePanel;
    public GameObject PanelOptions;
    public GameObject PanelGameOver;

    private bool GameOverState;

    [Space(10)][Header("Panels")]
    public float WidthSpace = 500f;

    public float ScreenCoefficient = 1f;
    public float SmoothSpeed = 30f;

    private int OptionsIndex = 1;

    public static event EventHandler<System.EventArgs> ExitSceneEvent;

    private float StartSpace;
    private Vector2 StartPosition;
    [Space(5)]
    public RectTransform PanelCenterPause;
    private int CenterIndex = 0;
    public RectTransform PanelOptionsPause;

    [Space(10)][Header("Buttons")]
    public Button ButtonPause;
    public Button[] ButtonResume;
    [Space(5)]
    public Button ButtonOptions;
    public Button ButtonBackOptions;
    [Space(5)]
    public Button[] ButtonExit;

    [Space(10)]
    public Button ResetButton;

    private bool PauseState;

    private bool OptionsState;

    private GameManagerIsometric GMI;

    private void Awake()
    {
        PauseM = this;

        // The loading panel starts hidden, and LoadMenuLevel shows it again on exit.
        PanelL.SetRenderers(false);

        sceneIndex = SceneIndex;
    }

    // Start is called before the first frame update
    void Start()
    {
        GMI = GameManagerIsometric.GManagerI;

        StartSpace = WidthSpace;

        // The centre panel's starting position is the origin for both slots, including the options
        // panel's.
        StartPosition = PanelCenterPause.anchoredPosition;

        ButtonPause.onClick.AddListener(SetPause);

        foreach (var item in ButtonResume)
        {
            item.onClick.AddListener(SetResume);
        }

        ButtonOptions.onClick.AddListener(SetOptions);
        ButtonBackOptions.onClick.AddListener(BackOptions);

        foreach (var item in ButtonExit)
        {
            item.onClick.AddListener(SetExit);
        }

        ResetButton.onClick.AddListener(ResetGame);

        SelectMapMenu.targetLoader = PanelL.gameObject;

        PausePanel.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        // Slot spacing follows the current screen width. With coefficient 1 on a 1920-pixel
        // screen, the hidden options panel rests 1920 units to the right of the centre panel.
        WidthSpace = Screen.width * ScreenCoefficient;

        if (!GameOverState)
        {
            CameraBlur.enabled = PauseState;
        }
        else
        {
            CameraBlur.enabled = true;
        }

        SetPanelsPosition();

        if (!GameOverState)
        {
            GamePlayPanel.SetActive(PauseState == false);
            PausePanel.SetActive(PauseState);
            PanelGameOver.SetActive(false);
            // Options-panel visibility follows PauseState, not OptionsState; OptionsState only
            // changes which slot each panel slides to.
            PanelOptions.SetActive(PauseState == true);
        }
        else
        {
            GamePlayPanel.SetActive(false);
            PausePanel.SetActive(false);
            // Game over forces GamePause on every frame, so a resume click during game over is
            // overridden on the next frame.
            GMI.GamePause = true;
            PanelOptions.SetActive(false);
            PanelGameOver.SetActive(true);
        }

        if (GMI.Player.Dead)
        {
            StartCoroutine("WaitToGameOver");
        }
    }

    void SetPanelsPosition()
    {
        // Panels move toward the current slots before the indices are updated, so a change to
        // OptionsState starts moving them one frame later. When OptionsState is true, the centre
        // targets x + WidthSpace and the options panel targets x, so the two swap places.
        PanelCenterPause.anchoredPosition = Vector2.MoveTowards(PanelCenterPause.anchoredPosition, new Vector2(StartPosition.x + (WidthSpace * CenterIndex), StartPosition.y), SmoothSpeed * Time.deltaTime * 75);

        PanelOptionsPause.anchoredPosition = Vector2.MoveTowards(PanelOptionsPause.anchoredPosition, new Vector2(StartPosition.x + (WidthSpace * OptionsIndex), StartPosition.y), SmoothSpeed * Time.deltaTime * 75);

        if (OptionsState)
        {
            CenterIndex = 1;
            OptionsIndex = 0;
        }
        else
        {
            CenterIndex = 0;
            OptionsIndex = 1;
        }
    }

    IEnumerator WaitToGameOver()
    {
        yield return new WaitForSeconds(GMI.GameOverTime);
        GMI.gameOverState = true;
        GameOverState = true;
    }

    void SetPause()
    {
        PauseState = true;
        GMI.GamePause = PauseState;
    }

    void SetResume()
    {
        PauseState = false;
        GMI.GamePause = PauseState;
    }

    void SetOptions()
    {
        OptionsState = true;
    }

    void BackOptions()
    {
        OptionsState = false;
    }

    public void Revive()
    {
        // Stopping by name only affects coroutines started by name, which is how Update starts
        // WaitToGameOver.
        StopCoroutine("WaitToGameOver");
        GameOverState = false;
    }

    void SetExit()
    {
        CallEvent();

        StartCoroutine(LoadMenuLevel());

        // StartCoroutine runs LoadMenuLevel up to its first yield, so the asynchronous load has
        // already started when the coins and gems are banked in this same frame.
        ItemsManager.AddStaticCoins(GameManagerIsometric.Coins);
        ItemsManager.AddStaticGems(GameManagerIsometric.Gems);

        CrossPlatformInputManager.UnRegisterVirtualAxis("Vertical");
        CrossPlatformInputManager.UnRegisterVirtualAxis("Horizontal");
        CrossPlatformInputManager.UnRegisterVirtualAxis("Mouse X");
        CrossPlatformInputManager.UnRegisterVirtualAxis("Mouse Y");
    }

    protected virtual void CallEvent()
    {
        // The handler is copied to a local first, so an unsubscribe between the null check and the
        // call cannot leave a null delegate to invoke.
        var handler = ExitSceneEvent;
        if (handler != null)
        {
            handler(this, new EventArgs());
        }
    }

    IEnumerator LoadMenuLevel()
    {
        PanelL.SetTips();
        PanelL.SetRenderers(true);

        AOperator = SceneManager.LoadSceneAsync(ManagerScene);

        while (!AOperator.isDone)
        {
            yield return new WaitForSeconds(0.1f);
            // AsyncOperation.progress reports loading only up to 0.9 before scene activation, so
            // the 0.1 offset lets the bar reach full.
            PanelL.SetValues(AOperator.progress + 0.1f);
        }
    }

    void ResetGame()
    {
        // Reset unregisters the same four axes as exit before synchronously reloading SceneName.
        CrossPlatformInputManager.UnRegisterVirtualAxis("Vertical");
        CrossPlatformInputManager.UnRegisterVirtualAxis("Horizontal");
        CrossPlatformInputManager.UnRegisterVirtualAxis("Mouse X");
        CrossPlatformInputManager.UnRegisterVirtualAxis("Mouse Y");
        SceneManager.LoadScene(SceneName);
    }
}
