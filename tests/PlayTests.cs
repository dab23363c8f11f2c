/*
 * Runs the Play assembly's Main on a typed script through swapped console streams, then reads the
 * printed log for scene order, a fought first wave, a return to the menu and the coins carried
 * back.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;

// The start as a player types into it: splash, menu, the first map, a wave fought, back to the menu.
public class PlayTests : World
{
    [Fact]
    public void Play_goes_from_the_splash_to_the_menu_to_the_map_where_firing_kills_the_first_wave()
    {
        UnityEngine.Random.InitState(1);
        // Main is static and non-public, so it is found by reflection; its string[] argument holds
        // only SaveDir.
        var main = Assembly.Load("Play").GetType("Program").GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic);
        var typed = new StringReader(string.Join("\n", "wait 8", "scene", "click Maps", "wait 2", "click Maps", "wait 2", "click MapsBack",
            "click Play", "wait 1", "click Start", "wait 4", "scene", "key Space down", "wait 5", "key Space up", "axis Vertical 1", "wait 4",
            "axis Vertical 0", "texts", "click PauseButton", "click ExitButton", "wait 3", "scene", "texts", "quit"));
        var printed = new StringWriter();
        TextReader stdin = Console.In; TextWriter stdout = Console.Out;
        // The finally block below puts both streams back even when Main throws.
        Console.SetIn(typed); Console.SetOut(printed);
        try { main.Invoke(null, new object[] { new[] { SaveDir } }); }
        finally { Console.SetIn(stdin); Console.SetOut(stdout); }

        string output = printed.ToString();
        int guard = output.IndexOf("[scene] Guard loaded"), map = output.IndexOf("[scene] Cementery loaded");
        Assert.True(output.IndexOf("[scene] Preloader loaded") < guard && guard < map, output);
        Assert.Contains("  Wave: Wave 1", output);
        Assert.DoesNotContain("  Kills: 0", output);
        Assert.True(output.LastIndexOf("[scene] Guard loaded") > map, output);
        Assert.DoesNotContain("Exception", output);
        // 9 is the length of "  Coins: "; the first such line after the map's load is taken as the
        // coins earned, and int.Parse accepts the trailing \r a Windows line end leaves.
        int coins = int.Parse(output.Substring(output.IndexOf("  Coins: ", map) + 9).Split('\n')[0]);
        Assert.True(coins > 0, output);
        // Back at the menu the total must be 100 plus that, so 7 earned must read "  Coins: 107".
        Assert.Contains("  Coins: " + (100 + coins) + Environment.NewLine, output.Substring(output.LastIndexOf("[scene] Guard loaded")));
    }
}
