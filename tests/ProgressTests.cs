/*
 * Drives menu and match scenes through Host to check daily missions, the word mission, trophies,
 * unlock badges, map selection and stage selection from start to finish. Each test registers scene
 * builders that wire real components onto fresh objects. It then loads scenes, runs frames or
 * seconds, sends messages or clicks, and reads back UI text and saved values. State that must
 * outlive a scene load is read back from SerializationManager saves or from statics such as
 * LevelManager.CurrentXp, MapsData and SelectMapMenu.CurrentMap. Because of that, the order of
 * loads inside a test matters.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Daily missions, word mission, trophies, unlock badges, map select and loading screen.
public class ProgressTests : World
{
    public ProgressTests() { SerializationManager.SaveData(true, "TutorialSave"); } // the player has done the menu tutorial

    /// <summary>
    /// Sprites carry only a name, so assertions can identify which sprite a component picked by
    /// reading sprite.name.
    /// </summary>
    static Sprite Spr(string name) { return new Sprite { name = name }; }
    static Scrollbar Bar(string name, Transform parent) { return Make(name, parent).AddComponent<Scrollbar>(); }
    // A prefab asset: active itself, kept under an inactive holder so it never wakes.
    static GameObject Prefab(string name)
    {
        var holder = Make("Assets");
        holder.SetActive(false);
        return Make(name, holder.transform);
    }
    static DynamicPanel Panel(string name, Transform parent = null) { return Make(name, parent).AddComponent<DynamicPanel>(); }

    // The menu's wallet and level, as the "Guard" scene holds them.
    static void Wallet(params Item[][] shop)
    {
        // A camera tagged MainCamera is created first so that menu components that look up the
        // main camera find one.
        var cam = Make("Main Camera"); cam.tag = "MainCamera"; cam.AddComponent<Camera>();
        var im = Make("ItemsManager").AddComponent<ItemsManager>();
        // Each params array becomes one ItemsManager category, and EquipLimits gets one entry per
        // category, so both arrays always have the same length.
        im.Data = shop.Select(items => new ItemsManager.ItemsAndEquiped { Items = items }).ToArray();
        im.EquipLimits = shop.Select(items => 1).ToArray();
        var tutorial = Make("Tutorial").AddComponent<TutorialManager>();
        var dialog = Make("Dialog"); dialog.SetActive(false);
        Set(tutorial, "IManager", im); Set(tutorial, "Dialog", dialog.AddComponent<DialogBox>());
        // Every state sprite is assigned, so the manager has an image to show for each item state.
        im.SpriteCheck = Spr("check"); im.ClearSprite = Spr("clear"); im.SpritePadlock = Spr("padlock"); im.SpriteX = Spr("x");
        Set(im, "SetStartValues", true);
        var lm = Make("LevelManager").AddComponent<LevelManager>();
        // A two-level table, with level 1 ending at 1000 XP and level 2 at 2000, keeps XP rewards
        // in these tests from running past the defined levels.
        Set(lm, "CustomLevel", new[] { new LevelManager.Level { TargetXp = 1000 }, new LevelManager.Level { TargetXp = 2000 } });
        Set(lm, "TextShowLevel", Label("Level", lm.transform)); Set(lm, "TextCurrentXP", Label("Xp", lm.transform));
        Set(lm, "ScrollLevel", Bar("XpBar", lm.transform));
    }
    /// <summary>
    /// Reads the coin total under the same key the game saves it to, so tests compare persisted
    /// coins rather than on-screen text.
    /// </summary>
    static int SavedCoins() { return SerializationManager.LoadData<int>("coinsPath"); }
    static int SavedXp() { return SerializationManager.LoadData<LevelManager.LevelData>("LvlData").XP; }

    // ---------------------------------------------------------------- J13
    static DailyMissionManager.DMission Mission(string name, int icon, int target, int coins, int xp)
    {
        // IconMission indexes Icons(), so 0 is box, 1 is skull, 2 is letter and 3 is power.
        return new DailyMissionManager.DMission { MissionName = name, IconMission = icon, targetQuantity = target, CoinReward = coins, ExperienceReward = xp };
    }
    /// <summary>
    /// Built fresh on each call with the same order, so the menu manager and the match listener
    /// resolve the same icon index to the same sprite name.
    /// </summary>
    static Sprite[] Icons() { return new[] { Spr("box"), Spr("skull"), Spr("letter"), Spr("power") }; }

    /// <summary>
    /// Builds the "Guard" menu with a mission card prefab, a reward effect and two reward popups.
    /// The popups are paired with SpriteReward by index: popup 0 with coin and popup 1 with xp. The
    /// card prefab lives under an inactive holder, so only the clones placed under "Cards" are live
    /// and found by Cards().
    /// </summary>
    static void DailyMenu(params DailyMissionManager.DMission[] pool)
    {
        Wallet();
        var canvas = Make("Canvas");
        var effectPrefab = Prefab("RewardText").AddComponent<TextEffect>();
        effectPrefab.TextShow = Label("Text", effectPrefab.transform);
        var rae = Make("RewardEffect", canvas.transform).AddComponent<RewardActionEffect>();
        Set(rae, "EffectPrefab", effectPrefab); Set(rae, "Parent", canvas.AddComponent<RectTransform>());

        var ra = Make("RewardAction", canvas.transform).AddComponent<RewardAction>();
        ra.BakgroundPanel = Make("Background", canvas.transform);
        ra.SpriteReward = new[] { Spr("coin"), Spr("xp") };
        ra.PanelRewards = new RewardAction.ActionPanels[2];
        // Two popups are built because a claim pays two rewards. The tests click Take0 and Take1,
        // then Close0 and Close1, to finish one claim.
        for (int i = 0; i < 2; i++)
        {
            var popup = Make("RewardPopup" + i, canvas.transform);
            var take = Button("Take" + i, popup.transform);
            var anim = popup.AddComponent<AnimationPanel>();
            anim.Anim = popup.AddComponent<Animator>(); anim.BoolParameterName = new[] { "Open", "Close" }; anim.ActionButton = Button("Close" + i, popup.transform);
            var rp = popup.AddComponent<RewardPanels>(); rp.RewardButton = take;
            ra.PanelRewards[i] = new RewardAction.ActionPanels { AnimPanel = anim, ImageReward = Picture("Icon", popup.transform), TextReward = Label("Value", popup.transform), RewardPanel = rp };
        }

        var card = Prefab("Card").AddComponent<MissionPanel>();
        card.ImageMission = Picture("Icon", card.transform); card.ImageCheck = Picture("Check", card.transform);
        card.TextMissionInfo = Label("Info", card.transform); card.ScrollProgress = Bar("Progress", card.transform);
        card.TextShowProgress = Label("ProgressText", card.transform);
        card.TextCoinReward = Label("Coins", card.transform); card.TextXPReward = Label("XP", card.transform);
        card.RewardButton = Button("Claim", card.transform); card.ImagesButton = new[] { card.RewardButton.image };

        var dm = Make("DailyMissions", canvas.transform).AddComponent<DailyMissionManager>();
        // Setting the minimum and maximum to the pool size asks for a daily set as large as the
        // pool. With a seeded Random, every mission in the pool is then drawn.
        dm.MissionRange = new Vector2(pool.Length, pool.Length);
        dm.Parent = Make("Cards", canvas.transform).AddComponent<RectTransform>();
        dm.MissionP = card; dm.Missions = pool; dm.MissionSprites = Icons();
        // Expects the badge object to exist under this exact name when the manager reads it by
        // field name.
        Set(dm, "ObjectMessage", Make("DailyBadge"));
    }

    /// <summary>
    /// Searches only the "Cards" parent, so the inactive card prefab is never counted.
    /// </summary>
    static MissionPanel[] Cards() { return GameObject.Find("Cards").GetComponentsInChildren<MissionPanel>(); }
    /// <summary>
    /// Single throws if no card, or more than one card, shows that text, so a duplicate mission
    /// name fails the test here.
    /// </summary>
    static MissionPanel Card(string name) { return Cards().Single(c => c.TextMissionInfo.text == name); }

    /// <summary>
    /// Builds the "Map" match scene: a mission-complete popup on the HUD, a listener holding the
    /// same icons, and two event sources that the test drives with SendMessage.
    /// </summary>
    static void DailyMatch()
    {
        var canvas = Make("HUD");
        var cma = Make("MissionComplete", canvas.transform).AddComponent<CompleteMAction>();
        cma.Panel = Panel("Popup", canvas.transform); cma.ImageMission = Picture("Icon", canvas.transform);
        cma.TextMissionName = Label("MissionName", canvas.transform);
        cma.TextCoinReward = Label("Coins", canvas.transform); cma.TextXpReward = Label("XP", canvas.transform);
        var listener = Make("DailyListener").AddComponent<DailyMissionsListener>();
        listener.MissionSprites = Icons();
        Make("Minion").AddComponent<DMissionEvents>().eventType = DMissionEvents.Type.Skull;
        Make("PowerUp").AddComponent<DMissionEvents>().eventType = DMissionEvents.Type.PowerUp;
    }

    [Fact]
    public void J13_daily_missions_advance_in_play_pay_on_claim_and_renew_on_a_new_day()
    {
        // Seeding Unity's Random fixes which missions are drawn, so the card set is the same on
        // every run.
        UnityEngine.Random.InitState(5);
        var skulls = Mission("Kill 2 skulls", 1, 2, 50, 20);
        var powerUps = Mission("Take 2 power-ups", 3, 2, 30, 10);
        Host.RegisterScene("Guard", () => DailyMenu(skulls, powerUps));
        Host.RegisterScene("Map", DailyMatch);
        Host.LoadScene("Guard");
        Host.RunFrames(3);
        // Names are sorted before comparing because card order under the parent follows the random
        // draw.
        Assert.Equal(new[] { "Kill 2 skulls", "Take 2 power-ups" }, Cards().Select(c => c.TextMissionInfo.text).OrderBy(n => n));
        Assert.All(Cards(), c => Assert.Equal("0 / 2", c.TextShowProgress.text));
        Assert.Equal("+50", Card("Kill 2 skulls").TextCoinReward.text);

        Host.LoadScene("Map");
        Host.RunFrames(2);
        // Two kills meet the target of 2, so the skull mission completes during the match and its
        // popup names it.
        GameObject.Find("Minion").SendMessage("SkullKilled");
        GameObject.Find("Minion").SendMessage("SkullKilled");
        // One pickup moves the power-up mission to 1 of 2, which the menu must show after the next
        // load.
        GameObject.Find("PowerUp").SendMessage("PowerUpTaked", (object)0);
        Host.RunFrames(2);
        Assert.Equal("Kill 2 skulls", GameObject.Find("MissionName").GetComponent<Text>().text);

        Host.LoadScene("Guard");
        Host.RunFrames(3);
        Assert.Equal("1 / 2", Card("Take 2 power-ups").TextShowProgress.text);
        // The claim button stays hidden until progress reaches the target.
        Assert.False(Card("Take 2 power-ups").RewardButton.gameObject.activeSelf);
        MissionPanel done = Card("Kill 2 skulls");
        Assert.Equal("2 / 2", done.TextShowProgress.text);
        // Coins and XP are captured before claiming, so the checks below measure only this claim:
        // 50 coins and 20 XP.
        int coins = SavedCoins(), xp = LevelManager.CurrentXp;
        Host.PointerClick(done.RewardButton.gameObject);
        Host.RunFrames(2);
        Assert.Equal("+50", GameObject.Find("RewardPopup0").transform.Find("Value").GetComponent<Text>().text);
        Assert.True(Host.Click("Take0")); Assert.True(Host.Click("Take1"));
        Host.Click("Close0"); Host.Click("Close1");
        Host.RunFrames(3);
        Assert.Equal(coins + 50, SavedCoins());
        Assert.Equal(xp + 20, SavedXp());
        // Unity's bool conversion is false for a destroyed object, so this asserts that the
        // claimed card was removed.
        Assert.False(done);
        Assert.Single(Cards());

        Host.LoadScene("Map");
        Host.RunFrames(2);
        // A second map visit adds the missing pickup and brings power-ups to 2 of 2, so the last
        // card can be claimed.
        GameObject.Find("PowerUp").SendMessage("PowerUpTaked", (object)0);
        Host.LoadScene("Guard");
        Host.RunFrames(3);
        Host.PointerClick(Card("Take 2 power-ups").RewardButton.gameObject);
        Host.RunFrames(1);
        Host.Click("Take0"); Host.Click("Take1"); Host.Click("Close0"); Host.Click("Close1");
        // Seven seconds leave time for the popups and the card removal to finish before the list
        // is checked.
        Host.RunSeconds(7);
        Assert.Empty(Cards());

        // The same day brings no new set, not even on the next launch; the next day does.
        Host.LoadScene("Guard");
        // Reloading on the same day must not generate a new set, even though every mission has
        // been claimed.
        Host.RunSeconds(7);
        Assert.Empty(Cards());
        // Moving the saved generation time back one day is what makes the next load produce a
        // fresh set of two missions, both at 0 of 2.
        SerializationManager.SaveData(DateTime.Now.AddDays(-1), DailyMissionManager.saveTime);
        Host.LoadScene("Guard");
        Host.RunSeconds(7);
        Assert.Equal(2, Cards().Length);
        Assert.All(Cards(), c => Assert.Equal("0 / 2", c.TextShowProgress.text));
    }

    [Fact]
    public void A_daily_set_asking_more_missions_than_the_pool_holds_shows_each_once_and_finds_them_by_name()
    {
        // MissionRange asks for 4 missions from a pool of 3. The test expects the 3 distinct
        // missions, each shown once, and only 3 saved.
        Host.RegisterScene("Guard", () =>
        {
            DailyMenu(Mission("A", 0, 1, 1, 1), Mission("B", 1, 1, 1, 1), Mission("C", 3, 1, 1, 1));
            GameObject.Find("DailyMissions").GetComponent<DailyMissionManager>().MissionRange = new Vector2(4, 4);
        });
        Host.LoadScene("Guard");
        Host.RunFrames(3);
        Assert.Equal(new[] { "A", "B", "C" }, Cards().Select(c => c.TextMissionInfo.text).OrderBy(n => n));
        // "SaveStartGeneration" holds the generated set. Its length shows that the over-large
        // request did not pad the set with repeats.
        Assert.Equal(3, SerializationManager.LoadData<DailyMissionManager.DMission[]>("SaveStartGeneration").Length);
        bool found = false;
        // GetMission is given a fresh DMission with equal fields, not the stored instance. It must
        // still return the saved mission, icon 1 here, and set found to true.
        Assert.Equal(1, DailyMissionManager.GetMission(Mission("B", 1, 1, 1, 1), ref found).IconMission);
        Assert.True(found);
    }

    // ---------------------------------------------------------------- J14
    static void WordMatch()
    {
        // Starts from the daily match scene because the code below finds "HUD" and "DailyListener"
        // by name.
        DailyMatch();
        var gmi = Make("GameManager").AddComponent<GameManagerIsometric>();
        var player = Make("Player"); player.tag = "Player";
        player.AddComponent<SphereCollider>(); player.AddComponent<Rigidbody>().useGravity = false;

        var letter = Prefab("Letter");
        // The letter's trigger collider plus the player's collider and rigidbody let a pickup fire
        // when the test moves the player onto the letter. Gravity is off on both so neither drifts
        // between frames.
        letter.AddComponent<SphereCollider>().isTrigger = true;
        letter.AddComponent<Rigidbody>().useGravity = false;
        letter.AddComponent<LetterObject>(); letter.AddComponent<DMissionEvents>().eventType = DMissionEvents.Type.Letter;
        // DestroyEvents is fetched, not added, so the letter prefab must already carry it once
        // LetterObject is added. A 0.2 s delay removes a picked letter within the 0.5 s the test
        // waits per letter.
        letter.GetComponent<DestroyEvents>().destroyTime = 0.2f;
        var lsm = Make("Letters").AddComponent<LettersSpritesManager>();
        // Sixteen off sprites, sixteen on sprites and sixteen prefabs keep the three arrays the
        // same length. Every prefab is the same letter object.
        lsm.SpriteOffLetters = Enumerable.Range(0, 16).Select(i => Spr("off" + i)).ToArray();
        lsm.SpriteOnLetters = Enumerable.Range(0, 16).Select(i => Spr("on" + i)).ToArray();
        lsm.LetterPrefabs = Enumerable.Repeat(letter.GetComponent<LetterObject>(), 16).ToArray();

        var hud = GameObject.Find("HUD").transform;
        var wm = Make("WordMission", hud).AddComponent<WordMission>();
        wm.parent = Make("LetterRow", wm.transform).AddComponent<GridLayoutGroup>();
        wm.LetterPref = Prefab("LetterImage").AddComponent<Image>();
        wm.CheckMark = Picture("CheckMark", wm.transform); wm.ShowPanel = Panel("WordPanel", hud);
        var listener = GameObject.Find("DailyListener").GetComponent<DailyMissionsListener>();
        listener.PanelWordMission = wm;
        var wc = Make("WordCreator").AddComponent<WordCreator>();
        Set(wc, "WMission", wm); Set(wc, "DailyListener", listener);
        // One spawn point at (5,0,5) means each letter appears there, away from the player at the
        // origin.
        wc.InstancePoints = new[] { Make("Spawn").transform };
        wc.InstancePoints[0].position = new Vector3(5, 0, 5);
    }

    [Fact]
    public void J14_word_letters_spawn_one_at_a_time_light_up_and_complete_the_mission_once()
    {
        UnityEngine.Random.InitState(5);
        var word = Mission("Spell BRAIN", 2, 5, 80, 40);
        // A non-progressive mission with a word target: per this test, letters of BRAIN spawn in
        // the match and completing the word finishes the mission.
        word.word = "BRAIN"; word.IsProgressive = false;
        Host.RegisterScene("Guard", () => DailyMenu(Mission("Kill 3 skulls", 1, 3, 50, 20), word));
        Host.RegisterScene("Map", WordMatch);
        Host.LoadScene("Guard");
        Host.RunFrames(2);
        var set = SerializationManager.LoadData<DailyMissionManager.DMission[]>("SaveStartGeneration");
        // The word mission sits at index 1 of the saved set, the index checked for Complete at the
        // end.
        Assert.Equal("Spell BRAIN", set[1].MissionName);
        int saves = 0;
        // Counts log lines starting "The mission " so the test can assert that completion is
        // reported exactly once.
        Host.Logged += (t, m) => { if (m.StartsWith("The mission ")) saves++; };

        Host.LoadScene("Map");
        Host.RunFrames(2);
        var images = GameObject.Find("LetterRow").GetComponentsInChildren<Image>();
        // One image per letter of the word, all showing off sprites before any pickup.
        Assert.Equal(new[] { "off7", "off4", "off1", "off11", "off14" }, images.Select(i => i.sprite.name));
        Transform player = GameObject.Find("Player").transform;
        string taken = "";
        for (int n = 0; n < 5; n++)
        {
            LetterObject[] letters = UnityEngine.Object.FindObjectsOfType<LetterObject>();
            // Exactly one letter may exist at a time; the next spawns only after the previous one
            // is taken.
            Assert.Single(letters);
            taken += letters[0].letter;
            player.position = letters[0].transform.position;
            Host.RunSeconds(0.1f);
            // The player returns to the origin so it is not already overlapping the spawn point
            // when the next letter appears.
            player.position = Vector3.zero;
            Assert.Equal(n + 1, images.Count(i => i.sprite.name.StartsWith("on")));
            Host.RunSeconds(0.4f);
        }
        // Letters may come in any order, so the taken letters are sorted before being compared
        // with the sorted word.
        Assert.Equal("ABINR", string.Concat(taken.OrderBy(c => c)));
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<LetterObject>());
        Assert.Equal("Spell BRAIN", GameObject.Find("MissionName").GetComponent<Text>().text);
        Host.RunSeconds(1);
        // One extra second passes before counting, so a second completion report would show up
        // here.
        Assert.Equal(1, saves);
        Assert.True(SerializationManager.LoadData<DailyMissionManager.DMission[]>("SaveStartGeneration")[1].Complete);
    }

    // ---------------------------------------------------------------- J15
    // Shop entries as the menu lists them: each with its unlock notice and purchase event.
    static Item[] Shop(string category, params int[] levels)
    {
        // Items are parented under an object named after the category. Each gets a BuyEvent so
        // that buying raises the purchase event the trophy listener counts.
        var list = Make(category).transform;
        return levels.Select((level, n) =>
        {
            var item = Make(category + n, list).AddComponent<Item>();
            item.Name = category + " " + n; item.sprite = Spr(category + n); item.LevelRequire = level;
            item.ButtonItem = Button("Button", item.transform); item.ImageItemState = Picture("State", item.transform);
            item.gameObject.AddComponent<BuyEvent>();
            return item;
        }).ToArray();
    }
    /// <summary>
    /// Builds the unlock-notice list. The row prefab is inactive-held, and UnlockAction fills
    /// "Notices" with clones. The given object receives the unlock message, which is the badge
    /// panel in the badge test.
    /// </summary>
    static UnlockAction Notices(GameObject badges)
    {
        var canvas = Make("NoticeCanvas");
        var row = Prefab("NoticeRow").AddComponent<UItem>();
        row.ImageItem = Picture("Icon", row.transform); row.TextItem = Label("Name", row.transform);
        var ua = Make("UnlockAction", canvas.transform).AddComponent<UnlockAction>();
        ua.Parent = Make("Notices", canvas.transform).AddComponent<RectTransform>(); ua.UIPrefab = row; ua.MessageObject = badges;
        return ua;
    }

    /// <summary>
    /// The first enemy-kill threshold is 2 and the first map threshold is 2, so the small match and
    /// menu in these tests reach them. Most other limits are set high enough that these tests never
    /// reach them.
    /// </summary>
    static readonly TrophyListener.UnlockLimits Limits = new TrophyListener.UnlockLimits
    {
        EnemyKillsTrophy = new[] { 2, 4, 100 }, BossKillsTrophy = new[] { 1, 50, 100 },
        PerfectWavesTrophy = new[] { 1, 50, 100, 200 }, WavesSurviveTrophy = new[] { 1, 50, 100, 200 },
        WeaponBuyTrophy = 100, PowerUpsCTrophy = 100, StuffBuyTrophy = 100,
        ShootPrecisionTrophy = new[] { 100, 200, 300 }, GetExperience = new[] { 1000, 2000, 3000 }, UnlockedMapsTrophy = new[] { 2, 100, 100 },
    };
    // The trophy listener and its popup, in the menu and in each map.
    static void Trophies()
    {
        // ExperienceListener sits on the same object as the trophy listener so that trophy XP
        // rewards reach the saved level data.
        var tl = Make("TrophyListener").AddComponent<TrophyListener>();
        tl.TrophyLimits = Limits;
        tl.gameObject.AddComponent<ExperienceListener>();
        var popup = Make("TrophyPopup");
        var ta = popup.AddComponent<TrophyAction>();
        ta.PanelAction = Panel("Panel", popup.transform); ta.ImageShow = Picture("Icon", popup.transform);
        ta.TextName = Label("TrophyName", popup.transform); ta.TextInfo = Label("Info", popup.transform);
        ta.TextCoins = Label("Coins", popup.transform); ta.TextXP = Label("XP", popup.transform);
    }
    static void TrophyMenu()
    {
        // Ten items at level 0 can all be bought at once by the test.
        Wallet(Shop("Stuff", Enumerable.Repeat(0, 10).ToArray()));
        Notices(Make("Badges"));
        Trophies();
        Make("ItemsListener").AddComponent<ItemsListener>();
        var tm = Make("TrophyManager").AddComponent<TrophyManager>();
        tm.MessageObject = Make("TrophyBadge");
        tm.TrophyProgress = Bar("Progress", tm.transform); tm.TextTProgress = Label("Completed", tm.transform);
        // Twenty-six trophy entries, each paying 10 coins and 5 XP, with one UI item per entry.
        // The completion percentage is therefore based on 26.
        tm.Data = Enumerable.Range(0, 26).Select(i => new TrophyData { name = "Trophy " + i, sprite = Spr("t" + i), CoinReward = 10, ExpReward = 5 }).ToArray();
        tm.TItems = Enumerable.Range(0, 26).Select(i =>
        {
            var ti = Make("TrophyItem" + i, tm.transform).AddComponent<TrophyItem>();
            ti.ImageTrophy = Picture("Icon", ti.transform); ti.TextName = Label("Name", ti.transform);
            ti.TextCoinsR = Label("Coins", ti.transform); ti.TextExpReward = Label("XP", ti.transform);
            return ti;
        }).ToArray();
    }
    /// <summary>
    /// Builds a minimal match: HUD action text and floating-text prefabs, a still player, a
    /// disabled pause menu, a wave system and trophy listeners.
    /// </summary>
    static void TrophyMatch()
    {
        var cam = Make("Main Camera"); cam.tag = "MainCamera"; cam.AddComponent<Camera>();
        var hud = Make("HUD");
        var ga = Make("GameAction", hud.transform).AddComponent<GameAction>();
        ga.SAction = Make("Action", hud.transform).AddComponent<ShowAction>();
        ga.SAction.TextAction = Label("ActionText", hud.transform); ga.SAction.Renderers = new[] { ga.SAction.TextAction.canvasRenderer };
        var aga = Make("AdvancedAction", hud.transform).AddComponent<AdvancedGameAction>();
        aga.Parent = hud.AddComponent<RectTransform>(); aga.textPrefab = Prefab("Notice").AddComponent<ShowUI>();
        aga.textPrefab.transform = aga.textPrefab.gameObject.AddComponent<RectTransform>();
        aga.textPrefab.image = Picture("Icon", aga.textPrefab.transform); aga.textPrefab.text = Label("Text", aga.textPrefab.transform);
        var dyn = Prefab("FloatingText").AddComponent<DynamicText>();
        dyn.Text = Label("Text", dyn.transform); dyn.rigidbody = dyn.gameObject.AddComponent<Rigidbody2D>();
        ga.DynamicObject = dyn; ga.Parent = hud.transform; ga.Forces = new[] { new Vector2(0, 1) };
        var player = Make("Player").AddComponent<PlayerIsometric>();
        player.enabled = false; // the hero stands still: J21 moves it
        Make("GameManager").AddComponent<GameManagerIsometric>().Player = player;
        var pause = Make("Pause").AddComponent<Pause>();
        pause.PanelL = Make("Loader").AddComponent<LoadPanel>();
        pause.enabled = false;

        // Both enemy types give 400 XP per kill through Experience, and the final XP check counts
        // 400 for each of the three kills.
        GameObject Enemy(string name, bool boss)
        {
            var e = Prefab(name);
            e.AddComponent<ObjectID>(); e.AddComponent<WaveEnemy>().IsBoss = boss;
            var xp = e.AddComponent<ExperienceReward>(); xp.ExperiencePB = 100; xp.Experience = 400;
            return e;
        }
        var ws = Make("WaveSystem").AddComponent<WaveSystem>();
        ws.EnemiesPrefab = new[] { Enemy("Zombie", false) }; ws.SpecialEnemiesPrefab = Enemy("Boss", true);
        ws.AdvancedOptions = new WaveSystem.AdvancedSettings { SpawnEffect = Prefab("Smoke"), SpawnPoints = new[] { Make("Spawn").transform } };
        // Wave 1 needs 2 enemies, with no growth per wave. With SpecialNumber 2 the test expects
        // the next wave after one second to bring a single boss.
        ws.CurrentWaveCount = 1; ws.StartRequireEnemies = 2; ws.RequireIncrementPerWave = 0; ws.SpecialNumber = 2; ws.TimeBetweenWaves = 1;
        Trophies();
        // KillEnemyListener and WaveListener feed kills and wave ends to the trophy listener.
        Make("Listeners").AddComponent<KillEnemyListener>().gameObject.AddComponent<WaveListener>();
    }
    /// <summary>
    /// Living enemies are those whose ObjectID health is above zero, whether or not their objects
    /// have been destroyed yet.
    /// </summary>
    static ObjectID[] Alive() { return UnityEngine.Object.FindObjectsOfType<ObjectID>().Where(e => e.Health > 0).ToArray(); }
    /// <summary>
    /// Setting health to zero is how the test kills enemies, leaving death handling to the game
    /// code.
    /// </summary>
    static void KillAll() { foreach (var e in Alive()) e.Health = 0; }

    [Fact]
    public void J15_kills_buys_and_waves_unlock_trophies_that_pay_show_progress_and_are_saved()
    {
        Host.RegisterScene("Guard", TrophyMenu);
        Host.RegisterScene("Map", TrophyMatch);
        Host.LoadScene("Guard");
        Host.RunFrames(2);
        Text completed = GameObject.Find("Completed").GetComponent<Text>(), trophy = GameObject.Find("TrophyName").GetComponent<Text>();
        // The text is read once here and again after buying, so the menu must update it in place.
        Assert.Equal("Completed 0 %", completed.text);
        int coins = SavedCoins();
        foreach (Item item in UnityEngine.Object.FindObjectsOfType<Item>()) item.BuyItem();
        Host.RunFrames(3);
        Assert.Equal("Trophy 16", trophy.text);
        // One of 26 trophies is 3.8%, shown as 3. Seven is 26.9%, shown as 26 below, so the
        // percentage is expected to be rounded down.
        Assert.Equal("Completed 3 %", completed.text);
        // The bought items cost nothing here, so the coin gain of 10 comes only from the one
        // trophy reward.
        Assert.Equal(coins + 10, SavedCoins());
        Assert.Equal(5, SavedXp());

        Host.LoadScene("Map");
        Host.RunSeconds(1);
        // After one second wave 1 has spawned its two zombies. Killing both reaches the first kill
        // threshold of 2.
        KillAll();
        Host.RunFrames(2);
        Assert.Equal("Trophy 0", GameObject.Find("TrophyName").GetComponent<Text>().text);
        Host.RunSeconds(3);
        // Assert.Single returns the sole living enemy, which must be the boss of wave 2.
        Assert.True(Assert.Single(Alive()).GetComponent<WaveEnemy>().IsBoss);
        KillAll();
        Host.RunSeconds(3);
        // Killing the boss ends wave 2, so the wave counter moves on to 3.
        Assert.Equal(3, WaveSystem.WaveS.CurrentWaveCount);
        Assert.Equal("Trophy 23", GameObject.Find("TrophyName").GetComponent<Text>().text);

        Host.LoadScene("Guard");
        Host.RunFrames(2);
        // The Text is looked up again because the reload replaced every menu object.
        completed = GameObject.Find("Completed").GetComponent<Text>();
        Assert.Equal("Completed 26 %", completed.text);
        int[] saved = SerializationManager.LoadData<int[]>(TrophyListener.DataPath);
        // The saved array flags each unlocked trophy with 1. Seven indices match the 26% shown and
        // the seven 5 XP rewards.
        Assert.Equal(new[] { 0, 3, 6, 10, 16, 20, 23 }, Enumerable.Range(0, saved.Length).Where(i => saved[i] == 1));
        // 3 kills × 400 XP + 7 trophies × 5 XP = 1235. The 5 XP from the menu trophy is one of the
        // seven.
        Assert.Equal(3 * 400 + 7 * 5, SavedXp());
    }

    // ---------------------------------------------------------------- J16
    static void BadgeMenu()
    {
        var badges = Make("Badges");
        var uim = badges.AddComponent<UnlockInfoManager>();
        // Four badge panels, each with a counter, are built under "Badges". The tests read them
        // through Badge(i).
        Set(uim, "Activities", Enumerable.Range(0, 4).Select(i =>
        {
            var a = new UnlockInfoManager.Activity();
            var panel = Make("Badge" + i, badges.transform);
            Set(a, "Panel", panel); Set(a, "TextCounter", Label("Count", panel.transform));
            return a;
        }).ToArray());
        // Fields are set by name; the weapons and characters buttons are what the test clicks to
        // clear a badge.
        var trigger = badges.AddComponent<WAndCUnlockTrigger>();
        Set(trigger, "ButtonsWeapons", Button("WeaponsButton", badges.transform));
        Set(trigger, "ButtonCharacter", Button("CharactersButton", badges.transform));
        Notices(badges);
        // Weapons need levels 1, 1 and 3 and the one character needs level 1. At the starting
        // level, the test expects only the three level-1 items to be unlocked and listed.
        Wallet(Shop("Weapon", 1, 1, 3), Shop("Character", 1));
    }
    static string Badge(int i)
    {
        var panel = GameObject.Find("Badges").transform.Find("Badge" + i);
        // An inactive badge reports "hidden" so tests can tell a cleared badge from a zero count.
        return panel.gameObject.activeSelf ? panel.Find("Count").GetComponent<Text>().text : "hidden";
    }

    [Fact]
    public void J16_unlocked_weapons_and_characters_are_listed_counted_on_badges_cleared_and_kept()
    {
        Host.RegisterScene("Guard", BadgeMenu);
        Host.LoadScene("Guard");
        Host.RunFrames(2);
        var rows = GameObject.Find("Notices").GetComponentsInChildren<UItem>().Select(r => r.TextItem.text);
        // Weapon 2 needs level 3 and is not listed. The sorted names keep the check independent of
        // notice order.
        Assert.Equal(new[] { "Character 0", "Weapon 0", "Weapon 1" }, rows.OrderBy(r => r));
        Assert.Equal("2", Badge(2));
        Assert.Equal("1", Badge(3));
        // Saved is the base test class's check for a stored key; the weapons badge state must be
        // kept under "ActivitySave2".
        Assert.True(Saved("ActivitySave2"));

        Host.LoadScene("Guard");
        Host.RunFrames(2);
        // A second load lists nothing new, yet the weapons count of 2 stays on its badge.
        Assert.Empty(GameObject.Find("Notices").GetComponentsInChildren<UItem>());
        Assert.Equal("2", Badge(2));
        // Clicking the weapons button clears that badge.
        Assert.True(Host.Click("WeaponsButton"));
        Assert.Equal("hidden", Badge(2));

        Host.LoadScene("Guard");
        Host.RunFrames(2);
        // The cleared badge stays hidden after a reload, while the untouched characters badge
        // keeps its 1.
        Assert.Equal("hidden", Badge(2));
        Assert.Equal("1", Badge(3));
    }

    // ---------------------------------------------------------------- J17
    static readonly string[] LabTips = { "Lab tip A", "Lab tip B" };
    /// <summary>
    /// Builds the map select menu with a fade, a loader showing tips and progress, and three maps
    /// needing 0, 3 and 6 stars. Tips1 and Tips2 hold placeholder text, so a Laboratory tip drawn
    /// from LabTips can only have come through LoadPanelTranslation.
    /// </summary>
    static void MapMenu()
    {
        var canvas = Make("Canvas");
        var fade = Set(Make("Fade", canvas.transform).AddComponent<FadeManager>(), "Renderers", new[] { Picture("FadeImage", canvas.transform) });
        var loader = Make("Loader");
        var lp = loader.AddComponent<LoadPanel>();
        lp.Tips = new[] { "Cemetery tip A", "Cemetery tip B" };
        lp.Tips1 = new[] { "untranslated", "untranslated" }; lp.Tips2 = new[] { "untranslated", "untranslated" };
        lp.SpritesTip0 = new[] { Spr("tip0"), Spr("tip1") }; lp.SpritesTip1 = lp.SpritesTip0; lp.SpritesTip2 = lp.SpritesTip0;
        lp.TextTip = Label("Tip", loader.transform); lp.ImageTip = Picture("TipImage", loader.transform);
        lp.TextProgress = Label("LoadingText", loader.transform); lp.ScrollProgress = Bar("LoadingBar", loader.transform);
        lp.Renderers = new[] { lp.TextTip.canvasRenderer, lp.ImageTip.canvasRenderer };
        var lpt = loader.AddComponent<LoadPanelTranslation>();
        Set(lpt, "TipsEnglish", lp.Tips); Set(lpt, "Tips2English", LabTips); Set(lpt, "Tips3English", new[] { "House tip A", "House tip B" });

        var menu = Make("MapSelect", canvas.transform);
        var sm = menu.AddComponent<SelectMapMenu>();
        sm.SceneNames = new[] { "Cemetery", "Laboratory", "WhiteHouse" };
        sm.MapDescriptions = new[] { "Graves", "Labs", "Lawns" };
        sm.MapStarsRequire = new[] { 0, 3, 6 };
        sm.FManager = fade; sm.ContentTipsPanel = lp;
        sm.MapsPoints = sm.SceneNames.Select(n => Make(n + "Point").transform).ToArray();
        sm.UIViewSelectedMap = Make("SelectedView", menu.transform).transform;
        sm.panelLock = Make("Lock", menu.transform); sm.InfoPanel = Make("Info", menu.transform); sm.RequirePanel = Make("Require", menu.transform);
        sm.SpritesLock = sm.SceneNames.Select(n => Make(n + "Lock").AddComponent<SpriteRenderer>()).ToArray();
        sm.SpritesMapsIcons = sm.SceneNames.Select(n => Make(n + "Icon").AddComponent<SpriteRenderer>()).ToArray();
        sm.ImageMap = Picture("MapImage", menu.transform); sm.MapsSprites = sm.SceneNames.Select(Spr).ToArray();
        sm.TextMap = Label("MapName", menu.transform); sm.TextMapDescription = Label("MapDescription", menu.transform);
        sm.TextBestWave = Label("BestWave", menu.transform); sm.TextStars = Label("Stars", menu.transform);
        sm.TextRequireStars = Label("RequireStars", menu.transform);
        // Buttons are assigned by field name and created with the same names, so Host.Click can
        // find each one.
        foreach (var b in new[] { "ButtonSelectMap", "ButtonBackSelectMap", "ButtonStart", "ButtonRight", "ButtonLeft", "ButtonInfo" })
            Set(sm, b, Button(b, menu.transform));
        sm.PanelInfo = Panel("InfoPanel", menu.transform);
    }
    /// <summary>
    /// The lock panel's active state is the menu's only lock signal the test reads.
    /// </summary>
    static bool Locked() { return GameObject.Find("MapSelect").transform.Find("Lock").gameObject.activeSelf; }

    [Fact]
    public void J17_map_select_shows_stats_locks_by_stars_and_loads_the_map_with_tips()
    {
        // Earlier matches on the cemetery left their stats, as the map's WaveSystemUI saves them.
        MapsData.AddBestWaveCount(0, 7); MapsData.SetStarsCount(0, 2); MapsData.AddDefeatedEnemies(0, 15);
        // The in-memory entry is overwritten with zeros. The assertions below still expect 7
        // waves, 2 stars and 15 + 5 kills for map 0.
        MapsData.MapsD[0] = new MapsInfo(0, 0, 0, 0);
        Host.RegisterScene("Guard", MapMenu);
        // Each map scene only creates a ground object; the test needs the scene name to become
        // active, not its content.
        foreach (string map in new[] { "Cemetery", "Laboratory", "WhiteHouse" }) Host.RegisterScene(map, () => Make(map + "Ground"));
        Host.LoadScene("Guard");
        Host.RunFrames(3);
        Assert.Equal(new[] { "Cemetery", "Graves", "7", "2" }, new[] { "MapName", "MapDescription", "BestWave", "Stars" }.Select(Text));
        Assert.True(Host.Click("ButtonRight"));
        Host.RunFrames(3);
        Assert.Equal("Laboratory", Text("MapName"));
        // Laboratory requires 3 stars and only 2 are saved, so it is locked and its start click
        // must fail.
        Assert.Equal("Require 3", Text("RequireStars"));
        Assert.True(Locked());
        Assert.False(Host.Click("ButtonStart"));

        Assert.True(Host.Click("ButtonLeft"));
        Host.RunFrames(2);
        Assert.True(Host.Click("ButtonStart"));
        // Slightly over two seconds lets the fade finish, so the tip is fully visible at alpha 1.
        Host.RunSeconds(2.05f);
        Assert.Contains(Text("Tip"), new[] { "Cemetery tip A", "Cemetery tip B" });
        Assert.Equal("Loading...", Text("LoadingText"));
        Assert.Equal(1f, GameObject.Find("Tip").GetComponent<Text>().canvasRenderer.GetAlpha());
        var bar = GameObject.Find("LoadingBar").GetComponent<Scrollbar>();
        float shown = 0;
        // The bar size is sampled every frame while the bar exists, and the wait gives up after 3
        // seconds. The last sampled size must exceed half.
        Assert.True(Host.RunUntil(() => { if (bar) shown = bar.size; return Host.ActiveScene == "Cemetery"; }, 3));
        Assert.True(shown > 0.5f);
        Host.RunFrames(1);
        // The loader is gone once the map scene is active.
        Assert.Null(GameObject.Find("Loader"));

        // The match ends with 5 kills and a star, as its WaveSystemUI saves them once.
        MapsData.AddDefeatedEnemies(SelectMapMenu.CurrentMap, 5); MapsData.AddStarsCount(SelectMapMenu.CurrentMap, 1);
        // One more star gives 3, which meets Laboratory's requirement, and 15 + 5 kills give 20.
        Host.LoadScene("Guard");
        Host.RunFrames(3);
        Assert.Equal(20, MapsData.MapsD[0].DefeatedEnemies);
        Assert.Equal("3", Text("Stars"));
        Host.Click("ButtonRight");
        Host.RunFrames(3);
        Assert.False(Locked());
        Assert.True(Host.Click("ButtonStart"));
        Host.RunSeconds(2.05f);
        // The tip shown for Laboratory comes from LabTips, the second English list.
        Assert.Contains(Text("Tip"), LabTips);
        Assert.True(Host.RunUntil(() => Host.ActiveScene == "Laboratory", 3));
    }

    [Fact]
    public void SelectStage_start_loads_the_shown_stage_scene()
    {
        Host.RegisterScene("Stages", () =>
        {
            var ss = Make("StageSelect").AddComponent<SelectStage>();
            // Two stages are defined; the second shows best wave 2 and loads "Laboratory".
            ss.StageInfo = new[] { new SelectStage.StageArchive { Name = "Graveyard", TargetSceneName = "Cemetery", BestWave = 4 },
                new SelectStage.StageArchive { Name = "Lab", TargetSceneName = "Laboratory", BestWave = 2, Star1 = true } };
            ss.PanelContentImages = Make("Strip", ss.transform).AddComponent<RectTransform>();
            ss.ImagesShowStage = new[] { Picture("Stage0", ss.transform), Picture("Stage1", ss.transform) };
            ss.TextStageName = Label("StageName", ss.transform); ss.TextWave = Label("StageWave", ss.transform);
            ss.ImagesStar = new[] { Picture("Star1", ss.transform), Picture("Star2", ss.transform), Picture("Star3", ss.transform) };
            ss.SelectRightButton = Button("Right", ss.transform); ss.SelectLeftButton = Button("Left", ss.transform);
            ss.StartGameButton = Button("Play", ss.transform); ss.BackButton = Button("Back", ss.transform);
        });
        Host.RegisterScene("Laboratory", () => { });
        Host.LoadScene("Stages");
        Host.RunFrames(1);
        // One step right selects the second stage, so Play must load that stage's target scene.
        Host.Click("Right");
        Host.RunFrames(1);
        Assert.Equal("Wave 2", Text("StageWave"));
        Host.Click("Play");
        Host.RunFrames(1);
        Assert.Equal("Laboratory", Host.ActiveScene);
    }
}
