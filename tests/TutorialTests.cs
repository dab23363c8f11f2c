/*
 * End-to-end tests for the menu tutorial, its translation, its show/hide button, the in-match hint
 * and the character-selection intro. Each scene is built from bare objects whose fields are filled
 * through Set, which returns its target so calls chain. The static helpers build the pieces:
 * buttons tagged with a mission and task index, missions that list those buttons as tasks, mask
 * targets, dialog side panels, and a tutorial manager wired to a dialog box. Each test drives its
 * scene with Host frames, clicks, touches and axes, then asserts on text, positions, alphas and
 * saved flags.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TutorialTests : World
{
    // Errors the game logs (an exception in an Update, a missing receiver) fail the test.
    public override void Dispose() { base.Dispose(); Assert.Empty(Errors); }

    /// <summary>
    /// Overload of the base Button helper. It makes the button, then attaches a ButtonTutorial
    /// whose Index is the mission and TaskIndex the task. For example, BuyButton gets (0, 1), the
    /// second task of mission 0.
    /// </summary>
    static Button Button(string name, Transform parent, int mission, int task)
    {
        var button = Button(name, parent);
        Set(Set(button.gameObject.AddComponent<ButtonTutorial>(), "Index", mission), "TaskIndex", task);
        return button;
    }

    /// <summary>
    /// Each button becomes one Task in the mission's CheckList, in the order given. The argument
    /// order is therefore the task order, and the TaskIndex values on the buttons have to agree
    /// with it.
    /// </summary>
    static TutorialMission Mission(string speech, params Button[] buttons)
    {
        var tasks = buttons.Select(b => Set(new Task(), "Button", b)).ToArray();
        return Set(new TutorialMission { speech = speech }, "List", Set(new CheckList(), "Tasks", tasks));
    }

    /// <summary>
    /// A mask target. While this mission and task are current, the tests expect the mask panel at
    /// this anchored position.
    /// </summary>
    static MaskTask MaskAt(int mission, int task, Vector2 position)
    {
        return Set(Set(new MaskTask { TaskIndex = task }, "MissionIndex", mission), "Position", position);
    }

    /// <summary>
    /// Ties a dialog orientation to one mission index, so each mission can put the dialog on its
    /// own side.
    /// </summary>
    static DialogSidePanel Side(DialogOrientation side, int mission)
    {
        return Set(new DialogSidePanel { Orientation = side }, "MissionIndex", mission);
    }

    // The menu's tutorial manager, with the shop's ItemsManager it clears, and its dialog box.
    static DialogBox TutorialScene(params TutorialMission[] missions)
    {
        // The manager gets the shop's ItemsManager and the mission list before the dialog is wired
        // to it at the end.
        var manager = Make("TutorialManager").AddComponent<TutorialManager>();
        Set(manager, "IManager", Make("ItemsManager").AddComponent<ItemsManager>());
        Set(manager, "Missions", missions);
        var box = Make("DialogBox");
        var ui = box.AddComponent<DynamicUI>();
        Set(ui, "EndRect", new Rect(0, -150, 500, 100));
        var dialog = box.AddComponent<DialogBox>();
        var image = box.AddComponent<Image>();
        Set(dialog, "TextDialog", Label("Line", box.transform));
        Set(dialog, "UI", ui);
        Set(dialog, "DialogImage", image);
        // The same Image serves both as DialogImage and, through its CanvasRenderer, as the only
        // entry in Renderers.
        Set(dialog, "Renderers", new[] { image.canvasRenderer });
        Set(manager, "Dialog", dialog);
        return dialog;
    }

    [Fact]
    public void J18_first_run_tutorial_types_each_mission_points_at_its_tasks_and_saves_when_done()
    {
        // These locals are filled inside the scene builder so that the assertions after loading
        // can reach the objects it creates.
        DialogBox dialog = null;
        Image talker = null;
        CanvasRenderer shopArrow = null, buyArrow = null;
        RectTransform mask = null;
        Host.RegisterScene("Guard", () =>
        {
            var canvas = Make("Canvas").transform;
            var shop = Button("ShopButton", canvas, 0, 0);
            var buy = Button("BuyButton", canvas, 0, 1);
            var play = Button("PlayButton", canvas, 1, 0);
            // Mission 0 has tasks Shop then Buy, and mission 1 has only Play. The indices passed
            // to Button above match these positions.
            dialog = TutorialScene(Mission("Welcome! Open the shop.", shop, buy), Mission("Now play a match.", play));
            var side = Make("DialogSide").AddComponent<DialogSide>();
            Set(side, "DBox", dialog);
            Set(side, "DialogUI", dialog.ui);
            Set(side, "ImageDialogBox", dialog.dialogImage);
            Set(side, "ImageTalker", talker = Picture("Talker", canvas));
            // Mission 0 is shown on the left and mission 1 on the right. The rects below are the
            // positions the test then expects, e.g. (-300, -150) for the dialog and (-600, -150)
            // for the talker during mission 0.
            Set(side, "DialogSides", new[] { Side(DialogOrientation.Left, 0), Side(DialogOrientation.Right, 1) });
            Set(side, "LeftRect", new Rect(-300, -150, 500, 100));
            Set(side, "RightRect", new Rect(300, -150, 500, 100));
            // StartRightRect, (300, -400), is where the dialog is expected to sit after the last
            // mission ends.
            Set(side, "StartRightRect", new Rect(300, -400, 500, 100));
            Set(side, "LeftRectTalker", new Rect(-600, -150, 200, 200));
            Set(side, "RightRectTalker", new Rect(600, -150, 200, 200));
            // One arrow per task of mission 0. ArrowTaskIndex picks the task that makes the arrow
            // visible, and the test checks this through each arrow's CanvasRenderer alpha.
            foreach (var (name, task) in new[] { ("ShopArrow", 0), ("BuyArrow", 1) })
            {
                var arrow = Make(name, canvas).AddComponent<TArrow>();
                Set(arrow, "ArrowTaskIndex", task);
                Set(arrow, "Renderers", new[] { arrow.gameObject.AddComponent<Image>().canvasRenderer });
            }
            // Looked up by name because the arrows are created inside the loop and not kept in
            // variables.
            shopArrow = GameObject.Find("ShopArrow").GetComponent<CanvasRenderer>();
            buyArrow = GameObject.Find("BuyArrow").GetComponent<CanvasRenderer>();
            var tutorialMask = Make("TutorialMask").AddComponent<TutorialMask>();
            Set(tutorialMask, "MaskPanel", mask = Make("MaskPanel", canvas).AddComponent<RectTransform>());
            // Three mask targets, one per task, listed in mission-then-task order.
            Set(tutorialMask, "MaskTasks", new[] { MaskAt(0, 0, new Vector2(-200, 100)), MaskAt(0, 1, new Vector2(0, 100)), MaskAt(1, 0, new Vector2(200, -100)) });
        });
        Host.LoadScene("Guard");
        // After a single frame only the first letter is shown, so the line is typed out over time.
        // One second is enough for the whole sentence.
        Host.Frame();
        Assert.Equal("W", dialog.text.text);
        Host.RunSeconds(1f);
        Assert.Equal("Welcome! Open the shop.", dialog.text.text);
        Assert.Equal(new Vector2(-300, -150), dialog.ui.GetComponent<RectTransform>().anchoredPosition);
        Assert.Equal(new Vector2(-600, -150), talker.rectTransform.anchoredPosition);
        // The tuple compares both arrows at once: the shop arrow is fully visible and the buy
        // arrow is hidden.
        Assert.Equal((1f, 0f), (shopArrow.GetAlpha(), buyArrow.GetAlpha()));
        Assert.Equal(new Vector2(-200, 100), mask.anchoredPosition);

        Host.Click("BuyButton"); // not its turn yet: ButtonTutorial keeps it disabled, so mission 0 is not skipped
        Host.Click("ShopButton");
        Host.RunSeconds(1f);
        // Finishing task 0 swaps the arrows and moves the mask to task 1's spot at (0, 100).
        Assert.Equal((0f, 1f), (shopArrow.GetAlpha(), buyArrow.GetAlpha()));
        Assert.Equal(new Vector2(0, 100), mask.anchoredPosition);

        Host.Click("BuyButton");
        Host.RunSeconds(0.5f);
        // The last task of mission 0 moves play to mission 1 within half a second. The new line
        // shows, the dialog moves to the right rect, the mask moves to (200, -100), and nothing is
        // saved yet.
        Assert.Equal("Now play a match.", dialog.text.text);
        Assert.Equal(new Vector2(300, -150), dialog.ui.GetComponent<RectTransform>().anchoredPosition);
        Assert.Equal(new Vector2(200, -100), mask.anchoredPosition);
        Assert.False(Saved("TutorialSave"));

        Host.Click("PlayButton");
        Host.RunSeconds(0.5f);
        // Finishing the final mission writes TutorialSave, empties the dialog text, moves the
        // dialog to StartRightRect and hides the mask.
        Assert.True(Saved("TutorialSave"));
        Assert.Equal("", dialog.text.text);
        Assert.Equal(new Vector2(300, -400), dialog.ui.GetComponent<RectTransform>().anchoredPosition);
        Assert.False(mask.gameObject.activeSelf);

        // A new launch followed by a menu load must leave the dialog inactive. The test relies on
        // TutorialSave persisting across NewLaunch.
        NewLaunch();
        Host.LoadScene("Guard");
        Host.Frame();
        Assert.False(dialog.gameObject.activeSelf);
    }

    [Fact]
    public void Reloading_the_menu_mid_tutorial_starts_mission_0_again_and_its_first_task_advances_it()
    {
        DialogBox dialog = null;
        RectTransform mask = null;
        Host.RegisterScene("Guard", () =>
        {
            var canvas = Make("Canvas").transform;
            dialog = TutorialScene(Mission("Welcome! Open the shop.", Button("ShopButton", canvas, 0, 0), Button("BuyButton", canvas, 0, 1)), Mission("Now play a match.", Button("PlayButton", canvas, 1, 0)));
            var tutorialMask = Make("TutorialMask").AddComponent<TutorialMask>();
            Set(tutorialMask, "MaskPanel", mask = Make("MaskPanel", canvas).AddComponent<RectTransform>());
            Set(tutorialMask, "MaskTasks", new[] { MaskAt(0, 0, new Vector2(-200, 100)), MaskAt(0, 1, new Vector2(0, 100)), MaskAt(1, 0, new Vector2(200, -100)) });
        });
        Host.LoadScene("Guard");
        Host.RunSeconds(1f);
        Host.Click("ShopButton");
        Host.RunSeconds(0.5f);

        Host.LoadScene("Guard");   // the same run: no new launch
        Host.RunSeconds(1f);
        // The opening line and the first mask spot are back, even though ShopButton was already
        // clicked before the reload.
        Assert.Equal("Welcome! Open the shop.", dialog.text.text);
        Assert.Equal(new Vector2(-200, 100), mask.anchoredPosition);
        // Clicking the first task after the reload still advances, moving the mask to task 1.
        Host.Click("ShopButton");
        Host.RunSeconds(0.5f);
        Assert.Equal(new Vector2(0, 100), mask.anchoredPosition);
        Host.Click("BuyButton");
        Host.RunSeconds(0.5f);
        Assert.Equal("Now play a match.", dialog.text.text);
    }

    [Fact]
    public void J18_tutorial_opening_line_is_in_the_saved_language()
    {
        SerializationManager.SaveData(Language.Spanish, "TranslationData");
        DialogBox dialog = null;
        Host.Build(() =>
        {
            // A button with no parent is enough here, because only the dialog's text is checked.
            dialog = TutorialScene(Mission("Welcome!", Button("ShopButton", null, 0, 0)));
            var translation = Make("TutorialTranslation").AddComponent<TutorialTranslation>();
            Set(translation, "EnglishSentences", new[] { "Welcome!" });
            Set(translation, "SpanishSentences", new[] { "¡Bienvenido!" });
            Set(translation, "ChineseSentences", new[] { "欢迎!" });
            Make("TranslationManager").AddComponent<TranslationManager>();
        });
        Host.RunSeconds(0.5f);
        Assert.Equal("¡Bienvenido!", dialog.text.text);
    }

    [Fact]
    public void J18_show_hide_button_appears_at_its_place_for_the_first_task()
    {
        Button toggle = null;
        Host.Build(() =>
        {
            TutorialScene(Mission("Welcome!", Button("ShopButton", null, 0, 0)));
            var showHide = Make("ShowHideButton").AddComponent<ShowHideButton>();
            Set(showHide, "ButtonShowHide", toggle = Button("DialogToggle", Make("Canvas").AddComponent<RectTransform>()));
            Set(showHide, "ShPanels", new[] { Set(Set(new SHPanel(), "TaskIndex", 0), "Position", new Vector2(150, -50)) });
        });
        Host.Frame();
        Assert.True(toggle.gameObject.activeSelf);
        Assert.Equal(new Vector2(150, -50), toggle.image.rectTransform.anchoredPosition);
    }

    [Fact]
    public void J18_in_match_hint_pauses_the_game_once_then_unlocks_the_buttons()
    {
        GameManagerIsometric game = null;
        CanvasRenderer hint = null;
        Button pause = null;
        Host.RegisterScene("Map", () =>
        {
            game = Make("GameManager").AddComponent<GameManagerIsometric>();
            game.enabled = false; // only its pause flag is used here
            var intro = Make("Intro").AddComponent<SmoothIntroGame>();
            intro.FadeImage = Picture("Fade");
            intro.TextIntro = Label("IntroText");
            var hints = Make("GameplayTutorial").AddComponent<GameplayTutorialManager>();
            hint = Picture("MoveHint").canvasRenderer;
            // One panel with a single renderer and a Duration of 3 seconds. The RunUntil calls
            // below allow 4 seconds each, which is longer than that.
            var panel = Set(Set(new GameplayTutorialManager.TutorialPanel(), "PanelRenderers", new[] { hint }), "Duration", 3f);
            Set(hints, "TutorialPanels", new[] { panel });
            Set(hints, "LockedButtons", new[] { pause = Make("PauseButton").AddComponent<Button>() });
        });
        Host.LoadScene("Map");
        Host.Frame();
        // The buttons are locked after one frame, before the hint has become visible.
        Assert.False(pause.enabled);
        Assert.True(Host.RunUntil(() => hint.GetAlpha() > 0.5f, 4f));
        Assert.True(game.GamePause);
        Assert.True(Saved("GameplayTutorialSave"));
        Assert.True(Host.RunUntil(() => pause.enabled, 4f));
        Assert.False(game.GamePause);
        Assert.False(hint.gameObject.activeSelf);

        // This second load happens after the save flag was written. Five seconds, longer than the
        // first pass needed, must pass with no hint, no pause and no lock.
        Host.LoadScene("Map");
        Host.RunSeconds(5f);
        Assert.True(pause.enabled);
        Assert.True(hint.GetAlpha() < 0.01f);
        Assert.False(game.GamePause);
    }

    [Fact]
    public void J19_camera_tour_then_a_tapped_capsule_is_opened_by_the_guide_and_its_character_walks()
    {
        DynamicCamera tour = null;
        TextMesh[] captions = null;
        CharacterCapsule[] capsules = null;
        PlayerIntro player = null;
        GameObject arrow = null, joystick = null;
        SoulSwicht[] switches = null;
        Host.RegisterScene("SelectCharacter", () =>
        {
            // Local helper that places a named transform on the ground plane at (x, 0, z).
            Transform Point(string name, float x, float z) { var t = Make(name).transform; t.position = new Vector3(x, 0, z); return t; }
            var guide = Make("Intro").AddComponent<WaypointsPenguin>();
            var manager = Make("SelectCharacterManager").AddComponent<SelectCharacterManager>();
            var camera = Make("Main Camera");
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            tour = camera.AddComponent<DynamicCamera>();
            tour.Positions = new[] { new Vector3(0, 5, -20), new Vector3(0, 3, -12) };
            // The camera starts at the tour's first position. The tour is expected to end at the
            // second one, which is also the manager's UnselectPos.
            camera.transform.position = tour.Positions[0];
            var present = Make("Presents").AddComponent<PresentPerDynamicIndex>();
            present.TargetDynamicCamera = tour;
            present.PresentsPerIndex = captions = new[] { Make("Caption0").AddComponent<TextMesh>(), Make("Caption1").AddComponent<TextMesh>() };
            manager.DCamera = tour;
            manager.TargetCamera = camera.transform;
            manager.UnselectPos = tour.Positions[1];
            manager.SelectingPos = new Vector3(0, 4, -8);
            manager.CapsulePos = new[] { new Vector3(-3, 2, -5), new Vector3(0, 2, -5), new Vector3(3, 2, -5) };
            manager.Arrows = new[] { arrow = Make("Arrow") };
            manager.BackButton = Make("BackButton").AddComponent<Button>();
            manager.SelectCharacterButton = Make("SelectButton").AddComponent<Button>();
            manager.ManagerIntro = guide;
            var body = Make("Player");
            body.transform.position = new Vector3(0, 1, -1.5f);
            body.AddComponent<CapsuleCollider>(); // the Collider PlayerIntro requires
            player = body.AddComponent<PlayerIntro>();
            player.GetComponent<Rigidbody>().useGravity = false;
            player.Anim = player.gameObject.AddComponent<Animator>();
            player.PlayerCamera = camera.transform;
            player.CameraPos = new Vector3(0, 2, -6);
            // The capsules sit at x = -3, 0 and 3. Only the middle one (i == 1) carries the
            // player, so it is the one tapped later.
            capsules = new[] { -3f, 0f, 3f }.Select((x, i) =>
            {
                var capsule = Make("Capsule" + i).AddComponent<CharacterCapsule>();
                capsule.transform.position = new Vector3(x, 1, 0);
                capsule.gameObject.AddComponent<CapsuleCollider>();
                capsule.Anim = capsule.gameObject.AddComponent<Animator>();
                capsule.Player = i == 1 ? player : null;
                return capsule;
            }).ToArray();
            manager.CapsuleColliders = capsules.Select(c => (Collider)c.GetComponent<CapsuleCollider>()).ToArray();
            switches = new[] { -1f, 0f, 1f }.Select((x, i) =>
            {
                var lever = Make("Switch" + i).AddComponent<SoulSwicht>();
                lever.targetSwicht = Make("Lever", lever.transform).transform;
                lever.TargetAngles = new Vector3(60, 0, 0);
                return lever;
            }).ToArray();
            var penguin = Make("Penguin").AddComponent<PenguinIntroAI>();
            penguin.transform.position = new Vector3(-8, 0, 4);
            penguin.transform.rotation = Quaternion.Euler(0, 90, 0);
            penguin.GetComponent<Rigidbody>().useGravity = false;
            penguin.WalkSpeed = 20;
            penguin.Anim = penguin.gameObject.AddComponent<Animator>();
            penguin.SoulHandler = Make("SoulHandler", penguin.transform);
            var box = Make("SoulBox").AddComponent<SoulBox>();
            box.SoulContainer = Make("Container", box.transform).transform;
            box.SoulHandler = Make("BoxHandler", box.transform);
            box.Soul = Make("Soul", box.transform).transform;
            box.AnimSoul = box.Soul.gameObject.AddComponent<Soul>();
            box.AnimSoul.Anim = box.Soul.gameObject.AddComponent<Animator>();
            guide.PenguinObject = penguin;
            guide.Points = new[] { Point("P0", -6, 4), Point("P1", -4, 4) };
            guide.InsertPos = Point("Insert", -2, 4);
            // One switch position per capsule, with indices matching the Swichts and Capsules
            // arrays. SwichtC starts with three false entries.
            guide.SwichtPos = new[] { Point("S0", -1, 6), Point("S1", 0, 6), Point("S2", 1, 6) };
            guide.SwichtC = new bool[3];
            guide.Swichts = switches;
            guide.Capsules = capsules;
            guide.SoulBoxObject = box;
            guide.AsensorWaitPoint = Point("Elevator", 5, 6);
            guide.PanelJoystick = joystick = Make("PanelJoystick");
            // The joystick panel starts hidden, so the later check proves it was turned on.
            joystick.SetActive(false);
        });
        Host.LoadScene("SelectCharacter");
        Host.RunSeconds(1f);
        // One second in, the tour is still at index 0: caption 0 is opaque, caption 1 is
        // transparent and the arrow is hidden.
        Assert.Equal((0, 1f, 0f), (tour.Index, captions[0].color.a, captions[1].color.a));
        Assert.False(arrow.activeSelf);
        // The tour is expected to disable itself within 6 seconds at the second position, and the
        // arrow appears one frame later.
        Assert.True(Host.RunUntil(() => !tour.enabled, 6f));
        Assert.Equal(new Vector3(0, 3, -12), tour.transform.position);
        Host.Frame();
        Assert.True(arrow.activeSelf);

        // The tap targets the middle capsule's screen point under the main camera. One frame with
        // a touch and one without makes a single tap.
        Vector3 tap = Camera.main.WorldToScreenPoint(capsules[1].transform.position);
        Host.SetTouches(new Touch { position = new Vector2(tap.x, tap.y) });
        Host.Frame();
        Host.SetTouches();
        Host.Frame();
        Assert.True(Host.Click("SelectButton"));
        // The guide gets up to 20 seconds to open capsule 1, and the player must become active
        // within 2 more.
        Assert.True(Host.RunUntil(() => capsules[1].Anim.GetBool("Open"), 20f));
        Assert.True(Host.RunUntil(() => player.Active, 2f));
        Assert.True(joystick.activeSelf);
        // Only the chosen capsule opens, and switch 1's lever reaches 60 degrees on x, compared to
        // one decimal place.
        Assert.False(capsules[0].Anim.GetBool("Open") || capsules[2].Anim.GetBool("Open"));
        Assert.Equal(60f, switches[1].targetSwicht.localEulerAngles.x, 1);

        // Holding Horizontal at 1 for two seconds must carry the player past x = 0.5. The camera
        // must stay within 0.5 of the player's position plus CameraPos.
        Host.SetAxis("Horizontal", 1);
        Host.RunSeconds(2f);
        Assert.True(player.transform.position.x > 0.5f, player.transform.position.ToString());
        Assert.True(Vector3.Distance(Camera.main.transform.position, player.transform.position + player.CameraPos) < 0.5f);
    }
}
