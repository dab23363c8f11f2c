/*
 * Serializable bundle of one weapon's sprite, name and bullet text, filled through the constructor
 * or in the Inspector.
 */
using System;
using UnityEngine;

[Serializable]
public class VehiclesWeaponUIData
{
    public Sprite WeaponSprite;
    public string WeaponName;
    public string WeaponBullets;

    public VehiclesWeaponUIData(Sprite WeaponSprite, string WeaponName, string WeaponBullets)
    {
        this.WeaponSprite = WeaponSprite;
        this.WeaponName = WeaponName;
        this.WeaponBullets = WeaponBullets;
    }
}
