/*
 * Runs the Guard menu's upgrade flow against a loopback daytime server whose clock is pinned, so
 * network game time is predictable. BuildMenu seeds save data and assembles the menu objects
 * inside Host.Build. AcceptUpgrade then clicks the manager's button and the processor's confirm
 * button. Tests advance host time and check labels, saved data and item levels. The server is
 * created per test instance and disposed before the base World cleanup. Several tests check Timing
 * and NTime arithmetic directly, without a scene.
 */
using System;
using System.Net;
using System.Reflection;
using Daytime;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UpgradeTests : World
{
    /// <summary>
    /// The fixed instant the server reports unless a test swaps Clock; the J10 test checks that
    /// GameTime reproduces it field by field.
    /// </summary>
    static readonly DateTime Noon = new DateTime(2024, 3, 15, 12, 0, 0, DateTimeKind.Utc);
    /// <summary>
    /// Started in the field initializer, so it is listening before any BuildMenu. Clock is a
    /// delegate, so a test may replace it before building, as the November test does.
    /// </summary>
    readonly DaytimeServer daytime = new DaytimeServer(IPAddress.Loopback) { Clock = () => Noon }.Start();
    WeaponsItem rifle;
    WeaponUpgradeItem rifleUpgrade;
    CharacterUpgradeItem soldierUpgrade;
    UpgradeManager upgrades;

    /// <summary>
    /// The server is disposed before the base cleanup runs.
    /// </summary>
    public override void Dispose() { daytime.Dispose(); base.Dispose(); }

    // Gives each unset UI field of a menu component its own element named after it, as the scene wires them.
    static T Wire<T>(T c) where T : Component
    {
        // Walks from the concrete type up to, but not including, MonoBehaviour. DeclaredOnly makes
        // each level report only its own fields, so a private field on a base class is visited
        // once, at the level that declares it.
        for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // Fields already set are left alone, so references assigned by hand survive. Only
                // fields that are public or marked SerializeField, and not NonSerialized, are
                // filled.
                if (f.GetValue(c) != null || !(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsNotSerialized) continue;
                // Qualified by the declaring type. A field UpgradeButton declared on
                // UpgradeProcessor yields "UpgradeProcessor.UpgradeButton", the name Host.Click
                // and Text look up later.
                string name = t.Name + "." + f.Name;
                // GameObject fields get a bare object, and Graphic or Selectable fields get a new
                // object carrying that exact component type. Fields of any other type stay null.
                if (f.FieldType == typeof(GameObject)) f.SetValue(c, Make(name));
                else if (typeof(Graphic).IsAssignableFrom(f.FieldType) || typeof(Selectable).IsAssignableFrom(f.FieldType)) f.SetValue(c, Make(name).AddComponent(f.FieldType));
            }
        return c;
    }

    static Item ShopItem(string name)
    {
        var item = Wire(Make(name).AddComponent<Item>());
        item.Name = name;
        return item;
    }

    // The parts of the "Guard" menu that run upgrades, for a returning player with 500 coins who
    // owns the rifle and the soldier.
    void BuildMenu(int rifleUpgradeSeconds, bool durationPerCount = false)
    {
        // Written before the build so the menu starts from these coins and item records. The coin
        // assertions later start from 500.
        SerializationManager.SaveData(500, ItemsManager.saveDataCoins);
        SerializationManager.SaveData(new ItemSaveData(false, true, false, string.Empty, true), "Item00");
        SerializationManager.SaveData(new ItemSaveData(false, true, false, string.Empty, true), "Item10");
        Host.Build(() =>
        {
            var clock = Make("GameTime").AddComponent<GameTime>();
            // Both the single server and the server list point at loopback, so GameTime can only
            // read the test's daytime server.
            Set(clock, "Server", "127.0.0.1");
            Set(clock, "TimeServers", new[] { "127.0.0.1" });

            Item rifleItem = ShopItem("Rifle"), soldierItem = ShopItem("Soldier");
            rifle = rifleItem.gameObject.AddComponent<WeaponsItem>();
            rifleUpgrade = Wire(rifle.gameObject.AddComponent<WeaponUpgradeItem>());
            rifleUpgrade.UpdateID = "RifleUpgrade";
            rifleUpgrade.DurationPerCount = durationPerCount;
            // Set writes a field by name. A cost of 50 takes the 500 coins to 450, and 30 more for
            // the soldier gives 420.
            Set(rifleUpgrade, "Cost", 50);
            Set(rifleUpgrade, "Duration", rifleUpgradeSeconds);
            soldierItem.gameObject.AddComponent<CharacterItem>();
            soldierUpgrade = Wire(soldierItem.gameObject.AddComponent<CharacterUpgradeItem>());
            soldierUpgrade.UpdateID = "SoldierUpgrade";
            Set(soldierUpgrade, "Cost", 30);
            Set(soldierUpgrade, "Duration", 600);

            var items = Make("ItemsManager").AddComponent<ItemsManager>();
            // EquipLimits and Data pair up by index: weapons at 0, characters at 1.
            items.EquipLimits = new[] { 2, 1 };
            items.Data = new[]
            {
                new ItemsManager.ItemsAndEquiped { Items = new[] { rifleItem } },
                new ItemsManager.ItemsAndEquiped { Items = new[] { soldierItem } },
            };
            var weapons = Wire(Make("WeaponsMenu").AddComponent<WeaponsMenu>());
            weapons.gameObject.AddComponent<ItemsEvent>();
            var characters = Wire(Make("CharacterMenu").AddComponent<CharacterMenu>());
            var processor = Wire(Make("UpgradeProcessor").AddComponent<UpgradeProcessor>());
            processor.ProcessorPanel = Make("UpgradePanel").AddComponent<DynamicPanel>();
            upgrades = Wire(Make("UpgradeManager").AddComponent<UpgradeManager>());
            upgrades.WMenu = weapons;
            upgrades.CMenu = characters;
        });
    }

    /// <summary>
    /// Reads a button field of UpgradeManager by name and returns its GameObject, so tests can
    /// check activeSelf.
    /// </summary>
    GameObject UpgradeButton(string field) { return ((Component)Get(upgrades, field)).gameObject; }

    void AcceptUpgrade(string upgradeButton)
    {
        // One second lets game time arrive and the button show. Then come two clicks, each
        // followed by a frame: the manager's button first, then the processor's confirm button.
        Host.RunSeconds(1);
        Assert.True(UpgradeButton(upgradeButton).activeSelf);
        Host.Click("UpgradeManager." + upgradeButton);
        Host.Frame();
        Host.Click("UpgradeProcessor.UpgradeButton");
        Host.Frame();
    }

    [Fact]
    public void J10_a_weapon_upgrade_on_network_time_finishes_after_its_duration_and_raises_level_and_stats()
    {
        BuildMenu(30);
        // Waits up to one second for the first network reading.
        Assert.True(Host.RunUntil(() => GameTime.currentTime != null, 1f));
        NTime now = GameTime.currentTime;
        Assert.Equal(new[] { 2024, 3, 15, 12, 0, 0 }, new[] { now.year, now.month, now.day, now.hour, now.minutes, now.seconds });

        AcceptUpgrade("UpgradeWeaponButton");
        float started = Time.time;
        Assert.Equal(450, SerializationManager.LoadData<int>(ItemsManager.saveDataCoins));
        // Either 29 or 30 is accepted because part of a second may already have passed. The format
        // is "minutes : seconds left".
        Assert.Matches("^0 : (29|30) left$", Text("UpgradeManager.TextWLeftTime"));
        Assert.Equal(0.2f, GameObject.Find("UpgradeManager.ScrollWTargetDamage").GetComponent<Scrollbar>().size, 3);
        Assert.False(UpgradeButton("UpgradeWeaponButton").activeSelf);

        // Waits up to 40 s, then requires the elapsed time to fall within a second of the 30 s
        // duration.
        Assert.True(Host.RunUntil(() => rifle.Level == 2, 40f));
        Assert.InRange(Time.time - started, 29f, 31f);
        Host.Frame();
        Assert.Equal("Level 2", Text("WeaponsMenu.WeaponLevel"));
        Assert.Equal("40", Text("WeaponsMenu.TextDamageValue"));
        // Values saved after one upgrade. The upgrade record's key is the UpdateID followed by
        // "Data".
        var saved = (WeaponValues)SerializationManager.LoadData(new WeaponValues(), "weaponPrefix0");
        Assert.Equal((40, 2.9f, 145), (saved.damage, saved.fireSpeed, saved.ammo));
        Assert.Equal(1, ((WeaponUpgradeData)SerializationManager.LoadData(new WeaponUpgradeData(), "RifleUpgradeData")).upgradeCount);
        Assert.True(UpgradeButton("UpgradeWeaponButton").activeSelf);
    }

    [Fact]
    public void The_time_left_label_counts_minutes_and_seconds_above_one_minute()
    {
        // 74 s reads as "1 : 13" or "1 : 14". After 15 more seconds about 59 s remain, which reads
        // as "0 : 58" or "0 : 59".
        BuildMenu(74);
        Assert.True(Host.RunUntil(() => GameTime.currentTime != null, 1f));
        AcceptUpgrade("UpgradeWeaponButton");
        Assert.Matches("^1 : (13|14) left$", Text("UpgradeManager.TextWLeftTime"));
        Host.RunSeconds(15);
        Assert.Matches("^0 : (58|59) left$", Text("UpgradeManager.TextWLeftTime"));
    }

    [Theory]
    [InlineData(new[] { 2024, 5, 1, 0, 0, 0 }, new[] { 2024, 3, 1, 0, 0, 0 }, new[] { 0, 2, 0, 0, 0, 0 })]
    [InlineData(new[] { 2024, 4, 5, 0, 0, 0 }, new[] { 2024, 3, 25, 0, 0, 0 }, new[] { 0, 0, 11, 0, 0, 0 })]
    [InlineData(new[] { 2024, 3, 1, 10, 0, 0 }, new[] { 2024, 3, 1, 9, 59, 0 }, new[] { 0, 0, 0, 0, 1, 0 })]
    [InlineData(new[] { 2024, 9, 5, 0, 0, 0 }, new[] { 2024, 8, 25, 0, 0, 0 }, new[] { 0, 0, 11, 0, 0, 0 })]
    public void A_later_stamp_less_an_earlier_one_gives_the_time_between(int[] later, int[] earlier, int[] between)
    {
        // Components subtract with borrowing. From the 25th to the 5th of the next month gives 11
        // days only when the earlier month has 31 days (6 + 5). The second and fourth rows check
        // two such months.
        Timing t = new Timing(later[0], later[1], later[2], later[3], later[4], later[5]) - new Timing(earlier[0], earlier[1], earlier[2], earlier[3], earlier[4], earlier[5]);
        Assert.Equal(between, new[] { t.year, t.month, t.day, t.hour, t.minute, t.second });
    }

    [Fact]
    public void Thirty_and_forty_minutes_add_up_to_an_hour_and_ten()
    {
        // Timing carries 70 minutes into 1 h 10. NTime also carries seconds: 30 + 40 = 70 s gives
        // 1 min 10 s. That extra minute makes 71 minutes, which is 1 h 11.
        Timing t = new Timing(0, 0, 0, 0, 30, 0) + new Timing(0, 0, 0, 0, 40, 0);
        Assert.Equal((1, 10), (t.hour, t.minute));
        NTime n = new NTime(0, 0, 0, 0, 30, 30) + new NTime(0, 0, 0, 0, 40, 40);
        Assert.Equal((1, 11, 10), (n.hour, n.minutes, n.seconds));
    }

    [Fact]
    public void December_and_August_have_31_days()
    {
        var newYearsEve = new Timing(2023, 12, 31, 0, 0, 0);
        // OnBeforeSerialize must leave a 31st day as it is. Adding 15 days to the 20th of a 31-day
        // month gives 35, which becomes day 4 of the next month.
        newYearsEve.OnBeforeSerialize();
        Timing t = new Timing(2024, 8, 20, 0, 0, 0) + new Timing(0, 0, 15, 0, 0, 0);
        Assert.Equal((31, 9, 4), (newYearsEve.day, t.month, t.day));
    }

    [Fact]
    public void The_network_clock_runs_from_the_last_second_of_November_into_December()
    {
        // Replaced before BuildMenu, so the first reading is the last second of a 30-day month.
        // Waiting for seconds to leave 59 means game time has ticked once, which should roll over
        // into the next month at midnight.
        daytime.Clock = () => new DateTime(2024, 11, 30, 23, 59, 59, DateTimeKind.Utc);
        BuildMenu(5);
        Assert.True(Host.RunUntil(() => GameTime.currentTime != null, 1f));
        Assert.True(Host.RunUntil(() => GameTime.currentTime.seconds != 59, 2f));
        NTime now = GameTime.currentTime;
        Assert.Equal(new[] { 2024, 12, 1, 0, 0, 0 }, new[] { now.year, now.month, now.day, now.hour, now.minutes, now.seconds });
    }

    [Fact]
    public void With_DurationPerCount_the_second_upgrade_takes_twice_as_long_for_weapons_and_characters()
    {
        // A saved upgrade count of 1 for each item. With DurationPerCount the 10 s rifle upgrade
        // should take 20 s, and the rifle should reach level 3.
        SerializationManager.SaveData(new WeaponUpgradeData(false, 1, null), "RifleUpgradeData");
        SerializationManager.SaveData(new CharacterUpgradeData(false, 1, null), "SoldierUpgradeData");
        BuildMenu(10, durationPerCount: true);
        Assert.True(Host.RunUntil(() => GameTime.currentTime != null, 1f));

        AcceptUpgrade("UpgradeWeaponButton");
        float started = Time.time;
        Assert.True(Host.RunUntil(() => rifle.Level == 3, 30f));
        Assert.InRange(Time.time - started, 19f, 21f);

        // Set after the build, before accepting. 600 s doubled is 1200 s, so the label shows 19 or
        // 20 minutes.
        soldierUpgrade.DurationPerCount = true;
        AcceptUpgrade("UpgradeCharacterButton");   // twice the soldier's 600 s
        Assert.Matches("^(19|20) : [0-9]+ left$", Text("UpgradeManager.TextCLeftTime"));
    }

    [Fact]
    public void Accepting_a_character_upgrade_after_a_weapon_upgrade_does_not_restart_the_weapon()
    {
        BuildMenu(5);
        Assert.True(Host.RunUntil(() => GameTime.currentTime != null, 1f));
        AcceptUpgrade("UpgradeWeaponButton");
        Assert.True(Host.RunUntil(() => rifle.Level == 2, 10f));

        // The weapon upgrade has already finished here. Both costs are deducted once: 500 − 50 −
        // 30 = 420.
        AcceptUpgrade("UpgradeCharacterButton");
        Assert.True(soldierUpgrade.UpgradePanel.activeSelf);
        Assert.False(rifleUpgrade.isUpgrading);
        Assert.Equal(500 - 50 - 30, SerializationManager.LoadData<int>(ItemsManager.saveDataCoins));
    }

    [Fact]
    public void A_weapon_upgrade_without_an_upgrade_panel_still_finishes()
    {
        BuildMenu(5);
        // Cleared after the build. The test requires the upgrade to finish with no logged errors.
        Set(rifleUpgrade, "UpgradePanel", null);   // optional, as Start allows
        Assert.True(Host.RunUntil(() => GameTime.currentTime != null, 1f));
        AcceptUpgrade("UpgradeWeaponButton");
        Assert.True(Host.RunUntil(() => rifle.Level == 2, 10f));
        Assert.Empty(Errors);
    }

    [Fact]
    public void After_a_finished_upgrade_a_relaunch_offers_the_upgrade_button_again()
    {
        BuildMenu(5);
        Assert.True(Host.RunUntil(() => GameTime.currentTime != null, 1f));
        AcceptUpgrade("UpgradeWeaponButton");
        Assert.True(Host.RunUntil(() => rifle.Level == 2, 10f));

        // The host resets with SaveDir and a new launch begins. The second BuildMenu rewrites
        // coins and item records but not RifleUpgradeData, so the finished upgrade's record
        // carries over from the first run.
        Host.Reset(SaveDir);
        NewLaunch();
        BuildMenu(5);
        Host.RunSeconds(1);
        Assert.True(UpgradeButton("UpgradeWeaponButton").activeSelf);
    }
}
