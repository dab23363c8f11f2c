/*
 * Keeps a movable play zone: its Center travels a loop of path points, the player is damaged
 * periodically while farther than RatioDamage from it, and spawn points are generated in a ring
 * around the current path point. Each WaveSystem OnPreloadEnemies event rebuilds the spawn points,
 * may advance the path index and starts a coroutine gliding Center toward the new point. Points
 * that survive a raycast check are created as child objects and written to the WaveSystem and to
 * every SectionTransition setting, so both spawn from the same set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/*SCRIPT PARA MOVER LA ZONA DE CONTROL DEL JUGADOR DONDE SE CREA CLARAMENTE LOS ENEMIGOS*/
public class WaveRestriction : MonoBehaviour
{
    WaveSystem WS;
    GameManagerIsometric GMI;
    SectionTransition SecT;
    int LastWave;

    [SerializeField] bool HasSection;

    [Serializable]public struct RatioRange
    {
        public float Min;
        public float Max;

        public RatioRange(float min, float max)
        {
            Min = min;
            Max = max;
        }
    }

    [Serializable] public class AlternativePoints
    {
        [SerializeField] Transform[] Points;

        public Transform[] points{get{return Points;}}
    }

    Transform Target;
    float Distance;
    float NextDamage;

    public float distance{get{return Distance;}}

    [SerializeField] float ApplyDamageRate = 0.5f;
    [SerializeField] int Damage = 20;
    /// <summary>
    /// Ratios holds the minimum and maximum distance of spawn points from the path point; Max is
    /// also the raycast length used to discard them.
    /// </summary>
    [Space(10)]
    [SerializeField] RatioRange Ratios = new RatioRange(10, 15);
    [SerializeField] float RatioDamage = 50;
    public RatioRange ratios{get{return Ratios;}}
    public float ratioDamage{get{return RatioDamage;}}
    [SerializeField] int InstancePointsCount = 10;
    public int instancePointCount{get{return InstancePointsCount;}}
    /// <summary>
    /// Percent chance per wave, rolled from 1 to 100, that the zone moves on to the next path
    /// point.
    /// </summary>
    [Range(1, 100)]int ChangeProbability = 40;
    public int changeProbability{get{return ChangeProbability;}}

    [SerializeField] Transform Center;
    [SerializeField] Transform InstancePointParent;
    public Transform center{get{return Center;}}
    public Transform instancePointsParent{get{return InstancePointParent;}}
    Transform[] InstancePoints;
    public Transform[] instancePoints {get{return InstancePoints;}}

    int PB;
    List<Vector3?> Positions = new List<Vector3?>();
    [Space(10)][SerializeField] Transform[] Points;
    [SerializeField] bool UseOtherPaths;
    [SerializeField][Range(1, 100)]int UseOtherPB = 50;
    [SerializeField] AlternativePoints[] OtherPaths;

    public Transform[] points{ get{return Points;}}
    public bool useOtherPaths{get{return UseOtherPaths;}}
    public int useOtherPB{get{return UseOtherPB;}}

    int Index;
    [SerializeField] float TransitionSpeed = 0.1f;
    public float transitionSpeed{get{return TransitionSpeed;}}

    [Space(10)] [SerializeField] bool ShowGizmos;

    bool SetPause;
    void Start () 
    {
        WS = WaveSystem.WaveS;
        SecT = SectionTransition.sectionT;
        LastWave = WS.CurrentWaveCount;
        GMI = GameManagerIsometric.GManagerI;

        // Done once, before any spawn point is built, so a chosen alternative path lasts the whole
        // scene.
        if(UseOtherPaths)
        {SetPath();}

        if(GameManagerIsometric.GManagerI && GameManagerIsometric.GManagerI.Player)
        {
            Target = GameManagerIsometric.GManagerI.Player.transform;
        }

        // Removed in OnDestroy so the static event never calls a destroyed instance.
        WaveSystem.OnPreloadEnemies += StartWave;
        CalculateInstancePoints();
    }

    void SetPath()
    {
        // Integer Range excludes the upper bound, so the roll is 1 to 100 and a UseOtherPB of 50
        // picks an alternative path half the time.
        int RandomIndex = UnityEngine.Random.Range(1, 101);
        if(RandomIndex <= UseOtherPB)
        {Points = OtherPaths[UnityEngine.Random.Range(0,OtherPaths.Length)].points;}
    }
    void StartWave ()
    {
        // Built before AddIndex may change the index, so this wave's ring surrounds the point the
        // zone is leaving.
        CalculateInstancePoints();
        AddIndex();
        StartCoroutine("MoveToOtherPos");
    }
	
	void Update () 
    {
        SetTarget();
        ApplyDamageToTarget();
        DetectPause();
    }

    void DetectPause()
    {
        // Stopped on each paused frame; the flag lets the first unpaused frame restart the glide
        // from Center's current position.
        if(GMI.GamePause)
        {
            StopCoroutine("MoveToOtherPos");
            SetPause = true;
        }
        else
        {
            if(SetPause)
            {StartCoroutine("MoveToOtherPos");}

            SetPause = false;
        }
    }
    void SetTarget()
    {
        if(!Target && GameManagerIsometric.GManagerI.Player)
        {
            Target = GameManagerIsometric.GManagerI.Player.transform;
        }

        if(HasSection)
        {
            if(!SecT)
            {
                SecT = SectionTransition.sectionT;
            }
        }
        
    }
    void ApplyDamageToTarget()
    {
        if(Target && !GMI.GamePause)
        {
            Distance = Vector3.Distance(Center.position, Target.position);

            // With the defaults, being more than 50 units from Center costs 20 damage every 0.5
            // seconds.
            if(Distance > RatioDamage)
            {
                if(Time.time > NextDamage)
                {
                    NextDamage = Time.time + ApplyDamageRate;
                    Target.SendMessage("ApplyDamage", Damage, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }

    void AddIndex()
    {
        PB = UnityEngine.Random.Range(1, 101);
        if(PB <= ChangeProbability)
        {
            // Wraps from the last point back to the first, matching the closed loop drawn by the
            // gizmos.
            if(Index < Points.Length - 1)
            {
                Index++;
            }
            else
            {
                Index = 0;
            }
        }
    }
    IEnumerator MoveToOtherPos ()
    {
        while(!Utilities.Vector3Approximately(Center.position, Points[Index].position))
        {
            Center.position = Vector3.MoveTowards(Center.position, Points[Index].position, TransitionSpeed);
            // At most TransitionSpeed units per 0.02 second step, so the default 0.1 gives about 5
            // units per second.
            yield return new WaitForSeconds(0.02f);
        }
    }

    void CalculateInstancePoints()
    {
        Positions.Clear();
        for (int i = 0; i < InstancePointsCount; i++)
        {
            Positions.Add(new Vector3(0, 0, 0));
        }

        for (int i = 0; i < InstancePointsCount; i++)
        {
            if(Positions[i] != null && Points[Index])
            {
                Quaternion rotationPos = Points[Index].rotation;
                // Only the yaw is random, 0 to 359 degrees; the path point's own pitch and roll
                // still tilt the forward direction.
                int rotationY = UnityEngine.Random.Range(0, 360);
                rotationPos.eulerAngles = new Vector3(rotationPos.eulerAngles.x, rotationY, rotationPos.eulerAngles.z);
                Vector3 direction = new Vector3(0,0,1);

                float Quantity = UnityEngine.Random.Range(Ratios.Min, Ratios.Max);

                // For example, yaw 90 with no tilt turns forward into +X, so a distance of 12
                // lands the point 12 units along +X from the path point.
                Positions[i] = rotationPos * direction * Quantity + Points[Index].position;
            }
        }

        ComprobateFunctionality();
    }

    void ComprobateFunctionality()
    {
        int cleanValues = 0;
        List<Vector3?> CheckPositions = new List<Vector3?>();
        for (int i = 0; i < Positions.Count ; i++)
        {
            Vector3 ray = (Positions[i].Value - Points[Index].position).normalized;

            // The ray is not cut at the point's distance, so a collider anywhere within Ratios.Max
            // in that direction, even beyond the point, discards it.
            if(Physics.Raycast(Points[Index].position, ray, Ratios.Max))
            {
                CheckPositions.Add(Positions[i]);

                cleanValues++;
            }
        }
        
        for (int i = 0; i < CheckPositions.Count; i++)
        {
            Positions.Remove(CheckPositions[i]);
        }

        CreatePoints();
    }
    void CreatePoints()
    {
        InstancePoints = new Transform[Positions.Count];
        for (int i = 0; i < Positions.Count; i++)
        {
            // Each call adds a new set of objects under InstancePointParent; earlier points are
            // left in place.
            Transform newInstancePoint = new GameObject("InstancePoint").transform;
            newInstancePoint.position = Positions[i].Value;
            newInstancePoint.parent = InstancePointParent;
            InstancePoints[i] = newInstancePoint;
        }

        // If every candidate was blocked, the spawn points already assigned stay in use.
        if(InstancePoints.Length > 0)
        {
            if(SecT)
            {
                // Overwriting every section's settings keeps SectionTransition's last-trigger swap
                // from replacing these generated points.
                for (int i = 0; i < SecT.TransitionSettings.Length; i++)
                {
                    SecT.TransitionSettings[i].SpawnPoints = InstancePoints;
                }

                WS.AdvancedOptions.SpawnPoints = InstancePoints;
            }
            else
            {
                WS.AdvancedOptions.SpawnPoints = InstancePoints;
            }
        }
    }
    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        // Drawn regardless of ShowGizmos, marking the radius past which the player takes damage.
        Gizmos.DrawWireSphere(Center.position, RatioDamage);

        if(ShowGizmos)
        {
            if(Points != null && Points.Length > 0)
            {
                for (int i = 0; i < Points.Length; i++)
                {
                    if(Points[i] != null)
                    {
                        Gizmos.DrawSphere(Points[i].position, 0.3f);
                        if(i < Points.Length - 1)
                        {
                            Gizmos.DrawLine(Points[i].position, Points[i+1].position);
                        }
                        else
                        {
                            Gizmos.DrawLine(Points[Points.Length-1].position, Points[0].position);
                        }
                    }
                }
            }
        }

    }

    void OnDestroy()
    {
        WaveSystem.OnPreloadEnemies -= StartWave;
    }
}
