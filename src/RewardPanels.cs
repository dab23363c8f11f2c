/*
 * Claim button of one reward panel. SetRewardValues stores the reward type and amount and rebinds
 * the click. A click adds coins for type 0 or XP for type 1, then spawns the floating amount at
 * the button's screen position.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardPanels : MonoBehaviour {
	
	public int RewardIndex;
	public int RewardValue;

	[Space(5)]
	public Color textRewardColor;

	[Space(10)]
	public Button RewardButton;

	private ItemsManager IM;
	private RewardActionEffect RAE;

	void Start () {
		IM = ItemsManager.IManager;
		RAE = RewardActionEffect.RAEffect;
	}
	
	void Update () {
	
	}

	public void SetRewardValues (int index, int value) {
		RewardIndex = index;
		RewardValue = value;

		// Clearing old listeners keeps a reused panel from granting earlier rewards as well.
		RewardButton.onClick.RemoveAllListeners ();
		RewardButton.onClick.AddListener (
			() => {GetReward(RewardIndex, RewardValue, textRewardColor);}
		);
	}

	void GetReward (int indexValue, int value, Color color) {

		if (indexValue == 0) {
			IM.AddCoins (value);
		} else if (indexValue == 1) {
			LevelManager.AddXp (value);
			Debug.Log ("XP added");
		}

		// The button's world position is turned into screen pixels, which becomes the start point
		// of the floating text.
		RAE.RewardEffect (value.ToString (), (Vector2)Camera.main.WorldToScreenPoint (RewardButton.transform.position), color);
			
	}

}
