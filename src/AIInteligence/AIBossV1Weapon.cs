using UnityEngine;

namespace AIInteligence{
	[RequireComponent(typeof(AudioSource))]
	[RequireComponent(typeof(AIBossV1))]
	public class AIBossV1Weapon : MonoBehaviour {

		[System.Serializable]
		public class ShootPoints{
			public Transform ShootPoint1,ShootPoint2;
		}
		
		public int WeaponIndex;

		/// <summary>
		/// Indexed by WeaponIndex, so it needs an entry for every index used; the default covers
		/// the rockets (0) and the bullets (1) that the boss switches between.
		/// </summary>
		public float[] FireRate = new float[]{0.3f,0.3f};

		
		public MiniRockets MiniRocketPrefab;
		public AIBullet[] BulletPrefs;
		//POINT TO INSTANCE
		public ShootPoints[] InstancePoints;
		public int BulletDamage=15;
		
		//SOUND
		public AudioClip[] ShootSound;
		
		//PRIVATE
		AudioSource Audio;
		float NextFire;
		
		AIBossV1 AI;
		// Use this for initialization
		void Start () {
			Audio = GetComponent<AudioSource>();
			AI = GetComponent<AIBossV1>();
		}
		
		// Update is called once per frame
		void Update () {

		}
		
		//SHOOT METHOD
		public void Shoot(){
			//WEAPON RATE
			if(Time.time > NextFire){
				// Cooldown per call, keyed to the current weapon's rate.
				NextFire = Time.time + FireRate[WeaponIndex];
				//SOUND OF SHOOT
				if(ShootSound[WeaponIndex]){
					Audio.PlayOneShot(ShootSound[WeaponIndex]);
				}
				//SET SHOOT TYPE
				if(WeaponIndex == 0){
					// Weapon 0 fires one homing mini rocket from each point of the first pair.
					foreach(Transform item in new Transform[]{InstancePoints[0].ShootPoint1,InstancePoints[0].ShootPoint2}){
						MiniRockets Inst = Instantiate(MiniRocketPrefab,item.position,item.rotation) as MiniRockets;
						Inst.TargetPos = AI.Target;
					}
				}else{
					// Other indices use BulletPrefs shifted by one, so index 1 takes
					// BulletPrefs[0], always from the second pair's first point.
					AIBullet Inst = Instantiate(BulletPrefs[WeaponIndex-1],InstancePoints[1].ShootPoint1.position,InstancePoints[1].ShootPoint1.rotation) as AIBullet;
					// Aims far along the muzzle's forward direction so the bullet travels
					// straight.
					Inst.targetPos = InstancePoints[1].ShootPoint1.forward * int.MaxValue;
					Inst.damage = BulletDamage;
				}
			}
		}
		
	}

}
