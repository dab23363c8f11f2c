/*
 * Pulses the scale between StartScale and TargetScale only while SetScale has switched it on.
 * While active, Work flips direction every ScaleRate seconds and lerps a ScaleTime fraction of the
 * way toward the current goal each fixed step. Start and the reset paths snap the scale to
 * StartScale.
 */
using UnityEngine;

public class ScaleFrequencyTrigger : MonoBehaviour 
{

	[SerializeField]
	private float ScaleRate = 0.2f;
	[SerializeField]
	private float ScaleTime = 0.5f;
	[Space(5)]
	[SerializeField]
	private float StartScale = 1.0f;
	[SerializeField]
	private float TargetScale = 1.1f;

	public float scaleRate
	{
		get
		{
			return ScaleRate;
		}
	}

	public float scaleTime
	{
		get
		{
			return ScaleTime;
		}
	}

	public float startScale
	{
		get
		{
			return StartScale;
		}
	}

	public float targetScale
	{
		get
		{
			return TargetScale;
		}
	}

	public bool currentState
	{
		get
		{
			return State;
		}
	}

	private float NextScale;
	private bool State;
	private bool Up;

	private Vector3 currentTScale;

	// Use this for initialization
	void Start () 
	{
		Reset ();
	}

	void FixedUpdate ()
	{
		if (State)
		{
			Work ();
		}
	}


	void Work () 
	{
		if (Time.time > NextScale)
		{
			NextScale = Time.time + ScaleRate;
			// Up starts false and NextScale starts at 0, so the first Work call turns growth on.
			Up = !Up;
		}


		if (Up)
		{
			currentTScale = new Vector3 (TargetScale, TargetScale, TargetScale);
		}
		else
		{
			currentTScale = new Vector3 (StartScale, StartScale, StartScale);
		}

		// Example: with ScaleTime 0.5, going from 1.0 toward 1.1 gives 1.05, then 1.075,
		// approaching the goal without reaching it.
		transform.localScale = Vector3.Lerp (transform.localScale, currentTScale, ScaleTime);
	}

	/// <summary>
	/// Turning off always snaps back to StartScale, while turning on continues from the current
	/// scale.
	/// </summary>
	public void SetScale(bool state)
	{
		State = state;

		if (!State)
			Reset ();
	}

	/// <summary>
	/// The reset is independent of state, so SetScale(false, false) freezes the scale where it is.
	/// </summary>
	public void SetScale(bool state, bool reset)
	{
		State = state;

		if(reset)
			Reset ();
	}

	void Reset()
	{
		transform.localScale = new Vector3 (StartScale, StartScale, StartScale);
	}
}
