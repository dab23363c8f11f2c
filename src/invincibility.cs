/*
 * A pickup that acts once, when the player-tagged object enters its trigger. It shows an
 * "Invensibility" label, starts power-up PowerUpIndex, plays a sound, spawns an effect, disables
 * its listed components and is destroyed destroyTime seconds later. Every frame it also tints the
 * listed materials toward PowerUpColor.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class invincibility : MonoBehaviour
{
    public int PowerUpIndex;
    [Space(10)]
    public float destroyTime = 2f;
    [Space(10)]
    public Color PowerUpColor = Color.magenta;
    public float ChangeColorRate = 0.2f;
    public float SmoothSpeedColor = 5f;
    public GameObject DestructionEffect;
    public Transform EffectPoint;
    public Behaviour[] Behaviours;
    public Renderer[] Renderers;
    public Collider[] Colliders;
    public MaterialReference[] Materials;
    float nextColor;
    Color targetColor;
    [Space(10)]
    public AudioClip TakeSound;

    GameManagerIsometric GM;
    bool destroy;
    AudioSource Audio;
    PowerUpsManager PUM;
    GameAction GA;

    [System.Serializable]
    public class MaterialReference
    {
        public Material mat;
        /// <summary>
        /// Name of the shader color property that is read and written on mat.
        /// </summary>
        public string getColorF;
    }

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
		if (destroy) Destroy(gameObject, destroyTime);
        ChangeColor();

    }

    private void ChangeColor()
    {
        foreach(MaterialReference m in Materials)
        {
            // Color.Lerp clamps its factor to 1, so with SmoothSpeedColor at 5 the color jumps
            // straight to PowerUpColor. The tint runs from the first frame, before any pickup, and
            // changes the shared material for every renderer that uses it.
            m.mat.SetColor(m.getColorF, Color.Lerp(m.mat.GetColor(m.getColorF), PowerUpColor, SmoothSpeedColor));
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // The destroy flag stops repeated triggers from restarting the power-up.
        if(other.tag == GM.PlayerTag && !destroy)
        {

            SetPower();
            destroy = true;
        }
    }

    private void SetPower()
    {
        // Forces must hold at least one entry for the random pick.
        GA.SetDynamicAction(Camera.main.WorldToScreenPoint(transform.position), "Invensibility", 0.5f, PowerUpColor, GA.Forces[Random.Range(0, GA.Forces.Length)]);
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
