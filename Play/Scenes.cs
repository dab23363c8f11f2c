// The scenes of the start, built in code as Unity would load them from the scene files: each
// builder creates the scene's objects with the game's own components and sets their fields as the
// inspector would.
using UnityEngine;
using UnityEngine.UI;

static class Scenes
{
    static GameObject Make(string name, Transform parent = null)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }
    static T Set<T>(T target, string field, object value) { return Host.SetField(target, field, value); }

    public static void Register()
    {
        Host.RegisterScene("Preloader", Preloader);
    }

    // The splash: an intro panel, a fade, then the loader panel while "Guard" loads.
    static void Preloader()
    {
        var canvas = Make("Canvas");
        var fade = Make("Fade", canvas.transform).AddComponent<Image>();
        fade.color = new Color(0, 0, 0, 0);
        Set(Make("FadeManager").AddComponent<FadeManager>(), "Renderers", new[] { fade });
        var present = Make("PresentPanel", canvas.transform);
        Make("Title", present.transform).AddComponent<Text>().text = "Wave survival";
        var loader = Make("LoaderPanel", canvas.transform);
        var preloader = Make("Preloader").AddComponent<Preloader>();
        Set(preloader, "PresentPanel", present);
        Set(preloader, "LoaderPanel", loader);
        Set(preloader, "ImageLoader", Make("LoaderBar", loader.transform).AddComponent<Image>());
        Set(preloader, "TextLoaderProgress", Make("LoaderPercent", loader.transform).AddComponent<Text>());
    }
}
