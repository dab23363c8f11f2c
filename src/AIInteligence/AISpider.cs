/*
 * A minion spawned by AIBossV1 that steers its NavMeshAgent toward Target every frame. Within
 * ExplosionDist it sends ApplyDamage to the target, sets its own ObjectDestructiveProperty health
 * to zero and stops acting. When its health reaches zero by any means, it reports to the boss
 * through SpiderDead so the boss can spawn a replacement. Target and AI are assigned by the boss
 * after instantiation.
 */
using UnityEngine;

namespace AIInteligence{
	[RequireComponent(typeof(AudioSource))]
	[RequireComponent(typeof(UnityEngine.AI.NavMeshAgent))]
	[RequireComponent(typeof(ObjectDestructiveProperty))]
	public class AISpider : MonoBehaviour {

		//OTHER CLASSES
		[System.NonSerialized]
		public AIBossV1 AI;

		public float MoveSpeed=8;
		public float ExplosionDist=3;
		public int Damage=20;

		[Space(10)]
		public AudioClip ExplosionSound;
		
		//AUDIO SOURCE
		AudioSource Audio;
		UnityEngine.AI.NavMeshAgent Agent;

		[System.NonSerialized]
		public Transform Target;

		//DISTANCES
		float DistToTarget;
		
		ObjectDestructiveProperty ODP;

		/// <summary>
		/// Work stops the AI after an explosion. SendM limits the health-based report to the boss
		/// to a single call.
		/// </summary>
		bool Work;
		bool SendM;
		
		// Use this for initialization
		void Start () {
			Audio = GetComponent<AudioSource>();
			Agent = GetComponent<UnityEngine.AI.NavMeshAgent>();
			ODP = GetComponent<ObjectDestructiveProperty>();
			
			Work = true;
			if(Target){
				DistToTarget = Vector3.Distance(transform.position,Target.position);
			}

		}
		
		// Update is called once per frame
		void Update () {
			if(Target && Work){
				WorkAI();
			}
			if(ODP.Health<=0 && !SendM){
				AI.SpiderDead(this);
				SendM=true;
			}
		}
		
		void WorkAI(){
			DistToTarget = Vector3.Distance(transform.position,Target.position);
			
			Agent.speed = MoveSpeed;
			Agent.SetDestination(Target.position);

			if(DistToTarget <= ExplosionDist){
				AI.SpiderDead(this);
				Target.SendMessage("ApplyDamage",Damage,SendMessageOptions.DontRequireReceiver);
				ODP.Health=0;
				Work=false;
			}
		}
		
	}

}
