// Stand-in for Unity's rendering, audio, animation and camera components and assets: part of the
// UnityEngine stand-in assembly, written for this project; not Unity's code. They keep the values
// the game sets; nothing is drawn or heard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object { public int width { get; set; } public int height { get; set; } }
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) { this.width = width; this.height = height; format = textureFormat; }
        public TextureFormat format { get; private set; }
        // Nothing is drawn, so the pixels read from the active render target stay blank.
        public void ReadPixels(Rect source, int destX, int destY) { }
    }
    public class Sprite : Object
    {
        /// <summary>
        /// Unlike Unity, where a sprite's rect is read-only and comes from Sprite.Create, this rect
        /// can be set and starts as a 100 by 100 square whatever the texture.
        /// </summary>
        public Rect rect { get; set; } = new Rect(0, 0, 100, 100);
        public Texture2D texture { get; set; }
    }
    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; }
        public int[] triangles { get; set; }
        public Vector3[] normals { get; set; }
        public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; normals = new Vector3[0]; }
    }
    /// <summary>
    /// Unlike Unity, where a clip's length is read-only and comes from its audio data, every clip
    /// here lasts one second unless a test sets another length.
    /// </summary>
    public class AudioClip : Object { public float length { get; set; } = 1f; }

    public class Material : Object
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public Material(Material source) { name = source.name; values = new Dictionary<string, object>(source.values); }
        public Material() { }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Color GetColor(string property) { object v; return values.TryGetValue(property, out v) ? (Color)v : Color.white; }
        public void SetColor(string property, Color value) { values[property] = value; }
        public float GetFloat(string property) { object v; return values.TryGetValue(property, out v) ? (float)v : 0f; }
        public void SetFloat(string property, float value) { values[property] = value; }
        protected internal override Object CloneRaw() { return new Material(this); }
    }

    public class Renderer : Component
    {
        Material shared;
        bool ownCopy;
        public bool enabled { get; set; } = true;
        public Rendering.ShadowCastingMode shadowCastingMode { get; set; } = Rendering.ShadowCastingMode.On;
        public Material sharedMaterial { get { return shared; } set { shared = value; ownCopy = false; } }
        // Like Unity, reading material gives this renderer its own copy of the shared one.
        public Material material
        {
            get { if (!ownCopy) { shared = shared == null ? new Material() : new Material(shared); ownCopy = true; } return shared; }
            set { shared = value; ownCopy = true; }
        }
        /// <summary>
        /// Unlike Unity, which keeps one material per sub-mesh, this array always holds just the
        /// single material, and assigning an array keeps only its first element.
        /// </summary>
        public Material[] materials { get { return new[] { material }; } set { if (value.Length > 0) material = value[0]; } }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }
    public class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[2];
        /// <summary>
        /// This stub has no positionCount, so only indices 0 and 1 fit; a higher index throws
        /// IndexOutOfRangeException.
        /// </summary>
        public void SetPosition(int index, Vector3 position) { points[index] = position; }
        public Color startColor { get; set; } = Color.white;
    }
    public class MeshFilter : Component { public Mesh mesh { get; set; } }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
        public int fontSize { get; set; }
    }

    public enum LightShadows { None = 0, Hard = 1, Soft = 2 }
    public enum LightShadowResolution { FromQualitySettings = -1, Low = 0, Medium = 1, High = 2, VeryHigh = 3 }
    public class Light : Behaviour
    {
        public float intensity { get; set; } = 1f;
        public float range { get; set; } = 10f;
        public Color color { get; set; } = Color.white;
        public LightShadows shadows { get; set; }
        public LightShadowResolution shadowResolution { get; set; } = LightShadowResolution.FromQualitySettings;
    }

    public class ParticleSystem : Component
    {
        bool playing;
        public bool isPlaying { get { return playing; } }
        public bool isStopped { get { return !playing; } }
        public void Play() { playing = true; }
        public void Play(bool withChildren) { Play(); }
        public void Stop() { playing = false; }
        public void Stop(bool withChildren) { Stop(); }
        /// <summary>
        /// Unlike Unity, where a paused system reports isPaused and not isStopped, Pause here is
        /// the same as Stop, so isStopped turns true.
        /// </summary>
        public void Pause() { playing = false; }
        public void Clear() { }
        public struct EmissionModule { internal ParticleSystem system; public bool enabled { get { return system.emissionOn; } set { system.emissionOn = value; } } }
        internal bool emissionOn = true;
        public EmissionModule emission { get { return new EmissionModule { system = this }; } }
        public bool enableEmission { get { return emissionOn; } set { emissionOn = value; } }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }

    public class AudioSource : Behaviour, IEngineCallbacks
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float time { get; set; }
        public bool isPlaying { get; private set; }
        // The last clip played, one-shot or not: what a player would hear last.
        public AudioClip lastPlayed { get; private set; }
        public int playCount { get; private set; }
        public void Play() { if (clip == null) return; isPlaying = true; lastPlayed = clip; playCount++; time = 0; }
        public void PlayOneShot(AudioClip c) { if (c == null) return; lastPlayed = c; playCount++; }
        /// <summary>
        /// The volume scale is ignored, unlike Unity, which plays the clip that much louder or
        /// softer.
        /// </summary>
        public void PlayOneShot(AudioClip c, float volumeScale) { PlayOneShot(c); }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
        void IEngineCallbacks.EngineMessage(string message)
        {
            if (message == "OnEnable" && playOnAwake && clip != null) Play();
            if (message != "Update" || !isPlaying || clip == null) return;
            time += Time.deltaTime * Mathf.Abs(pitch);
            if (time >= clip.length) { if (loop) time -= clip.length; else { isPlaying = false; time = 0; } }
        }
    }

    // Keeps the parameters, layer weights and states the game sets.
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        readonly Dictionary<int, float> weights = new Dictionary<int, float>();
        public float speed { get; set; } = 1f;
        public string lastPlayed { get; private set; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { object v; return parameters.TryGetValue(name, out v) && v is bool b && b; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        /// <summary>
        /// The damped overload sets the value at once and ignores both times, unlike Unity, which
        /// moves the parameter towards the value over the damp time.
        /// </summary>
        public void SetFloat(string name, float value, float dampTime, float deltaTime) { parameters[name] = value; }
        public float GetFloat(string name) { object v; return parameters.TryGetValue(name, out v) && v is float f ? f : 0f; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public int GetInteger(string name) { object v; return parameters.TryGetValue(name, out v) && v is int i ? i : 0; }
        /// <summary>
        /// A trigger stays true until ResetTrigger, unlike Unity, where a transition that fires on
        /// the trigger also clears it.
        /// </summary>
        public void SetTrigger(string name) { parameters[name] = true; }
        public void ResetTrigger(string name) { parameters[name] = false; }
        public void SetLayerWeight(int layerIndex, float weight) { weights[layerIndex] = weight; }
        public float GetLayerWeight(int layerIndex) { float w; return weights.TryGetValue(layerIndex, out w) ? w : layerIndex == 0 ? 1f : 0f; }
        public void Play(string stateName) { lastPlayed = stateName; }
        public void Play(string stateName, int layer) { lastPlayed = stateName; }
        /// <summary>
        /// The transition time is ignored, so the state counts as played at once.
        /// </summary>
        public void CrossFade(string stateName, float transitionDuration) { lastPlayed = stateName; }
    }


    // Projects between world and screen with its transform, field of view and the screen size.
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float depth { get; set; }
        public RenderTexture targetTexture { get; set; }
        public float aspect { get { return (float)Screen.width / Screen.height; } }
        public void Render() { }

        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.Live())
                    if (go.activeInHierarchy && go.tag == "MainCamera")
                        foreach (Camera c in go.GetComponents<Camera>()) if (c.enabled) return c;
                return null;
            }
        }
        public static Camera current { get { return main; } }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = transform.InverseTransformDirection(position - transform.position);
            float h = Screen.height, w = Screen.width;
            if (orthographic)
                return new Vector3(w / 2 + local.x / orthographicSize * h / 2, h / 2 + local.y / orthographicSize * h / 2, local.z);
            float f = h / 2 / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            float z = Mathf.Abs(local.z) < 1e-6f ? 1e-6f : local.z;
            return new Vector3(w / 2 + local.x * f / z, h / 2 + local.y * f / z, local.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float h = Screen.height, w = Screen.width;
            Vector3 local;
            if (orthographic) local = new Vector3((position.x - w / 2) * orthographicSize * 2 / h, (position.y - h / 2) * orthographicSize * 2 / h, position.z);
            else
            {
                float f = h / 2 / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
                local = new Vector3((position.x - w / 2) * position.z / f, (position.y - h / 2) * position.z / f, position.z);
            }
            return transform.position + transform.TransformDirection(local);
        }
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 far = ScreenToWorldPoint(new Vector3(position.x, position.y, 1f));
            // A perspective ray starts at the camera's position, unlike Unity, where it starts on
            // the near clip plane.
            Vector3 origin = orthographic ? ScreenToWorldPoint(new Vector3(position.x, position.y, 0f)) : transform.position;
            return new Ray(origin, far - origin);
        }
    }
    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
        public static RenderTexture active { get; set; }
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off = 0, On = 1, TwoSided = 2, ShadowsOnly = 3 }
}
