using UnityEngine;

/// <summary>
/// this script its done to assign the animations when the player does something, and also responds whith the shootings method
/// its recomended to human characters that are not scaled
/// </summary>
[RequireComponent(typeof(PlayerControl))]
public class PlayerControlAnimations : MonoBehaviour
{
    private PlayerControl Player;//This variable its used to get a reference from the PlayerControl script
    private Animator PlayerAnim; //this variable its for save the animator component
    /// <summary>
    /// This bool its used to control the fire animation
    /// </summary>
    [System.NonSerialized]
    public bool Fire;
    /// <summary>
    /// This bool its used to control the reload animation
    /// </summary>
    [System.NonSerialized]
    public bool Reload;
    public string FireParameterName = "Fire";
    public string ReloadParameterName = "Reload";

    void Start()
    {
        Player = GetComponent<PlayerControl>();
        // Player.Anim must already be assigned in the inspector, because it is copied here in
        // Start.
        PlayerAnim = Player.Anim;
    }

    void Update()
    {
        //The variables makes true or false depends if bool its true or false, so the animator can choose to make the animation if is true
        PlayerAnim.SetBool(FireParameterName, Fire);
        // Fire is public and is not set in this class, so the firing state comes from elsewhere.
        PlayerAnim.SetBool(ReloadParameterName, Reload);
    }
    /// <summary>
    /// This method its to acces from any other script, to pass the bool information for the reload state
    /// </summary>
    /// <param name="WaponReloadState"></param>
    public void ReloadWeaponAnim(bool WaponReloadState)
    {
        Reload = WaponReloadState;
    }
}
