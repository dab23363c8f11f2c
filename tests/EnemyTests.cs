using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EnemyTests : World
{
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
        hero.GetComponent<Rigidbody>().freezeRotation = true;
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

        Assert.True(Host.RunUntil(() => hero.Health < 100, 10f));
        Assert.True(Vector3.Distance(zombie.transform.position, hero.transform.position) <= zombie.AttackDistance);
        Assert.Equal(80, hero.Health);
        Host.Frame();
        Assert.Equal("80 %", GameObject.Find("HealthText").GetComponent<Text>().text);
        Object.Destroy(zombie.gameObject);
        Host.Frame();

        Host.Build(() =>
        {
            var prefabs = Make("Prefabs");
            prefabs.SetActive(false);
            var bullet = Make("AlienBullet", prefabs.transform);
            bullet.AddComponent<SphereCollider>().radius = 0.1f;
            bullet.GetComponent<SphereCollider>().isTrigger = true;
            var ab = bullet.AddComponent<AIBullet>();
            bullet.GetComponent<Rigidbody>().isKinematic = true;
            Set(ab, "Speed", 0.2f);
            Set(ab, "IgnoreLayer", (LayerMask)(1 << EnemyLayer));
            Set(ab, "BulletRenderer", new Renderer[] { bullet.AddComponent<MeshRenderer>() });

            var alien = Make("Alien");
            alien.layer = EnemyLayer;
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

        Assert.True(Host.RunUntil(() => hero.Health < 80, 10f));
        Assert.Equal(73, hero.Health);
        GameObject shot = Host.Objects.Single(o => o.name == "AlienBullet(Clone)" && !o.GetComponent<Collider>().enabled);
        Assert.True(Vector3.Distance(shot.transform.position, hero.transform.position) < 1.5f);
    }

    [Fact]
    public void A_homing_rocket_is_pushed_by_its_forward_force_and_hurts_its_target()
    {
        PlayerIsometric hero = Host.Build(BuildHero);
        Host.Build(() =>
        {
            var r = Make("Rocket");
            r.transform.position = new Vector3(0, 1, 12);
            r.transform.rotation = Quaternion.Euler(0, 180, 0);
            r.AddComponent<SphereCollider>().isTrigger = true;
            r.AddComponent<Rigidbody>().useGravity = false;
            var rocket = r.AddComponent<DirectionBullet>();
            rocket.followPrecision = 1;
            rocket.ForwardForce = 20;
            rocket.target = hero.transform;
        });
        Assert.True(Host.RunUntil(() => hero.Health < 100, 2.5f));
        Assert.Equal(80, hero.Health);
    }
}
