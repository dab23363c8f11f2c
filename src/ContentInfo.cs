/*
 * Opens and closes up to three DynamicPanels from a set of buttons. Every action button toggles
 * one shared State, and the Mode picks which panels follow it: all three, only gems, only coins,
 * or gems and coins. The center panel moves only in MoveAll. StartOpen opens all three at Start
 * and sets State to true, so the first click then closes them.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContentInfo : MonoBehaviour {

	public enum ContentInfoMode{MoveAll, OnlyGems, OnlyCoins, OnlyGemsAndCoins}

	public ContentInfoMode Mode;

    [Space(20f)]
	[SerializeField] DynamicPanel ContentGemsPanel, ContentCoinsPanel;

    [Space (10f)]
    [SerializeField] DynamicPanel CenterPanel;

    [Space(10f)]
    [SerializeField] UnityEngine.UI.Button[] ActionButtons;

    [Space(10f)]
    [SerializeField] bool StartOpen;

    bool State;

    public DynamicPanel contentGems { get { return ContentGemsPanel; } }

    public DynamicPanel contentCoinsPanel { get { return ContentCoinsPanel; } }

    public DynamicPanel centerPanel { get { return CenterPanel; } }

    public Button[] actionButtons { get { return ActionButtons; } }

	void Start()
    {

        if (StartOpen)
        {

            foreach (DynamicPanel PANEL in new DynamicPanel[] { ContentGemsPanel, ContentCoinsPanel, CenterPanel})
            {
                PANEL.OpenPanel();
                State = true;
            }

        }

		// All buttons share one handler and one State, so any of them closes what another opened.
		for(int i = 0; i < ActionButtons.Length; i++)
        {
			ActionButtons[i].onClick.AddListener(ActionEvent);
		}

    }

    void ActionEvent()
    {
        State = !State;
        switch (Mode)
        {
		case ContentInfoMode.MoveAll:
			MovePanels (true, true, true, State);
			break;

		case ContentInfoMode.OnlyGems:
			MovePanels (false, true, false, State);
			break;

		case ContentInfoMode.OnlyCoins:
			MovePanels(false, false, true, State);
			break;

		case ContentInfoMode.OnlyGemsAndCoins:
			MovePanels(false, true, true, State);
			break;

        }
    }
    /// <summary>
    /// Arguments are center, gems, coins: OnlyGems passes (false, true, false), so only
    /// ContentGemsPanel moves.
    /// </summary>
    void MovePanels(bool center, bool gems, bool coins, bool state)
    {
        if (state)
        {
            if(center){
                CenterPanel.OpenPanel();
            }

            if(gems){
                ContentGemsPanel.OpenPanel();
            }

            if(coins){
                ContentCoinsPanel.OpenPanel();
            }

		}else{

            if (center){
                CenterPanel.ClosePanel();
            }

			if(gems){
                ContentGemsPanel.ClosePanel();
			}

			if(coins){
                ContentCoinsPanel.ClosePanel();
			}

		}
    }
}
