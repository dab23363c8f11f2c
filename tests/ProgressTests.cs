using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Issue 13: daily missions, word mission, trophies, unlock badges, map select and loading screen.
public class ProgressTests : World
{
    public ProgressTests()
    {
        // A fresh launch: the game's statics start from their declared values.
        LevelManager.CurrentXp = 0; LevelManager.CurrentLevel = 1;
        MapsData.MapsD = new[] { new MapsInfo(0, 0, 0, 0), new MapsInfo(0, 0, 0, 0), new MapsInfo(0, 0, 0, 0) };
        SelectMapMenu.CurrentMap = 0;
    }

    // Leaves through a scene load, so OnDestroy takes the handlers off the game's static events.
    public override void Dispose()
    {
        Host.RegisterScene("Quit", () => { });
        Host.LoadScene("Quit");
        base.Dispose();
    }

    static Text Txt(string name, Transform parent) { return Make(name, parent).AddComponent<Text>(); }
    static Image Img(string name, Transform parent) { return Make(name, parent).AddComponent<Image>(); }
    static Button Btn(string name, Transform parent)
    {
        var go = Make(name, parent);
        var b = go.AddComponent<Button>();
        b.image = go.AddComponent<Image>();
        return b;
    }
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
    static void Wallet()
    {
        var cam = Make("Main Camera"); cam.tag = "MainCamera"; cam.AddComponent<Camera>();
        var im = Make("ItemsManager").AddComponent<ItemsManager>();
        Set(im, "Data", new ItemsManager.ItemsAndEquiped[0]); Set(im, "EquipLimits", new int[0]);
        Set(im, "Settings", new ItemsManager.AdvancedSettings()); Set(im, "SetStartValues", true);
        var lm = Make("LevelManager").AddComponent<LevelManager>();
        Set(lm, "CustomLevel", new[] { new LevelManager.Level { TargetXp = 1000 }, new LevelManager.Level { TargetXp = 2000 } });
        Set(lm, "TextShowLevel", Txt("Level", lm.transform)); Set(lm, "TextCurrentXP", Txt("Xp", lm.transform));
        Set(lm, "ScrollLevel", Bar("XpBar", lm.transform));
    }
    static int SavedCoins() { return SerializationManager.LoadData<int>("coinsPath"); }
    static int SavedXp() { return SerializationManager.LoadData<LevelManager.LevelData>("LvlData").XP; }

    // ---------------------------------------------------------------- J13
    static DailyMissionManager.DMission Mission(string name, int icon, int target, int coins, int xp)
    {
        return new DailyMissionManager.DMission { MissionName = name, IconMission = icon, targetQuantity = target, CoinReward = coins, ExperienceReward = xp };
    }
    static Sprite[] Icons() { return new[] { Spr("box"), Spr("skull"), Spr("letter"), Spr("power") }; }

    static void DailyMenu(params DailyMissionManager.DMission[] pool)
    {
        Wallet();
        var canvas = Make("Canvas");
        var effectPrefab = Prefab("RewardText").AddComponent<TextEffect>();
        effectPrefab.TextShow = Txt("Text", effectPrefab.transform);
        var rae = Make("RewardEffect", canvas.transform).AddComponent<RewardActionEffect>();
        Set(rae, "EffectPrefab", effectPrefab); Set(rae, "Parent", canvas.AddComponent<RectTransform>());

        var ra = Make("RewardAction", canvas.transform).AddComponent<RewardAction>();
        ra.BakgroundPanel = Make("Background", canvas.transform);
        ra.SpriteReward = new[] { Spr("coin"), Spr("xp") };
        ra.PanelRewards = new RewardAction.ActionPanels[2];
        for (int i = 0; i < 2; i++)
        {
            var popup = Make("RewardPopup" + i, canvas.transform);
            var take = Btn("Take" + i, popup.transform);
            var anim = popup.AddComponent<AnimationPanel>();
            anim.Anim = popup.AddComponent<Animator>(); anim.BoolParameterName = new[] { "Open", "Close" }; anim.ActionButton = Btn("Close" + i, popup.transform);
            var rp = popup.AddComponent<RewardPanels>(); rp.RewardButton = take;
            ra.PanelRewards[i] = new RewardAction.ActionPanels { AnimPanel = anim, ImageReward = Img("Icon", popup.transform), TextReward = Txt("Value", popup.transform), RewardPanel = rp };
        }

        var card = Prefab("Card").AddComponent<MissionPanel>();
        card.ImageMission = Img("Icon", card.transform); card.ImageCheck = Img("Check", card.transform);
        card.TextMissionInfo = Txt("Info", card.transform); card.ScrollProgress = Bar("Progress", card.transform);
        card.TextShowProgress = Txt("ProgressText", card.transform);
        card.TextCoinReward = Txt("Coins", card.transform); card.TextXPReward = Txt("XP", card.transform);
        card.RewardButton = Btn("Claim", card.transform); card.ImagesButton = new[] { card.RewardButton.image };

        var dm = Make("DailyMissions", canvas.transform).AddComponent<DailyMissionManager>();
        dm.MissionRange = new Vector2(pool.Length, pool.Length);
        dm.Parent = Make("Cards", canvas.transform).AddComponent<RectTransform>();
        dm.MissionP = card; dm.Missions = pool; dm.MissionSprites = Icons();
        Set(dm, "ObjectMessage", Make("DailyBadge"));
    }

    static MissionPanel[] Cards() { return GameObject.Find("Cards").GetComponentsInChildren<MissionPanel>(); }
    static MissionPanel Card(string name) { return Cards().Single(c => c.TextMissionInfo.text == name); }

    static void DailyMatch()
    {
        var canvas = Make("HUD");
        var cma = Make("MissionComplete", canvas.transform).AddComponent<CompleteMAction>();
        cma.Panel = Panel("Popup", canvas.transform); cma.ImageMission = Img("Icon", canvas.transform);
        cma.TextMissionName = Txt("MissionName", canvas.transform);
        cma.TextCoinReward = Txt("Coins", canvas.transform); cma.TextXpReward = Txt("XP", canvas.transform);
        var listener = Make("DailyListener").AddComponent<DailyMissionsListener>();
        listener.MissionSprites = Icons();
        Make("Minion").AddComponent<DMissionEvents>().eventType = DMissionEvents.Type.Skull;
        Make("PowerUp").AddComponent<DMissionEvents>().eventType = DMissionEvents.Type.PowerUp;
    }

    [Fact]
    public void J13_daily_missions_advance_in_play_pay_on_claim_and_renew_on_a_new_day()
    {
        UnityEngine.Random.InitState(5);
        var skulls = Mission("Kill 2 skulls", 1, 2, 50, 20);
        var powerUps = Mission("Take 2 power-ups", 3, 2, 30, 10);
        Host.RegisterScene("Guard", () => DailyMenu(skulls, powerUps));
        Host.RegisterScene("Map", DailyMatch);
        Host.LoadScene("Guard");
        Host.RunFrames(3);
        Assert.Equal(new[] { "Kill 2 skulls", "Take 2 power-ups" }, Cards().Select(c => c.TextMissionInfo.text).OrderBy(n => n));
        Assert.All(Cards(), c => Assert.Equal("0 / 2", c.TextShowProgress.text));
        Assert.Equal("+50", Card("Kill 2 skulls").TextCoinReward.text);

        Host.LoadScene("Map");
        Host.RunFrames(2);
        GameObject.Find("Minion").SendMessage("SkullKilled");
        GameObject.Find("Minion").SendMessage("SkullKilled");
        GameObject.Find("PowerUp").SendMessage("PowerUpTaked", (object)0);
        Host.RunFrames(2);
        Assert.Equal("Kill 2 skulls", GameObject.Find("MissionName").GetComponent<Text>().text);

        Host.LoadScene("Guard");
        Host.RunFrames(3);
        Assert.Equal("1 / 2", Card("Take 2 power-ups").TextShowProgress.text);
        Assert.False(Card("Take 2 power-ups").RewardButton.gameObject.activeSelf);
        MissionPanel done = Card("Kill 2 skulls");
        Assert.Equal("2 / 2", done.TextShowProgress.text);
        int coins = SavedCoins(), xp = LevelManager.CurrentXp;
        Host.PointerClick(done.RewardButton.gameObject);
        Host.RunFrames(2);
        Assert.Equal("+50", GameObject.Find("RewardPopup0").transform.Find("Value").GetComponent<Text>().text);
        Assert.True(Host.Click("Take0")); Assert.True(Host.Click("Take1"));
        Host.Click("Close0"); Host.Click("Close1");
        Host.RunFrames(3);
        Assert.Equal(coins + 50, SavedCoins());
        Assert.Equal(xp + 20, SavedXp());
        Assert.False(done);
        Assert.Single(Cards());

        Host.LoadScene("Map");
        Host.RunFrames(2);
        GameObject.Find("PowerUp").SendMessage("PowerUpTaked", (object)0);
        Host.LoadScene("Guard");
        Host.RunFrames(3);
        Host.PointerClick(Card("Take 2 power-ups").RewardButton.gameObject);
        Host.RunFrames(1);
        Host.Click("Take0"); Host.Click("Take1"); Host.Click("Close0"); Host.Click("Close1");
        Host.RunSeconds(7);
        Assert.Empty(Cards());

        // The same day brings no new set, not even on the next launch; the next day does.
        Host.LoadScene("Guard");
        Host.RunSeconds(7);
        Assert.Empty(Cards());
        SerializationManager.SaveData(DateTime.Now.AddDays(-1), DailyMissionManager.saveTime);
        Host.LoadScene("Guard");
        Host.RunSeconds(7);
        Assert.Equal(2, Cards().Length);
        Assert.All(Cards(), c => Assert.Equal("0 / 2", c.TextShowProgress.text));
    }

    // ---------------------------------------------------------------- J14
    static void WordMatch()
    {
        DailyMatch();
        var gmi = Make("GameManager").AddComponent<GameManagerIsometric>();
        var player = Make("Player"); player.tag = "Player";
        player.AddComponent<SphereCollider>(); player.AddComponent<Rigidbody>().useGravity = false;

        var letter = Prefab("Letter");
        letter.AddComponent<SphereCollider>().isTrigger = true;
        letter.AddComponent<Rigidbody>().useGravity = false;
        letter.AddComponent<LetterObject>(); letter.AddComponent<DMissionEvents>().eventType = DMissionEvents.Type.Letter;
        letter.GetComponent<DestroyEvents>().destroyTime = 0.2f;
        var lsm = Make("Letters").AddComponent<LettersSpritesManager>();
        lsm.SpriteOffLetters = Enumerable.Range(0, 16).Select(i => Spr("off" + i)).ToArray();
        lsm.SpriteOnLetters = Enumerable.Range(0, 16).Select(i => Spr("on" + i)).ToArray();
        lsm.LetterPrefabs = Enumerable.Repeat(letter.GetComponent<LetterObject>(), 16).ToArray();

        var hud = GameObject.Find("HUD").transform;
        var wm = Make("WordMission", hud).AddComponent<WordMission>();
        wm.parent = Make("LetterRow", wm.transform).AddComponent<GridLayoutGroup>();
        wm.LetterPref = Prefab("LetterImage").AddComponent<Image>();
        wm.CheckMark = Img("CheckMark", wm.transform); wm.ShowPanel = Panel("WordPanel", hud);
        var listener = GameObject.Find("DailyListener").GetComponent<DailyMissionsListener>();
        listener.PanelWordMission = wm;
        var wc = Make("WordCreator").AddComponent<WordCreator>();
        Set(wc, "WMission", wm); Set(wc, "DailyListener", listener);
        wc.InstancePoints = new[] { Make("Spawn").transform };
        wc.InstancePoints[0].position = new Vector3(5, 0, 5);
    }

    [Fact]
    public void J14_word_letters_spawn_one_at_a_time_light_up_and_complete_the_mission_once()
    {
        UnityEngine.Random.InitState(5);
        var word = Mission("Spell BRAIN", 2, 5, 80, 40);
        word.word = "BRAIN"; word.IsProgressive = false;
        Host.RegisterScene("Guard", () => DailyMenu(Mission("Kill 3 skulls", 1, 3, 50, 20), word));
        Host.RegisterScene("Map", WordMatch);
        Host.LoadScene("Guard");
        Host.RunFrames(2);
        var set = SerializationManager.LoadData<DailyMissionManager.DMission[]>("SaveStartGeneration");
        Assert.Equal("Spell BRAIN", set[1].MissionName);
        int saves = 0;
        Host.Logged += (t, m) => { if (m.StartsWith("The mission ")) saves++; };

        Host.LoadScene("Map");
        Host.RunFrames(2);
        var images = GameObject.Find("LetterRow").GetComponentsInChildren<Image>();
        Assert.Equal(new[] { "off7", "off4", "off1", "off11", "off14" }, images.Select(i => i.sprite.name));
        Transform player = GameObject.Find("Player").transform;
        string taken = "";
        for (int n = 0; n < 5; n++)
        {
            LetterObject[] letters = UnityEngine.Object.FindObjectsOfType<LetterObject>();
            Assert.Single(letters);
            taken += letters[0].letter;
            player.position = letters[0].transform.position;
            Host.RunSeconds(0.1f);
            player.position = Vector3.zero;
            Assert.Equal(n + 1, images.Count(i => i.sprite.name.StartsWith("on")));
            Host.RunSeconds(0.4f);
        }
        Assert.Equal("ABINR", string.Concat(taken.OrderBy(c => c)));
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<LetterObject>());
        Assert.Equal("Spell BRAIN", GameObject.Find("MissionName").GetComponent<Text>().text);
        Host.RunSeconds(1);
        Assert.Equal(1, saves);
        Assert.True(SerializationManager.LoadData<DailyMissionManager.DMission[]>("SaveStartGeneration")[1].Complete);
    }
}
