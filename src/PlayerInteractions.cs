using UnityEngine;

/// <summary>
/// This its a special script to everythings of the player about interactions
/// </summary>
[RequireComponent(typeof(PlayerControl))]
public class PlayerInteractions : MonoBehaviour
{
    private GameManager GM; //This variable its for save the reference of the GameManager
    private InteractionManager IM; //This variable its for save the reference of the InteractionsManager
    private ManagerConquest MC; //This variable its for save the reference of the ConquestManager
    /// <summary>
    /// This pubic boolean is the one who tell us if the player its interacting or no
    /// </summary>
    public bool Interacting;
    /// <summary>
    /// Any collider that the player have (to disable them)
    /// </summary>
    public Collider[] PlayerColliders;
    /// <summary>
    /// Any script that is on the player wont be used when its disabled (you need to put all the script of the player here)
    /// </summary>
    public Behaviour[] PlayerScripts;
    /// <summary>
    /// To save the Rigidbody of the player to disable it
    /// </summary>
    public Rigidbody PlayerRigidbody;
    /// <summary>
    /// Save the camera so its also be disabled
    /// </summary>
    public PlayerCamera CameraPlayer;
    /// <summary>
    /// Any renderer of the player (with that you can do that the player dissapear)
    /// </summary>
    public Renderer[] PlayerRenderers;
    /// <summary>
    /// Add the script to control the player weapon so it can be disabled
    /// </summary>
    public ChangeOfWeapons PlayerWeapons;
    private PlayerControl MainPlayerC; //We save the Script of the player control
    /// <summary>
    /// Makes re-enabling happen only once after an interaction ends, so components turned off by
    /// other scripts are not switched back on every frame.
    /// </summary>
    private bool SetFalse; //we use this variable to disable all the things at the same time when the player its interacting
    void Start()
    {
        GM = GameManager.GManager;
        IM = InteractionManager.IManager;
        MC = ManagerConquest.ManagerC;
        MainPlayerC = GetComponent<PlayerControl>();
    }
    void Update()
    {
        if (Interacting) //If is interacting, it disable everythings that can interfear with the interaction
        {
            // Disabling runs every frame during an interaction.
            SetPlayerState(false);
            IM.Interacting = true;
            MC.SetConquistGUI(false);
            // Clearing the flag arms a single re-enable for when Interacting becomes false.
            SetFalse = false;
        }
        else
        {
            if (!SetFalse)//if isnt interacting it enables everything
            {
                SetPlayerState(true);
                IM.Interacting = false;
                SetFalse = true;
            }
            // The health display is refreshed only outside interactions.
            GM.SetTargetHealth(MainPlayerC.Health, gameObject);
        }
    }
    /// <summary>
    /// this method is to disable or enable thedifferents threads or componets from the player
    /// </summary>
    /// <param name="PlayerState"></param>
    void SetPlayerState(bool PlayerState)
    {
        foreach (Collider Col in PlayerColliders)
        {
            Col.enabled = PlayerState;
        }
        foreach (Behaviour Scri in PlayerScripts)
        {
            Scri.enabled = PlayerState;
        }
        // Kinematic while disabled so physics cannot move the hidden player.
        PlayerRigidbody.isKinematic = !PlayerState;
        CameraPlayer.enabled = PlayerState;
        // A Camera component must sit on the PlayerCamera object, or this throws.
        CameraPlayer.gameObject.GetComponent<Camera>().enabled = PlayerState;
        foreach (Renderer Renderer in PlayerRenderers)
        {
            Renderer.enabled = PlayerState;
        }
        // PlayerWeapons and its Weapons array must be set; null slots are skipped.
        foreach (Weapon WeaponA in PlayerWeapons.Weapons)
        {
            if (WeaponA != null)
            {
                PlayerWeapons.enabled = PlayerState;
                WeaponA.Active = PlayerState;
            }
        }
    }
    /// <summary>
    /// this method is called from the IGame Interact buttons, call on the manager and pass the information to enable other scripts
    /// </summary>
    /// <param name="State"></param>
    public void Interact(bool State)
    {
        Interacting = State;
    }
}
