/*
 * Once, at Start, scales an AIRobotSoldier's stats by the wave number from WaveSystem.WaveS, each
 * capped by RobotSoliderLimits. Health goes through SetHealth, so both current and starting health
 * move together. The damage stat changes the weapon's bullet damage, while AttackDamage is the
 * melee hit. Only HealthAndDamage mode also raises AttackDamage.
 */
using UnityEngine;

[RequireComponent(typeof(AIRobotSoldier))]
public class ImproveRobotSPerWave : MonoBehaviour
{

	[SerializeField]
	private RobotSoliderLimits Limits;

	private AIRobotSoldier AI;

	private WaveSystem WS;

	public ImproveMode Mode;
	public enum ImproveMode { HealthAndDamage, Health, Damage }

	void Start()
	{
		// get ai enemy component
		AI = GetComponent<AIRobotSoldier>();

		// get wave system
		WS = WaveSystem.WaveS;

		// set next wave ai settttings
		SetAIImprove();
	}

	void SetAIImprove() 
	{
		switch (Mode)
		{
			case ImproveMode.HealthAndDamage:
				SetHealthAI();
				SetDamageAI();
				SetAttackDamageAI();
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
		// Example: with health 100, 15 per wave and wave 3, the result is 100 + 30 = 130, which
		// stays under 300. At wave 15, 100 + 210 = 310, so health becomes 300.
		if (AI.health + (Limits.healthPerWave * (WS.CurrentWaveCount - 1)) <= Limits.maxHealth)
		{
			AI.SetHealth(AI.health + (Limits.healthPerWave * (WS.CurrentWaveCount - 1)));
		}
		else 
		{
			AI.SetHealth(Limits.maxHealth);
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

	void SetAttackDamageAI()
	{
		// Example: with melee damage 10, 5 per wave and wave 4, the result is 10 + 15 = 25, which
		// stays under the cap of 100.
		if (AI.AttackDamage + (Limits.attackDamagePerWave * (WS.CurrentWaveCount - 1)) <= Limits.maxAttackDamage)
		{
			AI.AttackDamage += (Limits.attackDamagePerWave * (WS.CurrentWaveCount - 1));
		}
		else 
		{
			AI.AttackDamage = Limits.maxAttackDamage;
		}
	}

	/// <summary>
	/// The bonus amounts and caps are Inspector-editable but exposed to code only as read-only
	/// properties.
	/// </summary>
	[System.Serializable]
	public class RobotSoliderLimits 
	{
		[SerializeField]
		private int MaxHealth = 300;
		[SerializeField]
		private int HealthPerWave = 15;

		[SerializeField]
		private int MaxDamage = 100;
		[SerializeField]
		private int DamagePerWave = 10;

		[SerializeField]
		private int MaxAttackDamage = 100;
		[SerializeField]
		private int AttackDamagePerWave = 5;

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

		public int maxAttackDamage
		{
			get 
			{
				return MaxAttackDamage;
			}
		}

		public int attackDamagePerWave 
		{
			get 
			{
				return AttackDamagePerWave;
			}
		}
	}
}
