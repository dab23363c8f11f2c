/*
 * Forwards damage to TargetMessage scaled by DamageMultiply, truncating toward zero: 30 × 0.25 =
 * 7.5 becomes 7.
 */
using UnityEngine;

public class DamageReciver : MonoBehaviour {

	public GameObject TargetMessage;
	public float DamageMultiply = 1f; // EXAMPLE 0.25 => Quarter damage

	void Start () {
		
	}

	void Update () {
		
	}

	public void ApplyDamage(int Dmg) 
	{
		TargetMessage.SendMessage("ApplyDamage", (int)(Dmg * DamageMultiply));
	}
}
