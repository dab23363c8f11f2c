/*
 * A pickup that, when the player's trigger collider enters it, grants a power-up through
 * PowerUpsManager and then hides itself. SetPower shows a floating "Explosive Bullets" label at
 * the pickup's screen position, activates the power-up at PowerUpIndex, plays the take sound and
 * spawns the destruction effect. It then disables the listed behaviours, renderers and colliders.
 * The object is destroyed destroyTime seconds later, so the one-shot sound from its own
 * AudioSource is not cut off at once.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class ExplosiveBullets : MonoBehaviour {

    public float destroyTime = 2f;
    public int PowerUpIndex;
    GameManagerIsometric GM;
    public GameObject DestructionEffect;
    public Transform EffectPoint;
    public Behaviour[] Behaviours;
    public Renderer[] Renderers;
    public Collider[] Colliders;
    bool destroy;
    [Space(10)]
    public AudioClip TakeSound;
    AudioSource Audio;
    PowerUpsManager PUM;
    GameAction GA;
    [Space(10)]
    public Color BulletsColor = Color.red;
	void Start () 
    {
        GM = GameManagerIsometric.GManagerI;
        PUM = PowerUpsManager.PUManager;
        Audio = GetComponent<AudioSource>();
        GA = GameAction.GAction;
	}
	
	void Update () 
    {
	if(destroy)
    {Destroy(gameObject, destroyTime);}
	}
    void OnTriggerEnter(Collider other)
    {
        // The destroy flag makes the pickup grant its power-up once, even if the player re-enters
        // before it is destroyed.
        if(other.tag == GM.PlayerTag && !destroy)
        {
        SetPower();
        destroy = true;
        }
    }
    void SetPower()
    {
       // The label's force is a random entry of GA.Forces.
       GA.SetDynamicAction(Camera.main.WorldToScreenPoint(transform.position), "Explosive Bullets", 0.5f, BulletsColor, GA.Forces[Random.Range(0, GA.Forces.Length)]);
       PUM.SetPowerUp(PowerUpIndex);
       if(TakeSound)
       {Audio.PlayOneShot(TakeSound);}
       if(EffectPoint)
       {Instantiate(DestructionEffect, EffectPoint.position, EffectPoint.rotation);}
       else
       {Instantiate(DestructionEffect, transform.position, transform.rotation);}
       foreach(Behaviour Bh in Behaviours)
       {
           if(Bh!=null)
           {
               Bh.enabled = false;
           }
       }
       foreach(Renderer Rend in Renderers)
       {
           if(Rend!=null)
           {
               Rend.enabled = false;
           }
       }
       foreach(Collider Col in Colliders)
       {
           if(Col!=null)
           {
               Col.enabled = false;
           }
       }
    }
}
