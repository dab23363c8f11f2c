/*
 * Builds one third-person scene per test through BuildScene, then drives it with simulated axes,
 * buttons, keys and clicks and checks HUD text, cameras and transforms. BuildScene fills the
 * fields the tests read (gm, soldier, hands, soldierCam) and the bullet and flash templates the
 * vehicle and crate helpers need. For that reason those helpers run inside its extra action, which
 * it invokes last. Vehicle cameras start inactive, so Camera.main shows which camera is live.
 * Every test ends by requiring Errors to be empty.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The third-person scene: GameManager with InteractionManager and the soldier's HUD, ManagerConquest's
// bar, VehiclesUIManager's panel, a GameManagerIsometric for the bullets' tags, and the soldier with
// PlayerControl, its camera, spine sync, interactions and a rifle in ChangeOfWeapons (which brings
// PlayerIAnimations and PlayerIsometric, switched off here: PlayerControl drives this soldier).
public class ThirdPersonTests : World
{
    /// <summary>
    /// Filled in by BuildScene on every build and read by the tests and the vehicle helpers.
    /// </summary>
    GameManager gm;
    PlayerControl soldier;
    PlayerInteractions hands;
    Camera soldierCam;
    /// <summary>
    /// Templates made in BuildScene; they stay null until its build body runs, so BuildSpacecraft,
    /// BuildHoverTank and Crate are only called from its extra action.
    /// </summary>
    GameObject bullet, flash;

    protected override bool Counts(LogType type) { return type != LogType.Log; }   // warnings too

    /// <summary>
    /// Makes a child of parent at a local offset; used for muzzles, sights, gun points, seats and
    /// exits, which then move with their vehicle.
    /// </summary>
    static Transform Point(string name, Transform parent, Vector3 local) { var t = Make(name, parent).transform; t.localPosition = local; return t; }

    /// <summary>
    /// Everything is made inside one Host.Build, and extra runs last, after the manager, templates,
    /// soldier and camera exist, so additions can use them.
    /// </summary>
    void BuildScene(System.Action extra = null)
    {
        Host.Build(() =>
        {
            // A 200×200 slab one unit thick centred at y -0.5, so its top is y 0, the height the
            // soldier (y 1), spacecraft (y 0.5) and hover tank (y 1.2) start above.
            var floor = Make("Floor").AddComponent<BoxCollider>();
            floor.size = new Vector3(200, 1, 200);
            floor.transform.position = new Vector3(0, -0.5f, 0);

            var manager = Make("GameManager");
            gm = manager.AddComponent<GameManager>();
            gm.DamageIndicator = Picture("DamageIndicator");
            // Transparent red; J34 reads its alpha and enabled state to see a hit flash.
            gm.DamageIndicator.color = new Color(1, 0, 0, 0);
            gm.PlayerHealthScroll = UI("HealthBar").AddComponent<Scrollbar>();
            gm.PlayerHealthText = Label("HealthText");
            var im = manager.AddComponent<InteractionManager>();
            im.InteractionButton = UI("InteractionButton").AddComponent<Button>();
            var shooterUI = manager.AddComponent<ShooterGUIManager>();
            shooterUI.WeaponPanel = new WeaponUITarget(Picture("WeaponImage"), Label("WeaponName"), Label("WeaponBullets"));
            shooterUI.WeaponUIContent = new[] { new WeaponUIData(null, "Rifle", "") };
            var playerUI = manager.AddComponent<PlayerGUIManager>();
            playerUI.PlayerPanel = new PlayerUITarget(Picture("PlayerImage"), Label("PlayerName"));
            // J34 expects PlayerName to read "Sergeant", the ObjectID name set below, not this
            // "Soldier".
            playerUI.PlayerUIContent = new[] { new PlayerUIData(null, "Soldier") };
            var cover = UI("CoverButton").AddComponent<Button>();
            // The cover button calls EnterCover directly; the J34 tests expect it to put the
            // soldier in cover only while gm.InCover holds.
            cover.onClick.AddListener(gm.EnterCover);
            Make("ManagerConquest").AddComponent<ManagerConquest>().ConquestScroll = UI("ConquestBar").AddComponent<Scrollbar>();
            var vehiclesUI = Make("VehiclesUI").AddComponent<VehiclesUIManager>();
            vehiclesUI.VehicleHealthScroll = UI("VehicleHealth").AddComponent<Scrollbar>();
            vehiclesUI.VehicleUIPanel = UI("VehiclePanel");
            vehiclesUI.VehiclePanel = new VehiclesUITarget(Picture("VehicleImage"), Label("VehicleName"));
            // J36 expects "Raven" and "Hover Tank", the names set on SetSpacecraftUI and
            // SetGroundVehicleUI, in place of these empty strings.
            vehiclesUI.VehiclesUIContent = new VehiclesUIData(null, "");
            vehiclesUI.VehicleWeaponPanel = new VehiclesWeaponUITarget(Picture("VehicleWeaponImage"), Label("VehicleWeaponName"), Label("VehicleWeaponBullets"));
            vehiclesUI.VehicleWeaponUIContent = new VehiclesWeaponUIData(null, "", "");
            Make("GameManagerIsometric").AddComponent<GameManagerIsometric>();

            // Bullet and muzzle flash templates the weapons clone.
            bullet = Host.Prefab("Bullet");
            // A kinematic trigger sphere of radius 0.1.
            bullet.AddComponent<SphereCollider>().isTrigger = true;
            bullet.GetComponent<SphereCollider>().radius = 0.1f;
            bullet.AddComponent<Rigidbody>().isKinematic = true;
            bullet.AddComponent<Bullet>();
            flash = Host.Prefab("Flash");

            var go = Make("Soldier");
            go.tag = "Player";
            go.transform.position = new Vector3(0, 1, 0);
            var body = go.AddComponent<CapsuleCollider>();
            soldier = go.AddComponent<PlayerControl>();
            soldier.Anim = go.AddComponent<Animator>();
            // The test adds no Rigidbody, so one must already be present here; freezeRotation
            // stops physics from turning the capsule.
            go.GetComponent<Rigidbody>().freezeRotation = true;
            var anims = go.AddComponent<PlayerControlAnimations>();
            go.AddComponent<ObjectID>().ObjectName = "Sergeant";
            var skin = Make("Model", go.transform).AddComponent<SkinnedMeshRenderer>();
            // J34 expects WeaponBullets to read "30/70" from this rifle, though no ammo is set
            // here.
            var rifle = Make("Rifle", go.transform).AddComponent<Weapon>();
            rifle.ShootPoint = Point("Muzzle", rifle.transform, new Vector3(0, 0, 1));
            rifle.CloneBullet = bullet.GetComponent<Bullet>();
            var guns = go.AddComponent<ChangeOfWeapons>();
            guns.Weapons = new[] { rifle };
            go.GetComponent<PlayerIsometric>().enabled = false;
            go.GetComponent<PlayerIAnimations>().enabled = false;

            var cam = Make("SoldierCamera");
            cam.tag = "MainCamera";
            // Pitched 20° down; J34 expects the spine's local x angle to copy this 20 until cover
            // sets it to 0.
            cam.transform.rotation = Quaternion.Euler(20, 0, 0);
            soldierCam = cam.AddComponent<Camera>();
            var follow = cam.AddComponent<PlayerCamera>();
            follow.target = go.transform;

            var spine = go.AddComponent<SyncSpineRoot>();
            spine.targetCamera = cam.transform;
            spine.SpineTransform = Make("Spine", go.transform).transform;
            spine.HideSpineTransform = Make("HideSpine", go.transform).transform;

            hands = go.AddComponent<PlayerInteractions>();
            hands.PlayerColliders = new Collider[] { body };
            // What PlayerInteractions is handed to switch on boarding: J36 expects this skin
            // renderer off and the vehicle's camera main while seated, and both restored after
            // leaving.
            hands.PlayerScripts = new Behaviour[] { soldier, anims, spine };
            hands.PlayerRigidbody = go.GetComponent<Rigidbody>();
            hands.CameraPlayer = follow;
            hands.PlayerRenderers = new Renderer[] { skin };
            hands.PlayerWeapons = guns;

            gm.Player = soldier;
            gm.PlayerCamera = cam.transform;
            extra?.Invoke();
        });
    }

    [Fact]
    public void J34_soldier_walks_and_turns_shows_health_flashes_when_hit_and_takes_cover()
    {
        CoverBox cover = null;
        BuildScene(() =>
        {
            var box = Make("Cover").AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = new Vector3(4, 2, 1);
            // The trigger spans x -2..2 and z 3.5..4.5, straight ahead of the soldier at z 0.
            box.transform.position = new Vector3(0, 1, 4);
            cover = box.gameObject.AddComponent<CoverBox>();
        });
        Host.RunFrames(2);
        Assert.Equal("100%", Text("HealthText"));
        Assert.Equal("Sergeant", Text("PlayerName"));
        Assert.Equal("30/70", Text("WeaponBullets"));
        Transform spine = soldier.transform.Find("Spine");
        Assert.Equal(20f, spine.localEulerAngles.x, 2);

        // Forward on the axis walks the soldier into the cover's trigger; the cover button takes it.
        Host.SetAxis("Vertical", 1);
        // Up to 10 s of walking; afterwards he must be past z 2 and gm.ActualCover must be this
        // CoverBox.
        Assert.True(Host.RunUntil(() => gm.InCover, 10));
        Host.SetAxis("Vertical", 0);
        Assert.True(soldier.transform.position.z > 2);
        Assert.Same(cover, gm.ActualCover);
        Assert.True(Host.Click("CoverButton"));
        Host.Frame();
        Assert.True(gm.Covering);
        // Taking cover zeroes the spine's pitch, which was 20 from the camera.
        Assert.Equal(0f, spine.localEulerAngles.x, 2);

        // The mouse turns him.
        Host.SetAxis("Mouse X", 2);
        Host.Frame();
        Host.SetAxis("Mouse X", 0);
        Host.Frame();
        // One frame at Mouse X 2 must leave the yaw at 30°, compared to one decimal place.
        Assert.Equal(30f, soldier.transform.eulerAngles.y, 1);

        // A hit: the health label drops and the damage indicator flashes, then fades out.
        Host.RunSeconds(1);
        Assert.False(gm.DamageIndicator.enabled);
        soldier.SendMessage("ApplyDamage", 30);
        Host.RunSeconds(0.3f);
        // 100 less 30 damage reads 70%; the indicator is on and over half opaque 0.3 s after the
        // hit, and off again by 1.8 s.
        Assert.Equal("70%", Text("HealthText"));
        Assert.True(gm.DamageIndicator.enabled && gm.DamageIndicator.color.a > 0.5f);
        Host.RunSeconds(1.5f);
        Assert.False(gm.DamageIndicator.enabled);
        Assert.Empty(Errors);
    }

    // Walked through the cover's trigger and out of it, the soldier is not put in cover by the button.
    [Fact]
    public void J34_cover_button_away_from_cover_changes_nothing()
    {
        BuildScene(() =>
        {
            var box = Make("Cover").AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = new Vector3(4, 2, 1);
            box.transform.position = new Vector3(0, 1, 4);
            box.gameObject.AddComponent<CoverBox>();
        });
        Host.SetAxis("Vertical", 1);
        // He walks on through the 1-unit-deep trigger, entering and then leaving it before the
        // button is clicked.
        Assert.True(Host.RunUntil(() => gm.InCover, 10));
        Assert.True(Host.RunUntil(() => !gm.InCover, 10));
        Host.SetAxis("Vertical", 0);
        Assert.True(Host.Click("CoverButton"));
        Host.Frame();
        Assert.False(gm.Covering);
        // The spine keeps the camera's 20° because no cover was taken.
        Assert.Equal(20f, soldier.transform.Find("Spine").localEulerAngles.x, 2);
        Assert.Empty(Errors);
    }

    // A vehicle's camera: tagged MainCamera like the soldier's, off until the vehicle is boarded.
    static T VehicleCamera<T>(string name) where T : Component
    {
        // Camera.main is the first enabled camera tagged MainCamera, so this inactive one leaves
        // the soldier's camera main until boarding activates it.
        var cam = Make(name);
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        var follow = cam.AddComponent<T>();
        cam.SetActive(false);
        return follow;
    }

    // A crate the guns can hurt; at no health it leaves the debris prefab.
    ObjectDestructiveProperty Crate(Vector3 at)
    {
        var box = Make("Crate").AddComponent<BoxCollider>();
        box.size = new Vector3(2, 2, 2);
        box.transform.position = at;
        // Tests wait for Health to drop below 100, then expect 60 after the blasters, 50 after the
        // tank's bomb and 0 after the spacecraft's bombs.
        var crate = box.gameObject.AddComponent<ObjectDestructiveProperty>();
        crate.DestructionPrefab = flash;
        crate.DestructionPoint = box.transform;
        return crate;
    }

    Spacecraft BuildSpacecraft(int activeWeapon = 0)
    {
        var go = Make("Spacecraft");
        // The 1-unit-high box centred at y 0.5 rests on the floor's top at y 0; J36 waits for it
        // to sink below 0.6 to count it landed.
        go.transform.position = new Vector3(0, 0.5f, 6);
        go.AddComponent<BoxCollider>().size = new Vector3(2, 1, 4);
        var ship = go.AddComponent<Spacecraft>();
        ship.DeployForce = 15;
        ship.DetectGroundDistance = 10;
        ship.DetectedLayers = Physics.AllLayers;
        ship.PropellerEffect = new Renderer[] { Make("Propeller", go.transform).AddComponent<MeshRenderer>() };
        ship.TargetCamera = VehicleCamera<SpacecraftCamera>("SpacecraftCamera");
        ship.Weapon = go.AddComponent<SpacecraftWeapon>();
        // Defaults to 0, the blasters; the index test passes 2, which with two weapon entries must
        // fire the second.
        ship.Weapon.ActiveWeapon = activeWeapon;
        ship.Weapon.ShootPoint = Point("Sight", go.transform, new Vector3(0, 0, 2.3f));
        ship.Weapon.FlashPoints = new[] { Point("GunL", go.transform, new Vector3(-0.8f, 0, 2.5f)), Point("GunR", go.transform, new Vector3(0.8f, 0, 2.5f)) };
        ship.Weapon.BulletPrefab = new[] { bullet.GetComponent<Bullet>(), bullet.GetComponent<Bullet>() };
        ship.Weapon.Flash = new[] { flash, flash };
        var seat = go.AddComponent<SpacecraftInteraction>();
        seat.TargetPosition = Point("Seat", go.transform, Vector3.zero);
        // Exits 4 ahead and behind and 3 to either side, each 0.5 up; J36 expects the left one
        // used after landing.
        seat.ExitPositions = new List<Transform> { Point("ExitFront", go.transform, new Vector3(0, 0.5f, 4)), Point("ExitBack", go.transform, new Vector3(0, 0.5f, -4)),
            Point("ExitRight", go.transform, new Vector3(3, 0.5f, 0)), Point("ExitLeft", go.transform, new Vector3(-3, 0.5f, 0)) };
        var ui = go.AddComponent<SetSpacecraftUI>();
        ui.VehicleName = "Raven";
        // Each spacecraft and hover tank build adds its own FireButton, wired to its ShootWeapon.
        var fire = UI("FireButton").AddComponent<Button>();
        fire.onClick.AddListener(ship.ShootWeapon);
        return ship;
    }

    [Fact]
    public void J36_soldier_boards_the_spacecraft_shoots_flies_lands_and_leaves()
    {
        Spacecraft ship = null; ObjectDestructiveProperty crate = null;
        BuildScene(() => { ship = BuildSpacecraft(); crate = Crate(new Vector3(0, 1, 30)); });
        var shipCam = ship.TargetCamera.GetComponent<Camera>();
        Renderer skin = soldier.GetComponentInChildren<SkinnedMeshRenderer>();
        Host.RunFrames(5);
        // Five frames to settle: the ship, 6 units ahead of the soldier, must report InLand, and
        // the interaction button must be active.
        Assert.True(ship.InLand);
        Assert.True(GameObject.Find("InteractionButton").activeSelf);

        // The interaction button boards the landed ship: the soldier is hidden and seated, and the
        // ship's camera is the main one.
        Assert.True(Host.Click("InteractionButton"));
        Host.RunSeconds(1);
        Assert.True(hands.Interacting);
        Assert.False(skin.enabled);
        Assert.Same(shipCam, Camera.main);
        // Seated means parented to the ship's transform.
        Assert.Same(ship.transform, soldier.transform.parent);
        Assert.True(GameObject.Find("VehiclePanel").activeSelf);
        Assert.Equal("Raven", Text("VehicleName"));
        Assert.Equal("Blaster", Text("VehicleWeaponName"));

        // Fire: each of the two blasters hurts the crate ahead.
        Assert.True(Host.Click("FireButton"));
        Host.Frame();
        // Read one frame after the click, with the crate over 20 units away: 40 of its 100 health
        // must already be gone.
        Assert.Equal(60, crate.Health);

        // Jump takes off; the mouse turns the ship in flight.
        Host.PressButton("Jump"); Host.Frame(); Host.ReleaseButton("Jump");
        Assert.True(Host.RunUntil(() => !ship.InLand, 3));
        // More than 3 units up once InLand clears, within 3 s of the Jump.
        Assert.True(ship.transform.position.y > 3);
        Host.SetAxis("Mouse X", 0.1f);
        Host.RunSeconds(0.5f);
        Host.SetAxis("Mouse X", 0);
        // Half a second of Mouse X at 0.1 must turn the ship to a yaw between 30° and 180°.
        Assert.InRange(ship.transform.eulerAngles.y, 30, 180);

        // Jump again lands it; then the button lets the soldier out at the last clear exit (left).
        Assert.True(Host.RunUntil(() => ship.Grounded, 3));
        Host.PressButton("Jump"); Host.Frame(); Host.ReleaseButton("Jump");
        // Within 5 s it must be below y 0.6, near its resting 0.5; a further second passes before
        // leaving.
        Assert.True(Host.RunUntil(() => ship.transform.position.y < 0.6f, 5));
        Host.RunSeconds(1);
        Assert.True(Host.Click("InteractionButton"));
        Host.Frame();
        // Read after the exit and compared on x and z only, to one decimal; height is not checked.
        Vector3 exit = ship.transform.Find("ExitLeft").position;
        Assert.Null(soldier.transform.parent);
        Assert.Equal(exit.x, soldier.transform.position.x, 1);
        Assert.Equal(exit.z, soldier.transform.position.z, 1);
        // Interacting, the skin and Camera.main are checked one frame after the position.
        Host.Frame();
        Assert.False(hands.Interacting);
        Assert.True(skin.enabled);
        Assert.Same(soldierCam, Camera.main);
        Assert.Null(GameObject.Find("VehiclePanel"));
        Assert.Empty(Errors);
    }

    GroundVehicle BuildHoverTank()
    {
        var go = Make("HoverTank");
        go.transform.position = new Vector3(0, 1.2f, 6);
        var hull = go.AddComponent<BoxCollider>();
        hull.size = new Vector3(3, 1, 4);
        var tank = go.AddComponent<GroundVehicle>();
        // Gravity is off; starting 1.2 up, it must still be at 1.2 to one decimal after driving
        // and after idling.
        go.GetComponent<Rigidbody>().useGravity = false;
        tank.GroundDetector = Point("GroundDetector", go.transform, new Vector3(0, 0, 1.5f));
        tank.RotationTarget = Point("Body", go.transform, Vector3.zero);
        tank.BackPropellers = new Renderer[] { Make("Jets", go.transform).AddComponent<MeshRenderer>() };
        tank.VehicleColliders = new Collider[] { hull };
        tank.TargetCamera = VehicleCamera<GroundVehicleCamera>("TankCamera");
        tank.Weapon = go.AddComponent<GroundVehicleWeapon>();
        // Index 1 is the bombs: the HUD reads "Bombs" with "∞" bullets, and one bomb takes a crate
        // from 100 to 50.
        tank.Weapon.ActiveWeapon = 1;
        tank.Weapon.ShootPoint = Point("Sight", go.transform, new Vector3(0, 0, 2.3f));
        tank.Weapon.FlashPoints = new[] { Point("Cannon", go.transform, new Vector3(0, 0.4f, 2.5f)) };
        tank.Weapon.BulletPrefab = new[] { bullet.GetComponent<Bullet>(), bullet.GetComponent<Bullet>() };
        tank.Weapon.Flash = new[] { flash, flash };
        var seat = go.AddComponent<GroundVehicleInteraction>();
        seat.TargetPosition = Point("Seat", go.transform, Vector3.zero);
        // Five exits, as the list keeps room for: the four sides the rays check and one on top.
        seat.ExitPositions = new List<Transform> { Point("ExitFront", go.transform, new Vector3(0, 0, 4)), Point("ExitBack", go.transform, new Vector3(0, 0, -4)),
            Point("ExitRight", go.transform, new Vector3(3, 0, 0)), Point("ExitLeft", go.transform, new Vector3(-3, 0, 0)), Point("ExitTop", go.transform, new Vector3(0, 2, 0)) };
        var ui = go.AddComponent<SetGroundVehicleUI>();
        ui.VehicleName = "Hover Tank";
        var fire = UI("FireButton").AddComponent<Button>();
        fire.onClick.AddListener(tank.ShootWeapon);
        return tank;
    }

    [Fact]
    public void J36_soldier_boards_the_hover_tank_sees_its_health_drives_shoots_and_leaves_at_a_free_side()
    {
        GroundVehicle tank = null; ObjectDestructiveProperty crate = null;
        BuildScene(() =>
        {
            tank = BuildHoverTank();
            crate = Crate(new Vector3(0, 1, 40));
            var wall = Make("Wall").AddComponent<BoxCollider>();
            wall.size = new Vector3(1, 4, 60);
            // Its near face is at x -5.5, beside the left exit at x -3, and it runs from z -10 to
            // 50 along the whole drive; the right exit is expected instead.
            wall.transform.position = new Vector3(-6, 2, 20);
        });
        var tankCam = tank.TargetCamera.GetComponent<Camera>();
        Host.RunFrames(5);
        // 25 damage before boarding; once aboard, the vehicle health bar must read 0.75, which
        // fits a full health of 100.
        tank.SendMessage("ApplyDamage", 25); // an enemy's hit

        Assert.True(Host.Click("InteractionButton"));
        Host.RunSeconds(1);
        Assert.True(hands.Interacting);
        Assert.Same(tankCam, Camera.main);
        Assert.Equal(0.75f, GameObject.Find("VehicleHealth").GetComponent<Scrollbar>().size, 3);
        Assert.Equal("Hover Tank", Text("VehicleName"));
        Assert.Equal("Bombs", Text("VehicleWeaponName"));
        Assert.Equal("∞", Text("VehicleWeaponBullets"));

        // The axis drives it forward, hovering at its height.
        Host.SetAxis("Vertical", 1);
        Host.RunSeconds(1);
        Host.SetAxis("Vertical", 0);
        // One second forward carries it past z 8, 2 units beyond its start at z 6, with its height
        // still 1.2.
        Assert.True(tank.transform.position.z > 8);
        Assert.Equal(1.2f, tank.transform.position.y, 1);

        // A bomb flies to the crate and hurts it on impact.
        Assert.True(Host.Click("FireButton"));
        // The bomb needs time to cover the roughly 30 units to the crate, so the hit is awaited
        // for up to 2 s.
        Assert.True(Host.RunUntil(() => crate.Health < 100, 2));
        Assert.Equal(50, crate.Health);

        // Leaving: the wall blocks the left side, so the soldier steps out on the right.
        Host.RunSeconds(1);
        Assert.True(Host.Click("InteractionButton"));
        Host.Frame();
        Vector3 exit = tank.transform.Find("ExitRight").position;
        Assert.Null(soldier.transform.parent);
        Assert.Equal(exit.x, soldier.transform.position.x, 1);
        Assert.Equal(exit.z, soldier.transform.position.z, 1);
        Host.Frame();
        Assert.False(hands.Interacting);
        Assert.Same(soldierCam, Camera.main);
        Assert.Empty(Errors);
    }

    // The spacecraft's weapon index is kept within its weapons: 2 set for the second weapon fires the
    // bombs, which hurt on impact.
    [Fact]
    public void J36_spacecraft_weapon_index_past_the_last_weapon_fires_the_last_one()
    {
        Spacecraft ship = null; ObjectDestructiveProperty crate = null;
        BuildScene(() => { ship = BuildSpacecraft(activeWeapon: 2); crate = Crate(new Vector3(0, 1, 30)); });
        Host.RunFrames(5);
        Assert.True(Host.Click("InteractionButton"));
        Host.RunSeconds(1);
        Assert.Equal("Bombs", Text("VehicleWeaponName"));
        Assert.True(Host.Click("FireButton"));
        Assert.True(Host.RunUntil(() => crate.Health < 100, 2));
        // These bombs take the crate from 100 to 0, where the tank's bomb left 50.
        Assert.Equal(0, crate.Health);
        Assert.Empty(Errors);
    }

    // Flying into a wall hurts the ship through CollisionDamage: its health bar drops and the damage
    // indicator flashes.
    [Fact]
    public void J36_spacecraft_crashing_into_a_wall_loses_health()
    {
        Spacecraft ship = null;
        BuildScene(() =>
        {
            ship = BuildSpacecraft();
            ship.CollisionDetector = ship.gameObject.AddComponent<CollisionDamage>();
            // CollisionDetector reports hits on the ship's own GameObject.
            ship.CollisionDetector.TargetObject = ship.gameObject;
            var wall = Make("Wall").AddComponent<BoxCollider>();
            // Its face is at z 39.5 and it covers x -30..30 and y 0..60; no forward input is
            // given, so the ship must reach it after the Jump alone within 10 s.
            wall.size = new Vector3(60, 60, 1);
            wall.transform.position = new Vector3(0, 30, 40);
        });
        Host.RunFrames(5);
        Assert.True(Host.Click("InteractionButton"));
        Host.RunSeconds(1.5f);
        Host.PressButton("Jump"); Host.Frame(); Host.ReleaseButton("Jump");
        Assert.True(Host.RunUntil(() => ship.Health < 100, 10));
        Host.RunFrames(2);
        Assert.True(GameObject.Find("VehicleHealth").GetComponent<Scrollbar>().size < 1);
        // The ship's damage shows on the vehicle health bar and on gm's damage indicator.
        Assert.True(gm.DamageIndicator.enabled);
        Assert.Empty(Errors);
    }

    // E pressed with the spacecraft and the hover tank out of reach arms neither: walking up to them
    // later does not seat the soldier.
    [Fact]
    public void J36_E_pressed_out_of_reach_then_walking_up_does_not_board()
    {
        BuildScene(() =>
        {
            // Both vehicles stand 15 ahead and 6 to either side; he walks past z 13, level with
            // them, only after E was pressed back at z 0.
            BuildSpacecraft().transform.position = new Vector3(-6, 0.5f, 15);
            BuildHoverTank().transform.position = new Vector3(6, 1.2f, 15);
        });
        Host.RunFrames(5);
        Host.PressKey(KeyCode.E); Host.Frame(); Host.ReleaseKey(KeyCode.E);
        Host.SetAxis("Vertical", 1);
        Assert.True(Host.RunUntil(() => soldier.transform.position.z > 13, 20));
        Host.SetAxis("Vertical", 0);
        Host.RunSeconds(1);
        Assert.False(hands.Interacting);
        Assert.Null(soldier.transform.parent);
        Assert.Empty(Errors);
    }

    // A spacecraft with only two exit points (fewer than the four directions it checks) lets the
    // soldier out at its first exit point.
    [Fact]
    public void soldier_leaves_a_spacecraft_with_two_exit_points_at_the_first()
    {
        Spacecraft ship = null;
        BuildScene(() =>
        {
            ship = BuildSpacecraft();
            // Removes ExitRight and ExitLeft, leaving ExitFront and ExitBack; he must leave at
            // ExitFront, index 0.
            ship.GetComponent<SpacecraftInteraction>().ExitPositions.RemoveRange(2, 2);
        });
        Host.RunFrames(5);
        Assert.True(Host.Click("InteractionButton"));
        Host.RunSeconds(1.5f);
        Assert.Same(ship.transform, soldier.transform.parent);
        Assert.True(Host.Click("InteractionButton"));
        Host.Frame();
        Vector3 exit = ship.transform.Find("ExitFront").position;
        Assert.Null(soldier.transform.parent);
        Assert.Equal(exit.x, soldier.transform.position.x, 1);
        Assert.Equal(exit.z, soldier.transform.position.z, 1);
        Host.Frame();
        Assert.False(hands.Interacting);
        Assert.Empty(Errors);
    }

    // A second collider of the hover tank's own below its pivot (a skirt) is not taken for the
    // ground: the tank keeps hovering at its height.
    [Fact]
    public void hover_tank_with_a_skirt_collider_below_it_keeps_its_height()
    {
        GroundVehicle tank = null;
        BuildScene(() =>
        {
            tank = BuildHoverTank();
            // A 0.2-thick skirt at local y -0.6 spans world y 0.5..0.7 under the body at 1.2,
            // across the ground detector at local z 1.5.
            var skirt = Make("Skirt", tank.transform).AddComponent<BoxCollider>();
            skirt.transform.localPosition = new Vector3(0, -0.6f, 0);
            skirt.size = new Vector3(3, 0.2f, 4);
            // The skirt is listed with the hull in VehicleColliders; three seconds on, the tank
            // must still be at 1.2 to one decimal.
            tank.VehicleColliders = new Collider[] { tank.VehicleColliders[0], skirt };
        });
        Host.RunSeconds(3);
        Assert.Equal(1.2f, tank.transform.position.y, 1);
        Assert.Empty(Errors);
    }
}
