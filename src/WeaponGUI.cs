using UnityEngine;
using UnityEngine.UI;

[System.Serializable]

public class DecalInfo // Store Info of impact, like position and rotation of position ( this need be in normal, when Raycast is in up object surface, need rotate normally )
{
    Vector3 decalPos;
    Quaternion decalRotation;

    public DecalInfo(Vector3 DecalPos, Quaternion DecalRotation)
    {
        decalPos = DecalPos;
        decalRotation = DecalRotation;
    }

    public Vector3 DecalPos { get { return decalPos; } }
    public Quaternion DecalRotation { get { return decalRotation; } }
}

[System.Serializable]

public class WeaponUITarget // The UI of Weapon HUD
{
    public Image TargetWeaponImage;
    public Text TargetWeaponName;
    public Text TargetWeaponBullets;

    public WeaponUITarget(Image TargetWeaponImage,
        Text TargetWeaponName,
        Text TargetWeaponBullets)
    {
        this.TargetWeaponImage = TargetWeaponImage;
        this.TargetWeaponName = TargetWeaponName;
        this.TargetWeaponBullets = TargetWeaponBullets;
    }
}

[System.Serializable]

public class WeaponUIData // The Data of Weapon in HUD, used in ShooterGUIManager
{
    public Sprite WeaponSprite;
    public string WeaponName;
    /// <summary>
    /// ShooterGUIManager overwrites this every frame while its weapon is active, so an Inspector
    /// value is shown only until then.
    /// </summary>
    public string WeaponBullets;

    public WeaponUIData(Sprite WeaponSprite, string WeaponName, string WeaponBullets)
    {
        this.WeaponSprite = WeaponSprite;
        this.WeaponName = WeaponName;
        this.WeaponBullets = WeaponBullets;
    }
}
