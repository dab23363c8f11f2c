/*
 * Runs whole match flows: the constructor registers the menu and map builders, and Play saves a
 * starting wallet, loads the menu, then loads the map, which runs BuildMap. BuildMap reads
 * heroStart and withGemRevive, so a test sets them before Play, and it counts its runs in
 * mapBuilds. The hero starts at z 60, where the tests expect it to die, or at z 5, and the tests
 * then click panels, press keys and read the wallet, the HUD and the ad counters. Objects are
 * looked up by name each time because every load replaces them.
 */
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

// J30-J32: a match scene ("Map1") as the isometric maps join it: the hero in the arena's damage zone,
// the game manager with RewardVideo, the ad managers, Pause with its panels and the loader, and the
// menu ("Guard") with the wallet.
public class MatchFlowTests : World
{
    /// <summary>
    /// Incremented on every Map1 load, including the one the restart button makes.
    /// </summary>
    int mapBuilds;
    Vector3 heroStart;
    bool withGemRevive;

    /// <summary>
    /// xUnit makes a new instance per test, so each registered builder reads that test's fields.
    /// </summary>
    public MatchFlowTests()
    {
        Host.RegisterScene("Guard", () => Make("Items").AddComponent<ItemsManager>());
        Host.RegisterScene("Map1", BuildMap);
    }

    // The menu loads the saved wallet, then the player picks the map.
    void Play(int coins, int gems, Vector3 hero)
    {
        // Saved under ItemsManager's keys before the menu scene loads.
        SerializationManager.SaveData(coins, ItemsManager.saveDataCoins);
        SerializationManager.SaveData(gems, ItemsManager.saveDataGems);
        heroStart = hero;
        Host.LoadScene("Guard");
        // A frame in each scene lets its objects start before the next load.
        Host.Frame();
        Host.LoadScene("Map1");
        Host.Frame();
    }

    static Message Receiver(GameObject target, string message)
    {
        // Set returns its target, so the two calls chain into one Message aimed at target with
        // message.
        return Set(Set(new Message(), "ObjectM", target), "ActiveMessage", message);
    }

    void BuildMap()
    {
        mapBuilds++;
        var floor = Make("Floor");
        floor.transform.position = new Vector3(0, -0.5f, 0);
        // A unit BoxCollider scaled to 300 × 1 × 300 covers both start points.
        floor.transform.localScale = new Vector3(300, 1, 300);
        floor.AddComponent<BoxCollider>();

        var hero = Make("Player");
        hero.tag = "Player";
        // Set by Play just before the load.
        hero.transform.position = heroStart;
        hero.AddComponent<CapsuleCollider>();
        var player = hero.AddComponent<PlayerIsometric>();
        var fx = Make("ReviveFX");
        // The effect template is parked 50 units under the floor; a revive clones it at the hero,
        // seen in J30 as one "ReviveFX(Clone)".
        fx.transform.position = new Vector3(0, -50, 0);
        var reviveEffect = hero.AddComponent<PlayerReviveEffect>();
        Set(reviveEffect, "InstanceEffect", fx);
        Set(reviveEffect, "InstancePoint", hero.transform);

        var hud = Make("Canvas");
        var gamePlay = Make("GamePlayPanel", hud.transform);
        var manager = Make("GameManager");
        var gmi = manager.AddComponent<GameManagerIsometric>();
        gmi.Player = player;
        gmi.ScrollHealth = Make("HealthBar", gamePlay.transform).AddComponent<Scrollbar>();
        gmi.TextHealth = Label("HealthText", gamePlay.transform);
        gmi.TextCoins = Label("CoinsText", gamePlay.transform);
        gmi.TextGems = Label("GemsText", gamePlay.transform);

        var videoPanel = Make("RewardVideoPanel", hud.transform);
        var rewardVideo = manager.AddComponent<RewardVideo>();
        Set(rewardVideo, "PanelRewardVideo", videoPanel);
        Set(rewardVideo, "FillImage", Picture("VideoFill", videoPanel.transform));
        Set(rewardVideo, "ButtonPlayVideoReward", Button("PlayVideoButton", videoPanel.transform));
        Set(rewardVideo, "ButtonSkip", Button("SkipVideoButton", videoPanel.transform));
        // The reward is wired to the manager object and "Revive" through Receiver.
        Set(rewardVideo, "ObjectReciveRevive", new[] { Receiver(manager, "Revive") });

        var ads = Make("Ads");
        Set(ads.AddComponent<GoogleAdsManager>(), "Reciver", manager);
        var unityAds = ads.AddComponent<AdsUnityManager>();
        Set(unityAds, "ObjectResult", manager);
        // The Unity Ads manager is given the manager object and the "AdRewarded" message.
        Set(unityAds, "Message", "AdRewarded");
        // 10 s for the interstitial, which J32's pause timings play against.
        Set(ads.AddComponent<Interstitial>(), "TimeToShow", 10f);
        ads.AddComponent<Banner>();
        ads.AddComponent<TestAds>();

        var waves = Make("Waves").AddComponent<WaveSystem>();
        // Disabled, so no wave runs during these tests.
        waves.enabled = false;
        var arena = Make("Arena");
        var center = Make("Center");
        var point = Make("PathPoint");
        point.transform.position = new Vector3(0, 1, 0);
        arena.AddComponent<RevivePlayerAdjust>();
        // WaveRestriction is not added here; the line relies on it being present once
        // RevivePlayerAdjust is on the arena.
        var zone = arena.GetComponent<WaveRestriction>();
        Set(zone, "Center", center.transform);
        Set(zone, "InstancePointParent", arena.transform);
        // The single path point sits at (0, 1, 0), where J30 expects the revived hero.
        Set(zone, "Points", new[] { point.transform });

        var camera = Make("Camera");
        camera.AddComponent<Camera>();
        var joystick = Make("MoveJoystick", hud.transform);
        // Pausing hides these joysticks and disables the hero component; J31 checks both.
        hud.AddComponent<PauseJoysticks>().Joysticks = new[] { joystick };
        hud.AddComponent<PauseObject>().Components = new Behaviour[] { player };

        var loader = Make("Loader");
        var panelL = loader.AddComponent<LoadPanel>();
        panelL.Renderers = new[] { Picture("LoaderBackground", loader.transform).canvasRenderer };
        panelL.TextTip = Label("Tip", loader.transform);
        panelL.ImageTip = Picture("TipImage", loader.transform);
        panelL.TextProgress = Label("Progress", loader.transform);
        panelL.ScrollProgress = Make("ProgressBar", loader.transform).AddComponent<Scrollbar>();
        panelL.Tips = new[] { "Stay inside the zone" };
        panelL.SpritesTip0 = new Sprite[1];

        var pausePanel = Make("PausePanel", hud.transform);
        var gameOver = Make("GameOverPanel", hud.transform);
        var pause = Make("Pause").AddComponent<Pause>();
        // Restart reloads this scene, which adds to mapBuilds.
        pause.SceneName = "Map1";
        pause.CameraBlur = camera.AddComponent<Blur>();
        pause.PanelL = panelL;
        pause.GamePlayPanel = gamePlay;
        pause.PausePanel = pausePanel;
        pause.PanelOptions = Make("OptionsPanel", pausePanel.transform);
        pause.PanelGameOver = gameOver;
        pause.PanelCenterPause = Make("Center", pausePanel.transform).AddComponent<RectTransform>();
        pause.PanelOptionsPause = Make("Options", pausePanel.transform).AddComponent<RectTransform>();
        pause.ButtonPause = Button("PauseButton", gamePlay.transform);
        pause.ButtonResume = new[] { Button("ResumeButton", pausePanel.transform) };
        pause.ButtonOptions = Button("OptionsButton", pausePanel.transform);
        pause.ButtonBackOptions = Button("BackButton", pausePanel.transform);
        pause.ButtonExit = new[] { Button("ExitButton", pausePanel.transform) };
        pause.ResetButton = Button("RestartButton", gameOver.transform);

        // Read at build time, so a test must set it before Play.
        if (withGemRevive)
        {
            var revivePanel = Make("GemRevivePanel", hud.transform);
            var revive = manager.AddComponent<ReviveSystem>();
            Set(revive, "PanelRevive", revivePanel);
            Set(revive, "ImageFill", Picture("GemFill", revivePanel.transform));
            Set(revive, "TextPrice", Label("Price", revivePanel.transform));
            Set(revive, "ButtonBuyRevive", Button("BuyReviveButton", revivePanel.transform));
            Set(revive, "ButtonSkip", Button("SkipReviveButton", revivePanel.transform));
            Set(revive, "ObjectReciveRevive", new[] { Receiver(manager, "Revive") });
        }
    }

    /// <summary>
    /// Looked up by name on each use, so it refers to the hero of the scene loaded now.
    /// </summary>
    static PlayerIsometric Hero { get { return GameObject.Find("Player").GetComponent<PlayerIsometric>(); } }
    /// <summary>
    /// GameObject.Find returns only active objects, so this tells whether a panel is shown.
    /// </summary>
    static bool Shown(string name) { return GameObject.Find(name) != null; }

    [Fact]
    public void J30_dead_hero_watches_the_rewarded_video_and_is_revived_full_at_the_arena_centre()
    {
        Play(0, 0, new Vector3(0, 1, 60));   // outside the arena's zone: it hurts

        // From z 60 the hero must die within 5 s.
        Assert.True(Host.RunUntil(() => Hero.Dead, 5));
        Assert.False(Shown("RewardVideoPanel"));
        // The panel opens after a delay, within 1.5 s of death, not at once.
        Assert.True(Host.RunUntil(() => Shown("RewardVideoPanel"), 1.5f));
        var fill = GameObject.Find("VideoFill").GetComponent<Image>();
        Host.RunSeconds(1);
        // One second after the panel opens, its fill lies between 0.7 and 0.9.
        Assert.InRange(fill.fillAmount, 0.7f, 0.9f);

        Assert.True(Host.Click("PlayVideoButton"));
        Host.Frame();

        // One Google reward video shown.
        Assert.Equal(1, RewardBasedVideoAd.ShowCount);
        Assert.False(Hero.Dead);
        Assert.Equal(Hero.TotalHealth, Hero.Health);
        Assert.Equal(new Vector3(0, 1, 0), Hero.transform.position);
        Assert.False(Shown("RewardVideoPanel"));
        Assert.Single(Host.Objects, o => o.name == "ReviveFX(Clone)");
        // Three more seconds at (0, 1, 0) leave Health at 100 and bring no game over.
        Host.RunSeconds(3);
        Assert.Equal(100, Hero.Health);
        Assert.False(Shown("GameOverPanel"));
    }

    [Fact]
    public void Gem_revive_costs_one_gem_then_two_and_takes_them_from_the_wallet()
    {
        withGemRevive = true;
        Advertisement.NoFill = true;   // no Unity Ads video: the gem offer shows
        Play(0, 5, new Vector3(0, 1, 60));

        Assert.True(Host.RunUntil(() => Shown("GemRevivePanel"), 5));
        Host.Frame();
        // The first gem revive costs 1.
        Assert.Equal("1", GameObject.Find("Price").GetComponent<Text>().text);
        Assert.True(Host.Click("BuyReviveButton"));
        Host.Frame();
        Assert.Equal(100, Hero.Health);
        // 5 − 1 = 4.
        Assert.Equal(4, ItemsManager.Gems);

        // Sent back out to z 60 to die a second time.
        Hero.transform.position = new Vector3(0, 1, 60);
        Assert.True(Host.RunUntil(() => Shown("GemRevivePanel"), 5));
        Host.Frame();
        Assert.Equal("2", GameObject.Find("Price").GetComponent<Text>().text);
        Assert.True(Host.Click("BuyReviveButton"));
        Host.Frame();
        Assert.False(Hero.Dead);
        // 4 − 2 = 2, and the same count is what was saved.
        Assert.Equal(2, ItemsManager.Gems);
        Assert.Equal(2, SerializationManager.LoadData<int>(ItemsManager.saveDataGems));
    }

    [Fact]
    public void J30_after_a_video_revive_the_next_death_offers_the_gem_revive()
    {
        withGemRevive = true;   // both offers: the Unity Ads video is ready, so the first death offers the video
        Play(0, 5, new Vector3(0, 1, 60));
        Assert.True(Host.RunUntil(() => Shown("RewardVideoPanel"), 5));
        Assert.True(Host.Click("PlayVideoButton"));
        Host.Frame();
        Assert.False(Hero.Dead);

        Hero.transform.position = new Vector3(0, 1, 60);
        Assert.True(Host.RunUntil(() => Shown("GemRevivePanel"), 5));
        Host.Frame();
        // The price is 2 here, not the 1 of a first gem revive, so the earlier video revive counts
        // toward it.
        Assert.Equal("2", Text("Price"));
        Assert.True(Host.Click("BuyReviveButton"));
        Host.Frame();
        Assert.False(Hero.Dead);
        // 5 − 2 = 3.
        Assert.Equal(3, ItemsManager.Gems);
    }

    [Fact]
    public void J30_video_revive_restores_the_heros_own_total_health()
    {
        Play(0, 0, new Vector3(0, 1, 60));
        // Set after the map has loaded, before the hero dies.
        Hero.TotalHealth = Hero.Health = 160;   // an equipped hero, set as EquipedManager does
        Assert.True(Host.RunUntil(() => Shown("RewardVideoPanel"), 10));
        Assert.True(Host.Click("PlayVideoButton"));
        Host.Frame();
        Assert.Equal(160, Hero.Health);
        // 160 of 160 shows as 100 %.
        Assert.Equal("100 %", Text("HealthText"));
    }

    [Fact]
    public void J31_pause_resume_exit_banks_the_match_once_restart_and_game_over()
    {
        Play(100, 5, new Vector3(0, 1, 5));
        var gmi = GameManagerIsometric.GManagerI;
        // The match earns 30 coins and 2 gems.
        gmi.AddCoins(30);
        gmi.AddGems(2);

        Assert.True(Host.Click("PauseButton"));
        Host.Frame();
        Assert.True(gmi.GamePause);
        Assert.True(Shown("PausePanel"));
        Assert.False(Shown("GamePlayPanel"));
        Assert.False(Hero.enabled);
        Assert.False(Shown("MoveJoystick"));
        Assert.True(GameObject.Find("Camera").GetComponent<Blur>().enabled);
        Assert.True(Host.Click("ResumeButton"));
        Host.Frame();
        Assert.False(gmi.GamePause);
        Assert.True(Hero.enabled);
        Assert.True(Shown("MoveJoystick"));

        Host.Click("PauseButton");
        Host.Frame();
        Assert.True(Host.Click("ExitButton"));
        Assert.True(Host.RunUntil(() => Host.ActiveScene == "Guard", 3));
        Host.Frame();
        // 100 + 30 coins and 5 + 2 gems: the match's earnings are banked on exit.
        Assert.Equal(130, ItemsManager.Coins);
        Assert.Equal(7, ItemsManager.Gems);
        // The loader is gone once the menu is active.
        Assert.False(Shown("Loader"));

        // A second match earns nothing: the gems of the first are not banked again.
        Host.LoadScene("Map1");
        Host.Frame();
        Host.Click("PauseButton");
        Host.Frame();
        Host.Click("ExitButton");
        Assert.True(Host.RunUntil(() => Host.ActiveScene == "Guard", 3));
        Host.Frame();
        Assert.Equal(130, ItemsManager.Coins);
        Assert.Equal(7, ItemsManager.Gems);

        // Game over comes GameOverTime after the hero dies; Restart reloads the map.
        Host.LoadScene("Map1");
        Host.Frame();
        Hero.ApplyDamage(100);
        Host.Frame();
        Assert.True(Hero.Dead);
        // Still not over 0.8 s after the death, over by 1.2 s.
        Host.RunSeconds(0.8f);
        Assert.False(GameManagerIsometric.GManagerI.gameOverState);
        Host.RunSeconds(0.4f);
        Assert.True(GameManagerIsometric.GManagerI.gameOverState);
        Host.Frame();
        Assert.True(Shown("GameOverPanel"));
        Assert.True(Host.Click("RestartButton"));
        Host.Frame();
        // Map1 was built by Play, the second match, the third and the restart: 4 runs.
        Assert.Equal(4, mapBuilds);
        Assert.Equal("Map1", Host.ActiveScene);
        Assert.False(Hero.Dead);
    }

    [Fact]
    public void J32_ad_rewards_reach_their_receiver_and_every_third_pause_shows_an_interstitial()
    {
        Play(0, 0, new Vector3(0, 1, 5));
        var ads = GameObject.Find("Ads");

        // Health 100 − 60 = 40, restored to 100 by the Unity Ads reward under placement id
        // "rewardedVideo".
        Hero.ApplyDamage(60);
        ads.GetComponent<AdsUnityManager>().ShowRewardVideo();
        Assert.Equal(100, Hero.Health);
        Assert.Equal("rewardedVideo", Advertisement.LastPlacementId);

        Hero.ApplyDamage(60);
        // The Google reward restores Health to 100 the same way.
        ads.GetComponent<GoogleAdsManager>().ShowRewardVideo();
        Assert.Equal(100, Hero.Health);

        Host.PressKey(KeyCode.A);
        Host.Frame();
        // Pressing A leads to a lower-case "rewardedvideo" placement id.
        Assert.Equal("rewardedvideo", Advertisement.LastPlacementId);

        // Each loop pauses, waits 2 frames, resumes and waits 1.5 s, so pause i comes about (i −
        // 1) × 1.5 s in: the third, at about 3 s, shows the first interstitial, and pauses 4 to 6,
        // up to about 4.5 s after it, show none.
        for (int i = 1; i <= 6; i++)
        {
            Host.Click("PauseButton");
            Host.RunFrames(2);
            Assert.Equal(i < 3 ? 0 : 1, InterstitialAd.ShowCount);
            Host.Click("ResumeButton");
            Host.RunSeconds(1.5f);
        }
        // After 6 more seconds the seventh pause, about 12 s after the third, shows the second.
        Host.RunSeconds(6);
        Host.Click("PauseButton");
        Host.RunFrames(2);
        Assert.Equal(2, InterstitialAd.ShowCount);
    }

    [Fact]
    public void J32_banner_shows_while_paused_or_at_game_over_and_hides_in_play()
    {
        Play(0, 0, new Vector3(0, 1, 5));
        Host.Frame();
        // ShownCount is 0 in play, 1 while paused, back to 0 after resume and 1 again at game
        // over.
        Assert.Equal(0, BannerView.ShownCount);
        Host.Click("PauseButton");
        Host.Frame();
        Assert.Equal(1, BannerView.ShownCount);
        Host.Click("ResumeButton");
        Host.Frame();
        Assert.Equal(0, BannerView.ShownCount);

        Hero.ApplyDamage(100);
        Assert.True(Host.RunUntil(() => GameManagerIsometric.GManagerI.gameOverState, 2));
        Host.Frame();
        Assert.Equal(1, BannerView.ShownCount);
    }
}
