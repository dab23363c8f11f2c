/*
 * Shows reward pop-ups and, for missions, removes the rewarded mission afterwards. The
 * single-value overload fills the lone PanelReward, while the array overloads fill each
 * ActionPanels entry with a sprite and a "+value" text. They also hand the type and amount to that
 * entry's RewardPanels, whose button grants the reward. Update watches the panels' animation
 * states, hides the background once they are all off and then deletes and destroys any mission
 * panel that was passed in.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardAction : MonoBehaviour {

	/// <summary>
	/// Set in Awake so that other components can read it in their Start, as MissionPanel does.
	/// </summary>
	public static RewardAction RAaction;
	public GameObject BakgroundPanel;

	[Space(10)]
	public AnimationPanel PanelReward;
	public ActionPanels[] PanelRewards;

	public Image ImageReward;
	public Text TextRewardValue;


	public Sprite[] SpriteReward;

	private ItemsManager IM;

	private int[] currentIndex,CurrentRewards;
	private MissionPanel CurrentMP;

	void Awake () {
		RAaction = this;
	}

	void Start () {
		IM = ItemsManager.IManager;	
	}
	void Update () {
		// Pairs i and i+1 are checked, so with two panels only i = 0 runs; the background is
		// hidden once both states and PanelReward's state are false.
		for (int i = 0; i < PanelRewards.Length; i++) {
			if (i+1 < PanelRewards.Length) {
				if (!PanelRewards [i].AnimPanel.state && !PanelRewards[i+1].AnimPanel.state && (!PanelReward || !PanelReward.state)) {
					BakgroundPanel.SetActive (false);
					// Only set by the three-argument overload, so rewards shown without a mission
					// panel never delete a mission.
					if (CurrentMP) {
						DailyMissionManager.DeleteMission (CurrentMP, CurrentMP.DMissionInfo);
						Destroy (CurrentMP.gameObject);
					}
				} else {
					BakgroundPanel.SetActive (true);
				}
			} 
		}
	}

	public void SetRewardAction(int indexReward, int RewardValue) {
		// A missing sprite is logged, but the text and the panel are still shown.
		if (SpriteReward [indexReward]) {
			ImageReward.sprite = SpriteReward [indexReward];
		} else {
			Debug.LogError ("This reward doesnt exist");
		}
		// A value of 50 shows as "+50".
		TextRewardValue.text = string.Format ("+{0}",RewardValue.ToString ());
		PanelReward.Execute (0);
		BakgroundPanel.SetActive (true);
	}

	public void SetRewardAction (int[] indexReward, int[] RewardValue) {
		currentIndex = indexReward;
		CurrentRewards = RewardValue;
		for (int i = 0; i < PanelRewards.Length; i++)
		{
			PanelRewards [i].AnimPanel.Execute (0);
			// Here the sprite and the text both go to panel i, so indexReward needs as many
			// entries as PanelRewards and each entry must be a valid sprite index.
			PanelRewards [i].ImageReward.sprite = SpriteReward [indexReward [i]];
			PanelRewards [i].TextReward.text = string.Format ("+{0}", RewardValue [i].ToString ());
			// RewardPanels keeps this type and amount and applies them when its own button is
			// clicked.
			PanelRewards [i].RewardPanel.SetRewardValues (currentIndex [i], CurrentRewards [i]);
		}

	}

	public void SetRewardAction (int[] indexReward, int[] RewardValue, MissionPanel MissionP) {
		currentIndex = indexReward;
		CurrentRewards = RewardValue;
		for (int i = 0; i < PanelRewards.Length; i++)
		{
			PanelRewards [i].AnimPanel.Execute (0);
			PanelRewards [i].ImageReward.sprite = SpriteReward [indexReward [i]];
			PanelRewards [i].TextReward.text = string.Format ("+{0}", RewardValue [i].ToString ());
			PanelRewards [i].RewardPanel.SetRewardValues (currentIndex [i], CurrentRewards [i]);
		}
		// Update reads this once the panels have closed, to remove the rewarded mission.
		CurrentMP = MissionP;
	}

	/// <summary>
	/// Type 0 adds coins and type 1 adds XP; any other type does nothing.
	/// </summary>
	void AddReward (int indexValue, int value) {
		if (indexValue == 0) {
			IM.AddCoins (value);
		} else if (indexValue == 1) {
			LevelManager.AddXp (value);
		}
	}

	/// <summary>
	/// Groups one reward panel's animation, icon, text and claim button so they can be set up
	/// together in the inspector.
	/// </summary>
	[System.Serializable]
	public class ActionPanels {
		public AnimationPanel AnimPanel;
		public Image ImageReward;
		public Text TextReward;
		public RewardPanels RewardPanel;
	}
}
