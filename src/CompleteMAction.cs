/*
 * Shows a mission-complete popup. Either CompleteMission overload fills the icon, the name and the
 * "+N" reward texts, plays the sound and starts a coroutine that keeps ShowState true for Duration
 * seconds. Update opens or closes the DynamicPanel every frame from ShowState. The static CMAction
 * is assigned in Awake and points to the most recently awakened instance.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using System.Collections;

[RequireComponent(typeof(AudioSource))]
public class CompleteMAction : MonoBehaviour
{
	public static CompleteMAction CMAction;

	public float Duration = 2.5f;
	public DynamicPanel Panel;

	[Space(10)]
	public Image ImageMission;
	public Text TextMissionName;

	[Space(5)]
	public Text TextCoinReward;
	public Text TextXpReward;

	[Space(10)]
	public AudioClip CompleteSound;

	private bool ShowState;
	private AudioSource Audio;

	void Awake()
	{
		CMAction = this;
	}

	void Start()
	{
		Audio = GetComponent<AudioSource>();
	}

	void Update()
	{
		if (ShowState) {
			Panel.OpenPanel ();
		} else {
			Panel.ClosePanel ();
		}
	}

	public void CompleteMission(Sprite Icon, string missionName, int CoinReward, int XPReward)
	{
		ImageMission.sprite = Icon;
		TextMissionName.text = missionName;
		TextCoinReward.text = string.Format ("+{0}", CoinReward);
		TextXpReward.text = string.Format ("+{0}", XPReward);

		StartCoroutine (ShowPanel ());

		if (CompleteSound)
			Audio.PlayOneShot (CompleteSound);
	}

	public void CompleteMission(Sprite Icon, DailyMissionManager.DMission mission)
	{
		ImageMission.sprite = Icon;
		TextMissionName.text =mission.MissionName;
		TextCoinReward.text = string.Format ("+{0}", mission.CoinReward);
		TextXpReward.text = string.Format ("+{0}", mission.ExperienceReward);

		StartCoroutine (ShowPanel ());

		if (CompleteSound)
			Audio.PlayOneShot (CompleteSound);
	}

	/// <summary>
	/// Overlapping calls start separate coroutines. The earliest one to finish clears ShowState, so
	/// the panel can close sooner than Duration after the latest call.
	/// </summary>
	IEnumerator ShowPanel()
	{
		ShowState = true;

		yield return new WaitForSeconds (Duration);

		ShowState = false;
	}
}
