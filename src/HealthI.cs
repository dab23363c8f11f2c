/*
 * A health pickup. When the player-tagged object enters its trigger, it plays a sound, spawns an
 * effect, heals the player and shows the amount as floating text. It then hides its listed
 * renderers, colliders and behaviours and destroys itself after DestructionTime.
 */
using UnityEngine;

[RequireComponent(typeof(Collider), typeof(AudioSource), typeof(Rigidbody))]
public class HealthI : MonoBehaviour{

	[Space(5)] public GameObject DestructionEffect;
	public Transform EffectPoint;

	public Behaviour[] Behaviours;
	public Renderer[] Renderers;
	public Collider[] Colliders;

	[Space(10)]public AudioClip TakeHealthSound;
	AudioSource Audio;
	GameManagerIsometric GMI;

	bool DestroyC;
	GameAction GA;

	public int HealthValue = 20;
	[Space(10)]public Color HealthColor = Color.red;
	public float DestructionTime = 1;

	void Start () {
		GA = GameAction.GAction;
		GMI = GameManagerIsometric.GManagerI;
		Audio = GetComponent<AudioSource> ();
	}
	void Update () {
		if (DestroyC) {
			SetComponents (false);
			// Runs every frame once DestroyC is set; the object goes DestructionTime seconds
			// later.
			Destroy (gameObject, DestructionTime);
		}
	}

	void SetComponents (bool State) {

		foreach (Renderer R in Renderers) {
			R.enabled = State;
		}
		foreach(Collider C in Colliders) {
			C.enabled = State;
		}
		foreach(Behaviour B in Behaviours) {
			B.enabled = State;
		}

	}

	void OnTriggerEnter (Collider Other) {
		if (Other.tag == GMI.PlayerTag) {
			DestroyHealth ();
		}
	}

	void DestroyHealth () {

		if (TakeHealthSound)
			Audio.PlayOneShot (TakeHealthSound);

		// Falls back to this object's position and rotation when no EffectPoint is set.
		if (EffectPoint) {
			Instantiate (DestructionEffect, EffectPoint.position, EffectPoint.rotation);
		} else {
			Instantiate (DestructionEffect, transform.position, transform.rotation);
		}

		// The label shows the value returned by AddHealth, not HealthValue.
		GA.SetDynamicAction (Camera.main.WorldToScreenPoint (transform.position), "+" + (GMI.Player.AddHealth (HealthValue)).ToString() + " Health", 0.5f, HealthColor, 
			GA.Forces [Random.Range (0, GA.Forces.Length)]);
		DestroyC = true;
	}

}
