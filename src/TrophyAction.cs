/*
 * Shows a trophy notification. SetTrophyAction fills the texts and image, pays the coin and XP
 * rewards at once, and opens PanelAction for ActionDuration seconds. Update opens or closes the
 * panel every frame according to State, which the ActionExecution coroutine sets and clears.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class TrophyAction : MonoBehaviour
{
    public static TrophyAction TAction;

    [Space(10)]

    public DynamicPanel PanelAction;

    bool State;

    [Space(10)]

    [Header("UI")]

    public Image ImageShow;

    public Text TextName;

    public Text TextInfo;

    [Space(10)]

    public Text TextCoins;

    public Text TextXP;

    public float ActionDuration = 1.5F;

    void Awake()
    {
        TAction = this;
    }

    void Start()
    {

    }

    void Update()
    {
        if (State)
        {
            PanelAction.OpenPanel();
        }
        else
        {
            PanelAction.ClosePanel();
        }
    }

    public void SetTrophyAction(string name, string Info, Sprite sprite, int coinsReward, int expReward)
    {
        TextName.text = name;
        TextInfo.text = Info;
        ImageShow.sprite = sprite;
        TextCoins.text = coinsReward.ToString();
        TextXP.text = expReward.ToString();

        //---------------------Execute---------------------
        ItemsManager.AddStaticCoins(coinsReward);
        LevelManager.AddXp(expReward);
        //-------------------------------------------------
        StartCoroutine(ActionExecution());
    }

    /// <summary>
    /// Overlapping calls each start their own coroutine. The first one to finish sets State false
    /// and closes the panel, even if a later notification began during its duration.
    /// </summary>
    IEnumerator ActionExecution()
    {
        State = true;
        yield return new WaitForSeconds(ActionDuration);
        State = false;
    }
}
