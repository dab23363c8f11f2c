/*
 * Holds a health and maximum health pair, which SendHealth overwrites together.
 */
using UnityEngine;

public class HealthID : MonoBehaviour {

	public int Health;
	public int MaxHealth;

	void Start () {}
	void Update () {}

	public void SendHealth (int Health, int MaxHealth)
	{
		this.Health = Health;
		this.MaxHealth = MaxHealth;
	}

}
