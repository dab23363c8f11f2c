/*
 * When the ObjectID on this object drops to zero health, rolls once for an experience drop. On
 * success it plays takeSound, shows a floating "+ N Exp" text at the player's screen position,
 * adds the XP to LevelManager and raises the static ExperienceEvent with the amount. SetExp stops
 * the roll from repeating in later frames while health stays at or below zero.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(AudioSource),typeof(ObjectID))]
public class ExperienceReward : MonoBehaviour
{
    [Range(1, 100)]
    public int ExperiencePB = 50;

    public int Experience = 10;

    int Pb;

    public AudioClip takeSound;

    GameAction GA;

    GameManagerIsometric GMI;

    Transform Player;

    bool SetExp;

    public static event EventHandler<Exp> ExperienceEvent;

    AudioSource Audio;

    ObjectID OID;

    // Use this for initialization
    void Start()
    {
        Audio = GetComponent<AudioSource>();
        OID = GetComponent<ObjectID>();
        GA = GameAction.GAction;
        GMI = GameManagerIsometric.GManagerI;
    }

    // Update is called once per frame
    void Update()
    {
        if (!Player && GMI.Player)
        {
            Player = GMI.Player.transform;
        }

        if (OID.Health <= 0 && !SetExp)
        {
            // Random.Range with ints excludes the upper bound, so Pb is 1 to 99. With ExperiencePB
            // 50 the drop happens on 50 of 99 rolls, and 100 makes it certain.
            Pb = UnityEngine.Random.Range(1, 100);

            if (Pb <= ExperiencePB)
            {
                TakeExperience();
            }

            SetExp = true;
        }
    }
    void TakeExperience()
    {
        //------------------TakeSound---------------------
        if (takeSound)
        {
            Audio.PlayOneShot(takeSound);
        }
        //------------------Actionable--------------------
        GA.SetDynamicAction(Camera.main.WorldToScreenPoint(Player.position), string.Format("+ {0} Exp", Experience), 1.5F, Color.green, GA.Forces[UnityEngine.Random.Range(0, GA.Forces.Length)]);//Create Actionable
        //-------------------------------------------------
        LevelManager.AddXp(Experience);

        EventHandler<Exp> handler = ExperienceEvent;
        if (handler != null)
        {
            handler(this, new Exp(Experience));
        }
    }
}

public class Exp : EventArgs
{
    public int Value;

    public Exp(int Value)
    {
        this.Value = Value;
    }
}
