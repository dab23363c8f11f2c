/*
 * Once, at Start, raises an AIRobot's health, damage or both, according to the current wave number
 * from the WaveSystem singleton. Each stat is capped by the Inspector limits. Mode chooses which
 * stats change. The bonus is the per-wave amount times (wave − 1), so wave 1 leaves the robot
 * unchanged.
 */
using UnityEngine;

[RequireComponent(typeof(AIRobot))]
public class ImproveRobotPerWave : MonoBehaviour
{

	[SerializeField]
	private AIRobotLimits Limits;

	private AIRobot AI;

	private WaveSystem WS;

	public ImproveMode Mode;
	public enum ImproveMode { HealthAndDamage, Health, Damage }

	void Start()
	{
		// get ai enemy component
		AI = GetComponent<AIRobot>();

		// get wave system
		WS = WaveSystem.WaveS;

		// set next wave ai settttings
		SetImproveAI();
	}

	void SetImproveAI()
	{
		switch (Mode)
		{
			case ImproveMode.HealthAndDamage:
				SetHealthAI();
				SetDamageAI();
				break;
			case ImproveMode.Health:
				SetHealthAI();
				break;
			case ImproveMode.Damage:
				SetDamageAI();
				break;
		}
	}

	void SetHealthAI()
	{
		// Example: with health 100, 7 per wave and wave 5, the result is 100 + 28 = 128, which is
		// kept. At wave 23, 100 + 154 = 254 exceeds 250, so health is set to 250.
		if (AI.health + (Limits.healthPerWave * (WS.CurrentWaveCount - 1)) <= Limits.maxHealth)
		{
			AI.health += (Limits.healthPerWave * (WS.CurrentWaveCount - 1));
		}
		else
		{
			AI.health = Limits.maxHealth;
		}
	}

	void SetDamageAI()
	{
		if (AI.damage + (Limits.damagePerWave * (WS.CurrentWaveCount - 1)) <= Limits.maxDamage)
		{
			AI.damage += (Limits.damagePerWave * (WS.CurrentWaveCount - 1));
		}
		else
		{
			AI.damage = Limits.maxDamage;
		}
	}

	/// <summary>
	/// Private serialized fields with read-only properties: the values can be edited in the
	/// Inspector but not changed from code.
	/// </summary>
	[System.Serializable]
	public class AIRobotLimits
	{
		[SerializeField]
		private int MaxHealth = 250;
		[SerializeField]
		private int HealthPerWave = 7;

		[SerializeField]
		private int MaxDamage = 80;
		[SerializeField]
		private int DamagePerWave = 5;

		public int maxHealth
		{
			get
			{
				return MaxHealth;
			}
		}

		public int healthPerWave
		{
			get
			{
				return HealthPerWave;
			}
		}

		public int maxDamage
		{
			get
			{
				return MaxDamage;
			}
		}

		public int damagePerWave
		{
			get
			{
				return DamagePerWave;
			}
		}
	}
}
