/*
 * Seeds the static cash and diamond totals from the Inspector values at Start and writes them to
 * two Text labels every frame. Any change to CurrentCash or CurrentDiamonds shows on the next
 * frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class GeneralGameManager : MonoBehaviour
{
    public static int CurrentCash;
    public static int CurrentDiamonds;
    public static GeneralGameManager GGManager;

    [Header("Settings")]
    public int Cash;
    public int Diamond;
    public Sprite CashSprite;
    public Sprite DiamondSprite;

    [Space(10)]
    [Header("UI")]
    public Text TextShowCash;
    public Text TextShowDiamond;

    void Awake()
    {
        GGManager = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        CurrentCash = Cash;
        CurrentDiamonds = Diamond;
    }

    // Update is called once per frame
    void Update()
    {
        // Cash gets a trailing dollar sign, so 250 is shown as "250$".
        TextShowCash.text = CurrentCash + "$";
        TextShowDiamond.text = CurrentDiamonds.ToString();
    }
}
