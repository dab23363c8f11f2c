// Test helpers: each test starts from a reset stand-in world with its own save folder, and builds
// its objects as a scene would (fields set before Awake).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public abstract class World : IDisposable
{
    protected readonly string SaveDir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

    static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
    // The game's static fields as a new process starts with them: each test is a fresh launch.
    static readonly List<(FieldInfo field, object value)> launchStatics = typeof(GameManagerIsometric).Assembly.GetTypes()
        .Where(t => !t.ContainsGenericParameters)
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
        .Where(f => !f.IsLiteral && !f.IsInitOnly)
        .Select(f => (f, Copy(f.GetValue(null)))).ToList();
    // Lists and arrays are copied, arrays with the game's plain objects in them (MapsInfo), so what a
    // test writes into them stays in that test.
    static object Copy(object value)
    {
        if (value != null && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(value.GetType(), value);
        if (!(value is Array a)) return value;
        a = (Array)a.Clone();
        for (int i = 0; i < a.Length; i++)
            if (a.GetValue(i) is object e && !(e is UnityEngine.Object) && e.GetType().Assembly == typeof(GameManagerIsometric).Assembly) a.SetValue(memberwiseClone.Invoke(e, null), i);
        return a;
    }
    // Sets the game's statics back as a new launch of the game has them.
    protected static void NewLaunch() { foreach (var (field, value) in launchStatics) field.SetValue(null, Copy(value)); }

    // What the game logs while the test runs that Counts (errors and exceptions unless a class says more).
    protected readonly List<string> Errors = new List<string>();
    protected virtual bool Counts(LogType type) { return type == LogType.Error || type == LogType.Exception; }
    void Log(LogType type, string text) { if (Counts(type)) Errors.Add(text); }

    protected World()
    {
        Directory.CreateDirectory(SaveDir);
        Host.Reset(SaveDir);
        NewLaunch();
        Host.Logged += Log;
    }

    public virtual void Dispose()
    {
        Host.Logged -= Log;
        Host.Reset(null);
        try { Directory.Delete(SaveDir, true); } catch (IOException) { }
    }

    protected static GameObject Make(string name, Transform parent = null)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    // Sets a field as the inspector would, public or [SerializeField] private, on the type or a base.
    protected static T Set<T>(T target, string field, object value) { return Host.SetField(target, field, value); }
    protected static object Get(object target, string field) { return Host.GetField(target, field); }

    // UI objects, made as the editor makes them under a canvas: with a RectTransform.
    protected static GameObject UI(string name, Transform parent = null) { return Make(name, parent).AddComponent<RectTransform>().gameObject; }
    protected static Text Label(string name, Transform parent = null) { return UI(name, parent).AddComponent<Text>(); }
    protected static Image Picture(string name, Transform parent = null) { return UI(name, parent).AddComponent<Image>(); }
    protected static Button Button(string name, Transform parent = null)
    {
        var button = Make(name, parent).AddComponent<Button>();
        button.targetGraphic = button.gameObject.AddComponent<Image>();
        return button;
    }
    // The text of the label on the object of that name.
    protected static string Text(string name) { return GameObject.Find(name).GetComponent<Text>().text; }

    protected bool Saved(string pathID) { return File.Exists(Path.Combine(SaveDir, pathID + ".dat")); }
}
