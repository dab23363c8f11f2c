// The host side of the UnityEngine stand-in: what Unity's player does around the game's scripts.
// Play/ and the tests use it to register scene builders, run frames, feed input and reset the world.
// Written for this project; not part of Unity's API.
using System;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        public const float FrameTime = 1f / 60f;

        // Clears every object, scene, input and clock; saves go to the given folder.
        public static void Reset(string persistentDataPath)
        {
            Engine.Reset();
            SceneManager.builders.Clear();
            SceneManager.Reset();
            Input.Reset();
            Time.fixedDelta = 0.02f;
            Handheld.vibrations = 0;
            Screen.w = 1280; Screen.h = 720; QualitySettings.level = 2;
            Application.quitRequested = false;
            UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.Reset();
            Advertisements.Advertisement.Reset();
            Purchasing.Store.PayNextPurchase = false;
            if (persistentDataPath != null) Application.persistentPath = persistentDataPath;
        }

        public static int Vibrations { get { return Handheld.vibrations; } }
        public static bool QuitRequested { get { return Application.quitRequested; } }
        public static event Action<LogType, string> Logged { add { Debug.Logged += value; } remove { Debug.Logged -= value; } }

        public static void RegisterScene(string name, Action build) { SceneManager.Register(name, build); }
        public static void LoadScene(string name) { SceneManager.Load(name, LoadSceneMode.Single); }
        public static string ActiveScene { get { return SceneManager.activeName; } }

        // Builds objects as a scene would: Awake and OnEnable run once the builder has set every field.
        public static void Build(Action build)
        {
            Engine.BeginBuild();
            try { build(); } finally { Engine.EndBuild(); }
        }
        public static T Build<T>(Func<T> build)
        {
            Engine.BeginBuild();
            try { return build(); } finally { Engine.EndBuild(); }
        }

        // A prefab: an object kept as an asset, outside every scene. Like Unity's prefab assets it is
        // never active in the hierarchy (no messages, physics or Find) and survives scene loads;
        // Instantiate makes live copies of it.
        public static GameObject Prefab(string name) { return new GameObject(name) { asset = true, keepOnLoad = true }; }

        public static void Frame() { Frame(FrameTime); }
        public static void Frame(float deltaTime) { Engine.Frame(deltaTime); Input.EndFrame(); }
        public static void RunFrames(int count) { for (int i = 0; i < count; i++) Frame(); }
        public static void RunSeconds(float seconds)
        {
            float end = Time.unscaled + seconds - FrameTime / 2;
            while (Time.unscaled < end && !Application.quitRequested) Frame();
        }
        // Runs frames until the condition holds; false when it does not within the time.
        public static bool RunUntil(Func<bool> condition, float maxSeconds)
        {
            float end = Time.unscaled + maxSeconds;
            while (!condition()) { if (Time.unscaled >= end) return false; Frame(); }
            return true;
        }

        // ---- input
        public static void SetAxis(string axis, float value) { Input.axes[axis] = value; }
        public static void SetMousePosition(Vector3 position) { Input.mouse = position; }
        public static void PressButton(string button) { if (Input.buttons.Add(button)) Input.buttonsDown.Add(button); }
        public static void ReleaseButton(string button) { if (Input.buttons.Remove(button)) Input.buttonsUp.Add(button); }
        public static void PressKey(KeyCode key) { if (Input.keys.Add(key)) Input.keysDown.Add(key); }
        public static void ReleaseKey(KeyCode key) { if (Input.keys.Remove(key)) Input.keysUp.Add(key); }
        public static void SetTouches(params Touch[] touches) { Input.touchList.Clear(); Input.touchList.AddRange(touches); }

        // ---- pointer events on UI objects, as Unity's EventSystem raises them
        public static void PointerDown(GameObject target, Vector2 position) { pressed = position; Raise<IPointerDownHandler>(target, position, (h, e) => h.OnPointerDown(e)); }
        public static void PointerUp(GameObject target, Vector2 position) { Raise<IPointerUpHandler>(target, position, (h, e) => h.OnPointerUp(e)); }
        public static void Drag(GameObject target, Vector2 position) { Raise<IDragHandler>(target, position, (h, e) => h.OnDrag(e)); }
        public static void PointerClick(GameObject target) { Raise<IPointerClickHandler>(target, Vector2.zero, (h, e) => h.OnPointerClick(e)); }
        static Vector2 pressed;   // where the last press began, as Unity keeps it for the drag and the release
        static void Raise<T>(GameObject target, Vector2 position, Action<T, PointerEventData> call)
        {
            if (target == null || !target.activeInHierarchy) return;
            var data = new PointerEventData(EventSystem.current) { position = position, pressPosition = pressed };
            foreach (T handler in target.GetComponents<T>().ToList())
                if (!(handler is Behaviour b) || b.isActiveAndEnabled) call(handler, data);
        }

        // Clicks the active button whose object has this name; false when there is none.
        public static bool Click(string objectName)
        {
            GameObject go = Engine.Live().FirstOrDefault(g => g.name == objectName && g.activeInHierarchy && g.GetComponent<IPointerClickHandler>() != null);
            if (go == null) return false;
            PointerClick(go);
            return true;
        }
        public static GameObject[] Objects { get { return Engine.Live().ToArray(); } }

        // Sets a field as the inspector does, public or [SerializeField] private, on the type or a base.
        public static T SetField<T>(T target, string field, object value)
        {
            Field(target, field).SetValue(target, value);
            return target;
        }
        public static object GetField(object target, string field) { return Field(target, field).GetValue(target); }
        static System.Reflection.FieldInfo Field(object target, string field)
        {
            const System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly;
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                System.Reflection.FieldInfo f = t.GetField(field, flags);
                if (f != null) return f;
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }
    }
}
