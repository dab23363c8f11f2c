/*
 * Drives each kind of enemy against one hero and checks the damage it deals. Every test first
 * builds the hero, floor and health HUD through BuildHero, then builds one enemy setup in a second
 * Host.Build call, and runs frames until the hero's Health drops or a time limit passes. The
 * expected numbers are one hit off the starting 100: 80 after a zombie strike, 73 after a further
 * alien shot, 90 from the shooter robot, 85 from the soldier's rifle and 80 from the rocket.
 * Bullet templates sit under an inactive "Prefabs" holder, so only their clones act.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EnemyTests : World
{
    /// <summary>
    /// Layer indices for the hero and the alien; the alien bullet's IgnoreLayer mask is built from
    /// EnemyLayer, the same layer the alien is put on.
    /// </summary>
    const int PlayerLayer = 8, EnemyLayer = 9;

    // The match's hero as the map scene joins it: a floor, the hero and the game manager's HUD.
    static PlayerIsometric BuildHero()
    {
        var floor = Make("Floor").AddComponent<BoxCollider>();
        floor.size = new Vector3(60, 1, 60);
        floor.transform.position = new Vector3(0, -0.5f, 0);
        var hero = Make("Hero");
        hero.tag = "Player";
        hero.layer = PlayerLayer;
        hero.transform.position = new Vector3(0, 1, 0);
        hero.AddComponent<CapsuleCollider>();
        var player = hero.AddComponent<PlayerIsometric>();
        // No Rigidbody is added by hand, so this line relies on one being present once
        // PlayerIsometric is on the object; freezing rotation stops physics from tipping the
        // capsule over.
        hero.GetComponent<Rigidbody>().freezeRotation = true;
        // The game manager gets the hero and the health widgets, which is where the "80 %" label
        // read later comes from.
        var gm = Make("GameManager").AddComponent<GameManagerIsometric>();
        gm.Player = player;
        gm.ScrollHealth = Make("HealthBar").AddComponent<Scrollbar>();
        gm.TextHealth = Label("HealthText");
        return player;
    }

    [Fact]
    public void J24_zombie_walks_up_and_strikes_the_hero_and_an_alien_bullet_hits_him()
    {
        PlayerIsometric hero = Host.Build(BuildHero);
        AIZombie zombie = Host.Build(() =>
        {
            var z = Make("Zombie");
            z.transform.position = new Vector3(0, 0, 15);
            var ai = z.AddComponent<AIZombie>();
            ai.Anim = Make("ZombieModel", z.transform).AddComponent<Animator>();
            ai.AttackSounds = new[] { new AudioClip() };
            return ai;
        });

        // The zombie starts 15 units away on z, so the first drop in Health can only come after it
        // has walked in; 10 s is the limit.
        Assert.True(Host.RunUntil(() => hero.Health < 100, 10f));
        // The strike must have landed from within AttackDistance, not from where the zombie
        // started.
        Assert.True(Vector3.Distance(zombie.transform.position, hero.transform.position) <= zombie.AttackDistance);
        // Health reads 80 right after the first drop, so the first strike took 20.
        Assert.Equal(80, hero.Health);
        // One more frame passes before the label is read, letting the HUD catch up with Health.
        Host.Frame();
        Assert.Equal("80 %", GameObject.Find("HealthText").GetComponent<Text>().text);
        // Removing the zombie leaves the alien as the only source of the next drop; Unity destroys
        // the object at the end of the frame, hence the extra frame.
        Object.Destroy(zombie.gameObject);
        Host.Frame();

        Host.Build(() =>
        {
            var prefabs = Make("Prefabs");
            // Deactivating the holder keeps the bullet template under it from running; the
            // weapon's shots appear as "AlienBullet(Clone)".
            prefabs.SetActive(false);
            var bullet = Make("AlienBullet", prefabs.transform);
            bullet.AddComponent<SphereCollider>().radius = 0.1f;
            bullet.GetComponent<SphereCollider>().isTrigger = true;
            var ab = bullet.AddComponent<AIBullet>();
            // The Rigidbody is not added here either; this line relies on one being present once
            // AIBullet is on the object.
            bullet.GetComponent<Rigidbody>().isKinematic = true;
            Set(ab, "Speed", 0.2f);
            // The mask has only the bit for EnemyLayer set (1 << 9 = 512), the layer the alien
            // sits on.
            Set(ab, "IgnoreLayer", (LayerMask)(1 << EnemyLayer));
            Set(ab, "BulletRenderer", new Renderer[] { bullet.AddComponent<MeshRenderer>() });

            var alien = Make("Alien");
            alien.layer = EnemyLayer;
            // The alien stands 10 units from the hero, its shoot point 1 up and 1 forward.
            alien.transform.position = new Vector3(0, 0, 10);
            alien.AddComponent<CapsuleCollider>();
            var shootPoint = Make("ShootPoint", alien.transform);
            shootPoint.transform.localPosition = new Vector3(0, 1, 1);
            var weapon = Make("Gun", alien.transform).AddComponent<AIWeapon>();
            Set(weapon, "ShootPoint", shootPoint.transform);
            Set(weapon, "WeaponBullet", ab);
            Set(weapon, "Damage", 7);
            var ai = alien.AddComponent<AIAlien>();
            Set(ai, "Weapon", weapon);
            Set(ai, "Anim", Make("AlienModel", alien.transform).AddComponent<Animator>());
        });

        // The weapon's Damage is 7, so the next hit takes Health from 80 to 73.
        Assert.True(Host.RunUntil(() => hero.Health < 80, 10f));
        Assert.Equal(73, hero.Health);
        // The bullet that landed is the one clone whose collider is off; LINQ's Single fails if
        // there is none or more than one.
        GameObject shot = Host.Objects.Single(o => o.name == "AlienBullet(Clone)" && !o.GetComponent<Collider>().enabled);
        Assert.True(Vector3.Distance(shot.transform.position, hero.transform.position) < 1.5f);
    }

    // An enemy's rifle bullet as its prefab is set: a small trigger that does not skip the Player tag.
    static Bullet EnemyBullet(Transform prefabs, int damage = 0)
    {
        var b = Make("EnemyBullet", prefabs);
        b.AddComponent<SphereCollider>().radius = 0.1f;
        b.GetComponent<SphereCollider>().isTrigger = true;
        b.AddComponent<Rigidbody>().isKinematic = true;
        var bullet = b.AddComponent<Bullet>();
        bullet.IgnorePlayerTag = false;
        // The robot test uses the default 0; the soldier's rifle passes 15.
        bullet.Damage = damage;
        return bullet;
    }

    [Fact]
    public void A_shooter_robot_wakes_closes_in_and_its_bullets_hurt_the_hero()
    {
        PlayerIsometric hero = Host.Build(BuildHero);
        Host.Build(() =>
        {
            var prefabs = Make("Prefabs");
            prefabs.SetActive(false);
            var robot = Make("Robot");
            robot.transform.position = new Vector3(0, 0, 12);
            var weapon = robot.AddComponent<AIRobotWeapon>();
            weapon.ShootPoint = Make("Muzzle", robot.transform).transform;
            weapon.ShootPoint.localPosition = new Vector3(0, 1, 1);
            weapon.Bullet = EnemyBullet(prefabs.transform);
            weapon.ShootEffect = Make("Flash", prefabs.transform);
            var ai = robot.AddComponent<AIRobot>();
            // Shooter is the robot type under test; its weapon sits on the robot object itself.
            ai.Type = AIRobot.Types.Shooter;
            ai.Anim = robot.AddComponent<Animator>();
        });
        // The robot starts 12 units away and has 10 s to close in and fire.
        Assert.True(Host.RunUntil(() => hero.Health < 100, 10f));
        Assert.Equal(90, hero.Health);   // AIRobotWeapon.Damage
        Assert.Empty(Errors);
    }

    // An AI soldier with a rifle whose bullets do 15 damage.
    static AISoldier Soldier(Vector3 at)
    {
        var prefabs = Make("Prefabs");
        prefabs.SetActive(false);
        var soldier = Make("Soldier");
        soldier.transform.position = at;
        var rifle = Make("Rifle", soldier.transform).AddComponent<WeaponAI>();
        rifle.ShootPoint = Make("Muzzle", rifle.transform).transform;
        rifle.ShootPoint.localPosition = new Vector3(0, 1, 1);
        // Bullets from this rifle carry 15, which is why the soldier test expects 85.
        rifle.BulletPref = EnemyBullet(prefabs.transform, 15);
        rifle.FlashPref = Make("Flash", prefabs.transform);
        soldier.AddComponent<AISoldierAnimations>().Animator = soldier.AddComponent<Animator>();
        soldier.AddComponent<AISoldierWeapons>().Weapons = new[] { rifle };
        var ai = soldier.AddComponent<AISoldier>();
        ai.MoveToOtherDirectionsPB = 1;
        return ai;
    }

    [Fact]
    public void A_soldier_spots_the_hero_turns_to_him_and_its_rifle_bullets_hurt_him()
    {
        PlayerIsometric hero = Host.Build(BuildHero);
        // From (4, 0, 8) the hero at (0, 1, 0) is √(16 + 1 + 64) = 9 units away, outside the
        // DistToTakePoint used in the next test.
        Host.Build(() => Soldier(new Vector3(4, 0, 8)));
        Assert.True(Host.RunUntil(() => hero.Health < 100, 10f));
        Assert.Equal(85, hero.Health);
        Assert.Empty(Errors);
    }

    [Fact]
    public void A_soldier_that_spots_the_hero_already_close_shoots_him()
    {
        PlayerIsometric hero = Host.Build(BuildHero);
        AISoldier ai = Host.Build(() => Soldier(new Vector3(3, 0, 3)));   // inside DistToTakePoint (6)
        // Here the distance is √(9 + 1 + 9) ≈ 4.36, so the soldier spots the hero already inside
        // DistToTakePoint.
        Assert.True(Vector3.Distance(ai.transform.position, hero.transform.position) < ai.DistToTakePoint);
        // A shorter 5 s limit than the farther soldier's 10 s.
        Assert.True(Host.RunUntil(() => hero.Health < 100, 5f));
        Assert.Empty(Errors);
    }

    [Fact]
    public void A_robot_soldier_reloads_when_its_magazine_runs_dry()
    {
        // Seeding Unity's random generator makes the robot soldier's random choices repeat from
        // run to run.
        UnityEngine.Random.InitState(3);
        Host.Build(BuildHero);
        var reload = new AudioClip();
        WeaponAIRS rifle = Host.Build(() =>
        {
            var prefabs = Make("Prefabs");
            prefabs.SetActive(false);
            var robot = Make("RobotSoldier");
            robot.transform.position = new Vector3(0, 0, 9);
            var gun = Make("Rifle", robot.transform).AddComponent<WeaponAIRS>();
            gun.ShootPoint = Make("Muzzle", gun.transform).transform;
            gun.ShootPoint.localPosition = new Vector3(0, 1, 1);
            gun.Flash = Make("Flash", prefabs.transform);
            gun.Bullet = Make("DroneBullet", prefabs.transform).AddComponent<DroneBullet>();
            // A magazine of 2 makes the rifle run dry after two shots.
            gun.BulletCount = 2;
            gun.ReloadSound = reload;
            var ai = robot.AddComponent<AIRobotSoldier>();
            ai.AIWeapon = gun;
            ai.Anim = robot.AddComponent<Animator>();
            return gun;
        });
        // The reload clip being the last one played on the rifle's AudioSource is taken as the
        // sign that a reload has begun; 20 s is the limit.
        Assert.True(Host.RunUntil(() => rifle.GetComponent<AudioSource>().lastPlayed == reload, 20f));
        // Waiting out ReloadTime plus 0.1 s lets the reload finish before Cartridge is read.
        Host.RunSeconds(rifle.ReloadTime + 0.1f);
        Assert.Equal(98, rifle.Cartridge);   // the two spent rounds refilled from the reserve
        Assert.Empty(Errors);
    }

    [Fact]
    public void A_homing_rocket_is_pushed_by_its_forward_force_and_hurts_its_target()
    {
        PlayerIsometric hero = Host.Build(BuildHero);
        Host.Build(() =>
        {
            var r = Make("Rocket");
            r.transform.position = new Vector3(0, 1, 12);
            // A 180-degree yaw turns the rocket's forward from +z to −z, toward the hero 12 units
            // away at the origin.
            r.transform.rotation = Quaternion.Euler(0, 180, 0);
            r.AddComponent<SphereCollider>().isTrigger = true;
            r.AddComponent<Rigidbody>().useGravity = false;
            var rocket = r.AddComponent<DirectionBullet>();
            // followPrecision and ForwardForce are the steering and push the test exercises;
            // gravity is off, so only that force moves it.
            rocket.followPrecision = 1;
            rocket.ForwardForce = 20;
            rocket.target = hero.transform;
        });
        Assert.True(Host.RunUntil(() => hero.Health < 100, 2.5f));
        // A hit takes 20: 100 to 80.
        Assert.Equal(80, hero.Health);
    }
}
