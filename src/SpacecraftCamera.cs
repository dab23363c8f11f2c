/*
 * Each frame that has a target, places the camera at an offset turned into the target's
 * orientation and matches its rotation, either instantly or by lerping.
 */
using UnityEngine;

public class SpacecraftCamera : MonoBehaviour {
    [System.NonSerialized]
    public Transform TargetSpacecraft;
    Vector3 Center;

    [Header("Settings")]
    [Space(5f)]
	public float Distance = 10;
	public float Height = 3;
	public float SideDistance = 2;
    [Space(10f)]
    public bool SmoothFollowPosition;
	public bool SmoothFollowRotation;
    public float FollowPositionSpeed = .2f;
    public float FollowRotationSpeed = 2f;

    void Start () {

	}
	
	void Update () {
		if (TargetSpacecraft) {
			WorkCamera ();
		}
	}

	void WorkCamera(){
		Quaternion rotation = Quaternion.Euler(TargetSpacecraft.localEulerAngles.x, TargetSpacecraft.localEulerAngles.y, TargetSpacecraft.localEulerAngles.z);
		// The offset is in target space: SideDistance right, Height up, Distance behind, so the
		// defaults give (2, 3, -10) before rotation.
		Center = new Vector3(SideDistance, Height, -Distance);
		Vector3 position = rotation * Center + TargetSpacecraft.position;

		if(!SmoothFollowPosition){
			transform.position = position;
		}else {
			// The factor scales with frame time: at 60 fps and speed 0.2 it is about 0.25 per
			// frame, and Lerp clamps anything above 1.
			transform.position = Vector3.Lerp(transform.position, position, FollowPositionSpeed * Time.deltaTime*75);
		}

		if(!SmoothFollowRotation){
			transform.rotation = rotation;
		}else {
			transform.rotation = Quaternion.Lerp(transform.rotation, rotation, FollowRotationSpeed * Time.deltaTime*75);
		}
	}
}
