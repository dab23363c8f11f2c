/*
 * Adds unlocked items to a UI list: each call creates a UItem from UIPrefab under Parent. The
 * indexed overload also counts unlocks per category and sends the totals to MessageObject.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class UnlockAction : MonoBehaviour
{
	public static UnlockAction UAction;
	public RectTransform Parent;
	public UItem UIPrefab;

	public string Message = "SetUnlockItem";
	[Space(10)] public GameObject MessageObject;
	[Space(10)] public AudioClip UnlockSound;
	AudioSource Audio;

	bool reciveUnlock;

	int counter0, counter1;

	void Awake()
	{
		UAction = this;
	}

	void Start ()
	{
		Audio = GetComponent<AudioSource> ();
	}

	public void SetUnlockAction(string ItemName, Sprite ItemSprite)
	{
		UItem obj = Instantiate (UIPrefab, Parent) as UItem;
		obj.SetUItem (ItemName, ItemSprite);



	}
	public void SetUnlockAction(int Index, string ItemName, Sprite ItemSprite)
	{
		UItem obj = Instantiate (UIPrefab, Parent) as UItem;
		obj.SetUItem (ItemName, ItemSprite);

		if(Index == 0)
		{
			// Only indices 0 and 1 are counted, but the message is still sent for other indices.
			// For example, two calls with index 1 send the counts {0, 2}.
			counter0++;
		}
		else if(Index == 1)
		{
			counter1++;
		}

		// With DontRequireReceiver, no error is raised when MessageObject has no method named by
		// Message.
		MessageObject.SendMessage (Message, new WCItem(Index, 
			new Counter(
				new int[] { counter0, counter1}
				)), SendMessageOptions.DontRequireReceiver);


	}



	public void ResetCounters(int index)
	{
		if(index == 0){counter0 = 0;}
		else if(index == 1){
			counter1 = 0;
		}
	}
}
