/*
 * Shows a level-up panel. SetNewLevel fills the old and new levels' shield, icon and label from
 * LevelManager, plays a sound, and raises a flag that Update copies into the panel's visibility
 * every frame. Continue destroys the UItem entries under ContentUItems and lowers the flag.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(AudioSource))]
public class NextLevelUnlocked : MonoBehaviour
{
	public static NextLevelUnlocked NLUlocked;
	public GameObject Panel;
	public RectTransform ContentUItems;
	UItem[] UItems;

	[Space(10)] public Button ContinueButton;

	[Space(10)] public Image ImageShieldCurrentLevel;
	public Image ImageIconCLevel;
	public Text TextCurrentLevel;

	[Space(5)] public Image ImageShieldTargetLevel;
	public Image ImageIconTLevel;
	public Text TextTargetLevel;

	[Space(10)] public Sprite[] Shields = new Sprite[4];
	public Sprite[] SpriteLevels = new Sprite[20];
	bool LUnlockState;

	[Space(10)] public AudioClip NextLevelSound;
	LevelManager LM;
	AudioSource Audio;

	void Awake()
	{
		NLUlocked = this;
		Audio = GetComponent<AudioSource> ();
	}
	// Use this for initialization
	void Start ()
	{
		ContinueButton.onClick.AddListener (Continue);
		Panel.SetActive (false);
		LM = LevelManager.LManager;
	}
	

	void Update ()
	{
		// Because this runs every frame, any Panel.SetActive call made elsewhere is overridden on
		// the next frame.
		Panel.SetActive (LUnlockState);
	}

	public void SetNewLevel(int lvl)
	{
		// LM is assigned in Start, so this method must not run before Start. For example, lvl 5
		// shows "Level 4" moving to "Level 5".
		ImageShieldCurrentLevel.sprite = LM.GetLevelShield(lvl - 1);
		ImageIconCLevel.sprite = LM.GetLevel(lvl - 1);
		TextCurrentLevel.text = "Level "+ (lvl - 1);

		ImageShieldTargetLevel.sprite = LM.GetLevelShield(lvl);
		ImageIconTLevel.sprite = LM.GetLevel(lvl);
		TextTargetLevel.text = "Level "+ lvl;

		if(NextLevelSound)
		{
			Audio.PlayOneShot (NextLevelSound);
		}

		LUnlockState = true;
	}

	void Continue()
	{
		ClearUI ();
		LUnlockState = false;
	}

	void ClearUI()
	{
		UItems = ContentUItems.GetComponentsInChildren<UItem> ();
		for(int i = 0; i < UItems.Length; i++)
		{
			DestroyImmediate (UItems [i].gameObject);
		}
		UItems = null;
	}
}
