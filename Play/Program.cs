// The start: a console host that does Unity's part for the game's scripts and no more. It builds
// each scene's objects in code (Scenes.cs), loads the first scene, runs the frame loop and turns
// typed commands into input. See README.md for the commands.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
    static int Main(string[] args)
    {
        // The first argument, when given, names the saves folder; otherwise a folder under the
        // system temp path is used.
        string saves = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "wave-shooter-save");
        Host.Reset(saves);
        Scenes.Register();
        // Subscribed before the first LoadScene so that the Preloader load is printed as well.
        SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine("[scene] " + scene.name + " loaded");
        Host.LoadScene("Preloader");
        // One frame runs before any input is read.
        Host.Frame();
        string line;
        // ReadLine returns null once standard input closes, so piped input ends the loop as quit
        // does.
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            // Empty entries are dropped, so "axis  Horizontal 1" still gives three words; only
            // format, index and argument errors are caught, such as a missing word, a bad number
            // or an unknown key name.
            try { Run(line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries)); }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException) { Console.WriteLine("? " + e.Message); }
        }
        return 0;
    }

    /// <summary>
    /// Invariant culture, so "0.5" parses the same on any machine locale.
    /// </summary>
    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    static void Run(string[] words)
    {
        // A blank line does nothing and does not advance a frame.
        if (words.Length == 0) return;
        switch (words[0])
        {
            case "click": if (!Host.Click(words[1])) Console.WriteLine("? no active button " + words[1]); break;
            case "axis": Host.SetAxis(words[1], Number(words[2])); break;
            // Any second word other than "down" releases, so "button Fire1 up" and "button Fire1
            // x" act alike.
            case "button": if (words[2] == "down") Host.PressButton(words[1]); else Host.ReleaseButton(words[1]); break;
            case "key":
                // Case-insensitive, so "space" parses to KeyCode.Space.
                var key = (KeyCode)Enum.Parse(typeof(KeyCode), words[1], true);
                if (words[2] == "down") Host.PressKey(key); else Host.ReleaseKey(key);
                break;
            // This and the commands below return early; only the input commands above break out to
            // the single frame at the end.
            case "wait": Host.RunSeconds(Number(words[1])); return;
            case "texts":
                // Empty texts are skipped.
                foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.text != ""))
                    Console.WriteLine("  " + t.name + ": " + t.text);
                return;
            case "scene": Console.WriteLine("  " + Host.ActiveScene); return;
            case "quit": Application.Quit(); return;
            default: Console.WriteLine("? commands: click NAME | axis NAME VALUE | button NAME down|up | key NAME down|up | wait SECONDS | texts | scene | quit"); return;
        }
        // Each input command gets one frame, so its effect shows before the next line is read.
        Host.Frame();
    }
}
