/*
 * Drives the shop, gem exchange, level and match-loadout features through a simulated host. Each
 * test builds a scene in code, clicks buttons by object name, and checks texts, static balances
 * and saved data. Add and Wire build components with their inspector references as named children,
 * so a field such as TextItemName on WeaponSlot0 becomes the clickable or readable object
 * "WeaponSlot0.TextItemName". Shop assembles the Guard menu that most tests register, and Buy
 * walks one purchase through the item button, the menu's action button and the processor's buy
 * button. Load reads back what the game saved under a key.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class EconomyTests : World
{
    // Adds a component as a scene holds it, with the references an inspector shows wired: each empty
    // UI field gets a child object named "<object>.<field>".
    static T Add<T>(string name, Transform parent = null) where T : Component { return Wire(Make(name, parent).AddComponent<T>()); }
    /// <summary>
    /// Walks the component's own class and each base class up to MonoBehaviour, taking only the
    /// fields declared at each level so none is visited twice. A field is filled only when it is a
    /// single (non-array) reference that is still null and serialized: public and not
    /// NonSerialized, or private with SerializeField. For example, a GameObject field PanelLock on
    /// "Locker" receives a new child named "Locker.PanelLock".
    /// </summary>
    static T Wire<T>(T c) where T : Component
    {
        for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                Type ft = f.FieldType;
                // The null check keeps any reference the component already holds, so wiring the
                // same component a second time adds nothing.
                if (ft.IsArray || f.GetValue(c) != null || f.IsNotSerialized || !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                if (ft == typeof(GameObject)) f.SetValue(c, Make(c.name + "." + f.Name, c.transform));
                else if (ft.Namespace == "UnityEngine.UI" || ft == typeof(RectTransform) || ft == typeof(DynamicPanel))
                    f.SetValue(c, Make(c.name + "." + f.Name, c.transform).AddComponent(ft));
            }
        // Returning the component lets Add and ItemOf chain their setup onto it.
        return c;
    }

    static T Load<T>(string pathID) { return SerializationManager.LoadData<T>(pathID); }

    // The shop of the "Guard" menu: wallet, buy panel, weapon and character menus, their items and
    // equip slots, and the loadout kept for the match. Prefabs live under an inactive kept object.
    static void Shop(int coins, int gems)
    {
        var assets = Make("Assets");
        // While this object is inactive, the prefabs under it are inactive in the hierarchy, so
        // their components do not update in the menu. DontDestroyOnLoad keeps them across the
        // scene change in the match test, which clones HeroPlayer.
        assets.SetActive(false);
        UnityEngine.Object.DontDestroyOnLoad(assets);

        // The unlock notice is given to UnlockAction as its UI prefab and sits with the other
        // prefabs under the inactive assets.
        Add<UnlockAction>("UnlockAction").UIPrefab = Add<UItem>("Notice", assets.transform);
        var im = Add<ItemsManager>("ItemsManager");
        im.IProcessor = Add<ItemProcessor>("ItemProcessor");
        // With SetStartValues on, the wallet is seeded from StartCoins and StartGems, so Shop(100,
        // 10) starts with 100 coins.
        im.SetStartValues = true;
        im.StartCoins = coins;
        im.StartGems = gems;
        // There is one limit per category of Data, in the same order: two weapon slots, matching
        // the two weapon EquipItems below, and one character slot.
        im.EquipLimits = new[] { 2, 1 };
        Add<WeaponsMenu>("WeaponsMenu").gameObject.AddComponent<ItemsEvent>();
        Add<CharacterMenu>("CharacterMenu");

        var ge = Add<GameEquiped>("GameEquiped");
        // The slot index is the category (0 for weapons, 1 for characters) and the order is its
        // position; the first weapon slot's save is read as "Equiped00".
        ge.EquipedWeapon = new[] { Slot("WeaponSlot0", 0, 0), Slot("WeaponSlot1", 0, 1) };
        ge.EquipedCharacter = Slot("CharacterSlot", 1, 0);
        // There is one character prefab. Its three Weapon children line up with the IndexPrefab
        // values 0, 1 and 2 given to Rifle, Laser and Cannon.
        ge.CharacterPrefab = new[] { HeroPrefab(assets.transform) };

        var hero = Add<CharacterItem>("Hero");
        hero.Health = 150;
        hero.Speed = 7;
        // The hero is priced at 5 and switched to gems, so buying it takes 10 gems down to 5 and
        // leaves the coins alone.
        Item heroItem = ItemOf(hero, "Hero", 5, 0);
        heroItem.MoneyType = Item.Types.Gems;
        // Category 0 holds the weapons and category 1 the hero. The tests read the item saves as
        // category then item index: Rifle is "Item00", Cannon is "Item02" and Hero is "Item10".
        im.Data = new[]
        {
            new ItemsManager.ItemsAndEquiped { Items = new[] { Gun("Rifle", 60, 0, 25, 4, 100), Gun("Laser", 40, 1, 40, 2, 200), Gun("Cannon", 500, 2, 90, 1, 50) }, EquipedI = ge.EquipedWeapon },
            new ItemsManager.ItemsAndEquiped { Items = new[] { heroItem }, EquipedI = new[] { ge.EquipedCharacter } },
        };
    }
    /// <summary>
    /// Builds an equip slot whose own button unequips it, so clicking "&lt;name&gt;.ButtonAction"
    /// empties the slot, as the first test does before re-equipping.
    /// </summary>
    static EquipItem Slot(string name, int index, int order)
    {
        var slot = Add<EquipItem>(name);
        slot.EquipIndex = index;
        slot.EquipOrder = order;
        slot.ButtonAction.onClick.AddListener(slot.Unequip);   // the slot's button, wired in the scene
        return slot;
    }
    /// <summary>
    /// Sets the stats on the weapon item and returns its Item entry. The price is in coins unless
    /// MoneyType is changed, as it is for the hero.
    /// </summary>
    static Item Gun(string name, int price, int prefab, int damage, float fireSpeed, int ammo)
    {
        var gun = Add<WeaponsItem>(name);
        gun.Damage = damage;
        gun.FireSpeed = fireSpeed;
        gun.Ammo = ammo;
        return ItemOf(gun, name, price, prefab);
    }
    /// <summary>
    /// Wires the Item found on c's object so that its own UI fields exist as named children, such
    /// as "Rifle.ButtonItem", which the tests click.
    /// </summary>
    static Item ItemOf(Component c, string name, int price, int prefab)
    {
        Item item = Wire(c.GetComponent<Item>());
        item.Name = name;
        item.Price = price;
        item.IndexPrefab = prefab;
        return item;
    }
    /// <summary>
    /// The returned PlayerIsometric goes into CharacterPrefab. Its object lies under the inactive
    /// assets, and the match test finds a clone of it named "HeroPlayer(Clone)" as the player.
    /// </summary>
    static PlayerIsometric HeroPrefab(Transform assets)
    {
        var go = Make("HeroPlayer", assets);
        var player = go.AddComponent<PlayerIsometric>();
        var anims = go.AddComponent<PlayerIAnimations>();
        anims.Anim = go.AddComponent<Animator>();
        // There are three Weapon children, one for each gun's prefab index.
        go.AddComponent<ChangeOfWeapons>().Weapons = new[] { Make("Gun0", go.transform).AddComponent<Weapon>(), Make("Gun1", go.transform).AddComponent<Weapon>(), Make("Gun2", go.transform).AddComponent<Weapon>() };
        return player;
    }
    /// <summary>
    /// Selects the item, opens the processor through the menu's action button, checks that the
    /// processor shows this item, and confirms. Both clicks must land; Click returns false for a
    /// button that cannot be clicked, which the Cannon case relies on. The closing second lets the
    /// purchase settle before callers read the balances.
    /// </summary>
    static void Buy(string item, string menu)
    {
        Host.Click(item + ".ButtonItem");
        Host.Frame();
        Assert.True(Host.Click(menu + ".ActionButton"));
        Host.Frame();
        Assert.Equal(item, Text("ItemProcessor.TextItemName"));
        Assert.True(Host.Click("ItemProcessor.ButtonBuy"));
        Host.RunSeconds(1);
    }

    [Fact]
    public void J07_weapons_are_bought_with_coins_and_equipped_characters_with_gems()
    {
        // Registering the builder makes LoadScene run Shop every time Guard loads.
        Host.RegisterScene("Guard", () => Shop(100, 10));
        Host.LoadScene("Guard");
        Host.RunSeconds(1);
        Assert.Equal(100, ItemsManager.Coins);

        // Before any purchase, the action button offers "Buy" for the selected weapon.
        Host.Click("Rifle.ButtonItem");
        Host.Frame();
        Assert.Equal("Buy", Text("WeaponsMenu.TextActionButton"));
        Buy("Rifle", "WeaponsMenu");
        // 100 coins minus the Rifle's 60 leaves 40, both in the static balance and in the
        // "coinsPath" save.
        Assert.Equal(40, ItemsManager.Coins);
        Assert.Equal(40, Load<int>("coinsPath"));
        Assert.True(Load<ItemSaveData>("Item00").Bought);
        // The bought weapon goes straight into the first weapon slot, whose name label now reads
        // Rifle.
        Assert.Equal("Rifle", Text("WeaponSlot0.TextItemName"));

        // Cleared from its slot, the bought weapon is equipped again by the action button.
        Host.Click("WeaponSlot0.ButtonAction");
        Host.Frame();
        Assert.Equal("", Text("WeaponSlot0.TextItemName"));
        Assert.Equal("Equip", Text("WeaponsMenu.TextActionButton"));
        Host.Click("WeaponsMenu.ActionButton");
        Host.Frame();
        Assert.Equal("Rifle", Text("WeaponSlot0.TextItemName"));
        // The re-equip is saved as Use on the first weapon slot's data.
        Assert.True(Load<EquipedData>("Equiped00").Use);
        Assert.False(Saved(""));

        // 500 coins against 40: the buy button stays hidden and nothing is paid.
        Host.Click("Cannon.ButtonItem");
        Host.Frame();
        Host.Click("WeaponsMenu.ActionButton");
        Host.Frame();
        Assert.Equal("Cannon", Text("ItemProcessor.TextItemName"));
        Assert.False(Host.Click("ItemProcessor.ButtonBuy"));
        Host.Click("ItemProcessor.ButtonCancel");
        Host.RunSeconds(0.5f);
        // Cancelling leaves the coins at 40 and the Cannon's save marked as not bought.
        Assert.Equal(40, ItemsManager.Coins);
        Assert.False(Load<ItemSaveData>("Item02").Bought);

        // The hero is paid in gems: 10 minus 5 leaves 5, while the coins stay at 40.
        Buy("Hero", "CharacterMenu");
        Assert.Equal(5, ItemsManager.Gems);
        Assert.Equal(40, ItemsManager.Coins);
        Assert.True(Load<ItemSaveData>("Item10").Bought);
        Assert.Equal("Hero", Text("CharacterSlot.TextItemName"));
    }

    [Fact]
    public void J07_an_equipped_weapon_keeps_its_slot_after_a_relaunch_and_sends_its_upgraded_stats()
    {
        SerializationManager.SaveData(true, "TutorialSave");   // the menu tutorial is done: quitting keeps the shop's saves
        // Builds the shop plus a TutorialManager whose Dialog field gets a DialogBox. The same
        // builder runs on both launches, so the rebuilt scene matches the first one.
        Action guard = () => { Shop(100, 10); Set(Add<TutorialManager>("TutorialManager"), "Dialog", Add<DialogBox>("Dialog")); };
        Host.RegisterScene("Guard", guard);
        Host.LoadScene("Guard");
        Host.RunSeconds(1);
        Buy("Rifle", "WeaponsMenu");
        SerializationManager.SaveData(new WeaponValues(40, 2.9f, 145), "weaponPrefix0");   // as a finished upgrade saves it

        // Resets the host against SaveDir and starts a new launch; the rebuilt scene then reads
        // what the first launch saved.
        Host.Reset(SaveDir);
        NewLaunch();
        Host.RegisterScene("Guard", guard);
        Host.LoadScene("Guard");
        Host.RunFrames(2);
        // The equipped Rifle's damage is the saved upgrade's 40, not the 25 it was built with.
        Assert.Equal(40, Load<GameEquipData>("ManagerEquiped").WParameters[0].Damage);
    }

    [Fact]
    public void A_shop_category_of_eleven_weapons_runs_clean_and_ten_added_coins_reach_the_wallet()
    {
        Host.RegisterScene("Guard", () =>
        {
            Shop(100, 10);
            var im = GameObject.Find("ItemsManager").GetComponent<ItemsManager>();
            // Range(3, 8) yields 3 through 10, which adds Gun3 to Gun10 to the three shop weapons
            // for eleven in category 0.
            im.Data[0].Items = im.Data[0].Items.Concat(Enumerable.Range(3, 8).Select(i => Gun("Gun" + i, 30, 0, 10, 1, 50))).ToArray();
        });
        Host.LoadScene("Guard");
        Host.RunSeconds(1);
        // Building and running the larger category must log no error.
        Assert.Empty(Errors);
        Assert.Equal(100, ItemsManager.Coins);

        // AddCoins goes through the manager instance; two seconds later, both the balance and the
        // save show 100 + 10 = 110.
        ItemsManager.IManager.AddCoins(10);
        Host.RunSeconds(2);
        Assert.Equal(110, ItemsManager.Coins);
        Assert.Equal(110, Load<int>("coinsPath"));
    }

    [Fact]
    public void A_second_purchase_while_the_balance_still_counts_down_is_refused()
    {
        // The wallet starts at 90 coins: the Rifle's 60 leaves 30.
        Host.RegisterScene("Guard", () => Shop(90, 10));
        Host.LoadScene("Guard");
        Host.RunSeconds(1);
        foreach (string gun in new[] { "Rifle", "Laser" })   // 60 then 40 coins, a few frames apart
        {
            Host.Click(gun + ".ButtonItem");
            Host.Frame();
            Host.Click("WeaponsMenu.ActionButton");
            Host.Frame();
            Host.Click("ItemProcessor.ButtonBuy");
            // Only a frame passes between the two purchases, well inside the second that Buy would
            // otherwise wait.
            Host.Frame();
        }
        Host.RunSeconds(2);
        // Only the Rifle is paid for and marked bought; the Laser's attempt changes neither the
        // balance nor its save.
        Assert.Equal(30, Load<int>("coinsPath"));
        Assert.Equal(30, ItemsManager.Coins);
        Assert.True(Load<ItemSaveData>("Item00").Bought);
        Assert.False(Load<ItemSaveData>("Item01").Bought);
    }

    /// <summary>
    /// Builds a weapon for the cash shop: the WeaponItem and the ShopItem on its object are both
    /// wired, and each gun costs 30.
    /// </summary>
    static WeaponItem ShopGun(string name)
    {
        var gun = Add<WeaponItem>(name);
        gun.WeaponName = name;
        Wire(gun.GetComponent<ShopItem>()).ItemPrice = 30;
        return gun;
    }

    [Fact]
    public void J08_cash_buys_shop_weapons_and_only_two_can_be_equipped()
    {
        WeaponItemManager shop = null;
        Host.Build(() =>
        {
            // Cash starts at 100; three guns at 30 each leave the 10 read at the end.
            Add<GeneralGameManager>("GeneralGameManager").Cash = 100;
            var buy = Add<BuyProcessor>("BuyProcessor");
            // Parenting ButtonBuy under BuyProcessorPanel makes the button show and hide together
            // with that panel.
            buy.ButtonBuy.transform.SetParent(buy.BuyProcessorPanel.transform, false);
            shop = Add<WeaponItemManager>("WeaponShop");
            shop.BuyProcessor = buy;
            shop.ButtonAction.gameObject.AddComponent<Image>();
            shop.WeaponItems = new[] { ShopGun("Gun0"), ShopGun("Gun1"), ShopGun("Gun2") };
        });
        Host.RunFrames(2);
        // After two frames, cash and prices are shown with a "$" suffix.
        Assert.Equal("100$", Text("GeneralGameManager.TextShowCash"));
        Assert.Equal("30$", Text("Gun0.TextPrice"));

        // Each gun is selected and bought through the processor, then equipped; the third gun is
        // only bought.
        foreach (string gun in new[] { "Gun0", "Gun1", "Gun2" })
        {
            Host.Click(gun + ".ButtonSelectWeaponItem");
            Host.Frame();
            Assert.Equal("Buy", Text("WeaponShop.TextAction"));
            Host.Click("WeaponShop.ButtonAction");
            Host.Frame();
            Assert.True(Host.Click("BuyProcessor.ButtonBuy"));
            Host.RunFrames(2);
            // Gun2 is not equipped, because Gun0 and Gun1 already fill both weapon slots.
            if (gun == "Gun2") break;
            Assert.Equal("Equip", Text("WeaponShop.TextAction"));
            Assert.True(shop.ButtonUpgradeDamage.gameObject.activeSelf);   // hidden while it was not bought
            Host.Click("WeaponShop.ButtonAction");
            Host.Frame();
        }
        Assert.Equal("10$", Text("GeneralGameManager.TextShowCash"));
        Assert.Equal("Gun0", Text("WeaponShop.TextEquipedWeapon1Name"));
        Assert.Equal("Gun1", Text("WeaponShop.TextEquipedWeapon2Name"));
        // Both slots are full: the third weapon, bought, is offered no Equip.
        Assert.False(Host.Click("WeaponShop.ButtonAction"));
        Host.Frame();
        Assert.False(GameObject.Find("Gun2").GetComponent<ShopItem>().Equiped);
    }

    [Fact]
    public void J09_two_gems_become_1040_coins_after_the_confirm_and_none_without_gems()
    {
        Host.Build(() =>
        {
            // The wallet starts with 0 coins and 2 gems.
            var im = Add<ItemsManager>("ItemsManager");
            im.SetStartValues = true;
            im.StartCoins = 0;
            im.StartGems = 2;
            var exchange = Add<ExchangeManager>("Exchange");
            var confirm = Add<GenericProcessor>("Confirm");
            // The exchange goes through Confirm. Confirm's message points at the exchange object,
            // with Accept and Cancel as its two entries, which the later click on
            // Confirm.ButtonAccept relies on.
            Set(exchange, "GProcessor", confirm);
            Set(exchange, "OpenButtons", new[] { Make("OpenExchange").AddComponent<Button>() });
            var message = new Message();
            Set(confirm, "DataMessage", message);
            Set(message, "ObjectM", exchange.gameObject);
            Set(message, "ActiveMessage", "Accept");
            Set(message, "UnactiveMessage", "Cancel");
        });
        Host.RunSeconds(1);
        Assert.Equal(2, ItemsManager.Gems);

        Host.Click("OpenExchange");
        // After two Add clicks for the two gems, the coin label reads 1040.
        Host.Click("Exchange.Add");
        Host.RunFrames(3);
        Host.Click("Exchange.Add");
        Host.RunFrames(3);
        Assert.Equal("1040", Text("Exchange.TextCoinsValue"));
        Assert.True(Host.Click("Exchange.ButtonConvert"));
        Host.Frame();
        Assert.True(Host.Click("Confirm.ButtonAccept"));
        Host.RunSeconds(2);
        // Accepting spends both gems and credits the 1040 coins, which are saved as well.
        Assert.Equal(1040, ItemsManager.Coins);
        Assert.Equal(0, ItemsManager.Gems);
        Assert.Equal(1040, Load<int>("coinsPath"));

        // With no gems left, Add leaves nothing to convert and the convert button cannot be
        // clicked, so both balances stay the same.
        Host.Click("Exchange.Add");
        Host.RunFrames(3);
        Assert.False(Host.Click("Exchange.ButtonConvert"));
        Host.RunSeconds(1);
        Assert.Equal(1040, ItemsManager.Coins);
        Assert.Equal(0, ItemsManager.Gems);
    }

    [Fact]
    public void J11_xp_past_the_target_levels_up_shows_the_popup_saves_and_opens_the_lock()
    {
        LevelLocker locker = null;
        NextLevelUnlocked popup = null;
        Host.Build(() =>
        {
            // Builds three levels with targets of 200, 500 and 900 XP.
            Add<LevelManager>("LevelManager").CustomLevel = new[] { new LevelManager.Level { TargetXp = 200 }, new LevelManager.Level { TargetXp = 500 }, new LevelManager.Level { TargetXp = 900 } };
            popup = Add<NextLevelUnlocked>("NextLevel");
            locker = Add<LevelLocker>("Locker");
            // The lock requires level 2, so it shows until the first level-up.
            locker.LevelRequire = 2;
        });
        Host.RunFrames(2);
        Assert.Equal("Level 1", Text("LevelManager.TextShowLevel"));
        Assert.False(popup.Panel.activeSelf);
        Assert.True(locker.PanelLock.activeSelf && locker.TextLock.enabled);
        Assert.Equal("Require level 2", locker.TextLock.text);

        // 250 XP passes the first target of 200, giving level 2; the XP label then shows the next
        // target, 500.
        LevelManager.AddXp(250);
        Host.Frame();
        Assert.Equal("Level 2", Text("LevelManager.TextShowLevel"));
        Assert.Equal("250 Xp / 500 Xp", Text("LevelManager.TextCurrentXP"));
        Assert.True(popup.Panel.activeSelf);
        Assert.Equal("Level 2", popup.TextTargetLevel.text);
        // The level reached is saved under LvlData, and the level-2 lock opens.
        Assert.Equal(2, Load<LevelManager.LevelData>("LvlData").Lvl);
        Assert.False(locker.PanelLock.activeSelf);
    }

    [Fact]
    public void J11_enough_xp_reaches_the_last_level_and_its_target()
    {
        Host.Build(() =>
        {
            // Builds four targets. 1500 XP passes all of them, so the level stops at the fourth
            // and the label shows 1500 against its 1300.
            Add<LevelManager>("LevelManager").CustomLevel = new[] { 150, 400, 800, 1300 }.Select(xp => new LevelManager.Level { TargetXp = xp }).ToArray();
            Add<NextLevelUnlocked>("NextLevel");
        });
        Host.Frame();
        LevelManager.AddXp(1500);
        Host.RunFrames(4);
        Assert.Equal("Level 4", Text("LevelManager.TextShowLevel"));
        Assert.Equal("1500 Xp / 1300 Xp", Text("LevelManager.TextCurrentXP"));
    }

    [Fact]
    public void J12_the_equipped_character_and_weapons_go_into_the_match()
    {
        Host.RegisterScene("Guard", () => Shop(100, 10));
        // The match scene has a single spawn point at (3, 0, 4); only the player's x and z are
        // checked against it.
        Host.RegisterScene("Cementery", () =>
        {
            var gm = Add<GameManagerIsometric>("GameManager");
            var em = Add<EquipedManager>("EquipedManager");
            em.GM = gm;
            em.playerUI = new[] { new EquipedManager.PlayerUI { name = "Hero" } };
            em.PlayerSpawnPoints = new[] { Make("Spawn").transform };
            em.PlayerSpawnPoints[0].position = new Vector3(3, 0, 4);
        });
        SelectMapMenu.StaticSceneNames = new[] { "Cementery" };
        Host.LoadScene("Guard");
        Host.RunSeconds(1);
        // Rifle and Laser fill the two weapon slots, and the hero fills the character slot.
        Buy("Rifle", "WeaponsMenu");
        Buy("Laser", "WeaponsMenu");
        Buy("Hero", "CharacterMenu");

        SceneManager.LoadScene("Cementery");
        Host.RunFrames(3);
        // The player is a clone of the hero prefab and carries the hero item's Health of 150 and
        // Speed of 7.
        PlayerIsometric player = GameManagerIsometric.GManagerI.Player;
        Assert.Equal("HeroPlayer(Clone)", player.name);
        Assert.Equal(new Vector2(3, 4), new Vector2(player.transform.position.x, player.transform.position.z));
        Assert.Equal(150, player.Health);
        Assert.Equal(150, player.TotalHealth);
        Assert.Equal(7f, player.MoveSpeed);
        Weapon[] weapons = player.GetComponent<ChangeOfWeapons>().Weapons;
        // Damage is as built. The fire rates are 1/4 = 0.25 and 1/2 = 0.5 from FireSpeed 4 and 2.
        // Loaded and spare bullets add up to the ammo: 30 + 70 = 100 and 60 + 140 = 200.
        Assert.Equal((25, 0.25f, 30, 70), (weapons[0].Damage, weapons[0].FireRate, weapons[0].Bullets, weapons[0].BulletsInCartridge));
        Assert.Equal((40, 0.5f, 60, 140), (weapons[1].Damage, weapons[1].FireRate, weapons[1].Bullets, weapons[1].BulletsInCartridge));
        Assert.Equal("Hero", Text("GameManager.TextPlayrName"));
        // The HUD shows the hero's name, the first gun's 30 loaded bullets and full health.
        Assert.Equal("30", Text("GameManager.TextBullets"));
        Assert.Equal("100 %", Text("GameManager.TextHealth"));
        Assert.True(GameObject.Find("EquipedManager.ButtonChangeWeapons").activeSelf);
    }
}
