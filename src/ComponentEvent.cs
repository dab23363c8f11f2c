using System;
using UnityEngine;
using System.Collections;

/// <summary>
/// Runs timed sounds, spawns and component toggles when SetEvent is called, then optionally
/// destroys its own GameObject.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class ComponentEvent : MonoBehaviour {
	// Inspectors variable
	[SerializeField]
	private InstanceObjects[] InstanceEffect;	// An array of instantiables effects
	[SerializeField]
	private RendererComponents[] Renderers;		// Array of all renderers for activate or desactivate all reference  
	[SerializeField]
	private ColliderComponents[] Colliders;		// Array of all collider enabled or disabled at the start of the event
	[SerializeField]
	private BehaviourComponents[] Behaviours;	// Behavoirs componets enabled or disabled at the start of the event
	[Space(10)]
	[SerializeField]
	private SoundEvent EventSound;				// Prefab action audi
	private AudioSource Audio;					// Local AudioSource
	[Space(10)]
	[SerializeField]
	private bool IsDestroy = true;				// Destroy get propetie 
	[SerializeField]
	private float DestroyTime = 1.0f;			// Time to destroy the current component event

	// Auto properties
	public InstanceObjects[] instanceEffect{ get { return InstanceEffect; } }
	public RendererComponents[] renderers { get { return Renderers; } }
	public ColliderComponents[] collider { get { return Colliders; } }
	public BehaviourComponents[] behaviours { get { return Behaviours; } }
	public bool isDestroy { get { return IsDestroy; } }
	public float destroyTime { get { return DestroyTime; } }

	private void Start () {
		Audio = GetComponent<AudioSource>();
	}

	// start the action
	public void SetEvent(){
		// The sound coroutine starts without any length check, so EventSound must be assigned.
		StartCoroutine("SetSoundC");
		if(InstanceEffect.Length > 0)
			StartCoroutine("InstanceObjectsC");
		if(Renderers.Length > 0)
			StartCoroutine("SetRenderersC");
		if(Colliders.Length > 0)
			StartCoroutine("SetCollidersC");
		if(Behaviours.Length > 0)
			StartCoroutine("SetComponetnsC");
		// Each coroutine waits only its own delays, so DestroyTime must cover the longest chain or
		// later steps never run.
		if(IsDestroy)
			StartCoroutine("DestroyC");
	}

	// Destroy this component after a few seconds
	private IEnumerator DestroyC(){
		yield return new WaitForSeconds(DestroyTime);
		// This removes the whole GameObject, including the renderers and colliders it holds, not
		// just this component.
		Destroy(gameObject);
	}

	// Set audio
	private IEnumerator SetSoundC () {
		yield return new WaitForSeconds (EventSound.Delay);
		if (EventSound.Sound)
			Audio.PlayOneShot (EventSound.Sound);
	}
	
	// Instance all objects in the actual position of target parent
	private IEnumerator InstanceObjectsC () {
		for (int i = 0; i < InstanceEffect.Length; i++) {
			// The delays add up: each one is counted from the end of the previous entry's wait,
			// not from SetEvent.
			yield return new WaitForSeconds (InstanceEffect [i].Delay);
			// Only the Parent's position is used; the spawned object is not parented and has no
			// rotation.
			Instantiate (InstanceEffect [i].InstanceEffect,
				InstanceEffect[i].Parent.position,
				Quaternion.identity);
		}
	}

	// Set renderers enabled / disabled
	private IEnumerator SetRenderersC () {
		for (int i = 0; i < Renderers.Length; i++) {
			yield return new WaitForSeconds (Renderers[i].Delay);
			Renderers[i].Render.enabled = Renderers[i].State;
		}
	}

	// Set collider enabled / disabled
	private IEnumerator SetCollidersC () {
		for (int i = 0; i < Colliders.Length; i++) {
			yield return new WaitForSeconds (Colliders[i].Delay);
			Colliders[i].Coll.enabled = Colliders[i].State;
		}
	}

	// Set behaviours enabled / disabled
	private IEnumerator SetComponetnsC () {
		for (int i = 0; i < Behaviours.Length; i++) {
			yield return new WaitForSeconds (Behaviours[i].Delay);
			Behaviours[i].Behave.enabled = Behaviours[i].State;
		}
	}

	[Serializable]
	public class InstanceObjects{
		public float Delay;
		public GameObject InstanceEffect;
		public Transform Parent;
	}

	[Serializable]
	public class RendererComponents{
		public float Delay;
		public bool State;
		public Renderer Render;
	}

	[Serializable]
	public class ColliderComponents{
		public float Delay;
		public bool State;
		public Collider Coll;
	}

	[Serializable]
	public class BehaviourComponents{
		public float Delay;
		public bool State;
		public Behaviour Behave;
	}

	[Serializable]
	public class SoundEvent{
		public float Delay;
		public AudioClip Sound;
	}
}
