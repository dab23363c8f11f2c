/*
 * Builds a full match scene through BuildMatch, then adds one enemy, pickup or wave setup per test
 * and plays it with simulated key presses, axes and time. Templates made by Prefab stay under the
 * inactive holder, so enemies, coins and floating texts show up as clones. Assertions follow
 * effects across components: a shot lowers an enemy's health, which drives the "-N" text, the
 * enemy bar, death and loot; kills feed the combo and the coin and gem counters; pickups start
 * timed power-ups; a zombie infects the hero. Most tests end with NoErrors, which reports the
 * collected Errors.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The match scene's hero side: GameManagerIsometric and its HUD, the hero with its weapon and
// power-ups, GameAction's floating texts, the health bars, combo and power-up managers.
public class HeroTests : World
{
    /// <summary>
    /// Set by BuildMatch and read by the tests after the build returns, so every test that uses
    /// them runs BuildMatch first.
    /// </summary>
    GameObject prefabs, canvas;
    GameManagerIsometric gmi;
    PlayerIsometric hero;

    /// <summary>
    /// Returns false only for plain LogType.Log, so every other log type counts.
    /// </summary>
    protected override bool Counts(LogType type) { return type != LogType.Log; }   // warnings too

    // A prefab: a template that never runs itself (it sits under an inactive holder); its clones do.
    GameObject Prefab(string name) { return Make(name, prefabs.transform); }

    /// <summary>
    /// Runs inside a build or a registered scene and reassigns prefabs, canvas, gmi and hero on
    /// every run, so after a scene reload the fields point at the new scene's objects. Each manager
    /// is wired to the canvas, template or hero it needs.
    /// </summary>
    void BuildMatch()
    {
        prefabs = Make("Prefabs");
        prefabs.SetActive(false);

        var cam = Make("Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<CameraPlayerIsometric>();
        cam.AddComponent<InfectEffect>();
        // A 45-degree pitch tilts the camera down over the ground.
        cam.transform.rotation = Quaternion.Euler(45, 0, 0);
        var ground = Make("Ground").AddComponent<BoxCollider>();
        ground.size = new Vector3(100, 1, 100);
        ground.transform.position = new Vector3(0, -0.5f, 0);

        canvas = Make("Canvas");
        canvas.AddComponent<Canvas>();
        canvas.AddComponent<ScreenUIScaler>();

        // The hero, its rifle and the rifle's bullet.
        var heroGo = Make("Hero");
        heroGo.tag = "Player";
        heroGo.transform.position = new Vector3(0, 1, 0);
        heroGo.AddComponent<CapsuleCollider>();
        hero = heroGo.AddComponent<PlayerIsometric>();
        // This relies on a Rigidbody being present once PlayerIsometric is on the object; none is
        // added by hand.
        heroGo.GetComponent<Rigidbody>().freezeRotation = true;
        var anim = heroGo.AddComponent<Animator>();
        Set(heroGo.AddComponent<PlayerIAnimations>(), "Anim", anim);
        var bullet = Prefab("Bullet").AddComponent<Bullet>();
        var rifle = Make("Rifle", heroGo.transform).AddComponent<Weapon>();
        // The rifle clones this template per shot; its damage is left at the component's default,
        // which the tests see as "-10".
        rifle.CloneBullet = bullet;
        rifle.ShootPoint = Make("ShootPoint", rifle.transform).transform;
        // The shoot point sits 0.6 units ahead of the rifle.
        rifle.ShootPoint.localPosition = new Vector3(0, 0, 0.6f);
        var weapons = heroGo.AddComponent<ChangeOfWeapons>();
        weapons.Weapons = new[] { rifle };
        var shoot = heroGo.AddComponent<ShootWeapon>();
        shoot.ChangeOfWeapons = weapons;
        shoot.FireKey = KeyCode.Space;
        var powerUps = heroGo.AddComponent<PlayerPowerUps>();
        powerUps.HealthLoop = Make("HealthLoop", heroGo.transform);
        powerUps.PlayerAnim = anim;
        heroGo.AddComponent<PlayerInfected>().PlayerAnimator = anim;

        gmi = Make("GameManager").AddComponent<GameManagerIsometric>();
        gmi.Player = hero;
        // Both counter speeds are 10; the tests wait 2 s before reading TextCoins and TextGems.
        gmi.AddCoinsSpeed = gmi.AddGemsSpeed = 10;
        gmi.PlayerCamera = cam.GetComponent<Camera>();
        gmi.TextBullets = Label("Bullets", canvas.transform);
        gmi.TextCartridge = Label("Cartridge", canvas.transform);
        gmi.TextCoins = Label("Coins", canvas.transform);
        gmi.TextGems = Label("Gems", canvas.transform);
        gmi.TextHealth = Label("Health", canvas.transform);
        gmi.ScrollHealth = UI("HealthBar", canvas.transform).AddComponent<Scrollbar>();
        gmi.ImageOverheat = UI("Overheat", canvas.transform).AddComponent<Image>();

        // Floating texts: the wave banner (ShowAction), the "-N"/"+N" texts (DynamicText) and the
        // advanced notices (ShowUI).
        var banner = UI("Banner", canvas.transform).AddComponent<ShowAction>();
        banner.TextAction = Label("BannerText", banner.transform);
        banner.Renderers = new[] { banner.TextAction.canvasRenderer };
        var dynamicText = Prefab("DynamicText").AddComponent<DynamicText>();
        dynamicText.Text = dynamicText.gameObject.AddComponent<Text>();
        dynamicText.rigidbody = dynamicText.gameObject.AddComponent<Rigidbody2D>();
        // SelfDestroy after 2 s removes each "-N" clone; J27 checks it is gone after waiting 2 s.
        dynamicText.gameObject.AddComponent<SelfDestroy>().DestroyTime = 2;
        var ga = Make("GameAction").AddComponent<GameAction>();
        ga.SAction = banner;
        ga.Parent = canvas.transform;
        ga.DynamicObject = dynamicText;
        // One upward 2D force of (0, 50) for the floating texts' Rigidbody2D.
        ga.Forces = new[] { new Vector2(0, 50) };
        var noticeRect = Prefab("Notice").AddComponent<RectTransform>();
        var notice = noticeRect.gameObject.AddComponent<ShowUI>();
        notice.transform = noticeRect;
        notice.image = UI("Icon", notice.gameObject.transform).AddComponent<Image>();
        notice.text = Label("Message", notice.gameObject.transform);
        var aga = Make("AdvancedGameAction").AddComponent<AdvancedGameAction>();
        aga.Parent = (RectTransform)canvas.transform;
        // The notice template for AdvancedGameAction, parented to the canvas's RectTransform.
        aga.textPrefab = notice;

        // Enemy health bars.
        var bar = Prefab("EnemyBar").AddComponent<RectTransform>().gameObject.AddComponent<ScrollHealth>();
        bar.currentScroll = UI("Scroll", bar.transform).AddComponent<Scrollbar>();
        var ehui = Make("EnemyHealthUI").AddComponent<EnemyHealthUIManager>();
        ehui.ParentGenerator = canvas.transform;
        // Bars are cloned from this template under the canvas; J27 finds them with
        // GetComponentInChildren on the canvas, so no bar there after death means it was removed.
        ehui.ScrollPrefab = bar;

        // Combo and power-ups.
        var combo = UI("Combo", canvas.transform).AddComponent<ComboUI>();
        combo.TextInfo = Label("ComboText", combo.transform);
        combo.Renderers = new[] { combo.TextInfo.canvasRenderer };
        Make("ComboManager").AddComponent<ComboManager>().combo = combo;
        var pum = Make("PowerUpsManager").AddComponent<PowerUpsManager>();
        pum.ScrollPowerUpsState = UI("PowerUpBar", canvas.transform).AddComponent<Scrollbar>();
        pum.TextPowerUpsName = Label("PowerUpName", canvas.transform);
        // Order matters: the X2 pickup in J28 sets PowerUpC Type 2, and index 2 here is "X2
        // Velocity", the name the HUD is expected to show.
        pum.PowerUps = new[] { "Invincibility", "Explosive Bullets", "X2 Velocity" };
        // Power-ups last 5 s; J28 waits up to 9 s for the end, covering the walk already done.
        pum.Duration = 5;
    }

    // A zombie of the waves: health bar, "-N" texts, death sequence and loot.
    GameObject Enemy(GameObject go, int health, GameObject loot)
    {
        go.tag = "Enemy";
        go.AddComponent<CapsuleCollider>();
        go.AddComponent<ObjectID>().ObjectName = "Zombie";
        var odp = go.AddComponent<ObjectDestructiveProperty>();
        // With PlayAnimation, J27 expects the "Die" bool set and the object still present right
        // after death.
        odp.DestructionType = ObjectDestructiveProperty.DestructionTypes.PlayAnimation;
        odp.TargetObject = go;
        odp.Health = health;
        odp.animator = go.AddComponent<Animator>();
        odp.Colliders = new Collider[] { go.GetComponent<Collider>() };
        go.AddComponent<DetectDamage>();
        var body = go.AddComponent<MeshRenderer>();
        var dead = go.AddComponent<DeadEvents>();
        // The body renderer is switched off 1 s after death (ActionTime 1), then destroy removes
        // the object; J27 checks at 1.1 s and again 2 s later.
        dead.Renderers = new[] { new DeadEvents.RendererEvents { renderer = body, EnabledState = false, ActionTime = 1 } };
        dead.destroy = true;
        // The single loot template is dropped on death; J27 expects exactly one Coin, at the
        // zombie's position.
        go.AddComponent<ObjectReward>().Rewards = new[] { loot };
        return go;
    }

    GameObject MakeCoin(GameObject go, Vector3 at)
    {
        go.transform.position = at;
        go.AddComponent<SphereCollider>().isTrigger = true;
        var coin = go.AddComponent<Coin>();
        // Relies on Coin bringing a Rigidbody, which is made kinematic so the coin stays put.
        go.GetComponent<Rigidbody>().isKinematic = true;
        coin.DestructionEffect = Prefab("CoinEffect");
        coin.DestroyPoint = go.transform;
        coin.Colliders = new Collider[] { go.GetComponent<Collider>() };
        return go;
    }

    static void MakeGem(Vector3 at)
    {
        var gem = Make("Gem");
        gem.transform.position = at;
        gem.AddComponent<SphereCollider>().isTrigger = true;
        var events = gem.AddComponent<ComponentEvent>();
        // Gem's CEvents is set by name through Set, pointing at the ComponentEvent on the same
        // object.
        Set(gem.AddComponent<Gem>(), "CEvents", events);
        gem.GetComponent<Rigidbody>().isKinematic = true;
    }

    /// <summary>
    /// Distinct collapses repeats of one message so the failure text stays short.
    /// </summary>
    void NoErrors() { Assert.True(Errors.Count == 0, string.Join("\n", Errors.Distinct())); }

    /// <summary>
    /// FindObjectsOfType returns only active objects, so this counts the floating texts on show
    /// whose string matches exactly.
    /// </summary>
    static Text[] Floating(string text) { return Object.FindObjectsOfType<Text>().Where(t => t.text == text).ToArray(); }

    [Fact]
    public void J27_bullets_hurt_an_enemy_show_minus_N_and_a_bar_then_it_dies_and_drops_loot()
    {
        GameObject zombie = null;
        Host.Build(() =>
        {
            BuildMatch();
            // Health 30 against 10-damage shots: three hits kill it.
            zombie = Enemy(Make("Zombie"), 30, MakeCoin(Prefab("LootCoin"), Vector3.zero));
            zombie.transform.position = new Vector3(0, 1, 5);
        });
        // Two frames pass before any input, letting the new objects start.
        Host.RunFrames(2);

        // Holding Space for a single frame fires one shot, which brings the bullets label to "29".
        Host.PressKey(KeyCode.Space);
        Host.Frame();
        Host.ReleaseKey(KeyCode.Space);
        Host.RunSeconds(0.3f);
        var minus = Floating("-10").Single().GetComponent<DynamicText>();
        Assert.Equal(Color.red.r, minus.Text.color.r);
        Assert.True(minus.Text.color.a > 0.9f, "the -10 shows for its duration, alpha " + minus.Text.color.a);
        var bar = canvas.GetComponentInChildren<ScrollHealth>();
        Assert.True(bar.currentScroll.gameObject.activeSelf);
        // 20 of 30 health left gives 0.666, equal to 0.66 to two decimals.
        Assert.Equal(0.66f, bar.currentScroll.size, 2);
        Assert.Equal("29", gmi.TextBullets.text);
        Host.RunSeconds(2);
        // Unity's overloaded == reports a destroyed component as null.
        Assert.True(minus == null);

        // Fire is held this time until the remaining 20 health is gone.
        Host.PressKey(KeyCode.Space);
        // Health is read from ObjectID, not from the ObjectDestructiveProperty that was given 30.
        Assert.True(Host.RunUntil(() => zombie.GetComponent<ObjectID>().Health == 0, 2));
        Host.ReleaseKey(KeyCode.Space);
        Host.RunFrames(2);
        Assert.True(zombie.GetComponent<Animator>().GetBool("Die"));
        Assert.True(zombie.GetComponent<MeshRenderer>().enabled);
        Assert.Null(canvas.GetComponentInChildren<ScrollHealth>());
        Assert.Equal(zombie.transform.position, Object.FindObjectsOfType<Coin>().Single().transform.position);
        // 1.1 s clears the renderer's ActionTime of 1.
        Host.RunSeconds(1.1f);
        Assert.False(zombie.GetComponent<MeshRenderer>().enabled);
        Host.RunSeconds(2);
        Assert.True(zombie == null);
        NoErrors();
    }

    [Fact]
    public void J28_combo_kills_multiply_the_coins_a_gem_counts_and_x2_speed_lasts_its_timer()
    {
        ComboUI combo = null;
        PowerUpsManager pum = null;
        Host.Build(() =>
        {
            BuildMatch();
            combo = Object.FindObjectOfType<ComboUI>();
            pum = Object.FindObjectOfType<PowerUpsManager>();
            // The zombie is built under the inactive holder, so it acts only through the clones
            // WaveSystem spawns.
            var zombie = Enemy(Prefab("Zombie"), 10, MakeCoin(Prefab("Coin"), Vector3.zero));
            zombie.AddComponent<WaveEnemy>();
            var waves = Make("WaveSystem").AddComponent<WaveSystem>();
            waves.CurrentWaveCount = 1;
            // Two required enemies, checked as two WaveEnemy objects after 0.5 s.
            waves.StartRequireEnemies = 2;
            waves.EnemiesPrefab = new[] { zombie };
            waves.AdvancedOptions = new WaveSystem.AdvancedSettings { SpawnEffect = Prefab("SpawnEffect"), SpawnPoints = new[] { Make("Spawn").transform } };
            // The spawn point is 4 units along z from the hero.
            waves.AdvancedOptions.SpawnPoints[0].position = new Vector3(0, 1, 4);

            // The gem at z 7 and the X2 pickup at z 10 lie further along the same line, so walking
            // forward reaches the coins, then the gem, then the power-up.
            MakeGem(new Vector3(0, 1, 7));

            var x2 = Make("X2Velocity");
            x2.transform.position = new Vector3(0, 1, 10);
            x2.AddComponent<SphereCollider>().isTrigger = true;
            Set(x2.AddComponent<PowerUpC>(), "Type", 2);
            var power = x2.AddComponent<X2Velocity>();
            power.DestructionEffect = Prefab("PowerEffect");
            power.Colliders = new[] { x2.GetComponent<Collider>() };
        });
        Host.RunSeconds(0.5f);
        Assert.Equal(2, Object.FindObjectsOfType<WaveEnemy>().Length);

        Host.PressKey(KeyCode.Space);
        // Holding fire must kill both clones fast enough for the label to read "Combo X2" within 1
        // s.
        Assert.True(Host.RunUntil(() => combo.TextInfo.text == "Combo X2", 1));
        Host.ReleaseKey(KeyCode.Space);
        Host.Frame();
        // One frame after release the combo label is fully opaque.
        Assert.Equal(1f, combo.TextInfo.canvasRenderer.GetAlpha());

        // Vertical axis 1 walks the hero forward until the X2 pickup starts a power-up.
        Host.SetAxis("Vertical", 1);
        Assert.True(Host.RunUntil(() => pum.PowerUp, 3));
        Host.SetAxis("Vertical", 0);
        // Two kills, each coin counted twice: 2 × 2 = 4, matching the two "+2 Coin" texts.
        Assert.Equal(4, gmi.GetCoins());
        Assert.Equal(2, Floating("+2 Coin").Length);
        Assert.Single(Floating("+1 Gem"));
        // Twice the base speed of 10 that returns once the power-up ends.
        Assert.Equal(20f, hero.MoveSpeed);
        Assert.True(pum.ScrollPowerUpsState.gameObject.activeSelf);
        Assert.Equal("X2 Velocity", pum.TextPowerUpsName.text);
        // The HUD counters reach "4" and "1" after 2 s.
        Host.RunSeconds(2);
        Assert.Equal("4", gmi.TextCoins.text);
        Assert.Equal("1", gmi.TextGems.text);

        Assert.True(Host.RunUntil(() => !pum.PowerUp, 9));
        Host.Frame();
        Assert.Equal(10f, hero.MoveSpeed);
        Assert.False(pum.ScrollPowerUpsState.gameObject.activeSelf);
        NoErrors();
    }

    [Fact]
    public void J29_a_zombie_in_range_infects_the_hero_who_walks_at_half_speed_for_5_seconds()
    {
        AIZombie zombie = null;
        Host.Build(() =>
        {
            BuildMatch();
            var go = Make("Zombie");
            // The zombie starts 3 units from the hero, already in reach.
            go.transform.position = new Vector3(0, 1, 3);
            go.AddComponent<CapsuleCollider>();
            zombie = go.AddComponent<AIZombie>();
            zombie.Anim = go.AddComponent<Animator>();
            // 10 health falls to a single 10-damage shot.
            zombie.Health = 10;
            go.AddComponent<ZombieInfect>().InfectionProbability = 100;
        });
        Assert.True(Host.RunUntil(() => hero.GetComponent<PlayerInfected>().InfectState, 3));
        // The infection time is recorded so later waits are measured from it.
        float infected = Time.time;
        Host.Frame();
        var notice = Floating("Infected!!!").Single();
        Assert.Equal(Color.green, notice.color);
        // Half speeds: 10 becomes 5 forward, sideways is 2.5, the animator runs at 0.5.
        Assert.Equal(5f, hero.MoveSpeed);
        Assert.Equal(2.5f, hero.MoveSideSpeed);
        Assert.Equal(0.5f, hero.GetComponent<Animator>().speed);
        var vignette = Camera.main.GetComponent<UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration>();
        Host.RunSeconds(1);
        Assert.True(vignette.enabled && vignette.chromaticAberration == 12f);

        Host.PressKey(KeyCode.Space);
        Assert.True(Host.RunUntil(() => zombie.Health == 0, 1));
        Host.ReleaseKey(KeyCode.Space);
        // Runs to 4.8 s after infection, where the hero must still be slowed; 0.3 s later, at 5.1
        // s, speed is back to 10, so the slow ends between the two.
        Host.RunSeconds(infected + 4.8f - Time.time);
        Assert.Equal(5f, hero.MoveSpeed);
        Host.RunSeconds(0.3f);
        Assert.Equal(10f, hero.MoveSpeed);
        Assert.Equal(1f, hero.GetComponent<Animator>().speed);
        // The vignette switches off within a further second.
        Host.RunSeconds(1);
        Assert.False(vignette.enabled);
        NoErrors();
    }

    [Fact]
    public void Each_match_counts_its_gems_from_zero()
    {
        // The builder runs on every load, so each load reassigns gmi to that scene's manager.
        Host.RegisterScene("Map", () => { BuildMatch(); MakeGem(new Vector3(0, 1, 0)); });
        Host.LoadScene("Map");
        Host.RunSeconds(2);
        Assert.Equal("1", gmi.TextGems.text);

        // A second load must show "1" again: the first match's gem is not added on top.
        Host.LoadScene("Map");
        Host.RunSeconds(2);
        Assert.Equal("1", gmi.TextGems.text);
    }
}
