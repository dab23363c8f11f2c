/*
 * Each frame, unless an interaction is under way, copies the active weapon's sprite, its name and
 * a "Bullets/BulletsInCartridge" string such as 12/30 into the WeaponPanel HUD.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(GameManager))]

public class ShooterGUIManager : MonoBehaviour
{
    private InteractionManager IM;

    private GameManager GM;
    private ChangeOfWeapons CH;

    [Header("UI")]
    public WeaponUITarget WeaponPanel;
    [Space(5)]
    public WeaponUIData[] WeaponUIContent;

    void Start()
    {
        GM = GetComponent<GameManager>();
        // GM.Player must already be assigned when this Start runs.
        CH = GM.Player.GetComponent<ChangeOfWeapons>();

        IM = InteractionManager.IManager;
    }

    // Update is called once per frame
    void Update()
    {
        if (!IM.Interacting)
        {
            // WeaponUIContent is indexed by CH.ActiveWeapon, so it needs one entry per weapon in
            // CH.Weapons, in the same order.
            WeaponUIContent[CH.ActiveWeapon].WeaponBullets = CH.Weapons[CH.ActiveWeapon].Bullets.ToString() + "/" + CH.Weapons[CH.ActiveWeapon].BulletsInCartridge.ToString();

            WeaponPanel.TargetWeaponImage.sprite = WeaponUIContent[CH.ActiveWeapon].WeaponSprite;
            WeaponPanel.TargetWeaponName.text = WeaponUIContent[CH.ActiveWeapon].WeaponName;
            WeaponPanel.TargetWeaponBullets.text = WeaponUIContent[CH.ActiveWeapon].WeaponBullets;
        }
    }
}
