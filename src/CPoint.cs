/*
 * A point in a cinematic that reacts once ActionPoint marks it as reached. On the next Update,
 * GoToNextPoint ends at once and clears the animator bool named PointParameter on CPlayer's
 * Animator. The two animation types instead set PlayAnimation, which starts PlayAnimAndWaitToEnd.
 * That coroutine sets the bool true, waits WaitTimeToNextPoint seconds, then sets Ended, clears
 * the bool and resets InPoint and PlayAnimation.
 */
using System.Collections;
using UnityEngine;

public class CPoint : MonoBehaviour
{
    public enum CPointType
{
    GoToNextPoint,
    OnlyAnimation,
    AnimationAndSetInPosition
}


public CPointType Type;



    /// <summary>
    /// Not serialized, so other code must assign it before ActionPoint is called, since Update and
    /// the coroutine read CPlayer.Anim.
    /// </summary>
    [System.NonSerialized]
    public CinematicPlayer CPlayer;

    private bool AnimTransitionParameter;
    public bool AnimPointParameter;
    public Transform AnimationPosition;


    /// <summary>
    /// When set, the coroutine waits Mathf.Infinity seconds after the normal wait, so Ended is
    /// never set by it.
    /// </summary>
    public bool InfinityWaitTime;

    [HideInInspector] public bool SaveT;
    [HideInInspector] public bool IsStartPoint;
    [HideInInspector] public bool IsEndPoint;
    private bool InPoint;
    private bool PlayAnimation;

    /// <summary>
    /// Nothing in this class sets it back to false.
    /// </summary>
    [System.NonSerialized]
    public bool Ended;


    [Space(10)]
    [Header("Animatio")]
    public string TransitonParameterName = "DefaultTransitionParameter";
    public string PointParameter = "DefaultParameter";


    [Space(10)]
    [Header("Cinematic Point Settings")]
    public float SpeedToNextPoint = 0.01f;
    [Space(5)]
    public float WaitTimeToNextPoint = 2;

	// Use this for initialization
	void Start ()
    {
       
    }
	
	// Update is called once per frame
	void Update ()
    {
		if (InPoint)
        {
            
            if (Type == CPointType.GoToNextPoint)
            {
                Ended = true;
                CPlayer.Anim.SetBool(PointParameter, false);
                InPoint = false;
            }

            if (Type == CPointType.OnlyAnimation)
            {
                PlayAnimation = true;
            }

            // The player is set at AnimationPosition, then the point plays its animation and ends
            // as OnlyAnimation does.
            if (Type == CPointType.AnimationAndSetInPosition)
            {
                CPlayer.transform.position = AnimationPosition.position;
                PlayAnimation = true;
            }
        }

        if (PlayAnimation)
        {
            StartCoroutine("PlayAnimAndWaitToEnd");
        }
        else
        {
            // Stopping by name matches the string-based StartCoroutine above.
            StopCoroutine("PlayAnimAndWaitToEnd");
        }

	}

    public void ActionPoint()
    {
        InPoint = true;
    }

    IEnumerator PlayAnimAndWaitToEnd()
    {
        CPlayer.Anim.SetBool(PointParameter, true);
        yield return new WaitForSeconds(WaitTimeToNextPoint);

        if (InfinityWaitTime)
        {
            yield return new WaitForSeconds(Mathf.Infinity);
        }

    
        Ended = true;
        CPlayer.Anim.SetBool(PointParameter, false);
      
        InPoint = false;
        PlayAnimation = false;

    } 
}
