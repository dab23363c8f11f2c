/*
 * Carries the target stats of an upgrade, either a weapon's shoot speed, damage and scope or a
 * character's speed and health, together with a duration. Which constructor ran is recorded in
 * isWeapon; the fields of the other kind stay at zero.
 */
using UnityEngine;

public class UpgradeValues
{
    private bool IsWeapon;
    private float WShootSpeed;
    private int WDamage;
    private float WScope;

    private float CSpeed;
    private int CHealth;

    private NTime Duration;

    public UpgradeValues( float WShootSpeed, int WDamage, float WScope, NTime Duration)
    {
        this.WShootSpeed = WShootSpeed;
        this.WDamage = WDamage;
        this.WScope = WScope;
        this.Duration = Duration;

        IsWeapon = true;
    }

    public UpgradeValues( float CSpeed, int CHealth, NTime Duration)
    {
        this.CSpeed = CSpeed;
        this.CHealth = CHealth;
        this.Duration = Duration;

        IsWeapon = false;
    }

    /// <summary>
    /// Check isWeapon before reading a group, since the unused group reads as zero instead of
    /// failing.
    /// </summary>
    public bool isWeapon { get { return IsWeapon; } }
    public float wShootSpeed { get { return WShootSpeed; } }
    public int wDamage { get { return WDamage; } }
    public float wScope { get { return WScope; } }

    public float cSpeed { get { return CSpeed; } }
    public int cHealth { get { return CHealth; } }

    public NTime duration { get { return Duration; } }
}
