/*
 * Sends a configurable message with an integer value to allied or enemy tagged colliders inside a
 * trigger sphere, at most once every AddValueRate seconds. Trigger enter and exit keep the list of
 * colliders inside. Update drops destroyed entries and sends the message. The editor gizmo pass
 * sizes the sphere from ActionDistance.
 */
using UnityEngine;

[RequireComponent(typeof(SphereCollider))]
public class Dispenser : MonoBehaviour {

	GameManager GM;
	float NextValue;
	[HideInInspector]public SphereCollider MainSphereCollider;
	System.Collections.Generic.List<Collider> Objects = new System.Collections.Generic.List<Collider> ();

	public float ActionDistance = 7;
	public float AddValueRate = 1;
	public int Value = 10;

	[Space(10)] public string Message = "AddValue";

	void Start () {

		GM = GameManager.GManager;
		MainSphereCollider = GetComponent<SphereCollider> ();

	}
	void Update () {

		MainSphereCollider.isTrigger = true;
		MainSphereCollider.gameObject.layer = 2;

		// Destroyed colliders compare equal to null in Unity, so they are dropped here before
		// SendMessage is called on them.
		Objects.RemoveAll (C => !C);

		foreach (Collider Col in Objects.ToArray())
		{
			// NextValue is one timer for the whole list, so once it fires for one collider the
			// rest wait for later intervals; with a rate of 1, one collider gets the message per
			// second.
			if (Time.time > NextValue) {
				NextValue = Time.time + AddValueRate;
				Col.SendMessage (Message , Value , SendMessageOptions.DontRequireReceiver);
			}
		}
		
	}

	void OnTriggerEnter (Collider Other) {
		if (System.Array.IndexOf(GM.AlliedTags, Other.tag) != -1 || System.Array.IndexOf(GM.EnemyTags, Other.tag) != -1) {
			Objects.Add (Other);
		}
	}
	void OnTriggerExit (Collider Other) {
		if (System.Array.IndexOf(GM.AlliedTags, Other.tag) != -1 || System.Array.IndexOf(GM.EnemyTags, Other.tag) != -1) {
			Objects.Remove (Other);
		}
	}

	void OnDrawGizmos() {
		if (!MainSphereCollider) {
			MainSphereCollider = GetComponent<SphereCollider> ();
		} else {
			MainSphereCollider.radius = ActionDistance;
		}
	}
	

}
