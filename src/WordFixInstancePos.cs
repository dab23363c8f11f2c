using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Takes spawn points from WRestriction before each letter is created and raises each of them
/// once by HeigthOffSet.
/// </summary>
public class WordFixInstancePos : MonoBehaviour {

	[SerializeField]
	private WordCreator WCreator;
	[SerializeField]
	private WaveRestriction WRestriction;
	[SerializeField]
	private float HeigthOffSet = 0.5f;

	public float heigthOffSet { get {return HeigthOffSet; } }

	private HashSet<Transform> raisedPoints = new HashSet<Transform> ();

	void Awake () {
		// Runs in Awake so the points exist before WordCreator.Start creates the first letter.
		SetInstancePoints ();
	}

	void Start () {
		WordCreator.OnPreCreateLetter += SetInstancePoints;
	}

	void SetInstancePoints () {
		WCreator.InstancePoints = WRestriction.instancePoints;
		if (WCreator.InstancePoints != null && WCreator.InstancePoints.Length > 0) {
			for (int i = 0; i < WCreator.InstancePoints.Length; i++) {
				// The Transforms are shared and moved in place, so each one is raised by
				// HeigthOffSet only the first time it is seen.
				if (raisedPoints.Add (WCreator.InstancePoints[i])) {
					WCreator.InstancePoints[i].position = new Vector3 (WCreator.InstancePoints [i].position.x, WCreator.InstancePoints [i].position.y + HeigthOffSet, WCreator.InstancePoints[i].position.z);
				}
			}
		} else {
			SetDefaultPoints ();
		}
	}

	void SetDefaultPoints () {
		// Falls back to the first point of WRestriction.points when no instance points are
		// available.
		WCreator.InstancePoints = new Transform[1];
		WCreator.InstancePoints [0] = WRestriction.points [0];
	}

	void OnDestroy () {
		// The event is static, so the handler must be removed here or it keeps firing on a
		// destroyed object.
		WordCreator.OnPreCreateLetter -= SetInstancePoints;
	}
}
