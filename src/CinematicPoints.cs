using UnityEngine;
using System.Collections.Generic;

public class CinematicPoints: MonoBehaviour
{
	
	[Space(10)]
	public int PointsCount = 2; 
	[HideInInspector]
	public int CurrentPCount;
	[HideInInspector]
	public List<CPoint> CinematicPointsList = new List<CPoint>();
	[HideInInspector] 
	public bool ParentCreated;
	[HideInInspector]
	public Transform ParentCObjects;
	
	//SPEED TO START CINEMATIC TRANSITION
	float CalStartTransition;
	
	//START TRANSITION PARAMETER
	[Space(10)]
	[Header("Settings")]
	public string StartTransitionParameter = "Walk";
	//TRANSITION SPEED
	public float SpeedStartTransition = 0.03f;
	//FINAL POINTS SETTINGS
	[Space(10)]
	public float RangeDistInstanceNewPoints = 4.5f;
	//IF THE OBJECT IS IN A DISTANCE WICH IS LESS THAN THIS, GO TO NEXT POINTS
	float DistToStayInPoint = 0.8f;
	//ONLY FOR EDITOR INITIALIZATION
	[HideInInspector]
	public bool StartScene;
	[HideInInspector]
	public bool FirstCreation;
	//EDITOR TO GENERATE CINEMATIC POINTS
	[Space(10)]
	public bool GeneratePoints;
	[HideInInspector]
	public Vector3 LastPos;
	//GIZMOS CALL THIS
	public Color GizmosColor = Color.red;
	public float SphereGizmoRatio = 0.3f;
	[Space(10)]
	//START TRIGGER
	//TRIGGER SCALE
	public Vector3 TriggerCollderCenter = new Vector3(0,0,0);
	public Vector3 TriggerColliderSize = new Vector3(2,2,2);
	//COLLIDER ITSELF
	[HideInInspector]
	public BoxCollider StartCollider; 
	//ADD THIS SCRIPT TO THE FIRST POINT TO CONTROL CINEMATIC TRIGGERS
	CinematicTrigger Trigger;
	//TARGET INDEX
	int ActualIndex;
	//TRUE IF OBJECT IS WITHIN DIST TO STAY IN POINT
	bool InPoint;
	//GET DIST BETWEEN OBJECT AND THE RESPECTIVE INDEX IN CINEMATIC LIST
	float DistToIndexPoint;
	//BACKUP SOMETHINGS
	//ONLY TO SLERP PLAYER ROTATION
	Quaternion Root;
	//TARGET POSITION TO DISTANCE VERIFICATION
	Vector2 TargetPosXZ;
	//OBJECT POSITION
	Vector2 PlayerPos;
	//ENABLE CINEMATIC AND CINEMATIC FUNCTIONS
	bool InCinematic;
	
	public Transform PlayerTransform;
	
	public CinematicPlayer Player;
	
	public bool GetPlayerAndTransform;
	
	void Start()
	{
		//INIT ALL CPOINTS IN THE LIST WITH THE OBJECT OF CINEMATIC
		if (CinematicPointsList.Count > 0)
		{
			foreach (CPoint C in CinematicPointsList)
			{
				C.CPlayer = Player;
			}
			//IF NOT SET, GET THE TRIGGER COMPONENT FROM THE FIRST POINT
			if (!Trigger)
			{
				Trigger = CinematicPointsList[0].gameObject.GetComponent<CinematicTrigger>();
			}
		}
		
		if (GetPlayerAndTransform)
		{
			
			// References are cleared here and taken again from Trigger.ObjectInCinematic in
			// Update.
			PlayerTransform = null;
	
			Player = null;
			
		}
	}
	
	void Update()
	{
		
		if (GetPlayerAndTransform)
		{
		
			if (Trigger)
			{
				
				if (Trigger.ObjectInCinematic)
				{
				
					PlayerTransform = Trigger.ObjectInCinematic.transform;
		
					Player = Trigger.ObjectInCinematic.GetComponent<CinematicPlayer>();
				
				}
				
			}
			
		}
		
		if (InCinematic)
		{
			//GET TARGET POINT POSITION
			if (CinematicPointsList[ActualIndex])
			{
				// Distances are measured on the XZ plane only, so a height difference never stops
				// a point from being reached.
				TargetPosXZ = new Vector2(CinematicPointsList[ActualIndex].transform.position.x, CinematicPointsList[ActualIndex].transform.position.z);
			}
			
			//GET PLAYER POSITION
			if (PlayerTransform)
			{
				PlayerPos = new Vector2(PlayerTransform.position.x, PlayerTransform.position.z);
			}
			
			//ACTIVATES IF CINEMATIC IS ON, CONTROLS KEY INPUTS!
			if (Player)
			{
				// Points get the current player every frame because the player can change while
				// GetPlayerAndTransform is set.
				Player.PlayerCinematicState();
				foreach(CPoint C in CinematicPointsList)
				{
					C.CPlayer = Player;
				}
			}
			
			//GET THE DISTANCE BETWEEN OBJECT AND CURRENT TARGET POSITION
			DistToIndexPoint = Vector2.Distance(PlayerPos, TargetPosXZ);
			
			//CHECK DIST
			if (DistToIndexPoint <= DistToStayInPoint)
			{
				InPoint = true;
			}
			
			//IF 'IS END POINT' IN LAST POINT IS TRUE, END CINEMATIC
			if (CinematicPointsList[ActualIndex].IsEndPoint && InPoint)
			{
				//EXIT CINEMATIC MODE
				Player.ExitPlayerCinematic();
				InCinematic = false;
			}
			
			//START METHOD IN EVERY POINT THAN MOVE OBJECT FROM POINT TO POINT
			if (CinematicPointsList.Count > 0)
			{
				// The first point is flagged as the start every frame, so its approach always uses
				// SpeedStartTransition.
				CinematicPointsList[0].IsStartPoint = true;
				//IF IS IN STARTING POINT, CHANGE PLAYER ANIMATION TO TRANSITION STATE
				if (InPoint)
				{
					
					if (CinematicPointsList[ActualIndex].Ended)
					{
					
						SetFalseParameters();
					
						ActualIndex++;
					
						InPoint = false;
					
					}
					
					else
					
					{
						
						CinematicPointsList[ActualIndex].ActionPoint();
						
						SetFalseParameters();
						
					}
				}
				
				else if (PlayerTransform && CinematicPointsList[ActualIndex])
				
				{
				
					//MOVE TOWARD TO BETWEEN POINTS
					if (!CinematicPointsList[ActualIndex].IsStartPoint)
					{
						
						MovePlayerToTargetPoint();
						
					}
					
					//IF IS IN START TRANSITION TO FIRST POINT, MOVE TOWARD THE FIRST POINT
					else
					{
						
						MovePlayerToStartPoint();
					
					}
					
				}
				
			}
		}
	}
	
	void MovePlayerToStartPoint()
	{
		
		// The 75 scales the per-frame step. For example, 0.03 * 0.0167 (60 fps) * 75 is about
		// 0.0375 units per frame.
		CalStartTransition = SpeedStartTransition * Time.deltaTime * 75;
		//MOVE PLAYER TO POINT
		PlayerTransform.position = new Vector3(Mathf.MoveTowards(PlayerTransform.position.x,CinematicPointsList[ActualIndex].transform.position.x,CalStartTransition),PlayerTransform.position.y,Mathf.MoveTowards(PlayerTransform.position.z,CinematicPointsList[ActualIndex].transform.position.z,CalStartTransition));
		//LOOK AT POINT
		Root = Quaternion.Slerp(PlayerTransform.rotation,Quaternion.LookRotation(CinematicPointsList[ActualIndex].transform.position - PlayerTransform.position),CalStartTransition * Time.deltaTime * 85);
		// Only the yaw from the slerp is applied, so the character stays upright even when the
		// target point is higher or lower.
		PlayerTransform.eulerAngles = new Vector3(PlayerTransform.eulerAngles.x,Root.eulerAngles.y,PlayerTransform.eulerAngles.z);
		Player.Anim.SetBool(StartTransitionParameter,true);
		
	}
	
	void MovePlayerToTargetPoint()
	{
		
		// Segment speed and walk parameter come from the point being left (ActualIndex - 1). This
		// needs ActualIndex >= 1, which holds because index 0 is the start point and goes through
		// MovePlayerToStartPoint instead.
		PlayerTransform.position = new Vector3(Mathf.MoveTowards(PlayerTransform.position.x,CinematicPointsList[ActualIndex].transform.position.x ,CinematicPointsList[ActualIndex - 1].SpeedToNextPoint * Time.deltaTime * 75),PlayerTransform.position.y, Mathf.MoveTowards(PlayerTransform.position.z,CinematicPointsList[ActualIndex].transform.position.z,CinematicPointsList[ActualIndex - 1].SpeedToNextPoint * Time.deltaTime * 75));
		// The turn rate uses the same segment speed as the move, times 85.
		Root = Quaternion.Slerp(PlayerTransform.rotation,Quaternion.LookRotation(CinematicPointsList[ActualIndex].transform.position - PlayerTransform.position),CinematicPointsList[ActualIndex - 1].SpeedToNextPoint * Time.deltaTime * 85);
		PlayerTransform.eulerAngles = new Vector3(PlayerTransform.eulerAngles.x,Root.eulerAngles.y,PlayerTransform.eulerAngles.z);
		Player.Anim.SetBool(CinematicPointsList[ActualIndex - 1].TransitonParameterName,true);
		
	}
	
	void SetFalseParameters()
	
	{
		
		Player.Anim.SetBool(StartTransitionParameter,false);
		
		// The start point has no previous segment, so only the start parameter is cleared for it.
		if (!CinematicPointsList[ActualIndex].IsStartPoint)
		{
		
			Player.Anim.SetBool(CinematicPointsList[ActualIndex - 1].TransitonParameterName,false);
		
		}
		
	}
	
	void OnDrawGizmos()
	{
		if (GeneratePoints)
		{
			if (Player)
			{
				
				if (!StartScene)
				{
					
					// On the very first call CreatePoint only builds the parent object and adds no
					// point. The count check below then tops the list up.
					for (int i = 0; i < PointsCount; i++)
					{
							
						CreatePoint(true);
					
					}
					
					StartScene = true;
					CurrentPCount = CinematicPointsList.Count;
				
				}
				
				
				if (CurrentPCount < PointsCount)
				{
					
					// The difference is created. For example, CurrentPCount 2 and PointsCount 5
					// create 3 points.
					for (int i = 0; i < PointsCount - CurrentPCount; i++)
					{
					
						CreatePoint(true);
					
					}
					
					CurrentPCount = PointsCount;
				
				}
					
				if (CurrentPCount > PointsCount)
				
				{
				
					// Each call with false removes the last point, so extra points are trimmed
					// from the end of the chain.
					for (int i = 0; i < CurrentPCount - PointsCount; i++)
					
					{
						
					CreatePoint(false);
					
					}
					
					CurrentPCount = PointsCount;
				}
				
				//ADD A COLLIDER TO THE FIRST CINEMATIC POINT TO START CINEMATIC SYSTEM
				if (!StartCollider)
				{
					
					// Layer 2 is Unity's built-in Ignore Raycast layer.
					CinematicPointsList[0].gameObject.layer = 2;
					StartCollider = CinematicPointsList[0].gameObject.AddComponent<BoxCollider>();
				
				}
				
				else
				{
					
					// isTrigger is set on a later gizmo pass, not on the pass that adds the
					// collider.
					StartCollider.isTrigger = true;
					
				}
				
				//ADD A CINEMATIC TRIGGER COMPONENT
				if (!Trigger)
				{
					
					Trigger = CinematicPointsList[0].gameObject.AddComponent<CinematicTrigger>();
					
				}
				
				// Generation runs once for each time the flag is ticked.
				GeneratePoints = false;
				
			}
			
		}
		
		if (StartCollider)
		{
			
			StartCollider.center = TriggerCollderCenter;
			StartCollider.size = TriggerColliderSize;
		
		}
		
		if (Trigger && Player)
		{
			
			//CINEMATIC TRIGGER SETTINGS, GENERATE PLAYER CINEMATIC PARAMETERS, AND EXIT CINEMATIC!
			Trigger.CinematicMessages = new string[]{"PlayerCinematicState"};
			Trigger.ExitMessages = new string[]{"ExitPlayerCinematic"};
			Trigger.TargetMessage = new GameObject[]{this.gameObject,Player.gameObject};
			Trigger.ExitTriggerMessage = false;
			
		}

		//GIZMOS TO HELP VISUALIZE ALL CINEMATIC POINTS
		Gizmos.color = GizmosColor;
		
		// A negative count becomes 0, which removes all points on the next generation.
		PointsCount = Mathf.Clamp(PointsCount, 0, int.MaxValue);
		
		// Only the last point is flagged as the end. Update relies on this flag to leave the
		// cinematic.
		if (CinematicPointsList.Count > 0 && CinematicPointsList[CinematicPointsList.Count - 1])
		
		{CinematicPointsList[CinematicPointsList.Count - 1].IsEndPoint = true;}
		
		//DRAW A SPHERE ON EVERY POINT AND A LINE CONNECTING POINTS
		for (int i = 0; i < CinematicPointsList.Count; i++)
		{
			
			if (CinematicPointsList.Count > 0)
			{
				
				Gizmos.DrawWireSphere(CinematicPointsList[i].transform.position,SphereGizmoRatio);
				
				if (i < CinematicPointsList.Count - 1)
				{
					
					Gizmos.DrawLine(CinematicPointsList[i].transform.position,CinematicPointsList[i+1].transform.position);
					
				}
				
			}
			
		}
		
	}
	
	void CreatePoint(bool CreationType)
	{
		
		if (!ParentCreated)
		
		{
			
			ParentCObjects = new GameObject("CinematicOParent").transform;
		
			ParentCObjects.position = this.transform.position;
		
			ParentCObjects.parent = this.transform;
			
			// The first point is offset from this component's position.
			LastPos = this.transform.position;
			
			ParentCreated = true;
		
		}
		
		else
		
		{
			
		if (CreationType)
			{
				
				if (FirstCreation)
				{
					
					// Later points are offset from the current last point.
					LastPos = CinematicPointsList[CinematicPointsList.Count - 1].transform.position;
					CinematicPointsList[CinematicPointsList.Count - 1].IsEndPoint = false;
					
				}
				
				CinematicPointsList.Add(new GameObject("CinematicPoint").AddComponent<CPoint>());
				FirstCreation = true;
				// Each offset is 0 to RangeDistInstanceNewPoints on x and z, so with 4.5 a new
				// point lands up to 4.5 units further along +x and +z.
				CinematicPointsList[CinematicPointsList.Count - 1].transform.position = new Vector3(LastPos.x + Random.Range(0.0f, RangeDistInstanceNewPoints), LastPos.y, LastPos.z + Random.Range(0.0f, RangeDistInstanceNewPoints));
				
				foreach(CPoint B in CinematicPointsList)
				{
					
				B.transform.parent = ParentCObjects;
				
				}

			}
			
			else
			
			{
				
				CPoint ObjToDestroy;
			
				ObjToDestroy = CinematicPointsList[CinematicPointsList.Count - 1];
				
				CinematicPointsList.RemoveAt(CinematicPointsList.Count - 1);
				
				// DestroyImmediate is used because Destroy cannot be used in edit mode, where this
				// runs from gizmo drawing.
				DestroyImmediate(ObjToDestroy.gameObject);
				
			}
			
		}
		
	}
	
	//SET TRUE CINEMATIC MODE, PLAYER AND OBJECT TRIGGER SHARE THIS FUNCTION
	void PlayerCinematicState()
	{
		
		InCinematic = true;
		
	}

}
