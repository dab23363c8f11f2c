/*
 * Turns fire and reload input into calls on ChangeOfWeapons for the active weapon. On mobile it
 * reloads once per press of the Reload axis while the magazine is short, shows the reload button
 * only then, and shoots on any non-zero shoot axis. On desktop it shoots while FireKey is held.
 * Shooting needs bullets left and no weapon switch in progress. Each shot that isn't lockShoot
 * asks the main camera to play its shoot effect.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

[RequireComponent(typeof(PlayerIAnimations))]
public class ShootWeapon : MonoBehaviour
{

    [Space(5)]
    public string[] MobileShootAxes = new string[]{"Mouse X","Mouse Y"};
    public ChangeOfWeapons ChangeOfWeapons;
    [Space(10)]
    public KeyCode FireKey;
    GameManagerIsometric GMI;
    UnityStandardAssets.CrossPlatformInput.AxisTouchButton ReloadButton;
    PlayerIAnimations PIAnimations;
    float NextFire;

    void Start ()
    {
        GMI = GameManagerIsometric.GManagerI;
        ReloadButton = GMI.MobileReloadButton;
        PIAnimations = GetComponent<PlayerIAnimations>();
    }
    public float ReloadAxis;
    bool SetReloads;
	void Update () 
    {
        ReloadAxis= CrossPlatformInputManager.GetAxis("Reload");
        if(GMI.MobileInput)
        {
         // Reload is offered only while Bullets is below TotalBullets; a full magazine hides the
         // button.
         if(ChangeOfWeapons.Weapons[ChangeOfWeapons.ActiveWeapon].Bullets< ChangeOfWeapons.Weapons[ChangeOfWeapons.ActiveWeapon].TotalBullets)
         {
             if(CrossPlatformInputManager.GetAxis("Reload")>0.5f)
             {
             // SetReloads holds until the axis drops to 0.5 or below, so holding the button
             // reloads once.
             if(!SetReloads)
             {
             ChangeOfWeapons.ReloadWeapon();
             SetReloads = true;
             }
             }
             else
             {
                 SetReloads = false;
             }
             ReloadButton.enabled = true;
         }
         else
         {
             ReloadButton.enabled = false;
         }
         for(int i=0; i< MobileShootAxes.Length; i++)
         {
         if(CrossPlatformInputManager.GetAxis(MobileShootAxes[i]) !=0)
         {
             if(!PIAnimations.swichting && ChangeOfWeapons.Weapons[ChangeOfWeapons.ActiveWeapon].Bullets> 0)
             {
             ChangeOfWeapons.ShootWeapon();
             if(!ChangeOfWeapons.Weapons[ChangeOfWeapons.ActiveWeapon].lockShoot)
             {CameraEffect();}
             }
         }
         else
         {
         ChangeOfWeapons.StopShootWeapon();
         }
         }
        }
        else if(Input.GetKey(FireKey))
            {
         if(!PIAnimations.swichting && ChangeOfWeapons.Weapons[ChangeOfWeapons.ActiveWeapon].Bullets> 0)
         {
             ChangeOfWeapons.ShootWeapon();
             if(!ChangeOfWeapons.Weapons[ChangeOfWeapons.ActiveWeapon].lockShoot)
             {CameraEffect();}
         }
            }
        else
        {
            ChangeOfWeapons.StopShootWeapon();
        }
    }
    void CameraEffect()
    {
        // Sends PlayerShoot at most once per FireRate seconds, however often shooting is called.
        if(Time.time > NextFire)
        {
        NextFire = Time.time + ChangeOfWeapons.Weapons[ChangeOfWeapons.ActiveWeapon].FireRate;
        Camera.main.SendMessage("PlayerShoot", ChangeOfWeapons.Weapons[ChangeOfWeapons.ActiveWeapon].FireRate);
        }
    }
    /// <summary>
    /// A touch press shoots and sends PlayerShoot directly, without the bullet, switching and
    /// FireRate checks done in Update.
    /// </summary>
    public void SetTouch(bool State)
    {
        if(State)
        {
         ChangeOfWeapons.ShootWeapon();
         Camera.main.SendMessage("PlayerShoot", ChangeOfWeapons.Weapons[ChangeOfWeapons.ActiveWeapon].FireRate);
        }
    }
}
