using UnityEngine;

/// <summary>
/// Heat of a weapon that overheats instead of spending its magazine. Each shot adds heat; at full
/// heat the weapon is locked until it has cooled. While it is the active weapon, the HUD shows the
/// heat bar instead of the ammo numbers.
/// </summary>
[RequireComponent(typeof(Weapon))]
public class WeaponOverheating : MonoBehaviour
{
    public float HeatPerShot = 0.1f;//Heat added by each shot, 1 is full
    public float CoolingTime = 4f;//Seconds to cool from full while locked

    private float OverheatPorcent;
    private bool IsLoked;
    private bool IsImmediateCooling;

    private Weapon MainWeapon;
    private GameManagerIsometric GMI;
    private bool SetHUD;

    public float overheatPorcent { get { return OverheatPorcent; } }//0 to 1
    public bool isLoked { get { return IsLoked; } }
    public bool isImmediateCooling { get { return IsImmediateCooling; } }

    void Start()
    {
        MainWeapon = GetComponent<Weapon>();
        GMI = GameManagerIsometric.GManagerI;
    }

    void Update()
    {
        if (IsLoked)
        {
            // Locked, the heat falls from full to empty in CoolingTime, as long as the "Overheat" label.
            OverheatPorcent = Mathf.MoveTowards(OverheatPorcent, 0f, Time.deltaTime / CoolingTime);

            if (OverheatPorcent <= 0f)
            {
                IsLoked = false;
                MainWeapon.lockShoot = false;
            }
        }
        else if (OverheatPorcent > 0f && (!MainWeapon.isShooting || !MainWeapon.Active))
        {
            // Released before full heat, it cools at once and twice as fast: CoolingTime / 2 from
            // full, as long as the "Cooling" label.
            IsImmediateCooling = true;
            OverheatPorcent = Mathf.MoveTowards(OverheatPorcent, 0f, Time.deltaTime / (CoolingTime / 2f));
        }
        else
        {
            IsImmediateCooling = false;
        }

        // The active weapon's heat is shown every frame, so it wins over another weapon clearing it
        // in the same frame; the HUD goes back to ammo once, when this weapon stops being active.
        if (MainWeapon.Active)
        {
            GMI.SetOverheat(true, this);
            SetHUD = true;
        }
        else if (SetHUD)
        {
            GMI.SetOverheat(false, null);
            SetHUD = false;
        }
    }

    /// <summary>
    /// Called by the weapon for each shot. Reaching full heat locks the weapon.
    /// </summary>
    public void AddHeat()
    {
        IsImmediateCooling = false;
        // MoveTowards lands exactly on 1, where a float sum of steps could stop just short of it.
        OverheatPorcent = Mathf.MoveTowards(OverheatPorcent, 1f, HeatPerShot);

        if (OverheatPorcent >= 1f)
        {
            IsLoked = true;
            MainWeapon.lockShoot = true;
        }
    }
}
