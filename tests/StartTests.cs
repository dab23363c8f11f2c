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
        Host.RegisterScene("Preloader", () =>
        {
            var canvas = Make("Canvas");
            var fadeImage = Make("Fade", canvas.transform).AddComponent<Image>();
            Set(Make("FadeManager").AddComponent<FadeManager>(), "Renderers", new[] { fadeImage });
            var present = Make("PresentPanel", canvas.transform);
            var loader = Make("LoaderPanel", canvas.transform);
            var preloader = Make("Preloader").AddComponent<Preloader>();
            Set(preloader, "PresentPanel", present);
            Set(preloader, "LoaderPanel", loader);
            Set(preloader, "ImageLoader", Make("Bar", loader.transform).AddComponent<Image>());
            Set(preloader, "TextLoaderProgress", Make("Percent", loader.transform).AddComponent<Text>());
        });
        Host.RegisterScene("Guard", () => guardBuilt = true);
        Host.LoadScene("Preloader");

        Assert.True(GameObject.Find("PresentPanel").activeSelf);
        Host.RunSeconds(2.2f);
        Assert.True(GameObject.Find("Fade").GetComponent<Image>().color.a > 0.5f);
        Host.RunSeconds(0.5f);
        Assert.Null(GameObject.Find("PresentPanel"));
        var percent = GameObject.Find("Percent").GetComponent<Text>();
        Assert.Equal("0%", percent.text);

        var seen = new HashSet<string>();
        Assert.True(Host.RunUntil(() => { if (percent) seen.Add(percent.text); return guardBuilt; }, 6f));
        Assert.Equal("Guard", Host.ActiveScene);
        Assert.Contains(seen, t => t != "0%" && t.EndsWith("%"));
    }
}
