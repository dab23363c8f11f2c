/*
 * A pickup that acts once, when the player-tagged object enters its trigger. It shows a floating
 * "X2 Velocity" label, starts power-up PowerUpIndex in the power-up manager, plays a sound and
 * spawns an effect, then hides itself and is destroyed destroyTime seconds later.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class X2Velocity : MonoBehaviour
{
    public float destroyTime = 2f;
    public int PowerUpIndex = 2;
    [Space(10)]
    public Color color = Color.blue;
    public GameObject DestructionEffect;
    public Transform EffectPoint;
    public Behaviour[] Behaviours;
    public Renderer[] Renderers;
    public Collider[] Colliders;
    [Space(10)]
    public AudioClip TakeSound;

    private GameManagerIsometric GM;
    private bool destroy;
    private AudioSource Audio;
    private PowerUpsManager PUM;
    private GameAction GA;

    // Use this for initialization
    void Start ()
    {
        GM = GameManagerIsometric.GManagerI;
        PUM = PowerUpsManager.PUManager;
        Audio = GetComponent<AudioSource>();
        GA = GameAction.GAction;
    }
	
	// Update is called once per frame
	void Update ()
    {
        // Hiding the pickup first and destroying it after a delay keeps the AudioSource on this
        // object alive long enough to play TakeSound.
        if (destroy) Destroy(gameObject, destroyTime);

    }

    private void OnTriggerEnter(Collider other)
    {
        // The destroy flag stops a second trigger from applying the power-up again.
        if (other.tag == GM.PlayerTag && !destroy)
        {
            SetPower();
            destroy = true;
        }
    }


    private void SetPower()
    {
        // Random.Range with ints excludes the upper bound, so any entry of Forces can be picked;
        // the array must not be empty.
        GA.SetDynamicAction(Camera.main.WorldToScreenPoint(transform.position), "X2 Velocity", 0.5f, color, GA.Forces[Random.Range(0, GA.Forces.Length)]);
        PUM.SetPowerUp(PowerUpIndex);
        if (TakeSound) { Audio.PlayOneShot(TakeSound); }
        if (EffectPoint) { Instantiate(DestructionEffect, EffectPoint.position, EffectPoint.rotation); }
        else { Instantiate(DestructionEffect, transform.position, transform.rotation); }

        foreach (Behaviour b in Behaviours)
        {
            if (b != null) b.enabled = false;
        }

        foreach (Renderer r in Renderers)
        {
            if (r != null) r.enabled = false;
        }

        foreach (Collider c in Colliders)
        {
            if (c != null) c.enabled = false;
        }
    }
}
