/*
 * Sequences a box that takes a soul handler. InsertSoulHandler raises two flags that make Update
 * run two timed coroutines: HandlerInserted shows SoulHandler after TimeToSetS, then plays
 * CloseSound and sends SoulContainer to SCClosePos after TimeToCloseContainer; WaitToShowSoul
 * sends Soul to OpSoulPos after TimeToActiveSoul. ActiveSwicht pulls the soul back and picks its
 * animation by index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SoulBox : MonoBehaviour
{
    [Header("Container")]
    public Transform SoulContainer;
    public Vector3 SCOpenPos;
    public Vector3 SCClosePos;

    [Space(10)]
    [Header("Soul")]
    public GameObject SoulHandler;
    public Transform Soul;
    public Soul AnimSoul;

    [Space(10)]
    public Vector3 OpSoulPos;

    /// <summary>
    /// Read from Soul in Start; it is the target whenever SoulC is false.
    /// </summary>
    private Vector3 SoulStartPos;

    [Space(10)]
    [Header("Audio")]
    public AudioClip CloseSound;

    private bool SoulHC;
    private bool CloseC;
    private bool SoulC;
    private bool SetSo;

    private AudioSource Audio;

    [Space(5)]
    public float TimeToSetS = 0.4f;
    public float TimeToCloseContainer = 0.7f;
    public float TimeToActiveSoul = 0.5f;

    public float ContainerSpeed = 1f;
    public float SoulSpeed = 1f;

    private void Start()
    {
        Audio = GetComponent<AudioSource>();
        SoulStartPos = Soul.localPosition;
    }

    private void Update()
    {
        if (SoulHC)
        {
            StartCoroutine("HandlerInserted");
        }
        else
        {
            StopCoroutine("HandlerInserted");
        }

        // CloseC starts false, so the container is held at SCOpenPos until HandlerInserted sets
        // it, and nothing here sets it back.
        if (CloseC)
        {
            SoulContainer.localPosition = Vector3.MoveTowards(SoulContainer.localPosition, SCClosePos, ContainerSpeed * Time.deltaTime * 75f);
        }
        else
        {
            SoulContainer.localPosition = Vector3.MoveTowards(SoulContainer.localPosition, SCOpenPos, ContainerSpeed * Time.deltaTime * 75f);
        }

        if (SoulC)
        {
            Soul.localPosition = Vector3.MoveTowards(Soul.localPosition, OpSoulPos, SoulSpeed * Time.deltaTime * 75f);
        }
        else
        {
            // The return is doubled: with SoulSpeed 1 and a 0.02 s frame, the step is 3 units per
            // frame against 1.5 on the way out.
            Soul.localPosition = Vector3.MoveTowards(Soul.localPosition, SoulStartPos, SoulSpeed * Time.deltaTime * 75f * 2f);
        }

        if (SetSo)
        {
            StartCoroutine("WaitToShowSoul");
        }
        else
        {
            StopCoroutine("WaitToShowSoul");
        }
    }

    public void InsertSoulHandler()
    {
        SoulHC = true;
        SetSo = true;
    }

    private IEnumerator HandlerInserted()
    {
        yield return new WaitForSeconds(TimeToSetS);

        SoulHandler.SetActive(true);

        // With the default values, the container starts closing 0.4 + 0.7 = 1.1 s after insertion.
        yield return new WaitForSeconds(TimeToCloseContainer);

        if (CloseSound)
        {
            Audio.PlayOneShot(CloseSound);
        }

        CloseC = true;
        SoulHC = false;
    }

    private IEnumerator WaitToShowSoul()
    {
        yield return new WaitForSeconds(TimeToActiveSoul);

        SoulC = true;
        SetSo = false;
    }

    public void ActiveSwicht(int Index)
    {
        SoulC = false;

        // Values other than 0, 1 or 2 still pull the soul back but leave its animation flags
        // unchanged.
        if(Index == 0)
        {
            AnimSoul.SoulIndex0();
        }
        else if(Index == 1)
        {
            AnimSoul.SoulIndex1();
        }
        else if(Index == 2)
        {
            AnimSoul.SoulIndex2();
        }
    }
}
