/*
 * Spins the object every frame, either by rotating its transform or by adding world and local
 * torque to its Rigidbody.
 */
using UnityEngine;

public class GenericRotation : MonoBehaviour {

	public Modes Mode = Modes.Transform;

	Rigidbody Rigid;

	public Vector3 RotationVector;
	[Space(10)] public Vector3 AddTorque;
	public Vector3 AddRelativeTorque;



	public enum Modes {
		Transform,
		Rigidbody
	}

	void Start () {
		Rigid = GetComponent<Rigidbody> ();
	}
	void Update () {

		if (Mode == Modes.Transform)
		{
			// Scaled by deltaTime × 75, so a RotationVector of (0,1,0) turns 75 degrees per
			// second.
			transform.Rotate (RotationVector * Time.deltaTime * 75);
		}
		else if (Mode == Modes.Rigidbody)
		{
			// Rigidbody mode needs a Rigidbody on the object, which Start fetches once.
			Rigid.AddTorque (AddTorque * Time.deltaTime * 75);
			Rigid.AddRelativeTorque (AddRelativeTorque * Time.deltaTime * 75);
		}
	
	}
}
