/*
 * Pulses the object's scale. Every ScaleRate seconds a flag flips, and each fixed step the scale
 * moves by at most ScaleSpeed toward a uniform TargetScale or back to the scale captured at Start.
 * SetValues replaces all three settings at runtime.
 */
using UnityEngine;

public class ScaleFrecuency : MonoBehaviour
{
    public float ScaleSpeed = .2f;

    [Space(5)]
    public float ScaleRate = .4f;

    [Space(5)]
    public float TargetScale = 1.2f;

    float CalSpeed;

    float NextScale;
    Vector3 StartScale;
    bool StateScale;


    // Use this for initialization
    void Start()
    {
        StartScale = this.transform.localScale;
    }

    public void SetValues(float scaleSpeed, float scaleRate, float targetScale)
    {
        this.ScaleSpeed = scaleSpeed;
        this.ScaleRate = scaleRate;
        this.TargetScale = targetScale;
    }

    void FixedUpdate()
    {
        // NextScale starts at 0, so the first fixed step flips the flag to growing.
        if (Time.time > NextScale)
        {
            NextScale = Time.time + ScaleRate;
            StateScale = !StateScale;
        }


        CalSpeed = ScaleSpeed;
        if (StateScale)
        {
            Vector3 ScaleResult = new Vector3(TargetScale, TargetScale, TargetScale);

            // The step is applied per fixed step and not scaled by time. The distance from (1,1,1)
            // to (1.2,1.2,1.2) is about 0.35, so a speed of 0.2 arrives in two steps.
            transform.localScale = Vector3.MoveTowards(transform.localScale, ScaleResult, CalSpeed);
        }
        else
        {
            transform.localScale = Vector3.MoveTowards(transform.localScale, StartScale, CalSpeed);
        }

    }
}
