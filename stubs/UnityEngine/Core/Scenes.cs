// Stand-in for Unity's scene loading (UnityEngine.SceneManagement, AsyncOperation): scenes are
// built by code that the host registers under each scene's name. Written for this project; not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal float progressValue;
        internal bool done;
        internal Action onActivate;
        public bool isDone { get { return done; } }
        public float progress { get { return progressValue; } }
        public bool allowSceneActivation { get; set; } = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        internal string sceneName;
        internal int index;
        public string name { get { return sceneName; } }
        public int buildIndex { get { return index; } }
        /// <summary>
        /// isLoaded is true for any non-null name, so GetSceneByName gives a Scene that reads as
        /// loaded for any name, even one never loaded or not in the build (build index -1); Unity
        /// reports whether the scene is actually loaded.
        /// </summary>
        public bool isLoaded { get { return sceneName != null; } }
    }

    public static class SceneManager
    {
        internal static readonly List<(string name, Action build)> builders = new List<(string, Action)>();
        internal static string activeName, building;
        static readonly List<AsyncOperation> loading = new List<AsyncOperation>();
        static (string name, LoadSceneMode mode)? pending;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        internal static void Register(string name, Action build)
        {
            builders.RemoveAll(b => b.name == name);
            builders.Add((name, build));
        }
        internal static void Reset() { activeName = building = null; loading.Clear(); pending = null; sceneLoaded = null; }

        public static Scene GetActiveScene() { return GetSceneByName(activeName); }
        public static Scene GetSceneByName(string name)
        {
            return new Scene { sceneName = name, index = builders.FindIndex(b => b.name == name) };
        }
        static string NameOf(int index)
        {
            if (index < 0 || index >= builders.Count) throw new ArgumentException("Scene with build index " + index + " couldn't be loaded: it is not in the build.");
            return builders[index].name;
        }
        // Like Unity, a scene that is not in the build is an error in the log, and nothing loads.
        static bool Check(string name)
        {
            if (builders.Any(b => b.name == name)) return true;
            Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
            return false;
        }

        // Like Unity, LoadScene finishes at the end of the current frame.
        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(int sceneBuildIndex) { LoadScene(NameOf(sceneBuildIndex), LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { if (Check(sceneName)) pending = (sceneName, mode); }

        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return LoadSceneAsync(NameOf(sceneBuildIndex), LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            if (!Check(sceneName)) return null;
            var op = new AsyncOperation();
            op.onActivate = () => Load(sceneName, mode);
            loading.Add(op);
            return op;
        }

        // Called once a frame: async loads gain 0.1 a frame up to 0.9, then activate when allowed.
        internal static void Advance()
        {
            if (pending.HasValue) { var p = pending.Value; pending = null; Load(p.name, p.mode); }
            foreach (AsyncOperation op in loading.ToList())
            {
                if (op.progressValue < 0.9f) { op.progressValue = Math.Min(0.9f, op.progressValue + 0.1f); continue; }
                if (!op.allowSceneActivation) continue;
                loading.Remove(op);
                op.onActivate();
                op.progressValue = 1f;
                op.done = true;
            }
        }

        internal static void Load(string name, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                Engine.DropScene(false);
                activeName = name;
            }
            building = name;
            Engine.BeginBuild();
            try { builders.First(b => b.name == name).build(); }
            finally { building = null; Engine.EndBuild(); }
            sceneLoaded?.Invoke(GetSceneByName(name), mode);
        }
    }
}
