/*
 * Holds an object's hit points and runs its destruction once they reach zero. Health is either
 * kept here and lowered by ApplyDamage, or mirrored each frame from HealthDependenceObject. When
 * kept here, it is sent every frame as a SendInfo message to this GameObject's components. On the
 * first frame at zero, the chosen DestructionType spawns DestructionPrefab, starts the death
 * animation, or both. Later frames disable the listed renderers, colliders and behaviours, and
 * TargetObject may be destroyed after DestroyTime.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class ObjectDestructiveProperty : MonoBehaviour
{
    public enum DestructionTypes
    {
        InstantiatePrefab,
        PlayAnimation,
        InstantiatePrefabAndPlayAnimation,
    }

    public DestructionTypes DestructionType;

    [Space (10)]
    [Header ("Settings")]
    public GameObject TargetObject;
    public string MessageName = "ApplyDamage";

    public bool SendDamageMessage;
    public int Health = 100;

    [Space(10)]
    public bool HealthDependence;
    public ObjectID HealthDependenceObject;
    [System.NonSerialized]
    public int TotalHealth;

    [Space(5)]
    public bool DestroyGameObject;
    public float DestroyTime = 2;

    [Space (10)]
    public GameObject DestructionPrefab;
    public Renderer[] DestructionRenderers;
    public Collider[] Colliders;
    public Behaviour[] DestructionBehaviours;
    public Transform DestructionPoint;

    [Space(10)]
    public Animator animator;
    public string AnimationParameterName = "Die";
    public int AnimationLayer = 1;

    [Space (10)]
    [Header ("Audio")]
    public AudioClip ImpactSound;
    public AudioClip DestroySound;

    AudioSource Audio;
    bool ApplyDestroy;

    void Start ()
    {
        Audio = GetComponent<AudioSource>();
        TotalHealth = Health;
    }

    void Update()
    {
        if(HealthDependence)
        {
            Health = HealthDependenceObject.Health;
            TotalHealth = HealthDependenceObject.MaxHealth;
        }else
        {
            // SendMessage reaches any component on this GameObject that defines SendInfo, as
            // ObjectID and DeadSetCastShadow do.
            gameObject.SendMessage("SendInfo", new Health (Health, TotalHealth), SendMessageOptions.DontRequireReceiver);
        }

        // This is checked before the health test, so scheduling starts on the frame after the
        // destruction routine ran.
        if (DestroyGameObject == true && ApplyDestroy == true)
        {
            Destroy(TargetObject, DestroyTime);
        }
        if (Health <= 0)
        {
            // A DestructionType value matches exactly one of these branches, so a single routine
            // runs before ApplyDestroy latches.
            if(ApplyDestroy == false)
            {
                if(DestructionType == DestructionTypes.InstantiatePrefab)
                {
                    DestroyIP();
                    ApplyDestroy = true;
                }
                if(DestructionType == DestructionTypes.PlayAnimation)
                {
                    DestroyPA();
                    ApplyDestroy = true;
                }
                if(DestructionType == DestructionTypes.InstantiatePrefabAndPlayAnimation)
                {
                    DestroyIPPA();
                    ApplyDestroy = true;
                }
            }else
            {
                // Null entries are skipped, so the arrays may contain empty slots.
                foreach (Renderer R in DestructionRenderers)
                {
                    if (R != null)
                    {
                        R.enabled = false;
                    }
                }
                foreach (Collider C in Colliders)
                {
                    if (C != null)
                    {
                        C.enabled = false;
                    }
                }
                foreach (Behaviour B in DestructionBehaviours)
                {
                    if (B != null)
                    {
                        B.enabled = false;
                    }
                }
            }
        }
    }

    void DestroyIP()
    {
        Instantiate(DestructionPrefab, DestructionPoint.position, DestructionPoint.rotation);
        if(DestroySound)
        {
            Audio.PlayOneShot(DestroySound);
        }
    }

    void DestroyPA()
    {
        // The layer weight goes to 1 so the death layer is not muted by a zero weight.
        animator.SetLayerWeight(AnimationLayer, 1f);
        animator.SetBool(AnimationParameterName, true);
        if(DestroySound)
        {
            Audio.PlayOneShot(DestroySound);
        }
    }

    void DestroyIPPA()
    {
        Instantiate(DestructionPrefab, DestructionPoint.position, DestructionPoint.rotation);
        animator.SetLayerWeight(AnimationLayer, 1f);
        animator.SetBool(AnimationParameterName, true);
        if(DestroySound)
        {
            Audio.PlayOneShot(DestroySound);
        }
    }

    public void SetHealth(int health)
    {
        TotalHealth = health;
        Health = health;
    }

    public void ApplyDamage(int Dmg)
    {
        if (HealthDependence == false)
        {
            // Health is clamped at zero: Health 30 and Dmg 45 leave 0, not -15. With
            // HealthDependence the value here is left alone and comes from the ObjectID instead.
            if (Health - Dmg > 0)
            {
                Health -= Dmg;
            }
            else
            {
                Health = 0;
            }
        }

        if(ImpactSound)
        {
            Audio.PlayOneShot(ImpactSound);
        }
        // Damage is forwarded only while the object survives. This SendMessage requires a
        // receiver, so Unity logs an error if TargetObject has no MessageName method.
        if(Health > 0 && SendDamageMessage == true)
        {
            TargetObject.SendMessage(MessageName, Dmg);
        }
    }
}
