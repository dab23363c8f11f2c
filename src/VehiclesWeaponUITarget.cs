/*
 * Serializable holder for one Image and two Text references, filled through its constructor or in
 * the Inspector, with names matching the sprite, name and bullet fields of VehiclesWeaponUIData.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class VehiclesWeaponUITarget
{
    public Image TargetWeaponImage;
    public Text TargetWeaponName;
    public Text TargetWeaponBullets;

    public VehiclesWeaponUITarget(Image TargetWeaponImage, Text TargetWeaponName, Text TargetWeaponBullets)
    {
        this.TargetWeaponImage = TargetWeaponImage;
        this.TargetWeaponName = TargetWeaponName;
        this.TargetWeaponBullets = TargetWeaponBullets;
    }
}
