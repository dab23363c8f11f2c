/*
 * A collectable star whose availability is fixed at start by the wave system. An active star
 * floats without gravity. When the player enters its trigger it plays a sound, spawns an effect
 * and a floating "+1 Star" label, then hides and destroys itself. An inactive star switches off
 * its behaviours and effects, shows its off colour, and is destroyed after DisapearTime seconds.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(Collider))]
public class Star : MonoBehaviour {
    
    public Color StarColor = Color.white;
    
    [Space(5)]
    public GameObject DestructionEffect;
    public Transform EffectPoint;
    public float DestructionTime = 1.0f;
    public float DisapearTime = 15.0f;
    
    [Space(10)]
    public Behaviour[] Behaviours;
    public Renderer[] Renderers;
    public Collider[] Colliders;
    public GameObject[] SpecialEffects;
    
    [Space(5)]
    public Renderer[] MeshRenders;
    public string[] ColorProperty = new string[]
    {
        "_Color"
    };
    
    public Color[] OffColor = new Color[]
    {
        Color.yellow
    };
    
    [Space(10)]
    public AudioClip TakeStarSound;
	
	AudioSource Audio;
	GameManagerIsometric GMI;
    bool DestroyC;
    GameAction GA = null;

    Rigidbody Rigid;
    WaveSystem WS;

    bool ActiveStar;
    /// <summary>
    /// Ensures the off colour and the delayed destruction start only once for an inactive star.
    /// </summary>
    bool SetDestroy;

    public bool isActiveStar
    {
        get
        {
            return ActiveStar;
        }
    }

    void Start()
    {
        GA = GameAction.GAction;
        GMI = GameManagerIsometric.GManagerI;

        Audio = GetComponent<AudioSource>();
        Rigid = GetComponent<Rigidbody>();
        WS = WaveSystem.WaveS;

        Rigid.useGravity = false;		
		// A star is collectable only while the wave system's boss index exceeds the map's star
		// count; this is read once at start and never re-evaluated.
		ActiveStar =  WS.bossIndex > WS.StarCount;
    }
	
	void Update ()
	{
        if(ActiveStar)
        {
            Rigid.useGravity = false;
			
            if(DestroyC)
            {
                // Once collected, parts are hidden and Destroy is requested each frame; the object
                // goes away DestructionTime seconds after the first request.
                SetComponents(false);
                Destroy(gameObject, DestructionTime);
            }
        }
        else
        {
            foreach(Behaviour B in Behaviours)
            {
                B.enabled = false;
            }

            foreach (GameObject G in SpecialEffects)
            {
                G.SetActive(false);
            }

            if(!SetDestroy)
            {
                SetOffColor();

                StartCoroutine("DestroyStarC");
                SetDestroy = true;
            }
        }
	}	
	
	void SetOffColor()
	{
		// ColorProperty and OffColor are read at the same index as MeshRenders, so each needs at
		// least as many entries; the defaults have one each.
		for(int Index = 0; Index < MeshRenders.Length; Index++)
		{
			MeshRenders[Index].material.SetColor(ColorProperty[Index], OffColor[Index]);
		}
	}

    IEnumerator DestroyStarC()
    {
		yield return new WaitForSeconds(DisapearTime);
		Destroy(gameObject);
    }

    void SetComponents(bool State)
    {
        foreach (Renderer R in Renderers)
        {
            R.enabled = State;
        }

        foreach (Collider C in Colliders)
        {
            C.enabled = State;
        }

        foreach (Behaviour B in Behaviours)
        {
            B.enabled = State;
        }
    }

    void OnTriggerEnter(Collider Other)
	{
        // Inactive stars ignore the player. The tag is compared with PlayerTag from the isometric
        // game manager.
        if(ActiveStar && Other.tag == GMI.PlayerTag)
        {
            DestroyStar();
        }
	}

    void DestroyStar()
    {
        if(TakeStarSound)
        {
            Audio.PlayOneShot(TakeStarSound);
        }
        
        if(EffectPoint)
        {
            Instantiate(DestructionEffect, EffectPoint.position, EffectPoint.rotation);
        }
        else
        {
            Instantiate(DestructionEffect, this.transform.position, this.transform.rotation);
        }
        
        // Converts the star's world position to screen space and shows a "+1 Star" label there in
        // StarColor, pushed by a force picked at random from GA.Forces.
        GA.SetDynamicAction(Camera.main.WorldToScreenPoint(this.transform.position), "+" + 1.ToString() + " Star", 0.5f, StarColor, GA.Forces[Random.Range(0, GA.Forces.Length)]);
        DestroyC = true;
    }
}
