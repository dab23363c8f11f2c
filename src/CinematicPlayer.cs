/*
 * Blends one Animator layer's weight toward 1 while PlayerCinematicState is active, and back to
 * the weight read in Start after ExitPlayerCinematic. While the cinematic runs, every behaviour in
 * PlayerComponents is disabled.
 */
using UnityEngine;



public class CinematicPlayer : MonoBehaviour
{
   [Space(5)]
   [Header("Animation")]
   public Animator Anim;
   public int AnimLayer;
    float StartWeight;
    float CurrentWeight;

    [Space(10)]
    [Header("Lock Objects")]
   public Behaviour[] PlayerComponents;
    private bool CinematicState;
    private bool SetFalse;
    public float SpeedTransition = .05f;

	// Use this for initialization
	void Start ()
    {
        StartWeight = Anim.GetLayerWeight(AnimLayer);
	}
	
	// Update is called once per frame
	void Update ()
    {
		// Applies the weight computed on the previous frame.
		Anim.SetLayerWeight(AnimLayer, CurrentWeight);

        if (CinematicState == true)
        {
            // Step is SpeedTransition·deltaTime·75. With 0.05 at 60 fps that is about 0.0625 per
            // frame, so 0 to 1 takes about 16 frames.
            CurrentWeight = Mathf.MoveTowards(CurrentWeight, 1, SpeedTransition * Time.deltaTime * 75);

            foreach (Behaviour component in PlayerComponents)
            {
                component.enabled = false;
            }
            SetFalse = false;
         }
        else
        {
            CurrentWeight = Mathf.MoveTowards(CurrentWeight, StartWeight, SpeedTransition * Time.deltaTime * 75);
            // SetFalse makes the re-enable run once after each cinematic instead of every frame.
            if (!SetFalse)
            {
                foreach (Behaviour component in PlayerComponents)
                {
                    component.enabled = true;
                }
                SetFalse = true;
            }
        }
    }

    public void PlayerCinematicState()
    {
        CinematicState = true;
    }

    public void ExitPlayerCinematic()
    {
        CinematicState = false;
    }

}
