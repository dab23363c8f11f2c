// Test helpers: each test starts from a reset stand-in world with its own save folder, and builds
// its objects as a scene would (fields set before Awake).
using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public abstract class World : IDisposable
{
    protected readonly string SaveDir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

    protected World()
    {
        Directory.CreateDirectory(SaveDir);
        Host.Reset(SaveDir);
        GoogleMobileAds.Api.RewardBasedVideoAd.Reset();
        GoogleMobileAds.Api.InterstitialAd.Reset();
        GoogleMobileAds.Api.BannerView.Reset();
    }

    public virtual void Dispose()
    {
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

    protected bool Saved(string pathID) { return File.Exists(Path.Combine(SaveDir, pathID + ".dat")); }
}
