/*
 * Builds match scenes for the enemy side in code and drives them through host time: wave spawning
 * and progression, boss attacks, the president's SWAT cars, and single-enemy checks. Template
 * objects hang under an inactive holder, so they stay dormant. Alive finds their active "(Clone)"
 * copies by name. BuildMatch supplies the hero, the game manager HUD and the action notices. Each
 * test then adds its enemies inside Host.Build, runs time or waits with RunUntil, and usually ends
 * by asserting that no errors were logged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Match scene, the enemies' side: waves (J23), bosses (J25), the president's SWAT (J26).
public class WaveTests : World
{
    Transform assets;   // inactive holder: its children stand for prefab assets
    PlayerIsometric hero;
    GameAction actions;

    /// <summary>
    /// Seeds Unity's random generator, so the random draws in these scenes repeat from run to run.
    /// </summary>
    public WaveTests() { UnityEngine.Random.InitState(3); }

    GameObject Asset(string name)
    {
        // Created once and deactivated, so every child's components stay idle. A copy made with
        // Instantiate has no parent and is therefore active.
        if (assets == null) { assets = Make("Assets").transform; assets.gameObject.SetActive(false); }
        return Make(name, assets);
    }
    static T Ui<T>(string name, Transform parent = null) where T : Component { return Make(name, parent).AddComponent<T>(); }
    /// <summary>
    /// Sets a world position, even when the point has a parent.
    /// </summary>
    static Transform Point(string name, Vector3 at, Transform parent = null) { var t = Make(name, parent).transform; t.position = at; return t; }

    // The hero on the ground, the game manager with its HUD, and the action notices.
    void BuildMatch()
    {
        // A 400-unit box centred at y −0.5 with height 1, so its top surface is y 0. The hero
        // starts at y 1, tagged "Player".
        var ground = Make("Ground").AddComponent<BoxCollider>();
        ground.size = new Vector3(400, 1, 400);
        ground.transform.position = new Vector3(0, -0.5f, 0);
        var h = Make("Hero"); h.tag = "Player"; h.transform.position = new Vector3(0, 1, 0);
        h.AddComponent<CapsuleCollider>();
        hero = h.AddComponent<PlayerIsometric>();

        var gmi = Ui<GameManagerIsometric>("GameManager");
        gmi.Player = hero;
        gmi.ScrollHealth = Ui<Scrollbar>("HealthBar");
        gmi.TextHealth = Label("HealthText");
        var action = Label("ActionText");
        var show = action.gameObject.AddComponent<ShowAction>();
        show.TextAction = action;
        // ShowAction is given only the action label's canvas renderer.
        show.Renderers = new[] { action.canvasRenderer };
        actions = gmi.gameObject.AddComponent<GameAction>();
        actions.SAction = show;

        // The notice template lives under the holder. The J23 test finds the boss notice by
        // checking ShowUI texts, so notices appear as ShowUI objects.
        var notice = Asset("Notice").AddComponent<ShowUI>();
        // ShowUI has its own field named transform, which is given a RectTransform added to the
        // same object.
        notice.transform = notice.gameObject.AddComponent<RectTransform>();
        notice.image = Picture("Icon", notice.gameObject.transform);
        notice.text = Label("Message", notice.gameObject.transform);
        var aga = gmi.gameObject.AddComponent<AdvancedGameAction>();
        aga.Parent = Ui<RectTransform>("Notices");
        aga.textPrefab = notice;
    }

    GameObject Zombie(string name, int health)
    {
        var z = Asset(name);
        z.AddComponent<CapsuleCollider>();
        var ai = z.AddComponent<AIZombie>();
        ai.Anim = z.AddComponent<Animator>();
        ai.Health = health;
        return z;
    }

    /// <summary>
    /// Builds a boss template plus a minion template. The single minion spawn point sits 2 units
    /// along x and is parented to the boss, so it travels with each boss copy.
    /// </summary>
    AIZombieBoss ZombieBoss(int minions)
    {
        var b = Asset("ZombieBoss");
        b.AddComponent<CapsuleCollider>();
        var boss = b.AddComponent<AIZombieBoss>();
        boss.Anim = b.AddComponent<Animator>();
        var m = Asset("Minion");
        m.AddComponent<CapsuleCollider>();
        var minion = m.AddComponent<Minion>();
        minion.Anim = m.AddComponent<Animator>();
        var attack = boss.AttackSettings = new AIZombieBoss.AttackData();
        attack.EarthPrefab = Asset("EarthCrack");
        // The earth-slam prefab and the shout both originate at the boss's own transform.
        attack.EPrefabPoint = attack.ShoutPoint = b.transform;
        attack.EarthDamage = 15;
        attack.ShoutPref = Asset("Shout");
        attack.MinionsPrefab = minion;
        attack.MinionsCount = minions;
        attack.SpawnPoints = new[] { Point("MinionSpawn", new Vector3(2, 0, 0), b.transform) };
        b.AddComponent<BossID>();
        return boss;
    }

    /// <summary>
    /// The suffix matches Unity's Instantiate naming. The activeInHierarchy check excludes the
    /// templates under the inactive holder and any copies that have been deactivated.
    /// </summary>
    static GameObject[] Alive(string prefabName) { return Host.Objects.Where(g => g.name == prefabName + "(Clone)" && g.activeInHierarchy).ToArray(); }
    /// <summary>
    /// Broadcasts to the object and its children. 1000 is well above the zombie health of 100 used
    /// here.
    /// </summary>
    static void Kill(IEnumerable<GameObject> enemies) { foreach (var e in enemies) e.BroadcastMessage("ApplyDamage", 1000); }

    [Fact]
    public void J23_waves_spawn_end_count_down_bring_the_boss_wave_and_save_the_best_wave()
    {
        Text waveLabel = null, countdown = null, kills = null;
        AudioClip incoming = new AudioClip(), outgoing = new AudioClip();
        WaveSystem waves = null;
        Host.Build(() =>
        {
            BuildMatch();
            var zombie = Zombie("Zombie", 100);
            zombie.AddComponent<WaveEnemy>();
            zombie.AddComponent<ImproveZombiePerWave>();
            zombie.AddComponent<AIZombieLimitations>();
            var boss = ZombieBoss(3).gameObject;
            boss.AddComponent<WaveEnemy>().IsBoss = true;

            waves = Ui<WaveSystem>("WaveSystem");
            waves.CurrentWaveCount = 1;
            waves.EnemiesPrefab = new[] { zombie };
            waves.SpecialEnemiesPrefab = boss;
            // Wave 1 needs 3 enemies and each later wave adds 2, so wave 2 needs 5. With
            // SpecialNumber 3 the test expects wave 3 to bring only the boss.
            waves.StartRequireEnemies = 3;
            waves.RequireIncrementPerWave = 2;
            waves.SpecialNumber = 3;
            waves.TimeBetweenWaves = 3;
            waves.AdvancedOptions = new WaveSystem.AdvancedSettings { SpawnEffect = Asset("SpawnSmoke"), SpawnPoints = new[] { Point("SpawnA", new Vector3(20, 0, 0)), Point("SpawnB", new Vector3(-20, 0, 0)) } };
            var ui = waves.gameObject.AddComponent<WaveSystemUI>();
            ui.TextCountWaves = waveLabel = Label("WaveLabel");
            ui.TextRegresiveCount = countdown = Label("Countdown");
            ui.RegresivePanel = Ui<DynamicPanel>("CountdownPanel");
            ui.TextEnemiesKill = new[] { kills = Label("Kills") };
            var sounds = waves.gameObject.AddComponent<BossSoundManager>();
            sounds.IncomingSounds = new[] { incoming };
            sounds.OutcomingSounds = new[] { outgoing };
        });
        var action = GameObject.Find("ActionText").GetComponent<Text>();
        var audio = waves.GetComponent<AudioSource>();

        Host.RunSeconds(1);
        Assert.Equal("Wave 1", waveLabel.text);
        var first = Alive("Zombie");
        Assert.Equal(3, first.Length);
        // Each zombie spawns at SpawnA or SpawnB, both 20 units from the origin on x.
        Assert.All(first, z => Assert.Equal(20, Mathf.Abs(z.transform.position.x), 1));
        // The best wave for map 0 already reads 1 during the first wave.
        Assert.Equal(1, BestWaveData.GetBestWave(0));

        Host.RunSeconds(1.5f);   // they rise, then take their death
        Kill(first);
        Host.RunSeconds(0.5f);
        Assert.Equal("Wave Completed", action.text);
        Assert.Equal("3", kills.text);
        Assert.True(GameObject.Find("CountdownPanel").GetComponent<DynamicPanel>().IsOpen);
        // With 3 s between waves, the countdown reaches "0 : 01" within 3 s.
        Assert.True(Host.RunUntil(() => countdown.text == "0 : 01", 3));
        Assert.True(Host.RunUntil(() => waveLabel.text == "Wave 2", 3));
        Assert.Equal("Starting Wave 2", action.text);
        Host.RunSeconds(2);
        var second = Alive("Zombie");
        Assert.Equal(5, second.Length);
        // Wave 1 zombies have 100 health; in wave 2 they have 105.
        Assert.Equal(105, second[0].GetComponent<AIZombie>().Health);   // ImproveZombiePerWave

        Kill(second);
        Assert.True(Host.RunUntil(() => waveLabel.text == "Wave 3", 6));
        Assert.Contains(Host.Objects, g => g.GetComponent<ShowUI>() && g.GetComponent<ShowUI>().text.text == "BOSS COMING!!");
        Host.RunSeconds(1);
        Assert.Empty(Alive("Zombie"));
        Assert.Single(Alive("ZombieBoss"));
        // The incoming clip plays when the boss arrives; the outgoing clip, checked below, plays
        // after its death.
        Assert.Same(incoming, audio.lastPlayed);
        Kill(Alive("ZombieBoss"));
        Host.RunSeconds(0.5f);
        Assert.Equal("Wave Completed", action.text);
        Assert.Equal(1, waves.TotalBossKill);
        Assert.Same(outgoing, audio.lastPlayed);
        // The best wave for map 0 is now 3, the boss wave.
        Assert.Equal(3, BestWaveData.GetBestWave(0));
        Assert.Empty(Errors);
    }

    [Fact]
    public void Map_totals_count_each_kill_once_when_a_star_and_the_death_both_save()
    {
        WaveSystem waves = null;
        Host.Build(() =>
        {
            BuildMatch();
            // The popup setup needs a main camera, a DynamicText template with a 2D body, and one
            // upward force for GameAction.
            Make("Camera").AddComponent<Camera>().tag = "MainCamera";
            var popup = Ui<DynamicText>("Popup", Asset("Popups").transform);
            popup.Text = popup.gameObject.AddComponent<Text>();
            popup.rigidbody = popup.gameObject.AddComponent<Rigidbody2D>();
            actions.DynamicObject = popup;
            actions.Forces = new[] { new Vector2(0, 50) };
            waves = Ui<WaveSystem>("WaveSystem");
            waves.CurrentWaveCount = 1;
            waves.SpecialNumber = 1;
            // A boss with no minions and SpecialNumber 1, so the first wave is the boss wave.
            waves.SpecialEnemiesPrefab = ZombieBoss(0).gameObject;
            waves.SpecialEnemiesPrefab.AddComponent<WaveEnemy>().IsBoss = true;
            waves.AdvancedOptions = new WaveSystem.AdvancedSettings { SpawnEffect = Asset("SpawnSmoke"), SpawnPoints = new[] { Point("Spawn", new Vector3(30, 0, 0)) } };
            var ui = waves.gameObject.AddComponent<WaveSystemUI>();
            ui.TextCountWaves = Label("WaveLabel");
            ui.TextRegresiveCount = Label("Countdown");
            ui.RegresivePanel = Ui<DynamicPanel>("CountdownPanel");
        });
        Host.RunSeconds(0.5f);
        Kill(Alive("ZombieBoss"));
        Host.RunSeconds(0.5f);
        Assert.Equal(1, waves.TotalBossKill);

        // A second build adds a star at the hero's position, so its trigger overlaps the hero
        // straight away.
        Host.Build(() =>
        {
            var star = Make("Star");
            star.transform.position = hero.transform.position;
            star.AddComponent<SphereCollider>().isTrigger = true;
            star.AddComponent<Star>().DestructionEffect = Asset("Sparkle");
            star.AddComponent<AddStar>();
        });
        Host.RunSeconds(0.5f);
        // Picking up the star and the hero dying both write map totals. The single boss kill must
        // still read 1 afterwards.
        Assert.Equal(1, MapsData.GetData(DataType.StarsCount, 0));
        hero.ApplyDamage(1000);
        Host.RunSeconds(0.5f);
        Assert.True(hero.Dead);

        Assert.Equal(1, MapsData.GetData(DataType.DefeatedBoss, 0));
        Assert.Empty(Errors);
    }

    [Fact]
    public void A_star_after_a_boss_wave_is_collectable_only_while_the_map_lacks_that_star()
    {
        // Sets map 0's star count, then builds a wave system whose BossIndex says one boss wave
        // has passed, together with a star. After one frame it returns the star. A map with no
        // star gets an active star; a map that already has one does not.
        Star Drop(int mapStars)
        {
            MapsData.SetStarsCount(0, mapStars);
            Star star = null;
            Host.Build(() =>
            {
                var waves = Ui<WaveSystem>("WaveSystem");
                waves.EnemiesPrefab = new[] { Zombie("Zombie", 100) };
                waves.AdvancedOptions = new WaveSystem.AdvancedSettings { SpawnPoints = new[] { Point("Spawn", new Vector3(20, 0, 0)) } };
                Set(waves, "BossIndex", 1);   // one boss wave is behind
                var s = Make("Star");
                s.AddComponent<SphereCollider>().isTrigger = true;
                star = s.AddComponent<Star>();
            });
            Host.Frame();
            return star;
        }
        Host.Build(BuildMatch);
        Assert.True(Drop(0).isActiveStar);
        Assert.False(Drop(1).isActiveStar);
    }

    [Fact]
    public void AdvanceEnemiesCreator_in_RandomIndex_mode_picks_its_prefab_at_random()
    {
        Host.Build(() =>
        {
            BuildMatch();
            var waves = Ui<WaveSystem>("WaveSystem");
            waves.CurrentWaveCount = 1;
            waves.EnemiesPrefab = new[] { Zombie("Zombie", 100) };
            waves.AdvancedOptions = new WaveSystem.AdvancedSettings { SpawnEffect = Asset("SpawnSmoke"), SpawnPoints = new[] { Point("Spawn", new Vector3(30, 0, 0)) } };
            GameObject[] kinds = { Asset("Crawler"), Asset("Runner") };
            // Ten creators each spawn one enemy, chosen at random from two kinds. With the fixed
            // seed, both kinds are expected among the ten.
            for (int i = 0; i < 10; i++)
            {
                var creator = waves.gameObject.AddComponent<AdvanceEnemiesCreator>();
                creator.MinWave = 1;
                creator.StartQuantity = 1;
                creator.Mode = AdvanceEnemiesCreator.IndexMode.RandomIndex;
                creator.Prefabs = kinds;
                creator.InstancePoints = waves.AdvancedOptions.SpawnPoints;
            }
        });
        Host.RunSeconds(0.5f);
        Assert.NotEmpty(Alive("Crawler"));
        Assert.NotEmpty(Alive("Runner"));
        Assert.Empty(Errors);
    }

    [Fact]
    public void AdvanceEnemiesCreator_counts_a_rising_zombie_with_DeadEvent_as_alive()
    {
        Host.Build(() =>
        {
            BuildMatch();
            var waves = Ui<WaveSystem>("WaveSystem");
            waves.CurrentWaveCount = 1;
            waves.EnemiesPrefab = new[] { Zombie("Zombie", 100) };
            waves.AdvancedOptions = new WaveSystem.AdvancedSettings { SpawnEffect = Asset("SpawnSmoke"), SpawnPoints = new[] { Point("Spawn", new Vector3(30, 0, 0)) } };
            var creator = waves.gameObject.AddComponent<AdvanceEnemiesCreator>();
            creator.MinWave = 1;
            // With IncrementQuantity off, the creator's target stays at 2. The Runner carries
            // DeadEvent, and exactly 2 alive after a second shows that a rising Runner counts as
            // alive, so no extras are spawned.
            creator.StartQuantity = 2;
            creator.IncrementQuantity = false;
            creator.Prefabs = new[] { Zombie("Runner", 100) };
            creator.Prefabs[0].AddComponent<DeadEvent>();
            creator.InstancePoints = waves.AdvancedOptions.SpawnPoints;
        });
        Host.RunSeconds(1);
        Assert.Equal(2, Alive("Runner").Length);
    }

    [Fact]
    public void J25_zombie_boss_attacks_by_health_band_sends_minions_at_the_hero_and_raises_DieEvent()
    {
        AIZombieBoss boss = null;
        Host.Build(() =>
        {
            BuildMatch();
            var asset = ZombieBoss(3);
            // Set on the template before Instantiate, so the boss copy at x 12 starts with these
            // values.
            asset.SpecialAttackPb = 100;
            asset.caseRate = 1;
            boss = UnityEngine.Object.Instantiate(asset, new Vector3(12, 0, 0), Quaternion.identity);
        });
        var died = new List<string>();
        // A static event: the handler is removed in finally so later tests never receive it.
        EventHandler<BossID.EventInfo> onDie = (sender, info) => died.Add(info.Name);
        BossID.DieEvent += onDie;
        try
        {
            Host.RunSeconds(4);   // full health: earth slams only
            Assert.NotEmpty(Alive("EarthCrack"));
            // One earth slam of 15 takes the hero from 100 to 85 or lower.
            Assert.True(hero.Health <= 85);
            Assert.Empty(Alive("Minion"));

            // 500 damage moves the boss into the band where its shout calls the three minions.
            boss.SendMessage("ApplyDamage", 500);   // half health: the shout calls minions
            Assert.True(Host.RunUntil(() => Alive("Minion").Length == 3, 30));
            Assert.NotEmpty(Alive("Shout"));
            var minion = Alive("Minion")[0].transform;
            float start = Vector3.Distance(minion.position, hero.transform.position);
            Host.RunSeconds(2);
            // The minion must close at least 2 units on the hero within 2 s.
            Assert.True(Vector3.Distance(minion.position, hero.transform.position) < start - 2);
            Assert.Empty(died);

            boss.SendMessage("ApplyDamage", 1000);
            Host.RunSeconds(0.5f);
            // DieEvent fires once, carrying the copy's name. Afterwards every minion left active
            // has 0 health.
            Assert.Equal(new[] { "ZombieBoss(Clone)" }, died);
            Assert.All(Alive("Minion"), m => Assert.Equal(0, m.GetComponent<Minion>().Health));
        }
        finally { BossID.DieEvent -= onDie; }
        Assert.Empty(Errors);
    }

    [Fact]
    public void ZombieBoss2_ground_slam_damages_the_hero_in_range()
    {
        Host.Build(() =>
        {
            BuildMatch();
            var b = Make("ZombieBoss2");
            b.transform.position = new Vector3(2, 1, 0);
            b.AddComponent<CapsuleCollider>();
            var boss = b.AddComponent<AIZombieBoss2_0>();
            Set(boss, "Anim", b.AddComponent<Animator>());
            // The low shout weight and high ground-attack weight steer this boss toward the slam.
            // The expected health is 100 minus half of 30, which is 85 in integer arithmetic.
            Set(boss, "ShoutPB", 1);
            Set(boss, "GroundAttackPB", 100);
        });
        Host.RunSeconds(1.5f);
        Assert.Equal(100 - 30 / 2, hero.Health);
        Assert.Empty(Errors);
    }

    [Fact]
    public void President_2_speaker_sounds_once_a_damage_tick()
    {
        AudioSource audio = null;
        Host.Build(() =>
        {
            BuildMatch();
            var p = Make("President2");
            p.transform.position = new Vector3(3, 1, 0);
            p.AddComponent<CapsuleCollider>();
            var boss = p.AddComponent<AIPresident_2>();
            Set(boss, "Anim", p.AddComponent<Animator>());
            Set(boss, "SpeakerSound", new AudioClip { name = "Speaker" });
            audio = p.GetComponent<AudioSource>();
        });
        // Ticks at 0 s and 0.6 s both fall within 1.1 s, so the speaker plays twice.
        Host.RunSeconds(1.1f);   // ticks 0.6 s apart
        Assert.Equal(2, audio.playCount);
        Assert.Empty(Errors);
    }

    [Fact]
    public void BossV1_fires_its_bullet_weapon_with_the_default_fire_rates()
    {
        AIInteligence.AIBossV1Weapon weapon = null;
        Host.Build(() =>
        {
            BuildMatch();
            var b = Make("BossV1");
            b.AddComponent<AIInteligence.AIBossV1>().Spine = Make("Spine", b.transform).transform;
            weapon = b.AddComponent<AIInteligence.AIBossV1Weapon>();
            weapon.BulletPrefs = new[] { Asset("BossBullet").AddComponent<AIBullet>() };
            // InstancePoints index 0 is left null, and index 1 holds the muzzle. Setting
            // WeaponIndex to 1 below picks that muzzle. ShootSound holds two null clips.
            weapon.InstancePoints = new[] { null, new AIInteligence.AIBossV1Weapon.ShootPoints { ShootPoint1 = Make("Muzzle", b.transform).transform } };
            weapon.ShootSound = new AudioClip[2];
        });
        Host.RunSeconds(0.1f);
        weapon.WeaponIndex = 1;   // as the boss's Defense state sets it
        weapon.Shoot();
        Assert.Single(Alive("BossBullet"));
    }

    AISwatCar SwatCar()
    {
        var bullet = Asset("SBullet");
        bullet.AddComponent<SphereCollider>().radius = 0.2f;
        bullet.GetComponent<SphereCollider>().isTrigger = true;
        bullet.AddComponent<Rigidbody>().isKinematic = true;
        bullet.AddComponent<SBullet>();
        // DestroyEvents is read back from the bullet after SBullet is added, and its destroyTime
        // is set to 0.
        bullet.GetComponent<DestroyEvents>().destroyTime = 0;
        var car = Asset("SwatCar");
        car.AddComponent<Rigidbody>().isKinematic = true;
        var ai = car.AddComponent<AISwatCar>();
        ai.Swats = new AISwat[2];
        for (int i = 0; i < 2; i++)
        {
            var swat = Make("Swat", car.transform).AddComponent<AISwat>();
            // i * 2 − 1 puts the two troopers at local x −1 and +1 inside the car. Each rifle's
            // muzzle sits 1 up and 1 forward.
            swat.transform.localPosition = new Vector3(i * 2 - 1, 0, 0);
            swat.Anim = swat.gameObject.AddComponent<Animator>();
            swat.AttackDistance = 0.5f;
            swat.ShootDistance = 20;
            swat.BreakShootPb = false;
            swat.Weapon = Ui<AISWeapon>("Rifle", swat.transform);
            swat.Weapon.ShootPoint = swat.Weapon.FlashPoint = Point("Muzzle", Vector3.zero, swat.Weapon.transform);
            swat.Weapon.ShootPoint.localPosition = new Vector3(0, 1, 1);
            swat.Weapon.BulletPref = bullet.GetComponent<SBullet>();
            swat.Weapon.Flash = Asset("Flash");
            ai.Swats[i] = swat;
        }
        return ai;
    }

    // The SWAT car manager: cars come in at the gate and drop their troopers at x 8 and -8.
    SwatCarManager SwatCars()
    {
        var manager = Ui<SwatCarManager>("SwatCarManager");
        manager.CarPrefab = SwatCar();
        // Cars start at the gate, 40 units out on x. The two drop points are at x 8 and x −8.
        manager.CreationPoints = new[] { Point("Gate", new Vector3(40, 0, 10)) };
        manager.Points = new[] { Point("DropA", new Vector3(8, 0, 10)), Point("DropB", new Vector3(-8, 0, 10)) };
        return manager;
    }

    /// <summary>
    /// FindObjectsOfType skips inactive objects, so the template troopers under the holder are
    /// never counted.
    /// </summary>
    static AISwat[] Troopers() { return UnityEngine.Object.FindObjectsOfType<AISwat>(); }

    [Fact]
    public void J26_president_calls_swat_cars_once_and_their_troopers_deploy_and_shoot_the_hero()
    {
        Host.Build(() =>
        {
            BuildMatch();
            var president = Make("President").AddComponent<AIPresident>();
            president.transform.position = new Vector3(20, 0, 0);
            president.Anim = president.gameObject.AddComponent<Animator>();
            president.SpeakerPB = 100;
            president.ChangePosPB = 1;
            Point("Stage", new Vector3(20, 0, 8), Point("PresidentPoints", new Vector3(20, 0, 8)));
            SwatCars();
        });
        Assert.True(Host.RunUntil(() => Alive("SwatCar").Length > 0, 8));
        Assert.Equal(2, Alive("SwatCar").Length);
        // Two cars with two troopers each gives 4 troopers still parented to their cars. Once the
        // cars reach x ±8, all 4 are unparented.
        Assert.Equal(4, Troopers().Count(s => s.transform.parent != null));

        Assert.True(Host.RunUntil(() => Alive("SwatCar").All(c => Mathf.Abs(c.transform.position.x) == 8), 8));
        Host.Frame();
        Assert.Equal(4, Troopers().Count(s => s.transform.parent == null));

        Assert.True(Host.RunUntil(() => hero.Health < 100, 10));
        Assert.Equal(0, hero.Health % 10);   // SBullet damage, 10 a hit
        Host.RunSeconds(3);
        // Three seconds later there are still only two cars, so the president's call was made
        // once.
        Assert.Equal(2, Alive("SwatCar").Length);
        Assert.Empty(Errors);
    }

    [Fact]
    public void A_SWAT_trooper_with_the_default_distances_fires_its_rifle_at_fifteen_metres()
    {
        Host.Build(() =>
        {
            BuildMatch();
            // A fresh AISwat on an inactive template supplies the default distances. They are
            // copied onto a deployed trooper placed 15 units from the hero along x.
            var defaults = Asset("SwatDefaults").AddComponent<AISwat>();
            var swat = SwatCar().Swats[0];
            swat.AttackDistance = defaults.AttackDistance;
            swat.ShootDistance = defaults.ShootDistance;
            swat.StartMode = AISwat.Mode.Deployed;
            UnityEngine.Object.Instantiate(swat, new Vector3(15, 0, 0), Quaternion.identity);
        });
        Assert.True(Host.RunUntil(() => Alive("SBullet").Length > 0, 3));
    }

    [Fact]
    public void SwatCarManager_called_twice_sends_a_car_to_each_drop_point_again()
    {
        SwatCarManager manager = null;
        Host.Build(() =>
        {
            BuildMatch();
            manager = SwatCars();
        });
        // Two presidents call for the SWAT; a hang fails the test instead of stalling it.
        Assert.True(System.Threading.Tasks.Task.Run(() => { manager.CreateSwats(); manager.CreateSwats(); }).Wait(5000));
        Assert.Equal(4, Alive("SwatCar").Length);
        Assert.True(Host.RunUntil(() => Alive("SwatCar").All(c => Mathf.Abs(c.transform.position.x) == 8), 8));
        // Four cars split evenly between the drop points, so 2 end up at x 8.
        Assert.Equal(2, Alive("SwatCar").Count(c => c.transform.position.x == 8));
        Assert.Empty(Errors);
    }

    [Fact]
    public void A_Minion_2_without_a_boss_dies_cleanly_and_reports_its_skull_kill_once()
    {
        Minion_2 minion = null;
        Host.Build(() =>
        {
            BuildMatch();
            var m = Make("Minion2");
            m.transform.position = new Vector3(10, 0, 0);
            m.AddComponent<CapsuleCollider>();
            minion = m.AddComponent<Minion_2>();
            minion.Anim = m.AddComponent<Animator>();
            m.AddComponent<DMissionEvents>().eventType = DMissionEvents.Type.Skull;
        });
        int skulls = 0;
        EventHandler<EventArgs> onSkull = (sender, e) => skulls++;
        // Static event: the handler is removed in finally. One kill must be reported exactly once.
        DMissionEvents.KillSkullEvent += onSkull;
        try
        {
            Host.RunSeconds(0.5f);
            Kill(new[] { minion.gameObject });
            Host.RunSeconds(0.5f);
        }
        finally { DMissionEvents.KillSkullEvent -= onSkull; }
        Assert.Equal(1, skulls);
        Assert.Empty(Errors);
    }

    [Fact]
    public void AIBullet_passes_the_layers_it_ignores_and_hits_the_hero()
    {
        ObjectDestructiveProperty shooter = null;
        AIBullet shot = null;
        Host.Build(() =>
        {
            BuildMatch();
            var robot = Make("Robot");
            robot.layer = 9;
            robot.transform.position = new Vector3(6, 1, 0);
            robot.AddComponent<CapsuleCollider>();
            shooter = robot.AddComponent<ObjectDestructiveProperty>();
            var bullet = Asset("Bullet");
            bullet.AddComponent<SphereCollider>().isTrigger = true;
            bullet.AddComponent<Rigidbody>().isKinematic = true;
            shot = bullet.AddComponent<AIBullet>();
            Set(shot, "Speed", 0.5f);
            // 1 << 9 is 512, the bit for the robot's layer 9. The bullet starts inside the robot,
            // aimed at the hero: the robot keeps 100 health while the hero drops to 90.
            Set(shot, "IgnoreLayer", (LayerMask)(1 << 9));
        });
        shot = UnityEngine.Object.Instantiate(shot, shooter.transform.position, Quaternion.identity);
        shot.targetPos = hero.transform.position;
        Host.RunSeconds(1);
        Assert.Equal(100, shooter.Health);
        Assert.Equal(90, hero.Health);
        Assert.Empty(Errors);
    }

    [Fact]
    public void AIDrone_plays_its_shoot_sound_and_fires_along_its_muzzle_away_from_the_origin()
    {
        AIDrone drone = null;
        Host.Build(() =>
        {
            BuildMatch();
            drone = Make("Drone").AddComponent<AIDrone>();
            // Hero and drone are moved to z 300, away from the origin. The drone stands 3 units
            // along +x, facing −x. Bullets that stay near z 300 were fired along the muzzle, not
            // toward the origin.
            hero.transform.position = new Vector3(0, 1, 300);
            drone.transform.position = new Vector3(3, 1, 300);
            drone.transform.rotation = Quaternion.LookRotation(-Vector3.right);   // facing the hero
            drone.FtEffect = Make("Rotor", drone.transform).transform;
            // The rotor transform doubles as the only shoot point.
            drone.ShootPoint = new[] { drone.FtEffect };
            drone.Flash = Asset("Flash");
            drone.bullet = Asset("DroneBullet").AddComponent<DroneBullet>();
            drone.FlightSound = new AudioClip();
            drone.ShootShound = new AudioClip();
        });
        Host.RunSeconds(0.5f);
        Assert.Same(drone.ShootShound, drone.GetComponent<AudioSource>().lastPlayed);
        Assert.All(Alive("DroneBullet"), b => Assert.Equal(300, b.transform.position.z, 1));
        Assert.Empty(Errors);
    }
}
