/*
 * Moves each target transform toward an open or closed pose every frame, either by turning one
 * local Euler axis or by moving its local position. Open and Close only flip a flag and Update
 * does the motion, so a door can reverse partway. Targets, speeds and the open and close arrays
 * are matched by index.
 */
using UnityEngine;

public class Door : MonoBehaviour {

	public DoorMode Mode = DoorMode.Rotate;
	[Space(10)] public Transform[] Targets;
	[Space(5)] public Vector3[] OpenPos;
	public Vector3[] ClosePos;
	/// <summary>
	/// True means open; Update reads it every frame.
	/// </summary>
	bool State;

	/// <summary>
	/// Needs at least as many entries as Targets, as do OpenRot and CloseRot in Rotate mode and
	/// OpenPos and ClosePos in Translation mode.
	/// </summary>
	public float[] motionSpeeds = new float[1]{0.2f};

	[Space(10)] public Axis Axe = Axis.y;
	public float[] OpenRot = new float[1]{90};
	public float[] CloseRot = new float[1];
	
	
	
	public enum DoorMode {
		Rotate,
		Translation
	}
	public enum Axis {
		x,
		y,
		z
	}
	
	void Start () {}
	void Update () 
	{
		for (int i = 0; i < Targets.Length; i++) 
		{
			if (Mode == DoorMode.Rotate) 
				RotateTransform(i, State);
			else if (Mode == DoorMode.Translation)
				TranslationTransform(i, State);
		}
	}

	public void Open () {
		State = true;
	}

	public void Close () {
		State = false;
	}

	void RotateTransform(int index, bool state) 
	{
		// MoveTowardsAngle takes the shorter way across 360 degrees, and the step is speed ×
		// deltaTime × 75, so a speed of 0.2 turns 15 degrees per second.
		if (Axe == Axis.x)
			Targets[index].localEulerAngles = new Vector3(Mathf.MoveTowardsAngle(Targets[index].localEulerAngles.x,(state)? OpenRot[index] : CloseRot[index], motionSpeeds[index] * Time.deltaTime * 75), Targets[index].localEulerAngles.y, Targets[index].localEulerAngles.z);
		else if (Axe == Axis.y)
			Targets[index].localEulerAngles = new Vector3(Targets[index].localEulerAngles.x, Mathf.MoveTowardsAngle(Targets[index].localEulerAngles.y,(state)? OpenRot[index] : CloseRot[index], motionSpeeds[index] * Time.deltaTime * 75), Targets[index].localEulerAngles.z);
		else if (Axe == Axis.z)
			Targets[index].localEulerAngles = new Vector3(Targets[index].localEulerAngles.x, Targets[index].localEulerAngles.y, Mathf.MoveTowardsAngle(Targets[index].localEulerAngles.z,(state)? OpenRot[index] : CloseRot[index], motionSpeeds[index] * Time.deltaTime * 75));
	}
	void TranslationTransform(int index, bool state) 
	{
		// Uses the same step in units, so a speed of 0.2 moves 15 units per second until the
		// target is reached exactly.
		Targets[index].localPosition = Vector3.MoveTowards(Targets[index].localPosition,(state)? OpenPos[index] : ClosePos[index], motionSpeeds[index] * Time.deltaTime * 75);
	}

}
