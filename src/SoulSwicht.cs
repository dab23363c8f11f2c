/*
 * Turns targetSwicht between its starting local angles and TargetAngles. ActiveSwicht plays
 * SwichtSound and sets SwichtC, after which Update steps each angle toward TargetAngles.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SoulSwicht : MonoBehaviour
{
    public Transform targetSwicht;

    /// <summary>
    /// These working angles are not read back from the transform. They start at 0, not at
    /// StartAngles, and are stepped and written to targetSwicht every frame.
    /// </summary>
    private float xRotation;
    private float yRotation;
    private float zRotation;

    private float CalSpeed;

    [Space(5)]
    private Vector3 StartAngles;
    public Vector3 TargetAngles;

    [Space(5)]
    public float RotationSpeed = 10f;

    private bool SwichtC;

    [Space(10)]
    public AudioClip SwichtSound;

    private AudioSource Audio;

    private void Start()
    {
        Audio = GetComponent<AudioSource>();
        StartAngles = targetSwicht.localEulerAngles;
    }

    private void Update()
    {
        // With RotationSpeed 10 and a 0.02 s frame, each angle moves up to 15 degrees per frame.
        CalSpeed = RotationSpeed * Time.deltaTime * 75;

        if (SwichtC)
        {
            xRotation = Mathf.MoveTowardsAngle(xRotation, TargetAngles.x, CalSpeed);
            yRotation = Mathf.MoveTowardsAngle(yRotation, TargetAngles.y, CalSpeed);
            zRotation = Mathf.MoveTowardsAngle(zRotation, TargetAngles.z, CalSpeed);

            targetSwicht.localEulerAngles = new Vector3(xRotation, yRotation, zRotation);
        }
        else
        {
            xRotation = Mathf.MoveTowardsAngle(xRotation, StartAngles.x, CalSpeed);
            yRotation = Mathf.MoveTowardsAngle(yRotation, StartAngles.y, CalSpeed);
            zRotation = Mathf.MoveTowardsAngle(zRotation, StartAngles.z, CalSpeed);

            targetSwicht.localEulerAngles = new Vector3(xRotation, yRotation, zRotation);
        }
    }

    public void ActiveSwicht()
    {
        if (SwichtSound)
        {
            Audio.PlayOneShot(SwichtSound);
        }

        // Nothing in this class clears SwichtC, so the switch stays turned toward TargetAngles.
        SwichtC = true;
    }
}
