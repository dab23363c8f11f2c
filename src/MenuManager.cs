using System.Collections;
using UnityEngine;
using UnityEngine.UI;

//Main menu system, handles the movement between, and controls the panels FADING
public class MenuManager : MonoBehaviour
{

    [Space(10), Header("Panels")]
    public MenuPanel PrincipalPanel;
    public MenuPanel PlayPanel;
    public MenuPanel OptionsPanel;
    public MenuPanel CreditsPanel;
    public MenuPanel ShopPanel;
    public MenuPanel TrophyPanel;
    public MenuPanel CharacterAndWeaponsPanel;
    public MenuPanel StatsPanel;
    MenuPanel[] AllPanels;

    [Space(10), Header("Buttons")]
    public Button[] PlayButton;                  //Main menu 
    public Button PlayBackButton;                //Play menu 
    [Space(5)]
    public Button OptionsButton;                 //options button
    public Button OptionsBackButton;             //Back to main menu
    [Space(5)]
    public Button CreditsButton;                //Credits button
    public Button CreditsBackButton;             //Back to main menu
    [Space(5)]
    public Button StatsButton;                  //Stats button
    public Button StatsBackButton;               //Back to main menu 
    [Space(5)]
    public Button TrophyButton;
    public Button TrophyBackButton;
    [Space(5)]
    public Button CWButton;                     //Character and weapons menu button
    public Button CWBackButton;                  //Back to main menu
    [Space(5)]
    public Button ShopButton;
    public Button ShopBackButton;

    [Header("Settings")]
    public float TransitionTime = 0.5f;  //TIME BETWEEN PANELS
    public float FadeDuration = 1.5f; //Fade duration
    public Color FadeColor = Color.white; //Fade color
    private Fade FadeM;

    private bool SetT; //Used for transition

    private MenuPanel CurrentOutP; //Current OUT panel
    private MenuPanel CurrentInP; //Current IN panel
    private MenuPanel BackPanel; //Current Back panel
    private MenuPanel CurrentPanel; //Current panel


    // Use this for initialization
    void Start()
    {
        FadeM = Fade.FadeManager;

        //Set default panels
        BackPanel = PrincipalPanel;
        CurrentPanel = PrincipalPanel;

        //Transition between panels
        foreach (Button CurrentButton in PlayButton)
        {
            // Several buttons can open the play panel, and each one gets the same listener.
            CurrentButton.onClick.AddListener(SetPlay);
        }

        PlayBackButton.onClick.AddListener(SetPlayBack);

        OptionsButton.onClick.AddListener(SetOptions);
        OptionsBackButton.onClick.AddListener(SetOptionsBack);

        CreditsButton.onClick.AddListener(SetCredits);
        CreditsBackButton.onClick.AddListener(SetCreditsBack);

        StatsButton.onClick.AddListener(SetStats);
        StatsBackButton.onClick.AddListener(SetStatsBack);

        TrophyButton.onClick.AddListener(SetTrophy);
        TrophyBackButton.onClick.AddListener(SetTrophyBack);

        CWButton.onClick.AddListener(SetCW);
        CWBackButton.onClick.AddListener(SetCWBack);

        ShopButton.onClick.AddListener(SetShop);
        ShopBackButton.onClick.AddListener(SetShopBack);

        // This is only read by SetPanels, which cannot run before a button click sets SetT.
        AllPanels = new MenuPanel[] {PrincipalPanel,PlayPanel,OptionsPanel,CreditsPanel, ShopPanel, TrophyPanel, CharacterAndWeaponsPanel,StatsPanel };
    }

    // Update is called once per frame
    void Update()
    {
        // While SetT is true, a new SetPanels run starts every frame. The first run to finish
        // clears SetT, and the else branch then stops the remaining runs by name.
        if (SetT)
        {
            // The string form is needed so that StopCoroutine("SetPanels") can stop these runs.
            StartCoroutine("SetPanels");
        }
        else
        {
            StopCoroutine("SetPanels");
        }
    }

    //Coroutine for closing the OUT panel and opening the IN panel
    IEnumerator SetPanels()
    {
        // The wait lets the fade started in SetTransition cover the screen before the panels swap.
        yield return new WaitForSeconds(TransitionTime); //Wait for transition

        // SetTransition must have set CurrentOutP and CurrentInP before SetT becomes true, or
        // these calls hit null.
        CurrentOutP.Close();
        CurrentInP.Open();

        // Every panel except the incoming one is closed, so panels not named as OUT end up hidden
        // too.
        foreach(MenuPanel CP in AllPanels)
        {
            if(CP != CurrentInP)
            {
                CP.Close(); //Close all panels
            }
        }

        // Clearing the flag lets Update stop the other pending runs on the next frame.
        SetT = false;
    }

    /*Establish the panel transition, the principal behaviour
    * This FADE THE SCREEN
    * open the IN panel and close OUT panel
    * */
    void SetTransition(MenuPanel OutP, MenuPanel InP)
    {
        CurrentOutP = OutP;
        CurrentInP = InP;

        //Start fade
        FadeM.SetFade(1f,FadeDuration,FadeColor,0);

        //Begin transition timer
        SetT = true;
    }

    #region Menu Panels
    // Play Menu Functions
    void SetPlay()
    {
        SetTransition(PrincipalPanel, PlayPanel);

        // Forward handlers record the previous and current panel. Back handlers only run the
        // transition and leave both fields as they are.
        BackPanel = CurrentPanel;
        CurrentPanel = PlayPanel;
    }

    void SetPlayBack()
    {
        SetTransition(PlayPanel, PrincipalPanel);
    }


    // Options Menu Functions
    void SetOptions()
    {
        SetTransition(PrincipalPanel, OptionsPanel);

        BackPanel = CurrentPanel;
        CurrentPanel = OptionsPanel;
    }

    void SetOptionsBack()
    {
        SetTransition(OptionsPanel, PrincipalPanel);
    }


    // Credits Menu Functions
    void SetCredits()
    {
        SetTransition(PrincipalPanel,CreditsPanel);

        BackPanel = CurrentPanel;
        CurrentPanel = CreditsPanel;
    }

    void SetCreditsBack()
    {
        SetTransition(CreditsPanel, PrincipalPanel);
    }

    void SetStats()
    {
        SetTransition(PrincipalPanel, StatsPanel);

        BackPanel = CurrentPanel;
        CurrentPanel = StatsPanel;
    }

    void SetStatsBack()
    {
        SetTransition(StatsPanel, PrincipalPanel);
    }

    void SetTrophy()
    {
        SetTransition(PrincipalPanel,TrophyPanel);

        BackPanel = CurrentPanel;
        CurrentPanel = TrophyPanel;
    }

    void SetTrophyBack()
    {
        SetTransition(TrophyPanel, PrincipalPanel);
    }

    void SetCW()
    {
        SetTransition(PrincipalPanel,CharacterAndWeaponsPanel);

        BackPanel = CurrentPanel;
        CurrentPanel = CharacterAndWeaponsPanel;
    }

    void SetCWBack()
    {
        SetTransition(CharacterAndWeaponsPanel, PrincipalPanel);
    }

    void SetShop()
    {
        SetTransition(PrincipalPanel, ShopPanel);

        BackPanel = CurrentPanel;
        CurrentPanel = ShopPanel;
    }

    void SetShopBack()
    {
        SetTransition(ShopPanel, PrincipalPanel);
    }
    #endregion
}
