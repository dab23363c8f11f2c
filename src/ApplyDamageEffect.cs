/*
 * Fades a full-screen damage image toward TargetAlpha when ApplyDamage arrives while the player is
 * not immune, then fades it back to zero. ApplyDamage only sets a flag. Update eases the image
 * alpha toward the goal each frame and starts WaitToOff, which clears the flag after EffectTime
 * seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[RequireComponent(typeof(PlayerPowerUps))]
public class ApplyDamageEffect : MonoBehaviour 
{
	public float EffectTime = 1f;
	public float SmoothSpeed = 0.02f;

	public float TargetAlpha = 0.8f;

	Image ImageDamageEffect;

	bool ApplyEffect;

	GameAction GA;
	GameManagerIsometric GMI;

	PlayerPowerUps PPU;

	// Use this for initialization
	void Start () 
	{
		GA = GameAction.GAction;
		GMI = GameManagerIsometric.GManagerI;

		PPU = GetComponent<PlayerPowerUps> ();


		ImageDamageEffect = GMI.ImageDamageEffect;

	}

	// Update is called once per frame
	void Update () 
	{
		// The image is disabled once it has fully faded and is enabled again as soon as its alpha
		// rises above zero.
		if(Mathf.Approximately(ImageDamageEffect.color.a, 0))
		{
			ImageDamageEffect.enabled = false;
		}
		else
		{
			ImageDamageEffect.enabled = true;
		}


		if (ApplyEffect)
		{
			StartCoroutine ("WaitToOff");
			ImageDamageEffect.color = Utilities.SetAlphaColor (ImageDamageEffect.color, TargetAlpha, SmoothSpeed);
		}
		else
		{
			StopCoroutine ("WaitToOff");
			ImageDamageEffect.color = Utilities.SetAlphaColor (ImageDamageEffect.color, 0f, SmoothSpeed);
		}

	}



	void ApplyDamage(int dmg)
	{
		if (!PPU.Immune)
		{
			ApplyEffect = true;
			// The main camera's object receives PlayerShoot with 0.4 as its argument.
			Camera.main.gameObject.SendMessage ("PlayerShoot", 0.4f);
		}
	}

	IEnumerator WaitToOff()
	{
		yield return new WaitForSeconds (EffectTime);

		ApplyEffect = false;
	}
}
