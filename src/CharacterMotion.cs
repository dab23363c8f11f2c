/*
 * Walks a menu character between a start point and a show point on the ground plane and turns it.
 * The manager calls MoveToStartPos or MoveToShowPos each frame; these step x and z and record the
 * target. Update then faces the character toward that target while it is far away, and toward the
 * camera once it is within 0.2 units. It flips the Animator's Move flag only when the moving state
 * changes.
 */
using UnityEngine;

public class CharacterMotion : MonoBehaviour {

	/// <summary>
	/// The camera t.
	/// </summary>
	public Transform CameraT;

	[Space (5f)]
	public float MoveSpeed = 3;
	public float rotationSpeed = 2f;

	/// <summary>
	/// Move position Start.
	/// </summary>
	public Vector3 StartPos;
	/// <summary>
	/// Move position End.
	/// </summary>
	public Vector3 ShowPos;


	Quaternion pRotation;

	[Space (10f)]
	public Animator Anim;

	bool move;
	bool LastMove;

	[Space (10f)]
	public Renderer[] WeaponRenderer;

	int CurrentIndex;

	float Dist;

	GameEquiped GM;

	[Space (10f)]
	public bool ShowGizmos;

	// Use this for initialization
	void Start () {

		GM = GameEquiped.GEquiped;

		tPos = StartPos;

		SetWeapons();

	}

	Vector3 tPos;
	// Update is called once per frame
	void Update () {
	
	  // The target is lifted to the character's height, so only horizontal distance counts.
	  Dist = Vector3.Distance (transform.position, new Vector3(tPos.x, transform.position.y, tPos.z));

	  CurrentIndex = GM.WeaponsIndex[0];

		if (Dist <= 0.2f) {
			move = false;

			pRotation = Quaternion.RotateTowards (transform.rotation, Quaternion.LookRotation(CameraT.position - transform.position), this.rotationSpeed * Time.deltaTime * 75);

		}else{
			move = true;

			pRotation = Quaternion.RotateTowards (transform.rotation, Quaternion.LookRotation(tPos - transform.position), this.rotationSpeed * Time.deltaTime * 75);
		}

	// Only the yaw of the eased rotation is applied; tilt stays as it was.
	transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, pRotation.eulerAngles.y, transform.localEulerAngles.z);

       

		// Setting the Animator only on change avoids resending the same bool every frame.
		if(LastMove != move){
			Anim.SetBool("Move", move);

			LastMove = move;

		}
		
	}

	void SetWeapons(){
		for(int i = 0; i < WeaponRenderer.Length; i++){

			WeaponRenderer[i].enabled = false;

		}
	}

	//move functions

	public void MoveToShowPos()
    {//event

		// Each call moves x and z by up to MoveSpeed * deltaTime * 75: with MoveSpeed 3 at 60 fps
		// that is about 3.75 units. The y value is kept.
		transform.position = new Vector3(  Mathf.MoveTowards(transform.position.x, ShowPos.x, this.MoveSpeed * Time.deltaTime * 75),
                                           transform.position.y,  
                                          Mathf.MoveTowards(transform.position.z, ShowPos.z, this.MoveSpeed * Time.deltaTime * 75) );
                                         
	tPos = ShowPos;


	}

	public void MoveToStartPos() { //event
		
		transform.position = new Vector3(Mathf.MoveTowards(transform.position.x, StartPos.x, this.MoveSpeed * Time.deltaTime * 75),
                                            transform.position.y,
										    Mathf.MoveTowards(transform.position.z, StartPos.z, this.MoveSpeed * Time.deltaTime * 75) );

		tPos = StartPos;

	}

	void OnDrawGizmos(){

		if(ShowGizmos){//set position in scene
         Gizmos.DrawWireSphere(StartPos, 0.4f);

         Gizmos.DrawWireSphere(ShowPos, 0.4f);
		}
	}
}
