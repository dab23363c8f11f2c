/*
 * Sends AddHealth with AddHealthValue to allied or enemy tagged colliders inside its trigger
 * sphere, at most once every AddHealthRate seconds. Trigger enter and exit keep the list, Update
 * drops destroyed entries and sends, and OnDrawGizmos sizes the sphere from ActionDistance in the
 * editor.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(SphereCollider))]
public class HealthDispenser : MonoBehaviour {

	GameManager GM;
	float NextHealth;
	[HideInInspector]public SphereCollider MainSphereCollider;
	System.Collections.Generic.List<Collider> Objects = new System.Collections.Generic.List<Collider> ();

	public float ActionDistance = 7;
	public float AddHealthRate = 1;
	public int AddHealthValue = 10;

	void Start () {

		GM = GameManager.GManager;
		MainSphereCollider = GetComponent<SphereCollider> ();

	}
	void Update () {

		// Set every frame, so the sphere stays a trigger on layer 2 whatever the inspector says.
		MainSphereCollider.isTrigger = true;
		MainSphereCollider.gameObject.layer = 2;

		Objects.RemoveAll (C => C == null);
		foreach (Collider Col in Objects.ToArray())
		{
			// NextHealth is one timer for the whole list, so each interval heals only the first
			// collider in list order, and the others wait for later intervals.
			if (Time.time > NextHealth) {
				NextHealth = Time.time + AddHealthRate;
					Col.SendMessage ("AddHealth" , AddHealthValue , SendMessageOptions.DontRequireReceiver);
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
		// The gizmo pass can run before Start, so the collider is fetched here first, and the
		// radius is applied on a later pass.
		if (!MainSphereCollider) {
			MainSphereCollider = GetComponent<SphereCollider> ();
		} else {
			MainSphereCollider.radius = ActionDistance;
		}
	}

}
