/*
 * Shows a credits panel while a flag is set: the credits button sets it and any back button clears
 * it. Each frame, Update opens or closes the panel and toggles every background object to match.
 * The Trigger panel opens while GeneralMenu reports PanelState false and closes otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreditsManager : MonoBehaviour
{

    private static CreditsManager CManager;

    [SerializeField] private DynamicPanel Trigger, Panel;

    [SerializeField] private UnityEngine.UI.Button ButtonCredits;

    [Space(5f)]
    [SerializeField]
    UnityEngine.UI.Button[] ButtonBack;

    [Space(10f)]
    [SerializeField] private GameObject[] Background;

    GeneralMenu GMenu;

    private bool State;


    public static CreditsManager cManager { get { return CManager; } }

    public bool currentState { get { return State; } }

    void Awake()
    {
        CManager = this;

    }

    private void Start()
    {
        GMenu = GeneralMenu.GMenu;

        ButtonCredits.onClick.AddListener(Open);

        for(int i = 0; i < ButtonBack.Length; i++){

            ButtonBack[i].onClick.AddListener(BackCredits);
        }

    }

    private void Update()
    {

        if (State){ Panel.OpenPanel(); }
        else{ Panel.ClosePanel();}


        for (int i = 0; i < Background.Length; i++)
        {
            Background[i].SetActive(State);
        }

        // Uses GMenu, taken from the GeneralMenu singleton in Start.
        if (!GMenu.PanelState)
        {
            Trigger.OpenPanel();

        }else
        {
            Trigger.ClosePanel();

        }

    }



    void Open()
    {
        State = true;
    }

    void BackCredits()
    {
        State = false;
    }

}
