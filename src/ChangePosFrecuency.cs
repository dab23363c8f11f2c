/*
 * Moves this object back and forth between StartPos and TargetPos in local space. Every ChangeRate
 * seconds the direction flips, and each frame the object steps toward the end it is currently
 * heading for.
 */
using SolsaVex;
using UnityEngine;

public class ChangePosFrecuency : MonoBehaviour
{
    [Space(5)]
    public Vector3 StartPos;
    public Vector3 TargetPos;

    private float CalSpeed;
    private float NextChange;
    private bool StateChange;

    public float ChangePosSpeed = 0.1f;
    [Space(5)]
    public float ChangeRate = 0.25f;

    // Use this for initialization
    void Start ()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Time.time > NextChange)
        {
            NextChange = Time.time + ChangeRate;
            StateChange = !StateChange;
        }

        // Scaling by deltaTime times 75 makes the speed independent of frame rate: at 0.1 the
        // object moves 7.5 units per second. A short ChangeRate can flip the direction before an
        // end is reached.
        CalSpeed = ChangePosSpeed * Time.deltaTime * 75;

        if (StateChange)
        {            
            this.transform.localPosition = Vector3.MoveTowards(
                this.transform.localPosition, 
                TargetPos,
                CalSpeed);
        }
        else
        {            
            this.transform.localPosition = Vector3.MoveTowards(
                this.transform.localPosition,
                StartPos,
                CalSpeed);
        }
    }
}
