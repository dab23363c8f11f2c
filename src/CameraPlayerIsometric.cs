/*
 * Keeps the camera at the fixed Center offset from the player, taking the player from the game
 * manager when no target is assigned. Each frame FollowTarget recomputes the target position. Once
 * the player is DistToRepositioning or more from StartPosition, FollowTarget switches to
 * repositioning. In that mode the camera snaps or moves toward the target, and StartPosition is
 * reset when it arrives. Otherwise the camera snaps to the target every frame.
 */
using UnityEngine;
using System.Collections;

public class CameraPlayerIsometric : MonoBehaviour 
{
	public Transform PlayerTarget;
	public Vector3 Center = new Vector3( 0 , 5 , -5);

	[Space(10)]
	public bool SmoothFollow = false;
	public float SmoothFollowSpeed = 0.2f;

	[Space(10)]
	public float CameraDestabilization = 5f;
	public float DestabilizationPower = 0.2f;


	float DistToPlayer;


    Vector3 TargetPos;

    bool Shoot;
    public float TimeToReturn = 0.4f;

    Vector3[] newPositions = new Vector3[] { new Vector3 (0f, 0f, 0f), new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 0f) };

	[Space(10)]
	public float DistToRepositioning = 10f;

	bool Repositioning;
	Vector3 StartPosition;
	GameManagerIsometric GMI;
	bool SetReposition;

	// Use this for initialization
	void Start () 
	{
		GMI = GameManagerIsometric.GManagerI;

		if (PlayerTarget)
		{
			StartPosition = PlayerTarget.position;
		}
	}

	// Update is called once per frame
	void Update () 
	{

		if (!PlayerTarget)
		{
			// StartCamera snaps the camera onto the offset at once, so it does not slide in from
			// its scene position.
			PlayerTarget = GMI.Player.transform;
			StartPosition = PlayerTarget.position;

			StartCamera ();
		}

        if (PlayerTarget)
        {
			DistToPlayer = Vector3.Distance (StartPosition, PlayerTarget.position);

			FollowTarget ();

        }


		if (Repositioning)
		{
			if (SmoothFollow)
			{
				// Time.deltaTime * 75 equals 1 at 75 fps, so SmoothFollowSpeed is the step per
				// frame at that rate. For example, 0.2 gives 15 units per second.
				transform.position = Vector3.MoveTowards (transform.position, TargetPos, SmoothFollowSpeed * Time.deltaTime * 75);
			}
			else
			{
				transform.position = TargetPos;
			}


			// All three axes must match for repositioning to end. When SmoothFollow is off, the
			// snap makes them match in the same frame.
			if (Mathf.Approximately (transform.position.x, TargetPos.x))
			{
				if (Mathf.Approximately (transform.position.y, TargetPos.y))
				{
					if (Mathf.Approximately (transform.position.z, TargetPos.z))
					{
						// With StartPosition moved to the player, the next DistToPlayer is 0, so
						// repositioning does not restart straight away.
						StartPosition = PlayerTarget.position;

						Repositioning = false;
					}
				}
			}
		}
		else
		{
			transform.position = TargetPos;
		}
 	}

	void StartCamera()
	{
		TargetPos = PlayerTarget.position + Center;

		transform.position = TargetPos;
	}


    void FollowTarget()
    {
		

        TargetPos = PlayerTarget.position + Center;


		// Example: with DistToRepositioning 10, a player exactly 10 units from StartPosition turns
		// repositioning on.
		if (DistToPlayer >= DistToRepositioning)
		{
			Repositioning = true;
		}


    }



    void SetPlayerPosCoroutines()
    {
        this.StopCoroutine("SetPlayerPos");

        this.StartCoroutine("SetPlayerPos");
    }

    void SetNewPositions()
    {

        // Builds four world-space points offset by CameraDestabilization along the camera's local
        // up, down, right and left axes.
        newPositions[0] = (transform.rotation * new Vector3(0f, CameraDestabilization, 0f)) + transform.position; //Arriba Arriba
        newPositions[1] = (transform.rotation * new Vector3(0f, -CameraDestabilization, 0f)) + transform.position; //Arriba Abajo
        newPositions[2] = (transform.rotation * new Vector3(CameraDestabilization, 0f, 0f)) + transform.position; //Arriba Derecha
        newPositions[3] = (transform.rotation * new Vector3(-CameraDestabilization, 0f, 0f)) + transform.position; //Arriba Izquierda

    }

    /// <summary>
    /// Rate is stored in TimeToReturn, which WaitToReturn waits for before it clears Shoot.
    /// </summary>
    public void PlayerShoot(float Rate)
    {
        Shoot = true;
        TimeToReturn = Rate;
    }

    IEnumerator WaitToReturn()
    {
        yield return new WaitForSeconds(TimeToReturn);

        Shoot = false;
    }

    public void MotionEffect(float MovePower)
    {
    }
}
