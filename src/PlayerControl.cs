using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// This its our main player control script, this control all the player behaviour.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(AudioSource))]
public class PlayerControl : MonoBehaviour
{
    private GameManager GM; //All values are obtained from the Game Manager
    [System.NonSerialized]
    public int TotalHealth; //This variable its to have the total amount of health, to clamp any value above the original (100%)
    private float StartDrag; //This variable saves the original drag value of the Rigidbody
    [HeaderAttribute("Player Settings")]
    /// <summary>
    /// Player movement on the Z axis
    /// </summary>
    public float MoveSpeed = 10.0f;
    /// <summary>
    /// Player movement on the X axis
    /// </summary>
    public float MoveLateralSpeed = 5.0f;
    /// <summary>
    /// This its the sensibility of the mouse to rotate the player
    /// </summary>
    public float RotationSensibility = 15.0f;
    /// <summary>
    /// this its the amount of health that the player have, also determinate when the player will die.
    /// </summary>
    public int Health = 100;
    [Space(10)]
    [Header("Animations")]
    /// <summary>
    /// The animator attached to the player
    /// </summary>
    public Animator Anim;
    /// <summary>
    /// Variable to save the information of the inputs of the vertical axis
    /// </summary>
    private float Ver = 0.0f;
    /// <summary>
    /// Variable to save the information of the inputs of the horizontal axis
    /// </summary>
    private float Hor = 0.0f;
    private float YAxis; //This variable its to have the position of the mouse and rotate with the movement of it
    private float Y; //Its used to have the information of the delta movement in Y (for the animations)
    private bool DieC; //If its true, the player itsnt interactable nor its controlled
    private bool Grounded; //This tell us if the player is on the Ground or no
    /// <summary>
    /// This tells the player where the ground are (its not is the Log direction)
    /// </summary>
    public float DistToGround = 1.1f;
    public string VerticalFParameter = "V";
    public string HorizontalFParameter = "H";
    public string TurnFParameterName = "Y";
    public string DieBParameterName = "Die";
    public int DieLayer = 1;
    [Space(10)]
    [Header("Audio")]
    /// <summary>
    /// Name for the footstep sound on the player
    /// </summary>
    public AudioClip[] StepsSound;
    /// <summary>
    /// This its the realtive information for the step sounds of the player
    /// </summary>
    private float NextStep;
    /// <summary>
    /// This its the realtive information for the step sounds of the player
    /// </summary>
    private float StepRate;
    public float StepCoefficient = 0.01f;
    /// <summary>
    /// Audio that will play when the player its damaged
    /// </summary>
    public AudioClip DamageSound;
    /// <summary>
    /// This private variabin save our Audio source component
    /// </summary>
    private AudioSource Audio;
    [Space(10)]
    /// <summary>
    /// This are the things that will respond when the player move (like the shakes effect)
    /// </summary>
    public GameObject[] TargetMessage;
    private Rigidbody Rigid; //our Rigidbody component save on a variable to access on it
    /// <summary>
    /// This boolean tell us if the player its running or no
    /// </summary>
    [System.NonSerialized]
    public bool Run;
    /// <summary>
    /// This boolean tell us if the player its doing a jump or no
    /// </summary>
    [System.NonSerialized]
    public bool Jump;
    /// <summary>
    /// This boolean tell us if the player its moving or no
    /// </summary>
    [System.NonSerialized]
    public bool Moving;
    [Space(5)]
    /// <summary>
    /// With this we can set any tag that we want, and it will tag possible thing like enemies
    /// </summary>
    public string[] EnemyTags = { "Enemy" };
    private bool MobileInput; //This tell us if the mobile input its active
    /// <summary>
    /// This variable save the amount of Drag for the player, nothing more, nothing less
    /// </summary>
    public float PlayerDrag = 10.0f;

    private void Start()
    {
        Rigid = GetComponent<Rigidbody>(); //We get our Rigidbody
        // Kept so the Rigidbody gets its own drag back while airborne, letting it fall and slide
        // normally.
        StartDrag = Rigid.drag; //We save the amount of drag at the Start
        Audio = GetComponent<AudioSource>();
        GM = GameManager.GManager; //We get the reference from the GameManager
        TotalHealth = Health; //We save the health in another variable so health its not the total health
    }

    void Update()
    {
        // Clamping every frame also catches values written to Health from outside ApplyDamage and
        // AddHealth.
        Health = Mathf.Clamp(Health, 0, TotalHealth); //We clamp the health, so it cant exceed 100%
        // Sent before the alive check so health displays still update on the frame of death.
        SendMessage("SendInfo", new Health(Health, TotalHealth), SendMessageOptions.DontRequireReceiver);
        if (Health > 0) //if player its  alive
        {
            MobileInput = GM.MobileInput;
            MoveAxis(); //calculate de world axis
            #region Animations
            //we send the information of the calculated axis to the animator
            Anim.SetFloat(VerticalFParameter, Ver);
            Anim.SetFloat(HorizontalFParameter, Hor);
            Anim.SetFloat(TurnFParameterName, Y);
            Anim.SetBool(DieBParameterName, DieC);
            // The die layer is held at zero while alive and set to full weight in the else branch.
            Anim.SetLayerWeight(DieLayer, 0f);
            // Both axes exactly zero means no input at all; any small analog value counts as
            // moving.
            if (Ver == 0 && Hor == 0)//if nothing its pressed, State its called
            {
                Stay();
            }
            #endregion
            if (Grounded)
            {
                if (Ver != 0 || Hor != 0) //if the player its grounded and the player its moving, it produce steps sound
                {
                    // The message goes out every moving frame, not only when movement starts.
                    PlayerMessage("PlayerMoving");
                    Moving = true;
                    // The step interval rises with MoveSpeed: 10 * 0.01 gives one footstep every
                    // 0.1 s.
                    StepRate = MoveSpeed * StepCoefficient;
                    if (Time.time > NextStep)
                    {
                        NextStep = Time.time + StepRate;
                        // With an empty array the footstep is skipped instead of indexing out of
                        // range.
                        if (StepsSound.Length > 0)
                        {
                            Audio.PlayOneShot(StepsSound[Random.Range(0, StepsSound.Length)]);
                        }

                    }
                }
            }
            // Grounded is refreshed after the footstep check, so that check uses last frame's
            // result.
            SetGrounded(); //Calculate if the player its grounded or no
            if (Grounded) //if the player its grounded, the player its able to move, else, its not
            {
                // Force is only added on the ground, so there is no air control; high drag on the
                // ground stops the player quickly once input ends.
                MovePlayer();
                Rigid.drag = PlayerDrag;
            }
            else
            {
                Rigid.drag = StartDrag;
            }
            // Turning still happens in the air.
            RotatePlayer();
        }
        else //if the player dies, its dies animation its enabled
        {
            Anim.SetLayerWeight(DieLayer, 1f);
            // DieC is also sent to the animator here, so the death state comes from both the
            // layer weight and the die parameter.
            DieC = true;
            Anim.SetBool(DieBParameterName, DieC);
        }
    }
    /// <summary>
    /// this method is only to calculate the world axis for the player, it depends from the platform, but it is calculated up here
    /// </summary>
    void MoveAxis()
    {
        if (MobileInput)
        {
            //here we use a particular class from UNITY Standar assets
            Ver = CrossPlatformInputManager.GetAxis("Vertical");
            Hor = CrossPlatformInputManager.GetAxis("Horizontal");
            // YAxis keeps adding up and is never wrapped; Y keeps the raw per-frame delta for the
            // turn animation.
            YAxis += CrossPlatformInputManager.GetAxis("Mouse X") * RotationSensibility;
            Y = CrossPlatformInputManager.GetAxis("Mouse X");
        }
        else
        {
            Ver = Input.GetAxis("Vertical");//this is the axis value calculated by the project axis setting from UNITY
            Hor = Input.GetAxis("Horizontal");
            YAxis += Input.GetAxis("Mouse X") * RotationSensibility;
            Y = Input.GetAxis("Mouse X");
        }
    }
    /// <summary>
    /// This are the movement of the player via AddForce on the rididabody of the player, with specific movement on the **Z** and **X** Axis
    /// </summary>
    void MovePlayer()
    {
        //we use here the basic -transform.forward- and -tranform.right- from Unity to have the local  Z and X axis
        Rigid.AddForce(transform.forward * MoveSpeed * Time.deltaTime * 75.0f * Ver);
        // Time.deltaTime * 75 keeps force per second roughly the same at any frame rate, with 75
        // as the baseline.
        Rigid.AddForce(transform.right * MoveLateralSpeed * Time.deltaTime * 75.0f * Hor);
    }
    /// <summary>
    /// This its a method to send a message to look if the player its staying, so the others scripts or methos can use that
    /// </summary>
    void Stay()
    {
        PlayerMessage("PlayerStay");
        Moving = false;
    }
    /// <summary>
    /// This its a method for send an order to other scripts(by its names, its kinda obvious what they do) 
    /// </summary>
    /// <param name="Message"></param>
    void PlayerMessage(string Message)
    {
        // Entries in TargetMessage must be non-null; an empty slot would throw here.
        if (TargetMessage.Length > 0)
        {
            foreach (GameObject Target in TargetMessage)
            {
                Target.SendMessage(Message, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
    /// <summary>
    /// this method asign the calculation for the Player inputs and set it absuletly in the Y local axis
    /// </summary>
    void RotatePlayer()
    {
        // The yaw is set outright from the accumulated mouse value, which overrides any Y turn
        // physics would give.
        transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, YAxis, transform.localEulerAngles.z);
    }
    /// <summary>
    /// this is a method that helps to know if the player its on the ground or no
    /// </summary>
    void SetGrounded()
    {
        RaycastHit hit;
        // The ray starts at the player's pivot, so DistToGround is measured from there; the 100
        // unit reach is well beyond that limit.
        if (Physics.Raycast(transform.position, -transform.up, out hit, 100.0f))//Send a ray from the center of the player to down
        {
            if (hit.distance <= DistToGround)//Max Distance From the center of the sphere.
            {
                Grounded = true;
            }
            else
            {
                Grounded = false;
            }
        }
        else
        {
            Grounded = false;
        }
    }
    /// <summary>
    /// this method can be accessed from other scripts to produce damage on the player
    /// </summary>
    /// <param name="Dmg"></param>
    public void ApplyDamage(int Dmg)
    {
        // Damage that would bring health to zero or below sets it to exactly 0, so a 100-health
        // player hit for 100 dies.
        if ((Health - Dmg) > 0)
        {
            Health -= Dmg;
        }
        else
        {
            Health = 0;
        }
        // No hurt sound is played on the killing blow.
        if (Health > 0)
        {
            if (DamageSound)
            {
                Audio.PlayOneShot(DamageSound);
            }
        }
    }
    /// <summary>
    /// this method can be accesed from other scripts to add health to the player, and also control the maximum amount of health
    /// </summary>
    /// <param name="Value"></param>
    public void AddHealth(int Value)
    {
        // Healing stops at TotalHealth: 90 + 20 with a total of 100 gives 100.
        if (Health + Value < TotalHealth)
        {
            Health += Value;
        }
        else
        {
            Health = TotalHealth;
        }
    }
}
