/*
 * Checks the menu's settings features: language choice and translation, sound volumes and
 * vibration, graphics quality and resolution scaling, the soundtrack, screenshots, and
 * DynamicPanel. Each test builds its objects in code, sets private fields through Set, drives the
 * game with the host's clicks and frames, and reads back texts, component values and saves.
 * Dispose then fails any test that logged an error. DropDown builds the CustomDropDown used for
 * the language and graphics choices, and its items are clicked by name. The screenshot test parses
 * the written PNG itself with BigEndian.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuSettingsTests : World
{
    // Errors the game logs (an exception in an Update, a missing receiver) fail the test.
    public override void Dispose() { base.Dispose(); Assert.Empty(Errors); }

    // A CustomDropDown as the prefab has it: a drop button, a label and one button per item, whose
    // On Click () entry in the inspector calls SelectItem with the item's index.
    static CustomDropDown DropDown(string name, Transform parent, params string[] messages)
    {
        // Every part is a child named after the drop-down, so item i is clicked as
        // "<name>Item<i>".
        var drop = Make(name, parent).AddComponent<CustomDropDown>();
        drop.DropButton = Button(name + "Button", drop.transform);
        drop.PrincipalText = Label(name + "Label", drop.transform);
        drop.imageItem = Picture(name + "Image", drop.transform);
        drop.Items = messages.Select((message, i) =>
        {
            Button select = Button(name + "Item" + i, drop.transform);
            // The lambda captures this item's own i, so each button selects its own index.
            select.onClick.AddListener(() => drop.SelectItem(i));
            return new CustomDropDown.Item
            {
                t = (RectTransform)select.transform, SelectButton = select, message = message,
                Check = Picture("Check", select.transform),
                TextMessage = Label("Text", select.transform),
            };
        }).ToArray();
        return drop;
    }

    [Fact]
    public void J03_first_run_asks_the_language_and_the_choice_translates_labels_now_and_next_start()
    {
        GameObject prompt = null;
        Text title = null, label = null;
        CustomDropDown languages = null;
        Host.RegisterScene("Guard", () =>
        {
            // The prompt is a plain panel that AskLanguage lists in Panels and closes on Accept.
            prompt = Make("LanguagePanel");
            var ask = Make("AskLanguage").AddComponent<AskLanguage>();
            Set(ask, "ButtonAccept", Button("Accept", prompt.transform));
            Set(ask, "Panels", new[] { prompt });
            // Items 0, 1 and 2 are English, Español and 中文, so "LanguagesItem1" picks Spanish.
            Set(Make("SelectLanguage").AddComponent<SelectLanguage>(), "DropDown", languages = DropDown("Languages", prompt.transform, "English", "Español", "中文"));
            var manager = Make("TranslationManager").AddComponent<TranslationManager>();
            // Each scene text pairs with its English, Spanish and Chinese sentence at the same
            // index.
            Set(manager, "sceneTexts", new[] { title = Label("Title") });
            Set(manager, "Sentences", new[] { "Play" });
            Set(manager, "SpanishSentences", new[] { "Jugar" });
            Set(manager, "ChineseSentences", new[] { "开始" });
            var module = Make("SettingsTranslation").AddComponent<TranslationModule>();
            Set(module, "TranslationTexts", new[] { label = Label("SettingsLabel") });
            Set(module, "EnglishSentences", new[] { "Settings" });
            Set(module, "SpanishSentences", new[] { "Ajustes" });
            Set(module, "ChineseSentences", new[] { "设置" });
            var weapons = Make("WeaponsMenu");
            weapons.AddComponent<WeaponsMenu>().enabled = false; // its stat widgets are not built here
            weapons.AddComponent<WMenuTranslation>();
        });
        Host.RegisterScene("Map", () =>
        {
            var hud = Make("WaveHUD");
            hud.AddComponent<WSUITranslation>();
            hud.GetComponent<WaveSystemUI>().enabled = false; // the waves themselves are J23's
            hud.GetComponent<WaveSystem>().enabled = false;
        });
        Host.LoadScene("Guard");
        Host.Frame();
        // On a first run, the prompt is open and the texts are still in English.
        Assert.True(prompt.activeSelf);
        Assert.Equal("Play", title.text);

        Host.Click("LanguagesButton");
        // The opened list is given over a second before an item is clicked.
        Host.RunSeconds(1.1f);
        Host.Click("LanguagesItem1");
        Host.Frame();
        // The pick shows at once on the drop-down's own label.
        Assert.Equal("Español", languages.PrincipalText.text);
        Host.Click("Accept");
        Host.RunFrames(2);
        Assert.False(prompt.activeSelf);
        // Accept closes the prompt and saves both the first entry and the chosen language.
        Assert.True(Saved("FirstEnter"));
        Assert.True(Saved("TranslationData"));
        // The Spanish words for the weapons menu come from WMenuTranslation itself; none are set
        // here.
        Assert.Equal(("Jugar", "Ajustes", "Comprar", "Equipar"), (title.text, label.text, WeaponsMenu.WMenu.BuyWord, WeaponsMenu.WMenu.EquipWord));
        Host.LoadScene("Map");
        Host.Frame();
        // The map scene's wave HUD takes the same language when it loads.
        Assert.Equal("Oleada", GameObject.Find("WaveHUD").GetComponent<WaveSystemUI>().Prefix);

        // On the next launch, the saved choice keeps the prompt closed and the texts in Spanish
        // from the start.
        NewLaunch();
        Host.LoadScene("Guard");
        Host.RunFrames(2);
        Assert.False(prompt.activeSelf);
        Assert.Equal(("Jugar", "Ajustes", "Comprar"), (title.text, label.text, WeaponsMenu.WMenu.BuyWord));
    }

    [Fact]
    public void J03_back_in_the_menu_of_a_spanish_session_the_labels_take_the_language_when_the_translation_manager_starts_first()
    {
        Text level = null;
        Host.RegisterScene("Guard", () =>
        {
            // This TranslationManager gets no texts of its own; only the other components'
            // translations are checked.
            Make("TranslationManager").AddComponent<TranslationManager>();
            var levels = Make("LevelManager").AddComponent<LevelManager>();
            levels.CustomLevel = new[] { new LevelManager.Level { TargetXp = 200 } };
            levels.TextShowLevel = level = Label("Level");
            levels.TextCurrentXP = Label("Xp");
            levels.ScrollLevel = Make("XpBar").AddComponent<Scrollbar>();
            Set(levels.gameObject.AddComponent<LevelMTranslation>(), "SpanishLevel", "Nivel");
            var weapons = Make("WeaponsMenu");
            weapons.AddComponent<WeaponsMenu>().enabled = false; // its stat widgets are not built here
            weapons.AddComponent<WMenuTranslation>();
            var trophies = Make("TrophyManager");
            trophies.AddComponent<TrophyManager>().enabled = false; // its trophy list is not built here
            trophies.AddComponent<TrophyTranslation>();
        });
        Host.LoadScene("Guard");
        Host.Frame();
        // The language is switched once during the first load, and then the Guard scene is loaded
        // again.
        TranslationManager.transManager.SetLanguage(Language.Spanish);
        Host.Frame();

        Host.LoadScene("Guard");
        Host.RunFrames(2);
        // LevelMTranslation's "Nivel" is joined with level number 1; the other two words come from
        // the translation components themselves.
        Assert.Equal(("Nivel 1", "Comprar", "Completado"), (level.text, WeaponsMenu.WMenu.BuyWord, TrophyManager.TManager.Prefix));
    }

    [Fact]
    public void J04_sliders_set_the_volumes_saved_and_loaded_and_the_vibration_toggle_stops_hits_vibrating()
    {
        AudioSource music = null, fx = null, follower = null;
        Slider musicSlider = null, fxSlider = null;
        GameObject hero = null;
        Host.RegisterScene("Guard", () =>
        {
            var settings = Make("Settings").AddComponent<MenuSettings>();
            settings.MusicScroll = musicSlider = Make("MusicSlider").AddComponent<Slider>();
            settings.FXScroll = fxSlider = Make("FXSlider").AddComponent<Slider>();
            // Both sliders start at 1.
            musicSlider.value = fxSlider.value = 1f;
            settings.ButtonSave = Button("Save");
            settings.MusicSources = new[] { music = Make("Soundtrack").AddComponent<AudioSource>() };
            settings.FXSources = new[] { fx = Make("ButtonSounds").AddComponent<AudioSource>() };
            var dependence = Make("Explosions").AddComponent<ASDependence>();
            dependence.TargetSource = fx;
            dependence.VolumeFactor = 0.5f;
            // The follower source is on the ASDependence object and follows fx at a VolumeFactor
            // of 0.5.
            follower = dependence.GetComponent<AudioSource>();
            Set(Make("Vibration").AddComponent<VibrateModule>(), "TargetToggle", Make("VibrateToggle").AddComponent<Toggle>());
        });
        Host.RegisterScene("Map", () =>
        {
            hero = Make("Hero");
            hero.AddComponent<PlayerIsometric>().enabled = false; // moving needs the match's GameManagerIsometric; a hit does not
        });
        Host.LoadScene("Guard");
        Host.Frame();
        musicSlider.value = 0.4f;
        fxSlider.value = 0.6f;
        // Moving the sliders sets the volumes at once: music 0.4, effects 0.6, and the follower
        // 0.6 × 0.5 = 0.3.
        Assert.Equal((0.4f, 0.6f, 0.3f), (music.volume, fx.volume, follower.volume));
        Host.Click("Save");
        Assert.True(Saved("SettingsCData"));
        Host.LoadScene("Map");
        hero.SendMessage("ApplyDamage", 10, SendMessageOptions.DontRequireReceiver);
        Assert.Equal(1, Host.Vibrations);

        Host.LoadScene("Guard");
        Host.Frame();
        // On the next load, the saved values come back into both sliders and all three sources.
        Assert.Equal((0.4f, 0.6f), (musicSlider.value, fxSlider.value));
        Assert.Equal((0.4f, 0.6f, 0.3f), (music.volume, fx.volume, follower.volume));
        Host.Click("VibrateToggle");
        Host.Frame();
        // Clicking the toggle turns vibration off and saves false under VibrateModule.savePath.
        Assert.False(SerializationManager.LoadData<bool>(VibrateModule.savePath));
        Host.LoadScene("Map");
        hero.SendMessage("ApplyDamage", 10, SendMessageOptions.DontRequireReceiver);
        // The second hit still deals its damage, leaving Health at 90, but the vibration count
        // stays at 1.
        Assert.Equal(90, hero.GetComponent<PlayerIsometric>().Health);
        Assert.Equal(1, Host.Vibrations);
    }

    [Fact]
    public void J05_texture_and_shadow_choices_apply_now_and_next_launch_and_the_ui_scales_to_the_screen()
    {
        Light sun = null;
        // Wrapping the build in an action lets the same graphics scene be built again after the
        // reset.
        Action scene = () => Host.Build(() =>
        {
            var graphics = Make("SceneGraphics").AddComponent<SceneGraphicsSettings>();
            graphics.Lights = new[] { sun = Make("Sun").AddComponent<Light>() };
            var textures = DropDown("Textures", null, "Low", "Medium", "High");
            var shadows = DropDown("Shadows", null, "Off", "Medium", "High");
            // Both drop-downs save their choice under their own DataPath.
            textures.Save = shadows.Save = true;
            textures.DataPath = "TexturesDrop";
            shadows.DataPath = "ShadowsDrop";
            var set = Make("SetGraphics").AddComponent<SetGraphics>();
            set.SGS = graphics;
            set.DropTexture = textures;
            set.DropShadow = shadows;
        });
        scene();
        Host.Frame();
        // Item 2 of Textures is High and item 1 of Shadows is Medium; SetGraphics turns them into
        // quality level 5 and soft light shadows at medium resolution.
        Host.Click("TexturesItem2");
        Host.Click("ShadowsItem1");
        Assert.Equal(5, QualitySettings.GetQualityLevel());
        Assert.Equal((LightShadows.Soft, LightShadowResolution.Medium), (sun.shadows, sun.shadowResolution));

        // After the reset, the rebuilt scene restores both choices from TexturesDrop and
        // ShadowsDrop.
        Host.Reset(SaveDir);
        scene();
        Host.Frame();
        Assert.Equal(5, QualitySettings.GetQualityLevel());
        Assert.Equal((LightShadows.Soft, LightShadowResolution.Medium), (sun.shadows, sun.shadowResolution));

        // Medium device resolution sets the screen to 800×480, and Maximun sets it to 1920×1080.
        Host.Build(() => Make("DPI").AddComponent<GetDeviceDPI>().DeviceResolution = ResolutionQuality.Medium);
        Host.Frame();
        Assert.Equal((800, 480), (Screen.width, Screen.height));
        Host.Build(() => Make("DPI").AddComponent<GetDeviceDPI>().DeviceResolution = ResolutionQuality.Maximun);
        Host.Frame();
        Assert.Equal((1920, 1080), (Screen.width, Screen.height));

        RectTransform panel = null, logo = null;
        // At 1920×1080, RectByResolution multiplies position and size by 1.5, so (100, 40) becomes
        // (150, 60) and (200, 100) becomes (300, 150); ScaleByResolution sets the logo's scale to
        // 1.5.
        Host.Build(() =>
        {
            panel = Make("Panel").AddComponent<RectTransform>();
            panel.anchoredPosition = new Vector2(100, 40);
            panel.sizeDelta = new Vector2(200, 100);
            var rects = Make("Rects").AddComponent<RectByResolution>();
            rects.Rects = new[] { panel };
            rects.ModifyPosition = rects.ModifySize = true;
            logo = Make("Logo").AddComponent<ScaleByResolution>().GetComponent<RectTransform>();
        });
        Host.Frame();
        Assert.Equal((new Vector2(150, 60), new Vector2(300, 150)), (panel.anchoredPosition, panel.sizeDelta));
        Assert.Equal(new Vector3(1.5f, 1.5f, 1.5f), logo.localScale);
    }

    /// <summary>
    /// Set returns its target, so each Clip gets Order and then Sound; Order follows the argument
    /// order, starting at 0 for the first clip.
    /// </summary>
    static StandartSoundtrack.Clip[] Clips(params AudioClip[] clips)
    {
        return clips.Select((clip, i) => Set(Set(new StandartSoundtrack.Clip(), "Order", i), "Sound", clip)).ToArray();
    }

    [Fact]
    public void J06_soundtrack_plays_its_clips_in_order_or_at_random_dipping_the_volume_between_them()
    {
        // A fixed seed makes the random order the same on every run.
        UnityEngine.Random.InitState(6);
        // Each clip lasts 2 seconds.
        AudioClip[] clips = { new AudioClip { name = "A", length = 2 }, new AudioClip { name = "B", length = 2 }, new AudioClip { name = "C", length = 2 } };
        AudioSource ordered = null, shuffled = null;
        Host.Build(() =>
        {
            var soundtrack = Make("Soundtrack").AddComponent<StandartSoundtrack>();
            Set(soundtrack, "Clips", Clips(clips));
            ordered = soundtrack.GetComponent<AudioSource>();
            var random = Make("RandomSoundtrack").AddComponent<StandartSoundtrack>();
            Set(random, "Clips", Clips(clips));
            Set(random, "RandomOrder", true);
            shuffled = random.GetComponent<AudioSource>();
        });
        var inOrder = new List<string>();
        var atRandom = new List<string>();
        float lowest = 1;
        Host.Frame();
        // Each frame records a change of the ordered clip (up to five entries), a new entry
        // whenever the random source starts another play, and the lowest ordered volume; the wait
        // is limited to 40 seconds.
        Assert.True(Host.RunUntil(() =>
        {
            if (inOrder.Count < 5 && inOrder.LastOrDefault() != ordered.clip.name) inOrder.Add(ordered.clip.name);
            if (shuffled.playCount > atRandom.Count) atRandom.Add(shuffled.clip.name);
            lowest = Math.Min(lowest, ordered.volume);
            return inOrder.Count == 5 && atRandom.Contains("B") && atRandom.Contains("C");
        }, 40));
        // In order, the clips repeat A, B, C. Between clips the volume dips to 0.2, then rises
        // back to 1 within 1.5 seconds.
        Assert.Equal(new[] { "A", "B", "C", "A", "B" }, inOrder);
        Assert.Equal(0.2f, lowest, 3);
        Assert.True(Host.RunUntil(() => ordered.volume == 1f, 1.5f));
        // The random source starts with A, the first clip.
        Assert.Equal("A", atRandom[0]);
        Assert.DoesNotContain("A", atRandom.Skip(1)); // the start clip, index 0, is excluded by default
    }

    [Fact]
    public void A_random_soundtrack_of_one_excluded_clip_plays_it_again()
    {
        AudioSource source = null;
        Host.Build(() =>
        {
            var random = Make("RandomSoundtrack").AddComponent<StandartSoundtrack>();
            Set(random, "Clips", Clips(new AudioClip { name = "A", length = 2 }));
            Set(random, "RandomOrder", true);
            source = random.GetComponent<AudioSource>();
        });
        // A hang fails the test instead of stalling it.
        Assert.True(System.Threading.Tasks.Task.Run(() => Host.RunSeconds(3)).Wait(5000));
        // With a single 2-second clip, three seconds give one start and one replay.
        Assert.Equal(2, source.playCount);
    }

    [Fact]
    public void J38_a_hi_res_shot_writes_a_png_of_the_asked_size_at_the_ScreenShotName_path()
    {
        Host.Build(() =>
        {
            var camera = Make("Main Camera");
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            var capture = camera.AddComponent<CaptureScreen>();
            capture.ResWidth = 640;
            capture.ResHeight = 480;
            Button("ScreenshotButton").onClick.AddListener(capture.TakeHitResShot);
        });
        // The shot goes to a screenshots folder under Application.dataPath, which is emptied
        // before and after the test.
        string folder = Application.dataPath + "/screenshots";
        if (Directory.Exists(folder)) Directory.Delete(folder, true);
        try
        {
            Host.Click("ScreenshotButton");
            // The name is taken both before and after the frame, so a name that changes between
            // the click and the write still matches.
            string before = CaptureScreen.ScreenShotName(640, 480);
            Host.Frame();
            string after = CaptureScreen.ScreenShotName(640, 480);
            string file = Assert.Single(Directory.GetFiles(folder, "*", SearchOption.AllDirectories));
            Assert.Contains(file.Replace('\\', '/'), new[] { before, after });
            Assert.Matches(@"^screen_640_480_[^:]+\.png$", Path.GetFileName(file)); // a plain file name in screenshots/, valid on every platform

            byte[] png = File.ReadAllBytes(file);
            // The file must start with the fixed PNG signature, with the IHDR header chunk right
            // after it.
            Assert.Equal(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, png.Take(8));
            Assert.Equal("IHDR", System.Text.Encoding.ASCII.GetString(png, 12, 4));
            // Width and height are the first two big-endian numbers in IHDR's data.
            Assert.Equal((640, 480), (BigEndian(png, 16), BigEndian(png, 20)));
            // The next chunk's length sits at 8 (signature) + 8 (IHDR length and type) + 13 (IHDR
            // data) + 4 (CRC) = 33, and its data starts at 41; the test takes this chunk to be
            // IDAT.
            int idat = BigEndian(png, 33);
            var pixels = new MemoryStream();
            new ZLibStream(new MemoryStream(png, 41, idat), CompressionMode.Decompress).CopyTo(pixels);
            // Unpacked, each of the 480 rows holds one filter byte plus 640 pixels of 3 bytes: 480
            // × 1921 = 922080 bytes, so the image must be 24-bit RGB in a single IDAT chunk.
            Assert.Equal(480 * (1 + 640 * 3), pixels.Length);
        }
        finally { if (Directory.Exists(folder)) Directory.Delete(folder, true); }
    }

    /// <summary>
    /// Reads four bytes with the most significant first; the bytes 0, 0, 2, 128 give 640.
    /// </summary>
    static int BigEndian(byte[] b, int at) { return b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3]; }

    [Fact]
    public void DynamicPanel_fades_in_its_graphics_when_open_and_hides_them_when_closed()
    {
        DynamicPanel panel = null;
        CanvasRenderer shade = null;
        GameObject content = null;
        Host.Build(() =>
        {
            panel = Make("SettingsPanel").AddComponent<DynamicPanel>();
            shade = Picture("Shade", panel.transform).canvasRenderer;
            content = Make("Content", panel.transform);
            panel.OpenRect = new Rect(0, 0, 400, 300);
            Set(panel, "ShowGraphicOpen", true);
            Set(panel, "HideGraphicClose", true);
            Set(panel, "PanelRenderers", new[] { shade });
            Set(panel, "PanelContainers", new[] { content });
        });
        // Left closed for 1.5 seconds, the panel hides its container and fades the shade to alpha
        // 0.
        Host.RunSeconds(1.5f);
        Assert.False(content.activeSelf);
        Assert.Equal(0f, shade.GetColor().a);

        // Opening shows the container, brings the shade to full alpha, and sizes mainRect to
        // OpenRect's 400×300.
        panel.OpenPanel();
        Host.RunSeconds(1.5f);
        Assert.True(content.activeSelf);
        Assert.Equal(1f, shade.GetColor().a);
        Assert.Equal(new Vector2(400, 300), panel.mainRect.sizeDelta);
    }
}
