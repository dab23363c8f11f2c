using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Trophy processor.
/// </summary>
public class TrophyProcessor : MonoBehaviour {

	/// <summary>
	/// Set in Awake so trophy items can reach the single detail panel.
	/// </summary>
	public static TrophyProcessor TProcessor;

	/// <summary>
	/// Represents text of trophy name.
	/// </summary>
	[Header("UI")]
	public Text TextName;

	/// <summary>
	/// Represents image of trophy.
	/// </summary>
	public Image ImageTrophy;

	/// <summary>
	/// Represents trophy description text.
	/// </summary>
	public Text TextDescription;

	/// <summary>
	/// Represents text for show reward coins.
	/// </summary>
	[Space(5)]
	public Text TextCoinsReward;

	/// <summary>
	/// Represents text for show reward xp.
	/// </summary>
	public Text TextXpReward;

	/// <summary>
	/// Represents image of trophy processor background.
	/// </summary>
	[Space(5)]
	public Image ProcessBackground;

	/// <summary>
	/// Represents trophy processor as DynamicPanel.
	/// </summary>
	[Header("Button")]
	public DynamicPanel ProcessPanel;

	/// <summary>
	/// Represents buttons for close trophy processor.
	/// </summary>
	public Button[] ActionButton;

	bool State;
	TrophyItem TItem;

	void Awake()
	{
		TProcessor = this;
	}

	void Start () 
	{
	for (int i = 0; i < ActionButton.Length; i++)
	{
		ActionButton[i].onClick.AddListener(SetAction);
	}
	}
	
	/// <summary>
	/// Opens or closes the panel every frame from State, and refreshes the shown trophy from TItem
	/// on every frame as well.
	/// </summary>
	void Update () 
	{
		if (State) {
			ProcessPanel.OpenPanel ();
		} else {
			ProcessPanel.ClosePanel ();
		}
		
		ProcessBackground.enabled = State;
		// Stays a raycast target even while hidden; only the image's visibility follows State.
		ProcessBackground.raycastTarget = true;
		
		if (TItem) {
			TextName.text = TItem.SName;
			if (TItem.IsActive())
			{
				ImageTrophy.sprite = TItem.SSprite;
			}
			else
			{
				// A trophy that isn't unlocked shows ClearSprite in place of its own sprite.
				ImageTrophy.sprite = TItem.ClearSprite;
			}
			TextDescription.text = TItem.Description;
			TextCoinsReward.text = TItem.CoinReward.ToString ();
			TextXpReward.text = TItem.XpReward.ToString ();
		}
	}

	/// <summary>
	/// Bound to every close button in Start; it only clears State, and Update closes the panel.
	/// </summary>
	void SetAction()
	{
		State = false;
	}

	/// <summary>
	/// Processes the specified trophy.
	/// </summary>
	/// <param name="TI">TrophyItem</param>
	public void ProcessTrophy(TrophyItem TI)
	{
		TItem = TI;
		State = true;
	}
}
