using UnityEngine;
using System.Collections;

/// <summary>
/// On damage, either shows the effect renderers briefly or spawns one random effect prefab at
/// InstancePos.
/// </summary>
public class DamageReciverEffect : MonoBehaviour {
	public float WaitOffTime = 0.2f;				// Time to end effects
	public Renderer[] DamageEffect;					// Array of all gameplay visual effects in the present object
	public GameObject[] DamageInstanceEffect;		// Array of all instance effects when is dammaged
	public Transform InstancePos;					// Position of instance effect
	[Space(10)]
	public bool IsInstanciable;						// Is instaciable effect option

	private bool SetEffect;

	void Start () {
		// Effects start hidden, so they are visible only during the WaitToOff window after a hit.
		SetEffects(false);
	}

	void Update () {
	
	}

	// Apllay damage with this method
	private void ApplyDamage (int Dmg) {
		if(!IsInstanciable){
			SetEffects(true);
			SetEffect = true;
			// Restarting the timer makes each new hit keep the effects on a full WaitOffTime from
			// that hit.
			StopCoroutine("WaitToOff");
			StartCoroutine ("WaitToOff");
		}else{
			if(DamageInstanceEffect != null && DamageInstanceEffect.Length > 0){		// chack the length of the array
				// The int overload of Random.Range excludes the maximum, so every index can be
				// picked.
				int Rnd = UnityEngine.Random.Range(0, DamageInstanceEffect.Length);
				Instantiate(DamageInstanceEffect[Rnd] as GameObject, InstancePos.position, InstancePos.rotation);
			}
		}
	}

	private void SetEffects (bool State) {
		if(DamageEffect != null){							// chack the length o the array
			foreach(Renderer REffect in DamageEffect){		// Iterate until the array ends
				REffect.enabled = State;					// Set the state of each renderer
			}
		}
	}

	// Wait until Xtime for active this component
	private IEnumerator WaitToOff () {
		yield return new WaitForSeconds(WaitOffTime);
		SetEffects (false);
		SetEffect = false;
	}
}
