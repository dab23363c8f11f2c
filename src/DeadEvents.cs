using System;
using UnityEngine;
using System.Collections;

/// <summary>
/// When ObjectID health reaches zero, runs each event list once and optionally destroys the object.
/// </summary>
[RequireComponent(typeof(ObjectID))]
[RequireComponent(typeof(AudioSource))]
public class DeadEvents : MonoBehaviour {
	// Always set electel events controlls
	public float destroyTime = 3.0f;			// Destroy this object
	public RendererEvents[] Renderers;
	public ColliderEvents[] Colliders;
	public BehaviourEvents[] Behaviours;
	public MaterialEvents[] Effects;
	public InstanceEvents[] Instances;
	[Space(10)]
	public bool destroy;				// Destroy option

	private bool RE;
	private bool CE;
	private bool BE;
	private bool ME;
	private bool IE;

	private AudioSource Audio;			// local Audio source

	// In devel i use my id manager.
	// You can get u ID, Resource or unity properties
	private ObjectID mainOID;			// Local Obj id
	private bool setEvent;

	void Start () {
		mainOID = GetComponent<ObjectID>();
		Audio = GetComponent<AudioSource>();
	}

	// Start the events if health is off
	void Update () {
		if (mainOID.Health <= 0) {
			if(!setEvent){
				// The coroutines run in parallel; within each list the ActionTime delays add up
				// one after another.
				StartCoroutine ("SetRendererEvent");
				StartCoroutine ("SetColliderEvents");
				StartCoroutine ("SetBehaviourEvents");
				StartCoroutine ("SetEffectEvents");
				StartCoroutine ("SetInstanceEvents");
				setEvent = true;
			}
			if (destroy) {
				// This is called every frame while dead; the destroy delay runs from the first
				// call, which ends the countdown.
				Destroy (gameObject, destroyTime);
			}
		}
	}

	// Set renderer event
	private IEnumerator SetRendererEvent () {
		foreach (RendererEvents AllR in Renderers) {
			yield return new WaitForSeconds (AllR.ActionTime);
			// The null check comes after the wait and does not cover the renderer field inside the
			// entry.
			if(AllR != null){
				AllR.renderer.enabled = AllR.EnabledState;
			}
		}
		RE = true;
	}

	// Set collider events
	private IEnumerator SetColliderEvents () {
		foreach (ColliderEvents AllCE in Colliders) {
			yield return new WaitForSeconds (AllCE.ActionTime);
			if(AllCE != null){
				AllCE.collider.enabled = AllCE.EnabledState;
			}
		}
		CE = true;
	}

	// set behavoir events (scripts or unity components that is a Behavour class). 
	// Like a AudioClip or other Behaviour component
	private IEnumerator SetBehaviourEvents () {
		foreach (BehaviourEvents AllBE in Behaviours) {
			yield return new WaitForSeconds (AllBE.ActionTime);
			if(AllBE != null){
				AllBE.behaviour.enabled = AllBE.EnabledState;
			}
		}
		BE = true;
	}

	// materila effects
	private IEnumerator SetEffectEvents () {
		foreach (MaterialEvents AllME in Effects) {		// Iterate all objects
			yield return new WaitForSeconds (AllME.FadeOffTime);
			if (AllME != null) {						// Check the object
				// Sets the colour once with the alpha produced by Utilities.SetAlphaColor; any
				// smoothing happens inside that call, and no per-frame fade happens here.
				AllME.renderer.material.SetColor (	// Set color (after this action we have 
														//Color.Lerp for convert the start color to target alpha color)
					AllME.GetColorPName, 
					Utilities.SetAlphaColor (	// Use my Utilities
						AllME.renderer.material.GetColor (AllME.GetColorPName), // Get color for material (all the propeties, and only chack the DiffusePropeties)
						AllME.TargetAlpha, 
						AllME.FadeOffSmooth
					)
				);
			}
		}
		ME = true;
	}

	private IEnumerator SetInstanceEvents () {
		foreach (InstanceEvents AllIE in Instances) {
			yield return new WaitForSeconds (AllIE.ActionTime);
			if (AllIE != null) {
				Instantiate (AllIE.PrefabObject, AllIE.InstancePos.position, AllIE.InstancePos.rotation);	// Instance event in the current position
				// The sound plays from this object's AudioSource, not at InstancePos.
				if (AllIE.SoundPrefab) {	// Audio event is optional
					Audio.PlayOneShot (AllIE.SoundPrefab);
				}
			}
		}
		IE = true;
	}

	// Classes
	[Serializable]
	public class RendererEvents{
		public Renderer renderer;
		public bool EnabledState;
		public float ActionTime;
	}

	[Serializable]
	public class ColliderEvents{
		public Collider collider;
		public bool EnabledState;
		public float ActionTime;
	}

	[Serializable]
	public class BehaviourEvents{
		public Behaviour behaviour;
		public bool EnabledState;
		public float ActionTime;
	}

	[Serializable]
	public class MaterialEvents{
		public float FadeOffTime = 1.5f;
		public float FadeOffSmooth = 0.02f;
		public Renderer renderer;
		public float TargetAlpha;
		public string GetColorPName = "_Color";
	}

	[Serializable]
	public class InstanceEvents{
		public GameObject PrefabObject;
		public float ActionTime;
		public Transform InstancePos;
		public AudioClip SoundPrefab;
	}
}
