/*
 * Shows one daily mission as a UI row with its icon, description, coin and XP rewards, a progress
 * bar and a reward button. SetMissionPanel stores the mission data and fills the static texts, and
 * Start captures the button colors and draws the first state through InitializeValues. After that,
 * Update polls the quantity given to SetValues and the progressive flag, and redraws the bar,
 * check mark and button when they change. It marks the shared DMission object Complete once the
 * target is reached. A click on the reward button passes both reward amounts and this panel to the
 * RewardAction singleton.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RectTransform))]
public class MissionPanel : MonoBehaviour {

	public Image ImageMission, ImageCheck;
	public Text TextMissionInfo;
	private Sprite targetsprite;
	private string MissionInfo;

	[Space(10)]
	public Scrollbar ScrollProgress;
	public Text TextShowProgress;

	[Space(5)]
	public Text TextCoinReward, TextXPReward;

	[Space(10)]
	public Button RewardButton;
	public Image[] ImagesButton;
	[Space(5)]
	public Color[] UnabledColor = new Color[]{Color.gray};
	/// <summary>
	/// Colors the button images had at Start; they are put back whenever the reward can be claimed
	/// or the mission is not progressive.
	/// </summary>
	private Color[] StartColor;


	/// <summary>
	/// LastQuantity is the quantity drawn at the last refresh; Update redraws the progress only
	/// when currentQuantity differs from it.
	/// </summary>
	private int currentQuantity, targetQuantity, coinR, experienceR, LastQuantity;
	private RewardAction RA;

	/// <summary>
	/// LastProgressive plays the same role for isProgressive, so a change of mission kind is picked
	/// up on the next frame.
	/// </summary>
	private bool isProgressive, LastProgressive;

	public int IndexMission{ get;set; }
	public DailyMissionManager.DMission DMissionInfo{ get;set; }

	void Start () {

		RewardButton.onClick.AddListener (RewardClick);

		RA = RewardAction.RAaction;

		// Seeding it here means Update waits for a real change, because InitializeValues below
		// already draws the current values.
		LastQuantity = currentQuantity;

		StartColor = new Color[ImagesButton.Length];
		for (int i = 0; i < ImagesButton.Length; i++) {
			StartColor [i] = ImagesButton [i].color;
		}

		ImageCheck.enabled = currentQuantity == targetQuantity;
		LastProgressive = isProgressive;
		InitializeValues ();

	}

	void InitializeValues () {
		if (isProgressive) {
			// The float cast avoids integer division: 3 of 5 gives size 0.6 and text "3 / 5",
			// while 7 of 5 gives size 1 and text "0 / 0".
			ScrollProgress.size = currentQuantity <= targetQuantity ? (float)currentQuantity / (float)targetQuantity : 1;
			TextShowProgress.text = currentQuantity <= targetQuantity ? string.Format ("{0} / {1}", currentQuantity, targetQuantity) : "0 / 0";

			// The flag is written into the shared DMission object, so any other holder of that
			// object sees the mission as complete.
			if (currentQuantity >= targetQuantity) {
				DMissionInfo.Complete = true;
			}

			// In a progressive mission the button appears only at exact equality, so 7 of 5 sets
			// Complete but still hides the button.
			if (isProgressive) {
				RewardButton.gameObject.SetActive (currentQuantity == targetQuantity);
				RewardButton.image.raycastTarget = currentQuantity == targetQuantity ? true : false;
			} else {
				RewardButton.gameObject.SetActive (DMissionInfo.Complete);
				RewardButton.image.raycastTarget = DMissionInfo.Complete ? true : false;
			}
			UpdateButtonsColors ();
	
		}

		// The bar is shown only for progressive missions; non-progressive ones rely on the check
		// image alone.
		ScrollProgress.gameObject.SetActive (isProgressive);

		if (isProgressive) {
			ImageCheck.enabled = currentQuantity == targetQuantity;
		} else {
			ImageCheck.enabled = DMissionInfo.Complete;
		}
	}
	
	void Update () {

		if (isProgressive && LastQuantity != currentQuantity) {
			ScrollProgress.size = currentQuantity <= targetQuantity ? (float)currentQuantity / (float)targetQuantity : 1;
			TextShowProgress.text = currentQuantity <= targetQuantity ? string.Format ("{0} / {1}", currentQuantity, targetQuantity) : "0 / 0";

			if (currentQuantity >= targetQuantity) {
				DMissionInfo.Complete = true;
			}

			UpdateButtonsColors ();

			LastQuantity = currentQuantity;
		} 

		if (LastProgressive != isProgressive) {
			ScrollProgress.gameObject.SetActive (isProgressive);
			UpdateButtonsColors ();

			if (isProgressive) {
				ImageCheck.enabled = currentQuantity == targetQuantity;
			} else {
				ImageCheck.enabled = DMissionInfo.Complete;
			}

			LastProgressive = isProgressive;
		}

		// This runs every frame, so a CompleteMission call on a non-progressive mission shows the
		// button on the next frame.
		if (isProgressive) {
			RewardButton.gameObject.SetActive (currentQuantity == targetQuantity);
			RewardButton.image.raycastTarget = currentQuantity == targetQuantity ? true : false;

		} else {
			RewardButton.gameObject.SetActive (DMissionInfo.Complete);
			RewardButton.image.raycastTarget =  DMissionInfo.Complete ? true : false;
		}
	}

	/// <summary>
	/// Button images turn to UnabledColor only while a progressive mission is short of its exact
	/// target; every other case restores StartColor.
	/// </summary>
	void UpdateButtonsColors () {
		for (int i = 0; i < ImagesButton.Length; i++) {
			if (isProgressive) {
				if (currentQuantity == targetQuantity) 
				{
					ImagesButton [i].color = StartColor [i];
				} else {
					ImagesButton [i].color = UnabledColor [i];
				}
			} else {
				ImagesButton [i].color = StartColor [i];
			}
		}
	}

	public void CompleteMission () {
		DMissionInfo.Complete = true;
	}

	/// <summary>
	/// Call this before Start runs so that InitializeValues draws these values on the first frame;
	/// isProgressive comes from the mission itself.
	/// </summary>
	public void SetMissionPanel (Sprite spriteMission, string missionInfo, int quantity, int TargetQuantity, int coinReward, int experienceReward, int indexM, DailyMissionManager.DMission dMission) {
		targetsprite = spriteMission;
		MissionInfo = missionInfo;
		currentQuantity = quantity;
		targetQuantity = TargetQuantity;
		coinR = coinReward;
		experienceR = experienceReward;
		IndexMission = indexM;
		DMissionInfo = dMission;
		isProgressive = dMission.IsProgressive;
		
		UpdateUI ();
	}

	void UpdateUI () {
		ImageMission.sprite = targetsprite;
		// A null description is shown as an empty label.
		TextMissionInfo.text = MissionInfo != null ? MissionInfo : string.Empty;

		TextCoinReward.text = string.Format ("+{0}",coinR);
		TextXPReward.text = string.Format ("+{0}", experienceR);
	}

	/// <summary>
	/// Only stores the value; Update notices the change against LastQuantity and redraws.
	/// </summary>
	public void SetValues (int Value) {
		currentQuantity = Value;
	}

	/// <summary>
	/// Index 0 returns the current quantity and 1 returns the target; any other index returns 0.
	/// </summary>
	public int GetValues (int index) {
		int ret = 0;
		if (index == 0) {
			ret = currentQuantity;
		} else if (index == 1) {
			ret = targetQuantity;
		}
		return ret;
	}

	void RewardClick () {
		// Reward types 0 and 1 pair with the coin and XP amounts; passing this panel lets
		// RewardAction remove the mission once its panels close.
		RA.SetRewardAction (new int[]{0, 1}, new int[]{ coinR, experienceR }, this);
	}
}
