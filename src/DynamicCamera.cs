using UnityEngine;

/// <summary>
/// Moves its camera through Positions in order, waiting at each stop; Index is the stop it is at or
/// heading to, and the camera stays on the last one.
/// </summary>
public class DynamicCamera : MonoBehaviour
{
    public int Index;
    public Vector3[] Positions;

    [Space(10)]
    [Header("Settings")]
    public float MoveSpeed = 0.1f;
    public float TimeInPosition = 2f;

    private float TimeInCurrent;

    private void Update()
    {
        // World positions, as SelectCharacterManager compares them with the camera's position.
        transform.position = Vector3.MoveTowards(transform.position, Positions[Index], MoveSpeed * Time.deltaTime * 75f);

        // The wait runs only at a reached stop; the last stop has no next one, so Index stays there.
        if (transform.position == Positions[Index] && Index < Positions.Length - 1)
        {
            TimeInCurrent += Time.deltaTime;

            if (TimeInCurrent >= TimeInPosition)
            {
                TimeInCurrent = 0f;
                Index++;
            }
        }
    }
}
