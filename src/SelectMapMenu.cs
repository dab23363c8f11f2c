/*
 * Drives the map selection screen. The arrow buttons step the static CurrentMap through
 * SceneNames, Update recomputes lock state, panels and button visibility every frame, and the
 * Start button loads the chosen scene asynchronously behind a fade and a tips panel. A map at
 * index i above 0 counts as unlocked when the map before it has at least MapStarsRequire[i] stars
 * in MapsData. The lock panels, lock sprites, Start button and LoadMap all apply this same rule.
 * The per-map inspector arrays are indexed by map number and must cover every index up to
 * SceneNames.Length - 1.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using System.Collections;

public class SelectMapMenu : MonoBehaviour
{
    public static event UnityAction<int> OnMapChanged;

    public static SelectMapMenu SMMenu;

    GeneralMenu GMenu;

    public static GameObject targetLoader;

    public static string[] StaticSceneNames;

    [TextArea]
    public string[] MapDescriptions;

    /// <summary>
    /// Static, so the chosen map survives scene loads within a session. In this class it changes
    /// only through ChangeRight and ChangeLeft, which keep it between 0 and SceneNames.Length - 1.
    /// </summary>
    public static int CurrentMap;

    public Transform[] MapsPoints;

    [Space(10)]
    public FadeManager FManager;

    public LoadPanel ContentTipsPanel;

    public Transform UIViewSelectedMap;

    [Space(10)]

    [Header("Locks")]

    public GameObject panelLock;

    public int[] MapStarsRequire;

    public SpriteRenderer[] SpritesLock;

    public SpriteRenderer[] SpritesMapsIcons;

    public string PrefixRequire= "Require";

    public string[] SceneNames = new string[]
    {
        "Cementery"
    };//Create In inspector by maps names

    public string[] MapsNames = new string[]
    {
        "Cemetery","Laboratory","White House"
    };

    public string[] MapMessage;//Create In inspector by Maps

    [Space(5)]

    public GameObject InfoPanel;

    public GameObject RequirePanel;

    [Space(10)]

    public Image ImageMap;

    public Sprite[] MapsSprites;

    public Text TextMap;

    [Space(5)]

    public Text TextMapDescription;

    [Space(5)]

    public Text TextBestWave;

    public Text TextStars;

    [Space(5)]

    public Text TextRequireStars;

    [Space(10)]

    public Button ButtonSelectMap;

    public Button ButtonBackSelectMap;

    [Space(5)]

    public Button ButtonStart;

    public Button ButtonRight;

    public Button ButtonLeft;

    [Space(5)]

    public Button ButtonInfo;

    [Space(10)]

    public DynamicPanel[] MapPanels;

    public DynamicPanel PanelInfo;

    public static AsyncOperation Progress;

    bool State;

    /// <summary>
    /// state and isSelectingMap both expose State, which is true from SetMapSelect until BackMap.
    /// </summary>
    public bool state
    {
        get
        {
            return State;
        }
    }
     
    public bool isSelectingMap
    {
        get
        {
            return State;
        }
    }

    bool LoadS;

    /// <summary>
    /// Remembers that UIViewSelectedMap was already snapped into place during its current active
    /// period. Update clears it when the view hides.
    /// </summary>
    bool fix;

    public float SmoothSpeed = 10f;

    public float TimeToLoad = 2f;

    /// <summary>
    /// Awake runs before any Start, so SMMenu is set and the tips panel and Start button are hidden
    /// before the first frame.
    /// </summary>
    void Awake()
    {
        SMMenu = this;
        ContentTipsPanel.SetRenderers(false);
        ButtonStart.gameObject.SetActive(false);
    }

    // Use this for initialization
    void Start()
    {
        UIViewSelectedMap.gameObject.SetActive(false);
        GMenu = GeneralMenu.GMenu;
        ButtonSelectMap.onClick.AddListener(SetMapSelect);
        ButtonBackSelectMap.onClick.AddListener(BackMap);
        ButtonStart.onClick.AddListener(LoadMap);
        ButtonRight.onClick.AddListener(ChangeRight);
        ButtonLeft.onClick.AddListener(ChangeLeft);
        ButtonInfo.onClick.AddListener(SetInfo);
        //------------------------
        for (int i = 0; i < SceneNames.Length; i++)
        {
            // Loads saved data for each map in SceneNames before SetStarsRequire and before Update
            // reads MapsData.MapsD by index.
            MapsData.LoadSaveData(i);
        }
        //------------------------
        MapsData.SetStarsRequire(MapStarsRequire);

        targetLoader = ContentTipsPanel.gameObject;

        StaticSceneNames = SceneNames;

        SetInCorrectPosition();
    }

    /// <summary>
    /// Refreshes the labels, marker position and preview image for CurrentMap on every physics
    /// step, not only when the map changes.
    /// </summary>
    void FixedUpdate()
    {
        //------------------------
        TextMap.text = MapsNames[CurrentMap];
        //------------------------
        TextMapDescription.text = MapDescriptions[CurrentMap];
        TextBestWave.text = MapsData.MapsD[CurrentMap].BestWaveCount.ToString();
        TextStars.text = MapsData.MapsD[CurrentMap].StarsCount.ToString();
        UIViewSelectedMap.position = MapsPoints[CurrentMap].position;
        ImageMap.sprite = MapsSprites[CurrentMap];
        //------------------------
    }

    void Update()
    {
        if (CurrentMap > 0)
        {
            // Example: with MapStarsRequire[2] = 3 and 2 stars on map 1, map 2 shows panelLock and
            // RequirePanel and hides InfoPanel. With 3 stars it is the reverse.
            panelLock.SetActive(MapsData.MapsD[CurrentMap - 1].StarsCount < MapStarsRequire[CurrentMap]);
            InfoPanel.SetActive(MapsData.MapsD[CurrentMap - 1].StarsCount >= MapStarsRequire[CurrentMap]);
            RequirePanel.SetActive(MapsData.MapsD[CurrentMap - 1].StarsCount < MapStarsRequire[CurrentMap]);
            if (TextRequireStars)
            {
                TextRequireStars.text = string.Format("{0} {1}", PrefixRequire, MapStarsRequire[CurrentMap]);
            }

        }
        else
        {
            // Map 0 never needs stars, so it is always open and its Start button is forced
            // visible.
            panelLock.SetActive(false);
            InfoPanel.SetActive(true);
            RequirePanel.SetActive(false);
            ButtonStart.gameObject.SetActive(true);
        }
        //-----------LockSprites--------
        for (int i = 0; i < SpritesLock.Length; i++)
        {
            // The first lock sprite is always hidden and always gets SetScale true. Every other
            // lock sprite shows while its map is locked, and gets SetScale true only when it
            // belongs to CurrentMap.
            if (i > 0)
            {
                SpritesLock[i].enabled = MapsData.MapsD[i - 1].StarsCount < MapStarsRequire[i];

                if (CurrentMap == i)
                {
                    SpritesLock[i].SendMessage("SetScale", true, SendMessageOptions.DontRequireReceiver);
                }
                else
                {
                    SpritesLock[i].SendMessage("SetScale", false, SendMessageOptions.DontRequireReceiver);
                }
            }
            else
            {
                SpritesLock[i].enabled = false;
                SpritesLock[i].SendMessage("SetScale", true, SendMessageOptions.DontRequireReceiver);
            }
        }
        //---------IconsSprites---------
        for (int i = 0; i < SpritesLock.Length; i++)
        {
            // Each map icon shows exactly when its lock sprite is hidden.
            SpritesMapsIcons[i].enabled = !SpritesLock[i].enabled;
        }
        //---------------------------
        if (!LoadS)
        {
            UIViewSelectedMap.gameObject.SetActive(State);
        }
        //---------------FIX-------------
        if (UIViewSelectedMap.gameObject.activeSelf)
        {
            if (!fix)
            {
                SetInCorrectPosition();
                fix = true;
            }
        }
        else
        {
            fix = false;
        }
        //---------------OpenPanels-------------
        foreach (DynamicPanel a in MapPanels)
        {
            if (State)
            {
                a.OpenPanel();
            }
            else
            {
                a.ClosePanel();
                PanelInfo.ClosePanel();
            }
        }
        //---------------
        SetRightAndLeftButtons();
        //---------------
        if (LoadS)
        {
            FManager.SetFade(true);
        }
        else
        {
            FManager.SetFade(false);
        }
        //---------------
    }
    void SetInCorrectPosition()
    {
        UIViewSelectedMap.position = MapsPoints[CurrentMap].position;
    }
    void SetRightAndLeftButtons()
    {
        if (CurrentMap > 0)//Left button
        {
            ButtonLeft.gameObject.SetActive(true);
        }
        else
        {
            ButtonLeft.gameObject.SetActive(false);
        }
        //-------------------
        if (CurrentMap < SceneNames.Length - 1)//Right button
        {
            ButtonRight.gameObject.SetActive(true);
        }
        else
        {
            ButtonRight.gameObject.SetActive(false);
        }
        //-------------------
    }
    /// <summary>
    /// Opens the selection view and sets the Start button's visibility by the unlock rule, since
    /// Update forces it on only for map 0.
    /// </summary>
    void SetMapSelect()
    {
        State = true;
        GMenu.SetPanel(true);
        //----------reset stars of maps--------
        if (CurrentMap > 0)
        {
            ButtonStart.gameObject.SetActive(MapsData.MapsD[CurrentMap - 1].StarsCount >= MapStarsRequire[CurrentMap]);
        }
        else
        {
            ButtonStart.gameObject.SetActive(true);
        }
        //------------------------------------
    }
    void BackMap()
    {
        State = false;
        GMenu.SetPanel(false);
    }
    /// <summary>
    /// Checks the unlock rule again before loading, so calling this on a locked map does nothing.
    /// </summary>
    void LoadMap()
    {
        if (CurrentMap > 0)
        {
            if (MapsData.MapsD[CurrentMap - 1].StarsCount >= MapStarsRequire[CurrentMap])
            {
                LoadS = true;
                ContentTipsPanel.SetLock(true);
                StartCoroutine(LoadScene());
            }
        }
        else
        {
            LoadS = true;
            ContentTipsPanel.SetLock(true);
            StartCoroutine(LoadScene());
        }
    }
    /// <summary>
    /// Hides the view and waits TimeToLoad seconds for the fade. It then shows the tips panel and
    /// starts loading SceneNames[CurrentMap]. Every 0.1 seconds it passes the load progress plus
    /// 0.1 to the panel until the operation is done, then clears LoadS.
    /// </summary>
    IEnumerator LoadScene()
    {
        UIViewSelectedMap.gameObject.SetActive(false);
        //---------FadeToBlack---------
        yield return new WaitForSeconds(TimeToLoad);
        //-----------------------------
        ContentTipsPanel.SetRenderers(true);
        //--------Start------------
        Progress = SceneManager.LoadSceneAsync(SceneNames[CurrentMap]);
        ContentTipsPanel.SetValues(Progress.progress);
        while (!Progress.isDone)
        {
            yield return new WaitForSeconds(0.1F);
            ContentTipsPanel.SetValues(Progress.progress + 0.1F);
        }
        LoadS = false;
    }
    void ChangeRight()
    {
        if (CurrentMap < SceneNames.Length - 1)
        {
            // CallEvent gets the new index before CurrentMap is incremented, so OnMapChanged
            // handlers that read CurrentMap still see the old map.
            CallEvent(CurrentMap + 1);
            CurrentMap++;
        }
    }
    void ChangeLeft()
    {
        if (CurrentMap > 0)
        {
            CallEvent(CurrentMap - 1);
            CurrentMap--;
        }
    }
    /// <summary>
    /// Sets the Start button's visibility for MapIndex by the unlock rule, then invokes
    /// OnMapChanged with MapIndex if anything has subscribed.
    /// </summary>
    void CallEvent(int MapIndex)
    {
        UnityAction<int> handler = OnMapChanged;

        if(MapIndex > 0)
        {
            ButtonStart.gameObject.SetActive(MapsData.MapsD[MapIndex - 1].StarsCount >= MapStarsRequire[MapIndex]);
        }
        else
        {
            ButtonStart.gameObject.SetActive(true);
        }

        if(handler != null)
        {
            handler(MapIndex);
        }
    }
    void SetInfo()
    {
        PanelInfo.OpenClose();
    }
}
