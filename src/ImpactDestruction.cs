/*
 * Removes its own object after it touches something. Each trigger or collision callback sets
 * DestroyO when the other collider counts: a non-player tag counts unless it is in the game
 * manager's IgnoredTags, and the player tag counts unless IgnorePlayerTag is on. Update then,
 * once, spawns the optional effect prefab, disables the collider and the listed renderers, and
 * plays the sound. It also schedules Destroy after DestructionTime, so the AudioSource on this
 * object survives that long while the object is already invisible.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource), typeof(Collider))]
public class ImpactDestruction : MonoBehaviour
{
    private Collider MainCollider;

    [Header("Settings")]
    [Space(10)]
    public GameObject DestructionPrefab;
    /// <summary>
    /// Must be assigned whenever DestructionPrefab is, because its position and rotation place the
    /// spawned effect.
    /// </summary>
    public Transform DestructionPoint;
    public bool IgnorePlayerTag;
    public float DestructionTime = 0.5f;

    [Space(5)]
    public Renderer[] Renderers;

    [Header("Audio")]
    [Space(10)]
    public AudioClip DestructionSound;
    private AudioSource Audio;

    private bool DestroyO;
    private bool SetDestroy;

    /// <summary>
    /// GMI is taken from a static instance in Start, and every contact handler reads its
    /// IgnoredTags, so that instance must exist before the first contact.
    /// </summary>
    private GameManagerIsometric GMI;

    private void Start()
    {
        MainCollider = GetComponent<Collider>();

        Audio = GetComponent<AudioSource>();

        GMI = GameManagerIsometric.GManagerI;
    }

    private void Update()
    {
        if (DestroyO)
        {
            if (!SetDestroy)
            {
                // SetDestroy keeps the effect, hiding and sound to a single run, because DestroyO
                // never goes back to false.
                DestroyGameObject();
                SetDestroy = true;
            }

            // This call repeats on every frame after the flag is set, and each call asks for
            // removal DestructionTime seconds later, for example 0.5 s.
            Destroy(gameObject, DestructionTime);
        }
    }

    private void DestroyGameObject()
    {
        if (DestructionPrefab)
        {
            Instantiate(DestructionPrefab, DestructionPoint.position, DestructionPoint.rotation);
        }

        MainCollider.enabled = false;

        foreach (Renderer R in Renderers)
        {
            if (R != null)
            {
                R.enabled = false;
            }
        }

        if (DestructionSound)
        {
            Audio.PlayOneShot(DestructionSound);
        }
    }

    private void OnTriggerEnter(Collider Other)
    {
        // IndexOf returns -1 when the tag is absent from IgnoredTags, so only unlisted tags count;
        // the player tag is judged by IgnorePlayerTag alone, never by the list.
        if (Other.tag != "Player")
        {
            if (System.Array.IndexOf(GMI.IgnoredTags, Other.tag) == -1)
            {
                DestroyO = true;
            }
        }
        else if (!IgnorePlayerTag)
        {
            DestroyO = true;
        }
    }

    /// <summary>
    /// Repeats the enter test on each physics step while the contact lasts.
    /// </summary>
    private void OnTriggerStay(Collider Other)
    {
        if (Other.tag != "Player")
        {
            if (System.Array.IndexOf(GMI.IgnoredTags, Other.tag) == -1)
            {
                DestroyO = true;
            }
        }
        else if (!IgnorePlayerTag)
        {
            DestroyO = true;
        }
    }

    private void OnCollisionEnter(Collision Coll)
    {
        if (Coll.collider.tag != "Player")
        {
            if (System.Array.IndexOf(GMI.IgnoredTags, Coll.collider.tag) == -1)
            {
                DestroyO = true;
            }
        }
        else if (!IgnorePlayerTag)
        {
            DestroyO = true;
        }
    }

    private void OnCollisionStay(Collision Coll)
    {
        if (Coll.collider.tag != "Player")
        {
            if (System.Array.IndexOf(GMI.IgnoredTags, Coll.collider.tag) == -1)
            {
                DestroyO = true;
            }
        }
        else if (!IgnorePlayerTag)
        {
            DestroyO = true;
        }
    }
}
