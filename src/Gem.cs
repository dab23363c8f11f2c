/*
 * A pickup that reacts to the first trigger contact with the player-tagged object. It fires its
 * events, shows a floating "+N Gem" label over the player and adds GemValue to the isometric game
 * manager's gems.
 */
using UnityEngine;

[RequireComponent(typeof(Collider), typeof(Rigidbody), typeof(AudioSource))]
public class Gem : MonoBehaviour {

	GameManagerIsometric GMI;
	GameAction GA;

	[SerializeField] ComponentEvent CEvents;

	[SerializeField] int GemValue = 1;
	[SerializeField] Color GemColor = Color.blue;

	bool TakeGem;

	void Start () {
		GMI = GameManagerIsometric.GManagerI;
		GA = GameAction.GAction;
	}

	public int gemValue {get{return GemValue;}}
	public Color gemColor {get{return GemColor;}}

	void OnTriggerEnter (Collider other) {
		// TakeGem stops a second contact from counting the gem again.
		if (other.tag == GMI.PlayerTag && !TakeGem) {
			GemTaked ();
			TakeGem = true;
		}
	}

	void GemTaked () {
		CEvents.SetEvent ();
		GA.SetDynamicAction (Camera.main.WorldToScreenPoint (GMI.Player.transform.position), "+" + GemValue.ToString() + " Gem", 0.5f, GemColor, 
			GA.Forces [Random.Range (0, GA.Forces.Length)]);
		GMI.AddGems(GemValue);
	}

}
