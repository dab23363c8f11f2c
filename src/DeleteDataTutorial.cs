/*
 * Exposes a public call that clears the assigned TutorialManager's data.
 */
using UnityEngine;

[RequireComponent (typeof (TutorialManager))]
public class DeleteDataTutorial : MonoBehaviour {
	public TutorialManager TManager;

	public void DeleteData () {
		TManager.ClearData ();
	}
}
