/*
 * Central game state reached through the static GManager. Each frame it shows the player's health
 * as a percentage and drives a damage flash for the tracked target. SetTargetHealth feeds in the
 * latest health, and HealthIndicator compares it with the last seen value. A drop fades
 * DamageIndicator in until the HideIndicator coroutine clears the flag half a second later. Cover
 * state sits in public fields for other code.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {

    public static GameManager GManager;

    public PlayerControl Player;

    int TargetHealth, CurrentHealth;

    public Transform PlayerCamera;

    [System.NonSerialized]
    public bool Shooting, InCover, Covering;
    [System.NonSerialized]
    public float HideRot;
    [System.NonSerialized]
    public CoverBox ActualCover;

    [Space(10)]
    [Header("UI")]
    public Image DamageIndicator;

    [Space(10)]
    public Scrollbar HealthProcessorScroll;

    public Image HealthProcessorHandler;

    public Text HealthName;

    [Space(10)]
    public Scrollbar PlayerHealthScroll;

    public Text PlayerHealthText;

    public Image PlayerImage;

    [Space(10)]
    public bool MobileInput;

    bool ShowDmgI;

    GameObject CurrentO;

    public string PlayerTag = "Player";

    [Space(10)]
    [Header("Team Settings")]
    public string[] AlliedTags = new string[] { "Player", "Friendly", "Friend"};

    public string[] EnemyTags = new string[] { "Enemy"};

    [Space(5)]
    public Color AlliedColor = Color.blue;

    public Color EnemyColor = Color.red;

    public Color NeutralColor = Color.white;

	// Use this for initialization
	void Start () {
        if (Player)
        {
            CurrentHealth = TargetHealth;
        }
	}

    void Awake()
    {
        GManager = this;
    }

	// Update is called once per frame
	void Update () {

        if (Player)
        {
            if (Player.TotalHealth > 0)
            {
                // Example: Health 50 of TotalHealth 200 gives 25, so the bar size is 0.25 and the
                // text reads 25%. The TotalHealth check above keeps this from dividing by zero.
                PlayerHealthScroll.size = ((Player.Health * 100 / Player.TotalHealth) * 0.01f);
                PlayerHealthText.text = ((Player.Health * 100) / Player.TotalHealth).ToString() + "%";
            }
                      
        }

        HealthIndicator();
	}

    public void SetTargetHealth(int HealthValue , GameObject TargetO)
    {
        TargetHealth = HealthValue;

        // A new target resets CurrentHealth, so switching objects never flashes the indicator;
        // only a drop on the same object does.
        if (TargetO != CurrentO)
        {
            CurrentHealth = TargetHealth;
            CurrentO = TargetO;
        }
    }

    void HealthIndicator()
    {
        if (CurrentHealth > TargetHealth)
        {
            ShowDmgIndicator();
            CurrentHealth = TargetHealth;
        }
        else if (CurrentHealth < TargetHealth)
        {
            // A rise in health syncs silently, without a flash.
            CurrentHealth = TargetHealth;
        }

        if (ShowDmgI)
        {
            // Started every frame while the flag is set. ShowDmgIndicator stops all copies, so
            // each new hit restarts the 0.5 s hold.
            StartCoroutine("HideIndicator");
            SetIndicatorTransparency(1);
        }
        else
        {
            StopCoroutine("HideIndicator");
            SetIndicatorTransparency(0);
        }

        if (Mathf.Approximately(DamageIndicator.color.a, 0f))
        {
            DamageIndicator.enabled = false;
        }
        else
        {
            DamageIndicator.enabled = true;
        }
    }

    void SetIndicatorTransparency(float Trans)
    {
        // Alpha moves 0.03 x 75 = 2.25 per second, so a full fade from 0 to 1 takes about 0.44 s.
        DamageIndicator.color = new Color(DamageIndicator.color.r, DamageIndicator.color.g, DamageIndicator.color.b, Mathf.MoveTowards(DamageIndicator.color.a, Trans, 0.03F * Time.deltaTime * 75F));
    }

    void ShowDmgIndicator()
    {
        ShowDmgI = true;
        StopCoroutine("HideIndicator");     
    }

    IEnumerator HideIndicator()
    {
        yield return new WaitForSeconds(0.5F);
        ShowDmgI = false;
    }

    public void EnterCover()
    {
        // ActualCover must be assigned before this is called.
        ActualCover.SendMessage("EnterCover", SendMessageOptions.DontRequireReceiver);
    }
}
