// The scenes of the start, built in code as Unity would load them from the scene files: each
// builder creates the scene's objects with the game's own components and sets their fields as the
// inspector would.
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scene names registered here match those used to load them: "Preloader" by Program,
/// "Cementery" by the map select and Pause, and "Guard" by Pause.ManagerScene.
/// </summary>
static class Scenes
{
    /// <summary>
    /// With worldPositionStays false, a new child keeps its local transform, so it sits at its
    /// parent's origin.
    /// </summary>
    static GameObject Make(string name, Transform parent = null)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }
    /// <summary>
    /// Sets a field by name through Host.SetField, as for DynamicUI's private serialized EndRect;
    /// using its result as the object lets calls nest, as in the tutorial's missions.
    /// </summary>
    static T Set<T>(T target, string field, object value) { return Host.SetField(target, field, value); }

    static Text Label(string name, Transform parent) { return Make(name, parent).AddComponent<Text>(); }
    static Button Button(string name, Transform parent) { return Make(name, parent).AddComponent<Button>(); }

    public static void Register()
    {
        Host.RegisterScene("Preloader", Preloader);
        Host.RegisterScene("Guard", Guard);
        Host.RegisterScene("Cementery", Cementery);
    }

    // The splash: an intro panel, a fade, then the loader panel while "Guard" loads.
    static void Preloader()
    {
        var canvas = Make("Canvas");
        var fade = Make("Fade", canvas.transform).AddComponent<Image>();
        // The fade starts with zero alpha, so the scene is visible from the first frame.
        fade.color = new Color(0, 0, 0, 0);
        Set(Make("FadeManager").AddComponent<FadeManager>(), "Renderers", new[] { fade });
        var present = Make("PresentPanel", canvas.transform);
        Make("Title", present.transform).AddComponent<Text>().text = "Wave survival";
        var loader = Make("LoaderPanel", canvas.transform);
        // The panels and loader parts are handed to Preloader by name, as the inspector would set
        // them.
        var preloader = Make("Preloader").AddComponent<Preloader>();
        Set(preloader, "PresentPanel", present);
        Set(preloader, "LoaderPanel", loader);
        Set(preloader, "ImageLoader", Make("LoaderBar", loader.transform).AddComponent<Image>());
        Set(preloader, "TextLoaderProgress", Make("LoaderPercent", loader.transform).AddComponent<Text>());
    }

    // The menu: wallet and level, the main menu's panels, the side menu, and the map select whose
    // Start button loads the map under the loading panel.
    static void Guard()
    {
        var cam = Make("Camera");
        // Camera.main finds the camera by this tag.
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        var canvas = Make("Canvas").transform;
        canvas.gameObject.AddComponent<Canvas>();
        var fade = Make("Fade", canvas).AddComponent<Image>();
        fade.color = new Color(0, 0, 0, 0);
        // Fade and FadeManager are given the same fade image.
        Make("FadeM").AddComponent<Fade>().FadePanels = new[] { fade };
        var fadeManager = Set(Make("FadeManager").AddComponent<FadeManager>(), "Renderers", new[] { fade });

        var items = Make("ItemsManager").AddComponent<ItemsManager>();
        // Start values are set from an empty item list.
        items.SetStartValues = true;
        items.Data = new ItemsManager.ItemsAndEquiped[0];
        var level = Make("LevelManager").AddComponent<LevelManager>();
        // Three levels, with XP targets of 200, 500 and 900.
        level.CustomLevel = new[] { new LevelManager.Level { TargetXp = 200 }, new LevelManager.Level { TargetXp = 500 }, new LevelManager.Level { TargetXp = 900 } };
        level.TextShowLevel = Label("Level", canvas);
        level.TextCurrentXP = Label("Xp", canvas);
        level.ScrollLevel = Make("XpBar", canvas).AddComponent<Scrollbar>();

        // Each panel gets one content child, active only when shown is true; of the panels below,
        // only MainPanel starts shown.
        MenuPanel Panel(string name, bool shown)
        {
            var panel = Make(name, canvas).AddComponent<MenuPanel>();
            panel.ContentPanel = new[] { Make(name + "Content", panel.transform) };
            panel.ContentPanel[0].SetActive(shown);
            return panel;
        }
        var menu = Make("MenuManager").AddComponent<MenuManager>();
        menu.PrincipalPanel = Panel("MainPanel", true);
        menu.PlayPanel = Panel("PlayPanel", false);
        // The map select is built under the play panel's content, and an inactive parent leaves
        // its children inactive in the hierarchy, so the map UI stays hidden until that content is
        // activated.
        var play = menu.PlayPanel.ContentPanel[0].transform;
        menu.OptionsPanel = Panel("OptionsPanel", false);
        menu.CreditsPanel = Panel("CreditsPanel", false);
        menu.ShopPanel = Panel("ShopPanel", false);
        menu.TrophyPanel = Panel("TrophyPanel", false);
        menu.CharacterAndWeaponsPanel = Panel("CharactersPanel", false);
        menu.StatsPanel = Panel("StatsPanel", false);
        var main = menu.PrincipalPanel.ContentPanel[0].transform;
        // PlayButton is an array; every other menu button is single.
        menu.PlayButton = new[] { Button("Play", main) };
        menu.PlayBackButton = Button("PlayBack", play);
        menu.OptionsButton = Button("Options", main);
        // Each back button sits inside the content of the panel it leaves, so it is inactive until
        // that panel shows.
        menu.OptionsBackButton = Button("OptionsBack", menu.OptionsPanel.ContentPanel[0].transform);
        menu.CreditsButton = Button("Credits", main);
        menu.CreditsBackButton = Button("CreditsBack", menu.CreditsPanel.ContentPanel[0].transform);
        menu.StatsButton = Button("Stats", main);
        menu.StatsBackButton = Button("StatsBack", menu.StatsPanel.ContentPanel[0].transform);
        menu.TrophyButton = Button("Trophies", main);
        menu.TrophyBackButton = Button("TrophiesBack", menu.TrophyPanel.ContentPanel[0].transform);
        menu.CWButton = Button("Characters", main);
        menu.CWBackButton = Button("CharactersBack", menu.CharacterAndWeaponsPanel.ContentPanel[0].transform);
        menu.ShopButton = Button("Shop", main);
        menu.ShopBackButton = Button("ShopBack", menu.ShopPanel.ContentPanel[0].transform);

        var side = Make("GeneralMenu").AddComponent<GeneralMenu>();
        // The side menu's blur sits on the same camera that it moves between poses.
        side.CameraBlur = cam.AddComponent<UnityStandardAssets.ImageEffects.Blur>();
        side.cameraTransform = cam.transform;
        // Lobby pose: 8 back and 2 up, tilted 10 degrees down; the Maps pose looks straight down
        // from 30 up.
        side.StartTransform = new GeneralMenu.TransformInfo { pos = new Vector3(0, 2, -8), rot = new Vector3(10, 0, 0), PosName = "Lobby" };
        side.EventsTransform = new[] { new GeneralMenu.TransformInfo { pos = new Vector3(0, 30, 0), rot = new Vector3(90, 0, 0), PosName = "Maps" } };
        // The camera starts at the lobby pose, so it does not begin the scene at the origin.
        cam.transform.position = side.StartTransform.pos;
        cam.transform.eulerAngles = side.StartTransform.rot;
        side.CoinsText = new[] { Label("Coins", canvas) };
        side.GemsText = new[] { Label("Gems", canvas) };
        // The action button is on the canvas and the back button inside its panel; the panel is
        // assigned through out before the pair is returned.
        GeneralMenu.PanelButton Side(string name, out DynamicPanel panel)
        {
            panel = Make(name + "Panel", canvas).AddComponent<DynamicPanel>();
            return new GeneralMenu.PanelButton { ActionButton = Button(name, canvas), BackButton = Button(name + "Back", panel.transform) };
        }
        // A field can be passed as out, so each side panel lands directly in the GeneralMenu
        // field.
        side.ManualButton = Side("Manual", out side.ManualPanel);
        side.SettingsButton = Side("Settings", out side.SettingsPanel);
        side.ShopButton = Side("SideShop", out side.ShopPanel);
        side.DailyMissionButton = Side("DailyMissions", out side.DailyMissionPanel);
        // The Maps button is paired with the CharAndWeaponsPanel field.
        side.SelectMapButton = Side("Maps", out side.CharAndWeaponsPanel);

        // The first-run tutorial: one mission whose task is the Play button.
        var tutorial = Make("TutorialManager").AddComponent<TutorialManager>();
        // The tutorial reads the same ItemsManager that the menu uses.
        Set(tutorial, "IManager", items);
        // The only task refers to the Play button, which also gets a ButtonTutorial.
        var playTask = Set(new Task(), "Button", menu.PlayButton[0]);
        menu.PlayButton[0].gameObject.AddComponent<ButtonTutorial>();
        // One mission, holding one checklist, holding that one task.
        Set(tutorial, "Missions", new[] { Set(new TutorialMission { speech = "Welcome, soldier! Press Play to fight." }, "List", Set(new CheckList(), "Tasks", new[] { playTask })) });
        var box = Make("DialogBox", canvas);
        var dialogImage = box.AddComponent<Image>();
        // The image, dialog and DynamicUI all share the DialogBox object.
        var dialog = box.AddComponent<DialogBox>();
        Set(dialog, "TextDialog", Label("DialogText", box.transform));
        // The shown rect sits at anchored position (0, -150) with a size of 500 by 100; StartRect
        // keeps its default.
        Set(dialog, "UI", Set(box.AddComponent<DynamicUI>(), "EndRect", new Rect(0, -150, 500, 100)));
        Set(dialog, "DialogImage", dialogImage);
        Set(dialog, "Renderers", new[] { dialogImage.canvasRenderer });
        Set(tutorial, "Dialog", dialog);

        // One loading panel built here serves as the map select's tips panel.
        var loader = LoadPanel(canvas);
        var maps = Make("SelectMapMenu", play).AddComponent<SelectMapMenu>();
        // Parallel one-entry arrays, so index 0 lines up across them: scene "Cementery", shown as
        // "Cemetery", needing 0 stars.
        maps.SceneNames = new[] { "Cementery" };
        maps.MapsNames = new[] { "Cemetery" };
        maps.MapDescriptions = new[] { "Hold the graveyard against the waves." };
        maps.MapStarsRequire = new[] { 0 };
        maps.FManager = fadeManager;
        maps.ContentTipsPanel = loader;
        maps.MapsPoints = new[] { Make("CemeteryPoint").transform };
        maps.UIViewSelectedMap = Make("SelectedMap", play).transform;
        maps.panelLock = Make("MapLock", play);
        maps.InfoPanel = Make("MapInfo", play);
        maps.RequirePanel = Make("MapRequire", play);
        maps.SpritesLock = new[] { Make("CemeteryLock").AddComponent<SpriteRenderer>() };
        maps.SpritesMapsIcons = new[] { Make("CemeteryIcon").AddComponent<SpriteRenderer>() };
        maps.ImageMap = Make("MapImage", play).AddComponent<Image>();
        // A bare sprite that has only a name.
        maps.MapsSprites = new[] { new Sprite { name = "Cemetery" } };
        maps.TextMap = Label("MapName", play);
        maps.TextMapDescription = Label("MapDescription", play);
        maps.TextBestWave = Label("BestWave", play);
        maps.TextStars = Label("Stars", play);
        maps.ButtonSelectMap = Button("SelectMap", play);
        maps.ButtonBackSelectMap = Button("SelectMapBack", play);
        maps.ButtonStart = Button("Start", play);
        maps.ButtonRight = Button("NextMap", play);
        maps.ButtonLeft = Button("PreviousMap", play);
        maps.ButtonInfo = Button("MapInfoButton", play);
        // No extra map panels.
        maps.MapPanels = new DynamicPanel[0];
        maps.PanelInfo = Make("MapInfoPanel", play).AddComponent<DynamicPanel>();
    }

    // The first map: the hero with a rifle, the HUD, waves of zombies that drop coins, and pause.
    static void Cementery()
    {
        var ground = Make("Ground").AddComponent<BoxCollider>();
        // A 100 by 1 by 100 box centred at y -0.5, so its top face lies at y 0, under the hero
        // placed at y 1.
        ground.size = new Vector3(100, 1, 100);
        ground.transform.position = new Vector3(0, -0.5f, 0);
        var cam = Make("Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        // Tilted 60 degrees down; its position is left to CameraPlayerIsometric, which follows the
        // hero.
        cam.transform.rotation = Quaternion.Euler(60, 0, 0);
        var canvas = Make("Canvas").transform;
        canvas.gameObject.AddComponent<Canvas>();

        var heroGo = Make("Hero");
        heroGo.tag = "Player";
        heroGo.transform.position = new Vector3(0, 1, 0);
        heroGo.AddComponent<CapsuleCollider>();
        var hero = heroGo.AddComponent<PlayerIsometric>();
        // Frozen rotation keeps physics from tipping the hero over.
        heroGo.GetComponent<Rigidbody>().freezeRotation = true;
        Set(heroGo.AddComponent<PlayerIAnimations>(), "Anim", heroGo.AddComponent<Animator>());
        var bullet = Host.Prefab("Bullet");
        // The "Ignored" tag matches the GameManager's IgnoredTags.
        bullet.tag = "Ignored";
        // A small trigger sphere, and Weapon's raycast ignores triggers, so a shot's ray never
        // stops on a bullet.
        bullet.AddComponent<SphereCollider>().isTrigger = true;
        bullet.GetComponent<SphereCollider>().radius = 0.1f;
        bullet.AddComponent<Rigidbody>().isKinematic = true;
        // Each bullet removes itself after one second.
        bullet.AddComponent<SelfDestroy>().DestroyTime = 1;
        var rifle = Make("Rifle", heroGo.transform).AddComponent<Weapon>();
        // The Bullet component on the prefab becomes the template that Weapon.Shoot clones at
        // ShootPoint for each shot.
        rifle.CloneBullet = bullet.AddComponent<Bullet>();
        rifle.ShootPoint = Make("ShootPoint", rifle.transform).transform;
        // 0.8 ahead of the rifle; the shot ray starts here and runs along its forward axis.
        rifle.ShootPoint.localPosition = new Vector3(0, 0, 0.8f);
        var weapons = heroGo.AddComponent<ChangeOfWeapons>();
        weapons.Weapons = new[] { rifle };
        var shoot = heroGo.AddComponent<ShootWeapon>();
        shoot.ChangeOfWeapons = weapons;
        // Space fires.
        shoot.FireKey = KeyCode.Space;
        cam.AddComponent<CameraPlayerIsometric>().PlayerTarget = heroGo.transform;

        var gmi = Make("GameManager").AddComponent<GameManagerIsometric>();
        gmi.Player = hero;
        gmi.PlayerCamera = cam.GetComponent<Camera>();
        // Both wallet counters are set to 10.
        gmi.AddCoinsSpeed = gmi.AddGemsSpeed = 10;
        gmi.IgnoredTags = new[] { "Ignored" };
        gmi.TextBullets = Label("Bullets", canvas);
        gmi.TextCartridge = Label("Cartridge", canvas);
        gmi.TextCoins = Label("Coins", canvas);
        gmi.TextGems = Label("Gems", canvas);
        gmi.TextHealth = Label("Health", canvas);
        gmi.ScrollHealth = Make("HealthBar", canvas).AddComponent<Scrollbar>();
        gmi.ImageOverheat = Make("Overheat", canvas).AddComponent<Image>();
        var banner = Make("Banner", canvas).AddComponent<ShowAction>();
        banner.TextAction = Label("BannerText", banner.transform);
        banner.Renderers = new[] { banner.TextAction.canvasRenderer };
        // A floating-text template that lasts two seconds and is pushed by the single force (0,
        // 50) set below.
        var floating = Host.Prefab("FloatingText");
        var dynamicText = floating.AddComponent<DynamicText>();
        dynamicText.Text = floating.AddComponent<Text>();
        dynamicText.rigidbody = floating.AddComponent<Rigidbody2D>();
        floating.AddComponent<SelfDestroy>().DestroyTime = 2;
        var actions = gmi.gameObject.AddComponent<GameAction>();
        actions.SAction = banner;
        actions.Parent = canvas;
        actions.DynamicObject = dynamicText;
        actions.Forces = new[] { new Vector2(0, 50) };
        var combo = Make("Combo", canvas).AddComponent<ComboUI>();
        combo.TextInfo = Label("ComboText", combo.transform);
        combo.Renderers = new[] { combo.TextInfo.canvasRenderer };
        // The ComboManager drives the ComboUI on the canvas.
        Make("ComboManager").AddComponent<ComboManager>().combo = combo;

        var coin = Host.Prefab("Coin");
        // The coin's collider is a trigger.
        coin.AddComponent<SphereCollider>().isTrigger = true;
        var coinScript = coin.AddComponent<Coin>();
        coin.GetComponent<Rigidbody>().isKinematic = true;
        coinScript.DestructionEffect = Host.Prefab("CoinEffect");
        // The coin's destruction point is its own transform.
        coinScript.DestroyPoint = coin.transform;
        coinScript.Colliders = new Collider[] { coin.GetComponent<Collider>() };
        var zombie = Host.Prefab("Zombie");
        zombie.tag = "Enemy";
        zombie.AddComponent<CapsuleCollider>();
        var ai = zombie.AddComponent<AIZombie>();
        ai.Anim = zombie.AddComponent<Animator>();
        ai.WalkSpeed = 2;
        ai.CanRun = false;
        ai.Damage = 5;
        // Zombies walk at 2 without running, deal 5 damage and have 30 health.
        ai.Health = 30;
        zombie.AddComponent<ObjectID>().ObjectName = "Zombie";
        var reward = zombie.AddComponent<EnemyReward>();
        // With probability 100 and one reward object, a coin is set as the reward each time.
        reward.RewardProbability = 100;
        reward.RewardObjects = new[] { coin };
        reward.RewardPos = zombie.transform;
        zombie.AddComponent<WaveEnemy>();

        var waves = Make("WaveSystem").AddComponent<WaveSystem>();
        // The first wave needs 3 enemies, with 2 more added per wave.
        waves.CurrentWaveCount = 1;
        waves.EnemiesPrefab = new[] { zombie };
        waves.StartRequireEnemies = 3;
        waves.RequireIncrementPerWave = 2;
        waves.AdvancedOptions = new WaveSystem.AdvancedSettings
        {
            SpawnEffect = Host.Prefab("SpawnSmoke"),
            SpawnPoints = new[] { Point("SpawnNorth", new Vector3(0, 1, 15)), Point("SpawnFarNorth", new Vector3(0, 1, 22)) }
        };
        var waveUI = waves.gameObject.AddComponent<WaveSystemUI>();
        waveUI.TextCountWaves = Label("Wave", canvas);
        waveUI.TextRegresiveCount = Label("Countdown", canvas);
        waveUI.RegresivePanel = Make("CountdownPanel", canvas).AddComponent<DynamicPanel>();
        waveUI.TextEnemiesKill = new[] { Label("Kills", canvas) };

        var gamePlay = Make("GamePlayPanel", canvas);
        var pausePanel = Make("PausePanel", canvas);
        var pause = Make("Pause").AddComponent<Pause>();
        // The pause gets its own loading panel from the same helper as the menu.
        pause.PanelL = LoadPanel(canvas);
        // The scene names here match those registered: "Cementery" and "Guard".
        pause.SceneName = "Cementery";
        pause.ManagerScene = "Guard";
        pause.CameraBlur = cam.AddComponent<UnityStandardAssets.ImageEffects.Blur>();
        pause.GamePlayPanel = gamePlay;
        pause.PausePanel = pausePanel;
        pause.PanelOptions = Make("OptionsPanel", pausePanel.transform);
        pause.PanelGameOver = Make("GameOverPanel", canvas);
        pause.PanelCenterPause = Make("PauseCenter", pausePanel.transform).AddComponent<RectTransform>();
        pause.PanelOptionsPause = Make("PauseOptions", pausePanel.transform).AddComponent<RectTransform>();
        pause.ButtonPause = Button("PauseButton", gamePlay.transform);
        pause.ButtonResume = new[] { Button("ResumeButton", pausePanel.transform) };
        pause.ButtonOptions = Button("OptionsButton", pausePanel.transform);
        pause.ButtonBackOptions = Button("BackOptionsButton", pausePanel.transform);
        pause.ButtonExit = new[] { Button("ExitButton", pausePanel.transform) };
        // The restart button sits inside the game over panel.
        pause.ResetButton = Button("RestartButton", pause.PanelGameOver.transform);
    }

    // The loading overlay: tips and progress while a map or the menu loads.
    static LoadPanel LoadPanel(Transform canvas)
    {
        var panel = Make("LoadPanel", canvas).AddComponent<LoadPanel>();
        // One background image; its canvas renderer is the panel's only renderer.
        panel.Renderers = new[] { Make("LoadBackground", panel.transform).AddComponent<Image>().canvasRenderer };
        panel.TextTip = Label("Tip", panel.transform);
        panel.ImageTip = Make("TipImage", panel.transform).AddComponent<Image>();
        panel.TextProgress = Label("LoadProgress", panel.transform);
        panel.ScrollProgress = Make("LoadBar", panel.transform).AddComponent<Scrollbar>();
        // All three tip lists share one array object, each holding the same single tip.
        panel.Tips = panel.Tips1 = panel.Tips2 = new[] { "Keep moving: zombies close in from every side." };
        // The three sprite lists also share one array, whose one slot is null.
        panel.SpritesTip0 = panel.SpritesTip1 = panel.SpritesTip2 = new Sprite[1];
        return panel;
    }

    /// <summary>
    /// A bare transform at a world position, made without a parent, so that position is in world
    /// space.
    /// </summary>
    static Transform Point(string name, Vector3 at)
    {
        var t = Make(name).transform;
        t.position = at;
        return t;
    }
}
