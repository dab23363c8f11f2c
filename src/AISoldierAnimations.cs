/*
 * Keeps one flag per Animator bool parameter and writes all of them on every Update, so the Play
 * and Stop methods only change flags and the Animator picks them up on this component's next
 * Update. The five movement methods are mutually exclusive and leave the Shoot and Die flags
 * alone. Shoot is switched on and off separately, while Die is only ever switched on, which also
 * raises the die layer's weight from 0 to 1.
 */
using UnityEngine;

public class AISoldierAnimations : MonoBehaviour {

	AISoldier MainAISoldier;

	public Animator Animator;

	[Space(5)]
	public string IdleParameterName = "Idle";
	bool IdleC;

	public string WalkParameterName = "Walk";
	bool WalkC;

	public string WalkBackParameterName = "WalkBack";
	bool WalkBackC;
	public string WalkRightParameterName = "WalkRight";
	bool WalkRightC;

	public string WalkLeftParameterName = "WalkLeft";
	bool WalkLeftC;

	public string ShootParameterName = "Shoot";
	bool ShootC;

	public string DieParameterName = "Die";
	bool DieC;
	/// <summary>
	/// Index of the Animator layer used for dying; Start forces its weight to 0 so that it stays
	/// hidden until PlayDieAnimation.
	/// </summary>
	public int DieLayer = 2;
	void Start () {
		MainAISoldier = GetComponent<AISoldier>();
		Animator.SetLayerWeight(DieLayer, 0);
	}

	void Update () {
		Animator.SetBool(IdleParameterName, IdleC);
		Animator.SetBool(WalkParameterName, WalkC);
		Animator.SetBool(WalkBackParameterName, WalkBackC);
		Animator.SetBool(WalkRightParameterName, WalkRightC);
		Animator.SetBool(WalkLeftParameterName, WalkLeftC);
		Animator.SetBool(ShootParameterName, ShootC);
		Animator.SetBool(DieParameterName, DieC);
	}

	public void PlayIdleAnimation()
	{
		IdleC = true;
		WalkC = false;
		WalkBackC = false;
		WalkRightC = false;
		WalkLeftC = false;
	}

	public void PlayWalkAnimation()
	{
		IdleC = false;
		WalkC = true;
		WalkBackC = false;
		WalkRightC = false;
		WalkLeftC = false;
	}

	public void PlayWalkBackAnimation()
	{
		IdleC = false;
		WalkC = false;
		WalkBackC = true;
		WalkRightC = false;
		WalkLeftC = false;
	}

	public void PlayWalkRightAnimation()
	{
		IdleC = false;
		WalkC = false;
		WalkBackC = false;
		WalkRightC = true;
		WalkLeftC = false;
	}

	public void PlayWalkLeftAnimation()
	{
		IdleC = false;
		WalkC = false;
		WalkBackC = false;
		WalkRightC = false;
		WalkLeftC = true;
	}

	public void PlayShootAnimation()
	{
		ShootC = true;
	}

	public void StopShootAnimation()
	{
		ShootC = false;
	}

	public void PlayDieAnimation()
	{
		DieC = true;
		Animator.SetLayerWeight(DieLayer, 1);
	}
}
