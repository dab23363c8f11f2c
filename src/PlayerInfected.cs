/*
 * Slows the player while infected. Infected, received by message, sets InfectState unless
 * PlayerPowerUps reports immunity or an infection is already running, shows an on-screen notice,
 * and clears the state after InfectDuration seconds. While the state is set, Update scales the
 * movement speeds and animator speed by PlayerSpeed. Once it ends, Update restores the values
 * captured at Start a single time. Death also clears the state.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(PlayerIsometric), typeof(PlayerPowerUps))]
public class PlayerInfected : MonoBehaviour 
{
    private PlayerIsometric PI;
    private AdvancedGameAction AGA;

    public bool InfectState { get; set; }
    public Animator PlayerAnimator;

    [Space(10f)]
    public Sprite InfectedSprite;

    private bool SetSpeed;
    private float StartFrontSpeed;
    private float StartSideSpeed;
    private float StartAnimSpeed;
    private PlayerPowerUps PPU;

    public float InfectDuration = 5f;

    [Space(10f), Header("Settings")]
    public float PlayerSpeed = 0.5f;

    void Start () 
    {
        PI = GetComponent<PlayerIsometric>();
        AGA = AdvancedGameAction.AGAction;
        PPU = GetComponent<PlayerPowerUps>();

        // These base values are captured once; each infection multiplies them, not the current
        // speeds, so PlayerSpeed 0.5 halves them.
        StartFrontSpeed = PI.MoveSpeed;
        StartSideSpeed = PI.MoveSideSpeed;
        StartAnimSpeed = PlayerAnimator.speed;
    }
	
	void Update () 
    {
        if (PI.Health <= 0)
        {
            InfectState = false;
        }

        if (InfectState)
        {
            PI.MoveSpeed = StartFrontSpeed * PlayerSpeed;
            PI.MoveSideSpeed = StartSideSpeed * PlayerSpeed;
            PlayerAnimator.speed = StartAnimSpeed * PlayerSpeed;
            SetSpeed = false;
        }
        else
        {
            // Restores once rather than every frame, so speeds set elsewhere between infections
            // are left alone until the next infection.
            if (!SetSpeed)
            {
                PI.MoveSpeed = StartFrontSpeed;
                PI.MoveSideSpeed = StartSideSpeed;
                PlayerAnimator.speed = StartAnimSpeed;
                SetSpeed = true;
            }
        }
	}

	//Called from ZombieInfect Script
	void Infected()
	{
		if (!PPU.Immune)
		{
		    // An infection that is already running is neither restarted nor extended.
		    if (!InfectState)
		    {
                InfectState = true;
			    StartCoroutine(OffInfection());
                AGA.SetAdvancedAction(new Vector2(0, 100f), "Infected!!!", InfectDuration, Color.green, InfectedSprite);
            }
		}
	}

    IEnumerator OffInfection()
    {
        yield return new WaitForSeconds(InfectDuration);
        InfectState = false;
    }
}
