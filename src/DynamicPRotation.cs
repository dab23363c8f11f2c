/*
 * Turns the panel's RectTransform toward OpenRotation while the sibling DynamicPanel reports
 * IsOpen, and back toward StartRotation otherwise.
 */
using UnityEngine;

[RequireComponent(typeof(DynamicPanel))]
public class DynamicPRotation : MonoBehaviour
{
    private DynamicPanel DP;

    [SerializeField]
    private float RotationSpeed = 10f;

    [Space(10)]
    [SerializeField]
    private Vector3 StartRotation;

    [SerializeField]
    private Vector3 OpenRotation;

    private Quaternion startR;
    private Quaternion openR;

    private RectTransform rect;
    
    void Start()
    {
        DP = GetComponent<DynamicPanel>();
        rect = GetComponent<RectTransform>();
    }

    void FixedUpdate()
    {
        // The Euler angles are rebuilt every step, so Inspector edits apply while running.
        startR = Quaternion.Euler(StartRotation);
        openR = Quaternion.Euler(OpenRotation);

        if (DP.IsOpen)
        {
            // RotateTowards moves at most RotationSpeed degrees per fixed step, so a 90-degree
            // turn at 10 takes nine steps.
            rect.localRotation = Quaternion.RotateTowards(rect.localRotation, openR, RotationSpeed);
        }
        else
        {
            rect.localRotation = Quaternion.RotateTowards(rect.localRotation, startR, RotationSpeed);
        }
    }
}
