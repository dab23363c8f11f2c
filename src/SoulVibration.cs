/*
 * Jitters targetTransform. Every ChangePosRate seconds it picks a random one of PositionSize
 * precomputed points near its start position and steps toward it at MoveSpeed each frame.
 */
using UnityEngine;

public class SoulVibration : MonoBehaviour
{
    private float NextPos;

    public float ChangePosRate = 0.15f;
    public float MoveSpeed = 0.05f;
    public float RangePos = 1f;
    public int PositionSize = 10;

    private float CalSpeed;

    [Space(5)]
    public Transform targetTransform;
    private Vector3[] CalculedPositions;
    private int VariatedIndex;

    private Vector3 StartPos;

    private void Start()
    {
        // PositionSize must be at least 1, because Update indexes this array.
        CalculedPositions = new Vector3[PositionSize];

        StartPos = targetTransform.localPosition;
        
        for (int x = 0; x < CalculedPositions.Length; x++)
        {
            // Offsets are positive only, from 0 up to RangePos + 0.1 per axis, so with RangePos 1
            // the points lie in a 1.1-unit cube on the positive side of the start.
            CalculedPositions[x] = new Vector3(StartPos.x + Random.Range(0f, RangePos + 0.1f), StartPos.y + Random.Range(0f, RangePos + 0.1f), StartPos.z + Random.Range(0f, RangePos + 0.1f));
        }
    }

    private void Update()
    {
        if (Time.time > NextPos)
        {
            NextPos = Time.time + ChangePosRate;

            VariatedIndex = Random.Range(0, CalculedPositions.Length);
        }

        CalSpeed = MoveSpeed * Time.deltaTime * 75f;
        targetTransform.localPosition = Vector3.MoveTowards(targetTransform.localPosition, CalculedPositions[VariatedIndex], CalSpeed);
    }
}
