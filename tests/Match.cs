// The match scene's HUD and hero, built as the isometric maps join them: GameManagerIsometric with
// its HUD, a hero with PlayerIsometric, PlayerIAnimations, ChangeOfWeapons (a rifle and an
// overheating laser), ShootWeapon, and the main camera following it.
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public abstract class Match : World
{
    /// <summary>
    /// Set while the build runs, so subclasses read them only after BuildMatch returns.
    /// </summary>
    protected GameManagerIsometric GM;
    protected PlayerIsometric Hero;
    protected ChangeOfWeapons Guns;

    // extra runs inside the build, so what it makes wakes with the scene.
    protected void BuildMatch(bool mobileInput, Action extra = null)
    {
        Host.Build(() =>
        {
            var floor = Make("Floor");
            floor.transform.position = new Vector3(0, -0.5f, 0);
            floor.AddComponent<BoxCollider>().size = new Vector3(200, 1, 200);

            GM = Make("GameManager").AddComponent<GameManagerIsometric>();
            GM.MobileInput = mobileInput;
            GM.TextBullets = Label("Bullets"); GM.TextCartridge = Label("Cartridge");
            GM.ImageOverheat = Picture("OverheatBar");
            GM.ScrollHealth = Make("Health").AddComponent<Scrollbar>(); GM.TextHealth = Label("HealthText");
            // The reload button feeds the "Reload" axis.
            GM.MobileReloadButton = Make("ReloadButton").AddComponent<AxisTouchButton>();
            GM.MobileReloadButton.axisName = "Reload";

            var bullet = Host.Prefab("Bullet");
            bullet.tag = "Ignored";
            bullet.AddComponent<SphereCollider>().radius = 0.1f;
            bullet.GetComponent<SphereCollider>().isTrigger = true;
            bullet.AddComponent<Rigidbody>().isKinematic = true;
            // One bullet template, shared by both guns through Gun.
            var template = bullet.AddComponent<Bullet>();

            var hero = Make("Hero");
            hero.tag = "Player";
            hero.transform.position = new Vector3(0, 1, 0);
            hero.AddComponent<CapsuleCollider>();
            Hero = hero.AddComponent<PlayerIsometric>();
            hero.GetComponent<Rigidbody>().freezeRotation = true;
            var anim = hero.AddComponent<PlayerIAnimations>();
            anim.Anim = hero.AddComponent<Animator>();
            // Closes over hero and template: each gun is a child of the hero, its shoot point 1
            // unit ahead, cloning the shared bullet.
            Weapon Gun(string name)
            {
                var gun = Make(name, hero.transform).AddComponent<Weapon>();
                gun.ShootPoint = Make(name + "Point", gun.transform).transform;
                gun.ShootPoint.localPosition = new Vector3(0, 0, 1);
                gun.CloneBullet = template;
                return gun;
            }
            Guns = hero.AddComponent<ChangeOfWeapons>();
            Guns.Weapons = new[] { Gun("Rifle"), Gun("Laser") };
            // Only the laser, index 1, gets WeaponOverheating.
            Guns.Weapons[1].gameObject.AddComponent<WeaponOverheating>();
            var shoot = hero.AddComponent<ShootWeapon>();
            shoot.ChangeOfWeapons = Guns;
            shoot.FireKey = KeyCode.Space;
            GM.Player = Hero;

            var cam = Make("Camera");
            cam.tag = "MainCamera";
            GM.PlayerCamera = cam.AddComponent<Camera>();
            // The camera follows the hero through PlayerTarget.
            cam.AddComponent<CameraPlayerIsometric>().PlayerTarget = hero.transform;
            // Invoked last, after GM, Hero and Guns are set, so the extra setup can use them.
            extra?.Invoke();
        });
    }
}
