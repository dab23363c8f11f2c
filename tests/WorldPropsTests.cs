/*
 * Drives the maps' props through Host: each test builds its objects inside Host.Build or
 * BuildMatch, then moves time on with RunSeconds, RunUntil or Frame and checks what shows, such as
 * HUD text, bar and flag colours, transform positions and AudioSource play counts. Sphere,
 * HudManager, Soldier and EnemyUnit are the shared builders, and trigger props get their reach
 * from a SphereCollider radius. Tests move units in and out of triggers by setting transform
 * positions directly. Each test ends with Assert.Empty(Errors), so with warnings counted, any
 * warning the props log fails it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The third-person map's conquest points and dispensers, and the level props of the maps: doors,
// the elevator, ravens, the smoke machine.
public class WorldPropsTests : Match
{
    /// <summary>
    /// Every type but LogType.Log is kept, so warnings and asserts join errors and exceptions in
    /// Errors.
    /// </summary>
    protected override bool Counts(LogType type) { return type != LogType.Log; }   // warnings too

    /// <summary>
    /// The object is placed and its collider added before T, so the prop finds its radius already
    /// set when it is added. For example, radius 5 at the origin reaches anything within 5 units of
    /// it.
    /// </summary>
    static T Sphere<T>(string name, Vector3 at, float radius) where T : Component
    {
        var go = Make(name);
        go.transform.position = at;
        go.AddComponent<SphereCollider>().radius = radius;   // the editor's gizmo pass saved it as ActionDistance
        return go.AddComponent<T>();
    }

    // The third-person map's GameManager with its HUD, its soldier at the origin, and a unit of
    // the enemy side.
    static GameManager HudManager()
    {
        // Only the health HUD is wired here; the conquest UI belongs to ManagerConquest and is
        // built separately.
        var gm = Make("GameManager").AddComponent<GameManager>();
        gm.DamageIndicator = UI("DamageIndicator").AddComponent<Image>();
        gm.PlayerHealthScroll = UI("PlayerHealth").AddComponent<Scrollbar>();
        gm.PlayerHealthText = UI("PlayerHealthText").AddComponent<Text>();
        return gm;
    }
    static PlayerControl Soldier(GameManager gm)
    {
        var go = Make("Hero");
        // Tagged Player so the props' tag checks pick him out from units tagged Enemy.
        go.tag = "Player";
        // At y 1 a default capsule, 2 high, stands with its base at y 0, the top of a floor at y
        // -0.5 that is 1 thick.
        go.transform.position = new Vector3(0, 1, 0);
        go.AddComponent<CapsuleCollider>();
        var hero = go.AddComponent<PlayerControl>();
        // The Rigidbody is fetched, not added, so the code relies on PlayerControl having brought
        // one. Rotation is frozen so the capsule stays upright.
        go.GetComponent<Rigidbody>().freezeRotation = true;
        hero.Anim = go.AddComponent<Animator>();
        // Stored on the manager and returned, so the manager and the test hold the same hero.
        return gm.Player = hero;
    }
    static GameObject EnemyUnit(Vector3 at)
    {
        var enemy = Make("Enemy");
        enemy.tag = "Enemy";
        enemy.transform.position = at;
        enemy.AddComponent<CapsuleCollider>();
        // Kinematic, so the unit stays wherever the test puts it. The Rigidbody lets its collider
        // raise trigger events as it is moved.
        enemy.AddComponent<Rigidbody>().isKinematic = true;
        return enemy;
    }

    [Fact]
    public void J35_ConquestPointAndDispensers()
    {
        // Declared outside the lambda so the assertions after Build can reach what it made.
        GameManager gm = null; ManagerConquest mc = null; ConquestPoint point = null; PlayerControl hero = null; GameObject enemy = null;
        Host.Build(() =>
        {
            var floor = Make("Floor");
            floor.transform.position = new Vector3(0, -0.5f, 0);
            floor.AddComponent<BoxCollider>().size = new Vector3(200, 1, 200);

            gm = HudManager();

            mc = Make("ManagerConquest").AddComponent<ManagerConquest>();
            mc.ConquistText = UI("ConquistText").AddComponent<Text>();
            mc.ConquestScroll = UI("ConquestScroll").AddComponent<Scrollbar>();
            mc.ConquestScrollHandler = UI("Handle").AddComponent<Image>();
            // Slow enough that after 0.5 s the bar is only part-way, between 0.2 and 0.8, which
            // the first checks catch.
            mc.ConquestSpeed = 0.01f;

            // With radius 5 at the origin, the hero at (0,1,0) starts inside and the enemy at
            // (20,1,0) starts outside until it is moved to (1,1,1).
            point = Sphere<ConquestPoint>("ConquestPoint", new Vector3(0, 0, 0), 5);
            point.FlagRenderer = Make("Flag", point.transform).AddComponent<MeshRenderer>();

            // The dispensers sit at x 40 and x -40 with radius 3, far from the point and from each
            // other, so the hero is in only one at a time.
            var heal = Sphere<HealthDispenser>("HealthDispenser", new Vector3(40, 0, 0), 3);
            heal.AddHealthRate = 1; heal.AddHealthValue = 10;
            var dispenser = Sphere<Dispenser>("AmmoBox", new Vector3(-40, 0, 0), 3);
            // A plain Dispenser set to send the AddHealth message, 5 each time, every 2 seconds.
            dispenser.Message = "AddHealth"; dispenser.Value = 5; dispenser.AddValueRate = 2;

            hero = Soldier(gm);

            enemy = EnemyUnit(new Vector3(20, 1, 0));
        });

        // The hero alone in the point takes it for the allies: "Conquering", the bar and flag turn blue.
        Host.RunSeconds(0.5f);
        Assert.Equal("Conquering", mc.ConquistText.text);
        Assert.True(mc.ConquestScroll.gameObject.activeSelf);
        Assert.InRange(mc.ConquestScroll.size, 0.2f, 0.8f);
        Assert.True(Host.RunUntil(() => point.AlliedConquered, 3));
        Host.RunSeconds(1);
        // ColorNear allows small differences, so a colour that is reached gradually still matches.
        Assert.Equal(mc.AlliedColor, mc.ConquestScrollHandler.color, new ColorNear());
        Assert.Equal(mc.AlliedColor, point.FlagRenderer.material.color, new ColorNear());

        // An enemy comes in: both sides inside, the point shows "Fighting".
        enemy.transform.position = new Vector3(1, 1, 1);
        Host.RunSeconds(0.5f);
        Assert.Equal("Fighting", mc.ConquistText.text);

        // The hero leaves; the enemy alone takes the point: the flag turns red.
        hero.transform.position = new Vector3(20, 1, 20);
        Assert.True(Host.RunUntil(() => point.EnemyConquered, 5));
        Host.RunSeconds(1);
        Assert.Equal(mc.EnemyColor, point.FlagRenderer.material.color, new ColorNear());

        // The enemy goes, the hero comes back: "Retaking" with the bar red, then "Neutral", then "Conquering".
        enemy.transform.position = new Vector3(20, 1, -20);
        hero.transform.position = new Vector3(0, 1, 0);
        Host.RunSeconds(0.3f);
        Assert.Equal("Retaking", mc.ConquistText.text);
        // A handle that is mostly red while retaking shows the enemy's hold being worn down before
        // the point turns neutral.
        Assert.True(mc.ConquestScrollHandler.color.r > 0.9f && mc.ConquestScrollHandler.color.b < 0.3f);
        Assert.True(Host.RunUntil(() => mc.ConquistText.text == "Neutral", 3));
        Assert.True(Host.RunUntil(() => mc.ConquistText.text == "Conquering", 3));

        // Hurt, the hero stands by the health dispenser: 10 health every second.
        hero.SendMessage("ApplyDamage", 50);
        Host.Frame();
        Assert.Equal("50%", gm.PlayerHealthText.text);
        hero.transform.position = new Vector3(40, 1, 0);
        Host.RunSeconds(0.5f);
        // 60% after half a second means the first heal comes on entry. 70% one second later
        // matches AddHealthRate 1 with AddHealthValue 10.
        Assert.Equal("60%", gm.PlayerHealthText.text);
        Host.RunSeconds(1);
        Assert.Equal("70%", gm.PlayerHealthText.text);

        // The dispenser set to send AddHealth: 5 every two seconds.
        hero.transform.position = new Vector3(-40, 1, 0);
        Host.RunSeconds(0.5f);
        // 75% within half a second means the first 5 comes on arrival. The next comes AddValueRate
        // 2 seconds later, giving 80%.
        Assert.Equal("75%", gm.PlayerHealthText.text);
        Host.RunSeconds(2);
        Assert.Equal("80%", gm.PlayerHealthText.text);
        Assert.Empty(Errors);
    }

    [Fact]
    public void HealthDispenser_heals_the_hero_after_a_unit_tracked_before_him_is_destroyed_inside()
    {
        PlayerControl hero = null; GameObject enemy = null;
        Host.Build(() =>
        {
            var floor = Make("Floor");
            floor.transform.position = new Vector3(0, -0.5f, 0);
            floor.AddComponent<BoxCollider>().size = new Vector3(200, 1, 200);
            var gm = HudManager();
            // AddHealthRate is left at its default, so only the value is set.
            Sphere<HealthDispenser>("HealthDispenser", new Vector3(40, 0, 0), 3).AddHealthValue = 10;

            enemy = EnemyUnit(new Vector3(41, 1, 0));   // inside from the start

            hero = Soldier(gm);
        });
        // Half a second first, so the enemy is already tracked by the dispenser before the hero
        // enters.
        Host.RunSeconds(0.5f);
        hero.SendMessage("ApplyDamage", 50);
        // (39,1,0) is one unit from the dispenser's centre, well inside radius 3.
        hero.transform.position = new Vector3(39, 1, 0);
        Host.Frame();
        Object.Destroy(enemy);   // killed inside: no exit event
        // Health above 50 within 2 seconds shows that the dispenser goes on healing after a unit
        // it tracked has gone without leaving the trigger.
        Assert.True(Host.RunUntil(() => hero.Health > 50, 2));
        Assert.Empty(Errors);
    }

    [Fact]
    public void J37_DoorElevatorRavensSmoke()
    {
        Transform panel = null, platform = null, gate = null, lowerPanel = null, perchB = null;
        AIRavenManager ravens = null; ParticleSystem smoke = null; GameObject enemy = null;
        // Footstep clips for GroundEffect; the walk below is checked by the hero's AudioSource
        // play count.
        var steps = new[] { new AudioClip(), new AudioClip() };
        BuildMatch(false, () =>
        {
            Hero.gameObject.AddComponent<GroundEffect>().WalkSounds = steps;

            // A door across the way, opened by whoever of DetectionTags walks into its trigger.
            var door = Make("LegacyDoor");
            door.transform.position = new Vector3(10, 1, 0);
            // The trigger box at x 10 with width 4 spans x 8 to 12, so walking past x 9 puts the
            // hero in it.
            door.AddComponent<BoxCollider>().size = new Vector3(4, 3, 4);
            panel = Make("Panel", door.transform).transform;
            var slide = new LegacyDoor.DTranslation();
            // Set writes the fields of the slide as the inspector would: Panel moves to local
            // (0,3,0) at MoveSpeed 0.1.
            Set(slide, "Pivot", panel); Set(slide, "OpenPos", new Vector3(0, 3, 0)); Set(slide, "MoveSpeed", 0.1f);
            Set(door.AddComponent<LegacyDoor>(), "Translation", new[] { slide });

            // An elevator platform up at y 5: its cabin trigger closes the gate, opens the gate below and goes down.
            platform = Make("Platform").transform;
            platform.position = new Vector3(0, 5, 30);
            platform.gameObject.AddComponent<BoxCollider>().size = new Vector3(4, 1, 4);
            gate = Make("Gate", platform).transform;
            gate.localPosition = new Vector3(2, 1.5f, 2);
            var lower = Make("LowerGate");
            lower.transform.position = new Vector3(3, 0, 30);
            lowerPanel = Make("LowerPanel", lower.transform).transform;
            var lowerDoor = lower.AddComponent<FuturisticDoor>();
            lowerDoor.Doors = new[] { lowerPanel };
            lowerDoor.OpenPos = new[] { new Vector3(0, 3, 0) };
            var cabin = Make("Cabin", platform);
            cabin.transform.localPosition = new Vector3(0, 1.5f, 0);
            // The cabin sits at local y 1.5 on the platform at y 5, so its box spans world y 5.5
            // to 7.5 and a hero placed at y 6.5 is inside.
            cabin.AddComponent<BoxCollider>().size = new Vector3(4, 2, 4);
            var elevator = cabin.AddComponent<Elevator>();
            elevator.ElevatorTransform = platform; elevator.Door = gate;
            elevator.TagsDetected = new[] { "Player" };
            // DownPos y 0.5 is where the platform stops, and the descent check waits for y below
            // 0.51. ClosePosDoor is the gate's local position once shut.
            elevator.DownPos = new Vector3(0, 0.5f, 30); elevator.ClosePosDoor = new Vector3(2, 1.5f, 0);
            // The lower gate is sent OpenDoor by name; its FuturisticDoor then slides LowerPanel
            // to (0,3,0).
            elevator.ElevatorDoorDependence = new[] { lower }; elevator.MessageName = "OpenDoor";

            // Ravens perched at A; B is far off.
            var raven = Host.Prefab("Raven");
            var ai = raven.AddComponent<AIRaven>();
            ai.Anim = raven.AddComponent<Animator>();
            ai.Speeds = new[] { 10f };
            ai.RavenSounds = new[] { new AudioClip() };
            var perchA = Make("PerchA").transform; perchA.position = new Vector3(30, 3, -30);
            perchB = Make("PerchB").transform; perchB.position = new Vector3(60, 3, -30);
            ravens = Make("Ravens").AddComponent<AIRavenManager>();
            ravens.Prefab = ai; ravens.InstancePoint = perchA; ravens.RavensQuantity = 3;
            ravens.RavenPoints = new[] { perchA, perchB };

            var machine = Make("SmokeMachine");
            machine.transform.position = new Vector3(-10, 1, 0);
            machine.AddComponent<BoxCollider>().size = new Vector3(4, 4, 4);
            smoke = Make("Smoke", machine.transform).AddComponent<ParticleSystem>();
            Set(machine.AddComponent<SmokeMachine>(), "Particles", new[] { smoke });
            // A clip 2 seconds long: the play count goes from 1 to 2 after two more seconds, so
            // the sound is replayed each clip length while an enemy is inside.
            Set(machine.GetComponent<SmokeMachine>(), "SmokeSounds", new[] { new AudioClip { length = 2 } });

            enemy = Make("Enemy");
            enemy.tag = "Enemy";
            // At z 20 the enemy is outside the smoke box, which spans z -2 to 2.
            enemy.transform.position = new Vector3(-10, 1, 20);
            enemy.AddComponent<CapsuleCollider>();
            enemy.AddComponent<Rigidbody>().isKinematic = true;
        });

        // The hero walks into the door's trigger: it slides open; walking back out, it closes.
        Host.RunSeconds(0.5f);
        Assert.Equal(Vector3.zero, panel.localPosition);
        Host.SetAxis("Horizontal", 1);
        Assert.True(Host.RunUntil(() => Hero.transform.position.x > 9, 5));
        Host.SetAxis("Horizontal", 0);
        // More than two plays while walking from the origin to x 9.
        Assert.True(Hero.GetComponent<AudioSource>().playCount > 2);   // footsteps on the way
        Host.RunSeconds(1.5f);
        Assert.Equal(new Vector3(0, 3, 0), panel.localPosition);
        Host.SetAxis("Horizontal", -1);
        Assert.True(Host.RunUntil(() => Hero.transform.position.x < 4, 5));
        Host.SetAxis("Horizontal", 0);
        Host.RunSeconds(1.5f);
        Assert.Equal(Vector3.zero, panel.localPosition);

        // The hero steps into the elevator: after TimeToDown its gate shuts, the gate below opens and it carries him down.
        Hero.transform.position = new Vector3(0, 6.5f, 30);
        Host.RunSeconds(1);
        // Still at y 5 after one second, as the wait before going down has not passed, yet the
        // hero is already parented to the platform so he rides down with it.
        Assert.Equal(5, platform.position.y, 2);
        Assert.Same(platform, Hero.transform.parent);
        Assert.True(Host.RunUntil(() => platform.position.y < 0.51f, 10));
        Assert.Equal(new Vector3(2, 1.5f, 0), gate.localPosition);
        Assert.Equal(new Vector3(0, 3, 0), lowerPanel.localPosition);
        Host.RunSeconds(0.5f);
        Assert.InRange(Hero.transform.position.y, 1.5f, 2.5f);

        // Perched ravens fly off to the other perch when the hero comes near.
        Assert.Equal(3, ravens.RavenList.Count);
        Assert.True(Host.RunUntil(() => ravens.RavenList.All(r => r.transform.parent == ravens.InstancePoint), 1));
        Host.RunSeconds(5);
        Transform held = ravens.RavenList[0].transform;
        // Where the ravens sit after five seconds is not fixed, so the test finds which perch the
        // first raven is at, puts the hero under it, and expects all three to gather at the other.
        Transform near = Vector3.Distance(held.position, perchB.position) < 2 ? perchB : ravens.InstancePoint;
        Transform far = near == perchB ? ravens.InstancePoint : perchB;
        // Unparented first so he no longer follows the platform.
        Hero.transform.SetParent(null);
        Hero.transform.position = near.position + new Vector3(0, -2, 0);
        Assert.True(Host.RunUntil(() => ravens.RavenList.All(r => Vector3.Distance(r.transform.position, far.position) < 2), 15));
        Assert.True(held.GetComponent<AudioSource>().playCount > 0);

        // The smoke machine emits and sounds while an enemy is inside, and stops when it leaves.
        Assert.False(smoke.enableEmission);
        enemy.transform.position = new Vector3(-10, 1, 0);
        Host.RunSeconds(0.5f);
        Assert.True(smoke.enableEmission);
        Assert.Equal(1, smoke.GetComponentInParent<AudioSource>().playCount);
        Host.RunSeconds(2);
        Assert.Equal(2, smoke.GetComponentInParent<AudioSource>().playCount);
        enemy.transform.position = new Vector3(-10, 1, 20);
        Host.RunSeconds(0.5f);
        Assert.False(smoke.enableEmission);
        Assert.Empty(Errors);
    }

    class ColorNear : IEqualityComparer<Color>
    {
        /// <summary>
        /// Only r, g and b are compared, each within 0.02; alpha is ignored.
        /// </summary>
        public bool Equals(Color a, Color b) { return Mathf.Abs(a.r - b.r) < 0.02f && Mathf.Abs(a.g - b.g) < 0.02f && Mathf.Abs(a.b - b.b) < 0.02f; }
        /// <summary>
        /// Every colour hashes to 0, so near colours are always left for Equals to compare.
        /// </summary>
        public int GetHashCode(Color c) { return 0; }
    }
}
