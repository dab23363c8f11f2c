using UnityEngine;

/// <summary>
/// Takes spawn points from WRestriction and raises them by HeigthOffSet before each letter is
/// created.
/// </summary>
public class WordFixInstancePos : MonoBehaviour {

	[SerializeField]
	private WordCreator WCreator;
	[SerializeField]
	private WaveRestriction WRestriction;
	[SerializeField]
	private float HeigthOffSet = 0.5f;

	public float heigthOffSet { get {return HeigthOffSet; } }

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
				// The Transforms are shared and moved in place, so each call raises them by
				// HeigthOffSet again; after three calls they sit 1.5 units higher at the default
				// offset.
				WCreator.InstancePoints[i].position = new Vector3 (WCreator.InstancePoints [i].position.x, WCreator.InstancePoints [i].position.y + HeigthOffSet, WCreator.InstancePoints[i].position.z);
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
