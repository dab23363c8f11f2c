/*
 * Gives a robot a melee attack, which messages the target directly, and a ranged attack, which
 * spawns a bullet. Both use Damage and play optional sounds through the AudioSource cached in
 * Start, so Start must run first.
 */
using UnityEngine;

public class AIRobotWeapon : MonoBehaviour {

	public int Damage = 10;
	[Space(10)]
	public Transform ShootPoint;
	public Bullet Bullet;
	public GameObject ShootEffect;
	public  Renderer[] ApplyDamageEffect;
	private AudioSource Audio;
	[Space(10)]
	public AudioClip ApplyDamageSound;
	public AudioClip ShootSound;
	// Use this for initialization
	void Start () {
		Audio = GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ApplyCloseDamage(Transform target)
	{
		// With DontRequireReceiver, a target that has no matching handler is skipped silently
		// instead of logging an error.
		target.SendMessage("ApplyDamage", Damage, SendMessageOptions.DontRequireReceiver);
		target.SendMessage("SendAttack", transform, SendMessageOptions.DontRequireReceiver);
		// These renderers stay enabled until SetDamageEffect(false) turns them off.
		foreach(Renderer CurrentRenderer in ApplyDamageEffect)
		{
			CurrentRenderer.enabled = true;
		}
		if(ApplyDamageSound)
		{
			Audio.PlayOneShot(ApplyDamageSound);
		}
	}

	public void SetDamageEffect(bool State)
	{
		foreach(Renderer CurrentRenderer in ApplyDamageEffect)
			CurrentRenderer.enabled = State;
	}

	public void Shoot(Transform target)
	{
		Bullet CurrentBullet  =  Instantiate(Bullet, ShootPoint.position, ShootPoint.rotation);
		// The position is copied when the shot is fired, so the bullet heads to where the target
		// was, not where it moves.
		CurrentBullet.TargetPos = target.position;
		CurrentBullet.Damage = Damage;
		CurrentBullet.ApplyDmg = true;
		Instantiate(ShootEffect, transform.position, transform.rotation);
		if(ShootSound)
			Audio.PlayOneShot(ShootSound);
	}
}
