/*
 * Holds a static instance and runs one timed power-up at a time. It drains a progress value from 1
 * to 0 and shows it on a scrollbar along with the power-up's name.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class PowerUpsManager : MonoBehaviour {
    public static PowerUpsManager PUManager;
    public Scrollbar ScrollPowerUpsState;
    public Text TextPowerUpsName;
    [Space(5)]
    public string[] PowerUps;
    [NonSerialized] public bool PowerUp;
    private float powerUpProgress;
    [NonSerialized] public int currentPowerUp;
    public float Duration = 30f;

    // Use this for initialization
    void Awake()
    {
        PUManager = this;
    }

    void Start ()
    {
        powerUpProgress = 1;
        ScrollPowerUpsState.gameObject.SetActive(false);
    }
	
	// Update is called once per frame

	void Update ()
    {

        if (PowerUp)
        {
            // The drain per second is 75 / (Duration * 120), so a run lasts Duration * 1.6
            // seconds: 48 s for the default 30.
            powerUpProgress = Mathf.MoveTowards(powerUpProgress, 0, (1/(Duration * 120)) * Time.deltaTime * 75);
            if (Mathf.Approximately(powerUpProgress, 0)) { PowerUp = false; }
        }
        ScrollPowerUpsState.gameObject.SetActive(PowerUp);
        ScrollPowerUpsState.size = powerUpProgress;

        // currentPowerUp must be a valid index into PowerUps, and the label is refreshed even when
        // no power-up runs.
        TextPowerUpsName.text = PowerUps[currentPowerUp];
    }

    public void SetPowerUp(int IndexP)
    {
        powerUpProgress = 1;
        PowerUp = true;
        currentPowerUp = IndexP;
    }
}
