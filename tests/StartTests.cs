/*
 * Builds the splash and menu scenes in code through Host and steps simulated time, checking what
 * each stage shows. J01 registers scene builders and lets the preloader reach Guard on its own.
 * The two J02 tests build the menu in one Host.Build and drive it with Host.Click on the buttons'
 * names. They then read fade alpha, panel activity, blur state and camera position after fixed
 * spans of time.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests : World
{
    [Fact]
    public void J01_splash_fades_shows_the_loader_percent_and_loads_Guard()
    {
        bool guardBuilt = false;
        // The Preloader builder wires Preloader and FadeManager to objects made under one canvas,
        // which the test finds again by name.
        Host.RegisterScene("Preloader", () =>
        {
            var canvas = Make("Canvas");
            var fadeImage = Picture("Fade", canvas.transform);
            Set(Make("FadeManager").AddComponent<FadeManager>(), "Renderers", new[] { fadeImage });
            var present = Make("PresentPanel", canvas.transform);
            var loader = Make("LoaderPanel", canvas.transform);
            var preloader = Make("Preloader").AddComponent<Preloader>();
            Set(preloader, "PresentPanel", present);
            Set(preloader, "LoaderPanel", loader);
            Set(preloader, "ImageLoader", Picture("Bar", loader.transform));
            Set(preloader, "TextLoaderProgress", Label("Percent", loader.transform));
        });
        // Guard's builder only sets guardBuilt, the flag the wait below polls.
        Host.RegisterScene("Guard", () => guardBuilt = true);
        Host.LoadScene("Preloader");

        // GameObject.Find skips inactive objects, so finding the panel here also means it is
        // showing.
        Assert.True(GameObject.Find("PresentPanel").activeSelf);
        // At 2.2 s the fade image must be more than half opaque; by 2.7 s PresentPanel can no
        // longer be found, hidden or destroyed, and the loader's label reads 0%.
        Host.RunSeconds(2.2f);
        Assert.True(GameObject.Find("Fade").GetComponent<Image>().color.a > 0.5f);
        Host.RunSeconds(0.5f);
        Assert.Null(GameObject.Find("PresentPanel"));
        var percent = GameObject.Find("Percent").GetComponent<Text>();
        Assert.Equal("0%", percent.text);

        var seen = new HashSet<string>();
        // Samples the label on every step until Guard's builder runs, with 6 s allowed; the Unity
        // bool check on percent skips the label once it has been destroyed.
        Assert.True(Host.RunUntil(() => { if (percent) seen.Add(percent.text); return guardBuilt; }, 6f));
        Assert.Equal("Guard", Host.ActiveScene);
        // Some value other than 0% that still ends in % proves progress was shown between the
        // start and the load.
        Assert.Contains(seen, t => t != "0%" && t.EndsWith("%"));
    }
    [Fact]
    public void J02_menu_buttons_fade_and_switch_panels_and_panel_buttons_open_with_blur()
    {
        var canvas = Make("Canvas");
        var content = new Dictionary<string, GameObject>();
        // B, P, D and PB are local builders: buttons under the canvas, MenuPanels that each get
        // one content child recorded in content by panel name (only Principal's starts active),
        // bare DynamicPanels, and action/back pairs named name and name + "Back".
        Button B(string name) => Make(name, canvas.transform).AddComponent<Button>();
        MenuPanel P(string name)
        {
            var p = Make(name, canvas.transform).AddComponent<MenuPanel>();
            p.ContentPanel = new[] { content[name] = Make(name + "Content", p.transform) };
            p.ContentPanel[0].SetActive(name == "Principal");
            return p;
        }
        DynamicPanel D(string name) => Make(name, canvas.transform).AddComponent<DynamicPanel>();
        GeneralMenu.PanelButton PB(string name) => new GeneralMenu.PanelButton { ActionButton = B(name), BackButton = B(name + "Back") };
        Image fade = null;
        Host.Build(() =>
        {
            fade = Picture("FadeImage", canvas.transform);
            // Starts fully transparent, so any alpha seen later comes from the clicks.
            fade.color = new Color(1, 1, 1, 0);
            Make("FadeM").AddComponent<Fade>().FadePanels = new[] { fade };
            var menu = Make("MenuManager").AddComponent<MenuManager>();
            menu.PrincipalPanel = P("Principal"); menu.PlayPanel = P("PlayP"); menu.OptionsPanel = P("OptionsP");
            menu.CreditsPanel = P("CreditsP"); menu.ShopPanel = P("ShopP"); menu.TrophyPanel = P("TrophyP");
            menu.CharacterAndWeaponsPanel = P("CWP"); menu.StatsPanel = P("StatsP");
            menu.PlayButton = new[] { B("Play") }; menu.PlayBackButton = B("PlayBack");
            menu.OptionsButton = B("Options"); menu.OptionsBackButton = B("OptionsBack");
            menu.CreditsButton = B("Credits"); menu.CreditsBackButton = B("CreditsBack");
            menu.StatsButton = B("Stats"); menu.StatsBackButton = B("StatsBack");
            menu.TrophyButton = B("Trophy"); menu.TrophyBackButton = B("TrophyBack");
            menu.CWButton = B("CW"); menu.CWBackButton = B("CWBack");
            menu.ShopButton = B("Shop"); menu.ShopBackButton = B("ShopBack");

            var camera = Make("Camera");
            var general = Make("GeneralMenu").AddComponent<GeneralMenu>();
            general.CameraBlur = camera.AddComponent<UnityStandardAssets.ImageEffects.Blur>();
            general.cameraTransform = camera.transform;
            general.ManualButton = PB("Manual"); general.SettingsButton = PB("Settings"); general.ShopButton = PB("GShop");
            general.SelectMapButton = PB("Map"); general.DailyMissionButton = PB("Daily");
            general.ManualPanel = D("ManualPanel"); general.SettingsPanel = D("SettingsPanel"); general.CharAndWeaponsPanel = D("CWPanel");
            general.ShopPanel = D("ShopPanel"); general.DailyMissionPanel = D("DailyPanel");
            // The open size that mainRect.sizeDelta must match once Manual is clicked.
            general.ManualPanel.OpenRect = new Rect(0, 0, 300, 200);
            general.EventsTransform = new[] { new GeneralMenu.TransformInfo() };
        });
        Host.Frame();
        GameObject Content(string name) => content[name];

        // Each button is checked on the way in and out. At 0.3 s the fade is nearly opaque and
        // Principal still shows; by 0.6 s the target panel has replaced it. Its Back button
        // reverses that within 0.6 s, and 3 s later the fade image is disabled.
        foreach (var (button, panel) in new[] { ("Play", "PlayP"), ("Options", "OptionsP") })
        {
            Assert.True(Host.Click(button));
            Host.RunSeconds(0.3f);
            Assert.True(fade.color.a > 0.9f);
            Assert.True(Content("Principal").activeSelf);
            Host.RunSeconds(0.3f);
            Assert.False(Content("Principal").activeSelf);
            Assert.True(Content(panel).activeSelf);
            Assert.True(Host.Click(button + "Back"));
            Host.RunSeconds(0.6f);
            Assert.True(Content("Principal").activeSelf);
            Assert.False(Content(panel).activeSelf);
            Host.RunSeconds(3f);
            Assert.False(fade.enabled);
        }

        // Blur starts off; Manual must open its panel at 300×200 with the camera blur on, and
        // ManualBack must close both within a single frame.
        var blur = GameObject.Find("Camera").GetComponent<UnityStandardAssets.ImageEffects.Blur>();
        var manual = GameObject.Find("ManualPanel").GetComponent<DynamicPanel>();
        Assert.False(blur.enabled);
        Assert.True(Host.Click("Manual"));
        Host.RunSeconds(1f);
        Assert.True(manual.IsOpen);
        Assert.True(blur.enabled);
        Assert.Equal(new Vector2(300, 200), manual.mainRect.sizeDelta);
        Assert.True(Host.Click("ManualBack"));
        Host.Frame();
        Assert.False(manual.IsOpen);
        Assert.False(blur.enabled);
    }

    [Fact]
    public void J02_the_maps_button_hides_the_left_buttons_in_the_map_view_and_shows_them_again_back_in_the_lobby()
    {
        // Kept outside the build so its IsOpen can be read after the clicks.
        DynamicPanel left = null;
        Host.Build(() =>
        {
            DynamicPanel D(string name) => Make(name).AddComponent<DynamicPanel>();
            GeneralMenu.PanelButton PB(string name) => new GeneralMenu.PanelButton { ActionButton = Button(name), BackButton = Button(name + "Back") };
            var camera = Make("Camera");
            var general = Make("GeneralMenu").AddComponent<GeneralMenu>();
            general.CameraBlur = camera.AddComponent<UnityStandardAssets.ImageEffects.Blur>();
            general.cameraTransform = camera.transform;
            general.ManualButton = PB("Manual"); general.SettingsButton = PB("Settings"); general.ShopButton = PB("GShop"); general.DailyMissionButton = PB("Daily");
            general.SelectMapButton = PB("Maps");
            // With ModifyButtons on and IndexButton holding 0, the test expects PanelsButton[0] to
            // close and reopen along with the map view.
            general.SelectMapButton.ModifyButtons = true;
            general.SelectMapButton.IndexButton = new[] { 0 };
            general.ManualPanel = D("ManualPanel"); general.SettingsPanel = D("SettingsPanel"); general.CharAndWeaponsPanel = D("CWPanel");
            general.ShopPanel = D("ShopPanel"); general.DailyMissionPanel = D("DailyPanel");
            general.PanelsButton = new[] { left = D("LeftButtons") };
            // The camera must reach this point, 10 up, after the first Maps click, and be back at
            // the origin after the second.
            general.EventsTransform = new[] { new GeneralMenu.TransformInfo { pos = new Vector3(0, 10, 0) } };
        });
        Host.Frame();
        // The same Maps button both enters and leaves the map view; MapsBack is never clicked.
        Assert.True(Host.Click("Maps"));
        Host.RunSeconds(2f);
        Assert.Equal(new Vector3(0, 10, 0), GameObject.Find("Camera").transform.position);
        Assert.False(left.IsOpen);
        Assert.True(Host.Click("Maps"));
        Host.RunSeconds(2f);
        Assert.Equal(Vector3.zero, GameObject.Find("Camera").transform.position);
        Assert.True(left.IsOpen);
    }
}
