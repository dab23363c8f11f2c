/*
 * Represents one trophy entry in a list. SetTrophy stores its name, sprite and rewards, SetActive
 * marks it earned, and both redraw the entry. An earned entry shows its sprite and hides the
 * reward texts, while an unearned one shows ClearSprite and the reward amounts. Clicking the
 * button hands the entry to TrophyProcessor.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class TrophyItem : MonoBehaviour
{
    public Image ImageTrophy;

    public Text TextName;

    [Space(5)]

    public Text TextCoinsR;

    public Text TextExpReward;

    [Space(10)]

    [TextArea]
    public string Description;

    /// <summary>
    /// Set only through SetTrophy and exposed read-only as CoinReward and XpReward.
    /// </summary>
    int coinReward;

    int expReward;

    public string SName
    {
        get;
        set;
    }

    public Sprite SSprite
    {
        get;
        set;
    }

    [Space(10)]

    public Sprite ClearSprite;

    bool Active;

    Button mainButton;

    TrophyManager TM;

    TrophyProcessor TP;

    public int CoinReward
    {
        get
        {
            return coinReward;
        }
    }

    public int XpReward
    {
        get
        {
            return expReward;
        }
    }

    /// <summary>
    /// Redraws the entry, so values set through SetTrophy or SetActive before this point still
    /// appear.
    /// </summary>
    void Start()
    {
        TM = TrophyManager.TManager;
        TP = TrophyProcessor.TProcessor;
        mainButton = GetComponent<Button>();
        mainButton.onClick.AddListener(SelectItem);
        CheckSprites();
        UpdateUI();
    }
    void CheckSprites()
    {
        if (Active)
        {
            ImageTrophy.sprite = SSprite;
        }
        else
        {
            ImageTrophy.sprite = ClearSprite;
        }
    }

    void UpdateUI()
    {
        TextName.text = SName;

        if (Active)
        {
            ImageTrophy.sprite = SSprite;
        }
        else
        {
            ImageTrophy.sprite = ClearSprite;
        }

        TextCoinsR.enabled = !Active;
        TextExpReward.enabled = !Active;

        if (TextCoinsR)
        {
            TextCoinsR.text = coinReward.ToString();
        }
        if (TextExpReward)
        {
            TextExpReward.text = expReward.ToString();
        }
    }

    /// <summary>
    /// TP is read in Start, so clicks rely on TrophyProcessor.TProcessor existing by then.
    /// </summary>
    void SelectItem()
    {
        TP.ProcessTrophy(this);
    }

    public void SetActive(bool State)
    {
        Active = State;
        UpdateUI();
    }

    public bool IsActive()
    {
        return Active;
    }

    public void SetTrophy(string name, Sprite sprite, int coinReward, int expReward)
    {
        SName = name;
        SSprite = sprite;
        this.coinReward = coinReward;
        this.expReward = expReward;
        UpdateUI();
    }
}
