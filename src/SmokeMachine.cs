/*
 * Emits smoke particles and plays a smoke sound while a collider whose tag is in TriggerTags is
 * inside this object's trigger. Emission starts on enter, stays on while the collider remains, and
 * stops on exit. The sound is held back from replaying until the current clip has nearly finished.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SmokeMachine : MonoBehaviour
{
        [SerializeField] ParticleSystem[] Particles = default(ParticleSystem[]);
    
        [Space(10)]
        [SerializeField] AudioClip[] SmokeSounds = default(AudioClip[]);
        [SerializeField] int SoundIndex = 0;

        /// <summary>
        /// One next-allowed play time per clip, indexed like SmokeSounds.
        /// </summary>
        float[] nextPlay;
    
        AudioSource Audio;
        Collider coll;
    
        [Space(10)]
        [SerializeField] string[] TriggerTags = new string[] { "Player", "Enemy" };
    
        [SerializeField] bool executeRandom = true;
    
        /// <summary>
        /// The clip index is drawn once here when executeRandom is set; Random.Range with ints
        /// excludes the upper bound, so the index stays inside SmokeSounds.
        /// </summary>
        void Start()
        {
            Audio = GetComponent<AudioSource>();
            coll = GetComponent<Collider>();

            nextPlay = new float[SmokeSounds.Length];

            if (executeRandom)
            {
                SoundIndex = Random.Range(0, SmokeSounds.Length);
            }
            
            // Emission starts off until a tagged collider enters.
            SetParticles(false);
        }

        void Update()
        {
            if (coll)
            {
                coll.isTrigger = true;
            }
        }
        
        void PlaySound()
        {
            if (SmokeSounds[SoundIndex] && Time.time > nextPlay[SoundIndex])
            {
                // A 2 s clip played at time 10 may play again only after 11.9, so it overlaps its
                // own end by at most 0.1 s.
                nextPlay[SoundIndex] = Time.time + SmokeSounds[SoundIndex].length - 0.1f;
                Audio.PlayOneShot(SmokeSounds[SoundIndex]);
            }
        }

        void SetParticles(bool state)
        {
            for (int i = 0; i < Particles.Length; i++)
            {
                Particles[i].enableEmission = state;

            }
        }

        void OnTriggerEnter(Collider other)
        {
            if (System.Array.IndexOf(TriggerTags, other.tag) != -1)
            {
                SetParticles(true);
            }
        }

        /// <summary>
        /// Runs every physics step for each tagged collider inside. The nextPlay check keeps the
        /// sound from stacking while several colliders stay.
        /// </summary>
        void OnTriggerStay(Collider other)
        {
            if (System.Array.IndexOf(TriggerTags, other.tag) != -1)
            {
                SetParticles(true);
                PlaySound();
            }
        }

        /// <summary>
        /// Any tagged collider leaving stops emission, even if another tagged one remains; the next
        /// stay callback turns it back on.
        /// </summary>
        void OnTriggerExit(Collider other)
        {
            if (System.Array.IndexOf(TriggerTags, other.tag) != -1)
            {
                SetParticles(false);
            }
        }
    }
