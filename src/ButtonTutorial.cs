/*
 * Makes a tutorial button clickable and visible only while the tutorial's current mission and task
 * match its configured Index and TaskIndex. Awake makes fade-capable buttons transparent and stops
 * mission buttons from receiving clicks. Start hides mission buttons when no tutorial is active,
 * applies the state for mission 0, task 0, then subscribes to TutorialManager's change event until
 * the object is destroyed. A match enables the button and fades it in; any other pair disables it
 * and fades it out, and each fade first stops the opposite one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof(Button))]
public class ButtonTutorial : MonoBehaviour {

	#region VARIABLES
	[SerializeField] int Index;
	[SerializeField] int TaskIndex;
	[SerializeField] bool IsMissionButton;
	[SerializeField] bool CanDisapear;

	[Space(10)]
	[SerializeField] CanvasRenderer[] Renderers;
	Button MainButton;

	[SerializeField] float SmoothAlpha = 0.1f;
	#endregion

	#region GETTERS
	public int index {
		get { return Index; }
	}

	public int taskIndex {
		get { return TaskIndex; }
	}

	public bool isMissionButton {
		get { return IsMissionButton; }
	}

	public bool canDisapear {
		get { return CanDisapear; }
	}

	public float smoothAlpha {
		get { return SmoothAlpha; }
	}
	#endregion

	void Awake () {
		// UnableButton also fetches MainButton, which the raycast line below needs because Awake
		// runs before Start.
		UnableButton ();

		if (IsMissionButton)
			MainButton.image.raycastTarget = false;
	}
	
	void Start () {
		MainButton = GetComponent <Button> ();

		if (!TutorialManager.isTutorialActive && IsMissionButton)
			gameObject.SetActive (false);
		
		// Sets the state for mission 0, task 0 right away instead of waiting for the first event.
		MissionAndTaskChange (0, 0);

		TutorialManager.OnMissionAndTaskChange += MissionAndTaskChange;
	}

	void OnDestroy () {
		TutorialManager.OnMissionAndTaskChange -= MissionAndTaskChange;
	}

	void UnableButton () {
		MainButton = GetComponent <Button> ();

		if (CanDisapear) {
			for (int i = 0; i < Renderers.Length; i++) {
				Renderers [i].SetAlpha (0f);
			}

			MainButton.image.color = new Color (
				MainButton.image.color.r, 
				MainButton.image.color.g, 
				MainButton.image.color.b, 
				0f
			);
		}
	}

	void MissionAndTaskChange (int mIndex, int tIndex) {
		if (TutorialManager.isTutorialActive) {
			if (Index == mIndex && TaskIndex == tIndex) {
				if (CanDisapear) {
					// StopCoroutine with a name can stop these only because both are started by
					// string name.
					StopCoroutine ("DisappearButton");
					StartCoroutine ("AppearButton");
				}

				if (IsMissionButton)
					MainButton.image.raycastTarget = true;

				MainButton.enabled = true;
			} else {
				if (IsMissionButton)
					MainButton.image.raycastTarget = false;

				MainButton.enabled = false;

				if (CanDisapear) {
					StopCoroutine ("AppearButton");
					StartCoroutine ("DisappearButton");
				}
			}
		}
	}

	IEnumerator AppearButton () {
		// The loop ends as soon as either the first renderer or the image nears full alpha, and
		// Renderers needs at least one element. With SmoothAlpha 0.1 from alpha 0, that takes
		// about ten steps of 0.02 s.
		while (!Mathf.Approximately (Renderers [0].GetAlpha (), 1f) && 
			!Mathf.Approximately (MainButton.image.color.a, 1f)) {

			for (int i = 0; i < Renderers.Length; i++)
				Renderers [i].SetAlpha (Mathf.MoveTowards (Renderers [i].GetAlpha (), 1f, SmoothAlpha));
			
			MainButton.image.color = new Color (
				MainButton.image.color.r, 
				MainButton.image.color.g, 
				MainButton.image.color.b, 
				Mathf.MoveTowards (MainButton.image.color.a, 1f, SmoothAlpha)
			);

			yield return new WaitForSeconds (0.02f);
		}
	}

	IEnumerator DisappearButton () {
		// Uses the same stop rule as AppearButton, but moves toward alpha 0.
		while (!Mathf.Approximately (Renderers [0].GetAlpha (), 0f) && 
			!Mathf.Approximately (MainButton.image.color.a, 0f)) {

			for (int i = 0; i < Renderers.Length; i++)
				Renderers [i].SetAlpha (Mathf.MoveTowards (Renderers [i].GetAlpha (), 0f, SmoothAlpha));
			
			MainButton.image.color = new Color (
				MainButton.image.color.r, 
				MainButton.image.color.g, 
				MainButton.image.color.b, 
				Mathf.MoveTowards (MainButton.image.color.a, 0f, SmoothAlpha)
			);

			yield return new WaitForSeconds (0.02f);
		}
	}
}
