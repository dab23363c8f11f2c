using UnityEngine;
using System.Collections;

/// <summary>
/// When TriggerEvent is first called, runs each event list once and optionally destroys the object.
/// The on-demand sibling of DeadEvents, with the same event entries.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class DestroyEvents : MonoBehaviour {
	public float destroyTime = 3.0f;			// Destroy this object
	// Empty by default, as the inspector leaves them, so a required DestroyEvents with no
	// entries only destroys.
	public DeadEvents.RendererEvents[] Renderers = new DeadEvents.RendererEvents[0];
	public DeadEvents.ColliderEvents[] Colliders = new DeadEvents.ColliderEvents[0];
	public DeadEvents.BehaviourEvents[] Behaviours = new DeadEvents.BehaviourEvents[0];
	public DeadEvents.MaterialEvents[] Effects = new DeadEvents.MaterialEvents[0];
	public DeadEvents.InstanceEvents[] Instances = new DeadEvents.InstanceEvents[0];
	[Space(10)]
	public bool destroy = true;			// Destroy option

	private AudioSource Audio;			// local Audio source
	private bool setEvent;

	void Start () {
		Audio = GetComponent<AudioSource>();
	}

	// Start the events; callers may call this on every contact, so only the first call counts
	public void TriggerEvent () {
		if(!setEvent){
			// The coroutines run in parallel; within each list the ActionTime delays add up
			// one after another.
			StartCoroutine ("SetRendererEvent");
			StartCoroutine ("SetColliderEvents");
			StartCoroutine ("SetBehaviourEvents");
			StartCoroutine ("SetEffectEvents");
			StartCoroutine ("SetInstanceEvents");
			// The destroy delay must cover the longest list or its later steps never run.
			if (destroy) {
				Destroy (gameObject, destroyTime);
			}
			setEvent = true;
		}
	}

	// Set renderer event
	private IEnumerator SetRendererEvent () {
		foreach (DeadEvents.RendererEvents AllR in Renderers) {
			yield return new WaitForSeconds (AllR.ActionTime);
			AllR.renderer.enabled = AllR.EnabledState;
		}
	}

	// Set collider events
	private IEnumerator SetColliderEvents () {
		foreach (DeadEvents.ColliderEvents AllCE in Colliders) {
			yield return new WaitForSeconds (AllCE.ActionTime);
			AllCE.collider.enabled = AllCE.EnabledState;
		}
	}

	// Set behaviour events (scripts or unity components that are a Behaviour class)
	private IEnumerator SetBehaviourEvents () {
		foreach (DeadEvents.BehaviourEvents AllBE in Behaviours) {
			yield return new WaitForSeconds (AllBE.ActionTime);
			AllBE.behaviour.enabled = AllBE.EnabledState;
		}
	}

	// Material effects: one colour step toward TargetAlpha, as in DeadEvents
	private IEnumerator SetEffectEvents () {
		foreach (DeadEvents.MaterialEvents AllME in Effects) {
			yield return new WaitForSeconds (AllME.FadeOffTime);
			AllME.renderer.material.SetColor (
				AllME.GetColorPName,
				Utilities.SetAlphaColor (
					AllME.renderer.material.GetColor (AllME.GetColorPName),
					AllME.TargetAlpha,
					AllME.FadeOffSmooth
				)
			);
		}
	}

	private IEnumerator SetInstanceEvents () {
		foreach (DeadEvents.InstanceEvents AllIE in Instances) {
			yield return new WaitForSeconds (AllIE.ActionTime);
			Instantiate (AllIE.PrefabObject, AllIE.InstancePos.position, AllIE.InstancePos.rotation);	// Instance event in the current position
			// The sound plays from this object's AudioSource, not at InstancePos.
			if (AllIE.SoundPrefab) {	// Audio event is optional
				Audio.PlayOneShot (AllIE.SoundPrefab);
			}
		}
	}
}
