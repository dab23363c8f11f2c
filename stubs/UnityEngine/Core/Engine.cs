// The engine side of the UnityEngine stand-in: the object registry, Unity's event order
// (Awake, OnEnable, Start, FixedUpdate, Update, coroutines, LateUpdate, end of frame), deferred
// Destroy, Instantiate and messages. Written for this project; not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal enum Phase { Fixed, Update, EndOfFrame }
        internal class Invocation { public string method; public float at, rate; }
        internal const BindingFlags AllFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        const BindingFlags AllMethods = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Component> deferred = new List<Component>();
        static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
        internal static int building, fixedSteps;
        static float fixedAccumulator;

        internal static void Register(GameObject go) { objects.Add(go); }
        // A new script component. Like Unity, one with no parameterless constructor is made
        // without running a constructor of its own, so its field initializers don't run.
        internal static Component New(Type type)
        {
            if (type.GetConstructor(AllFields, null, Type.EmptyTypes, null) != null) return (Component)Activator.CreateInstance(type, true);
            var c = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            Type b = type.BaseType;
            while (b.GetConstructor(AllFields, null, Type.EmptyTypes, null) == null) b = b.BaseType;
            b.GetConstructor(AllFields, null, Type.EmptyTypes, null).Invoke(c, null);
            return (Component)c;
        }
        internal static IEnumerable<GameObject> Live() { return objects.Where(o => !o.isDestroyed).ToArray(); }

        internal static void Reset()
        {
            // Like quitting the player: OnDisable and OnDestroy run, so statics let go of the objects.
            DropScene(true);
            objects.Clear(); deferred.Clear(); destroyQueue.Clear();
            building = 0; fixedSteps = 0; fixedAccumulator = 0;
            Physics.Reset();
            Time.scaledTime = Time.fixedTimeValue = Time.unscaled = Time.realtime = 0; Time.frames = 0;
        }

        // ---- messages of the life cycle
        static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();
        internal static MethodInfo Method(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(AllMethods | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == 0);
            return methodCache[(type, name)] = m;
        }
        internal static void Call(Component c, string name)
        {
            MethodInfo m = c is MonoBehaviour ? Method(c.GetType(), name) : null;
            if (m == null) { (c as IEngineCallbacks)?.EngineMessage(name); return; }
            try
            {
                object r = m.Invoke(c, null);
                if (r is IEnumerator e && c.gameObject.activeInHierarchy) ((MonoBehaviour)c).StartCoroutine(e);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        internal static void Created(Component c)
        {
            if (building > 0) deferred.Add(c);
            else Wake(c);
        }
        static void Wake(Component c)
        {
            if (c.isDestroyed || !c.gameObject.activeInHierarchy) return;
            if (!c.awoken) { c.awoken = true; Call(c, "Awake"); }
            if (!c.isDestroyed && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled) && !c.enabledCalled)
            { c.enabledCalled = true; Call(c, "OnEnable"); }
        }
        // While a scene or a test builds its objects, Awake waits until all fields are set.
        internal static void BeginBuild() { building++; }
        internal static void EndBuild()
        {
            if (--building > 0) return;
            var list = deferred.ToList(); deferred.Clear();
            foreach (Component c in list) if (c.GetType().Assembly != engineAssembly) FillSerialized(c, 0);
            foreach (Component c in list) Wake(c);
        }
        // Like Unity's serializer for scene objects and clones: a serialized field left null reads as
        // "", an empty array or list, or a new instance of its [Serializable] class.
        static void FillSerialized(object target, int depth)
        {
            // Nesting stops after eight levels (depths 0 to 7), where Unity's serializer goes ten
            // levels deep.
            if (depth > 7) return;
            foreach (FieldInfo f in Fields(target.GetType(), false))
            {
                Type t = f.FieldType;
                object v = f.GetValue(target);
                if (v == null)
                {
                    if (t == typeof(string)) v = "";
                    else if (t.IsArray && t.GetArrayRank() == 1) v = Array.CreateInstance(t.GetElementType(), 0);
                    else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(t);
                    else if (Plain(t) && t.GetConstructor(Type.EmptyTypes) != null) v = Activator.CreateInstance(t);
                    else continue;
                    f.SetValue(target, v);
                }
                if (Plain(t)) FillSerialized(v, depth + 1);
                else if (v is Array a && Plain(t.GetElementType()))
                    foreach (object e in a) if (e != null) FillSerialized(e, depth + 1);
            }
        }
        static bool Plain(Type t) { return t.IsClass && !t.IsAbstract && t.IsSerializable && !typeof(Object).IsAssignableFrom(t) && t != typeof(string) && !t.IsArray && !t.IsGenericType; }

        internal static void Activate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (building > 0) { if (!deferred.Contains(c)) deferred.Add(c); } else Wake(c);
            foreach (Transform t in go.transform.children.ToArray())
                if (t.gameObject.activeSelf) Activate(t.gameObject);
        }
        internal static void Deactivate(GameObject go)
        {
            foreach (Transform t in go.transform.children.ToArray())
                if (t.gameObject.activeSelf) Deactivate(t.gameObject);
            foreach (Component c in go.components.ToArray())
            {
                if (c.enabledCalled) { c.enabledCalled = false; Call(c, "OnDisable"); }
                if (c is MonoBehaviour mb) mb.StopAllCoroutines();
            }
        }
        internal static void EnableBehaviour(Behaviour b) { if (!b.enabledCalled) { b.enabledCalled = true; Call(b, "OnEnable"); } }
        internal static void DisableBehaviour(Behaviour b) { if (b.enabledCalled) { b.enabledCalled = false; Call(b, "OnDisable"); } }

        // ---- destroy
        internal static void QueueDestroy(Object obj, float t)
        {
            if (t <= 0 && obj.destroyQueued) return;
            if (t <= 0) obj.destroyQueued = true;
            destroyQueue.Add((obj, Time.time + t));
        }
        static void RunDestroys()
        {
            foreach (var d in destroyQueue.Where(d => d.at <= Time.time).ToList())
            {
                destroyQueue.Remove(d);
                if (!d.obj.isDestroyed) DestroyNow(d.obj);
            }
        }
        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go) { Drop(go, true); return; }
            if (obj is Component c)
            {
                if (c.enabledCalled) { c.enabledCalled = false; Call(c, "OnDisable"); }
                if (c.awoken) Call(c, "OnDestroy");
                (c as MonoBehaviour)?.StopAllCoroutines();
                c.isDestroyed = true;
                c.gameObject?.components.Remove(c);
                return;
            }
            obj.isDestroyed = true;
        }
        static void Drop(GameObject go, bool callbacks)
        {
            if (go.isDestroyed) return;
            if (callbacks && go.activeInHierarchy) Deactivate(go);
            foreach (Transform t in go.transform.children.ToArray()) Drop(t.gameObject, callbacks);
            foreach (Component c in go.components.ToArray())
            {
                if (callbacks && c.awoken) Call(c, "OnDestroy");
                (c as MonoBehaviour)?.StopAllCoroutines();
                c.isDestroyed = true;
            }
            go.isDestroyed = true;
            go.transform.parentRef?.children.Remove(go.transform);
            objects.Remove(go);
        }
        internal static void DropScene(bool all)
        {
            foreach (GameObject go in objects.Where(o => o.transform.parent == null && (all || !o.keepOnLoad)).ToList()) Drop(go, true);
            destroyQueue.RemoveAll(d => d.obj.isDestroyed);
        }

        // ---- frame loop
        static IEnumerable<Behaviour> Running()
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.isDestroyed && go.activeInHierarchy)
                    foreach (Component c in go.components.ToArray())
                        if (c is Behaviour b && b.enabled && !b.isDestroyed && b.gameObject == go && go.activeInHierarchy) yield return b;
        }
        static void Each(string message, Func<Behaviour, bool> filter)
        {
            foreach (Behaviour b in Running().ToList())
                if (filter(b) && b.enabled && !b.isDestroyed && b.gameObject.activeInHierarchy) Call(b, message);
        }
        static void Resume(Phase phase)
        {
            foreach (MonoBehaviour mb in objects.ToArray().Where(g => !g.isDestroyed).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
                foreach (Coroutine c in mb.coroutines.ToList())
                    if (!c.done && c.Ready(phase)) c.Step();
        }
        static void RunInvokes()
        {
            foreach (MonoBehaviour mb in Running().OfType<MonoBehaviour>().ToList())
                foreach (Invocation i in mb.invocations.ToList())
                {
                    if (i.at > Time.time || !mb.invocations.Contains(i)) continue;
                    if (i.rate >= 0) i.at += Math.Max(i.rate, 0.0001f); else mb.invocations.Remove(i);
                    MethodInfo m = Method(mb.GetType(), i.method);
                    if (m != null) Call(mb, i.method); else Debug.LogError("Trying to Invoke method: " + i.method + " couldn't be called.");
                }
        }

        internal static void Frame(float dt)
        {
            Time.frames++;
            Time.delta = dt;
            Time.scaledTime += dt; Time.unscaled += dt; Time.realtime += dt;
            foreach (Behaviour b in Running().Where(b => !b.started).ToList())
                if (!b.started && b.enabled && b.gameObject.activeInHierarchy) { b.started = true; Call(b, "Start"); }
            fixedAccumulator += dt;
            // There is no cap on steps per frame, unlike Unity's maximum allowed timestep: a long
            // frame runs as many fixed steps as fit, so a dt of 1 with a fixedDelta of 0.02 runs
            // 50 FixedUpdate and physics steps before Update.
            while (fixedAccumulator >= Time.fixedDelta - 1e-6f)
            {
                fixedAccumulator -= Time.fixedDelta;
                Time.fixedTimeValue += Time.fixedDelta;
                Time.inFixed = true;
                try
                {
                    Each("FixedUpdate", b => b.started);
                    Physics.Step();
                    fixedSteps++;
                    Resume(Phase.Fixed);
                }
                finally { Time.inFixed = false; }
            }
            Each("Update", b => b.started);
            RunInvokes();
            Resume(Phase.Update);
            Each("LateUpdate", b => b.started);
            SceneManagement.SceneManager.Advance();
            Resume(Phase.EndOfFrame);
            // Objects destroyed this frame are removed only after the end-of-frame coroutines have
            // run, so those coroutines still see them, whereas Unity destroys them before
            // rendering and so before WaitForEndOfFrame resumes.
            RunDestroys();
        }

        // ---- Instantiate: clones a hierarchy; references inside it point to the clones.
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent, bool worldStays)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) { Object copy = original.CloneRaw(); copy.ResetIdentity(); copy.name = original.name + "(Clone)"; return copy; }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            BeginBuild();
            try
            {
                GameObject root = Shell(source, map);
                root.name = source.name + "(Clone)";
                foreach (var pair in map.ToList())
                    if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
                Transform rt = root.transform;
                rt.parentRef = null;
                if (parent != null) { rt.parentRef = parent; parent.children.Add(rt); }
                if (position.HasValue) { rt.position = position.Value; rt.rotation = rotation.Value; }
                else if (parent == null || worldStays) { rt.position = source.transform.position; rt.rotation = source.transform.rotation; }
                return original is GameObject ? root : (Object)map[original];
            }
            finally { EndBuild(); }
        }
        static GameObject Shell(GameObject source, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            go.SetActiveRaw(source.activeSelf);
            map[source] = go;
            Transform st = source.transform;
            Transform t = st is RectTransform ? go.transform.ToRect() : go.transform;
            map[st] = t;
            t.localPos = st.localPos; t.localRot = st.localRot; t.localScl = st.localScl;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.isDestroyed) continue;
                var copy = New(c.GetType());
                copy.gameObjectRef = go;
                go.components.Add(copy);
                map[c] = copy;
                deferred.Add(copy);
            }
            foreach (Transform child in st.children)
            {
                GameObject cg = Shell(child.gameObject, map);
                cg.transform.parentRef = t;
                t.children.Add(cg.transform);
            }
            return go;
        }
        static readonly Assembly engineAssembly = typeof(Engine).Assembly;
        static IEnumerable<FieldInfo> Fields(Type type, bool all)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(AllFields | BindingFlags.DeclaredOnly))
                    if (!f.IsLiteral && (all || Serialized(f))) yield return f;
        }
        static bool Serialized(FieldInfo f)
        {
            if (f.IsInitOnly || f.IsNotSerialized) return false;
            if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) return false;
            return !typeof(Delegate).IsAssignableFrom(f.FieldType);
        }
        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            bool all = from.GetType().Assembly == engineAssembly;
            foreach (FieldInfo f in Fields(from.GetType(), all)) f.SetValue(to, CopyValue(f.GetValue(from), map, all));
        }
        static object CopyValue(object v, Dictionary<object, object> map, bool engineOwned)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out object m) ? m : o;
                case string _: return v;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), map, engineOwned), i);
                    return arr;
                case IList l when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var list = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object e in l) list.Add(CopyValue(e, map, engineOwned));
                    return list;
            }
            Type type = v.GetType();
            // Like Unity, a clone's UnityEvent keeps no listener added at run time (AddListener).
            for (Type b = type; b != null; b = b.BaseType)
                if (b == typeof(Events.UnityEvent) || b.IsGenericType && b.GetGenericTypeDefinition() == typeof(Events.UnityEvent<>)) return Activator.CreateInstance(type, true);
            if (type.IsPrimitive || type.IsEnum || engineOwned || !type.IsSerializable || typeof(Delegate).IsAssignableFrom(type)) return v;
            object copy = type.IsValueType ? v : Activator.CreateInstance(type, true);
            if (type.IsValueType && type.Assembly == engineAssembly) return v;
            foreach (FieldInfo f in Fields(type, false)) f.SetValue(copy, CopyValue(f.GetValue(v), map, false));
            return copy;
        }
    }

    // Stand-in components that react to life-cycle messages without being MonoBehaviours.
    internal interface IEngineCallbacks { void EngineMessage(string name); }

    internal static class Messages
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly Dictionary<(Type, string), MethodInfo[]> named = new Dictionary<(Type, string), MethodInfo[]>();
        internal static MethodInfo Find(Type type, string name, object value)
        {
            if (!named.TryGetValue((type, name), out MethodInfo[] methods))
            {
                var list = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    list.AddRange(t.GetMethods(Any | BindingFlags.DeclaredOnly).Where(m => m.Name == name));
                named[(type, name)] = methods = list.ToArray();
            }
            foreach (MethodInfo m in methods)
            {
                ParameterInfo[] p = m.GetParameters();
                if (p.Length == 0) return m;
                if (p.Length == 1 && (value == null ? !p[0].ParameterType.IsValueType : p[0].ParameterType.IsInstanceOfType(value))) return m;
            }
            return null;
        }
        internal static void Send(IEnumerable<GameObject> targets, string name, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (GameObject go in targets.ToList())
            {
                if (go.isDestroyed || !go.activeInHierarchy) continue;
                foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
                {
                    MethodInfo m = Find(mb.GetType(), name, value);
                    if (m == null || mb.isDestroyed) continue;
                    received = true;
                    try
                    {
                        object r = m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { value });
                        if (r is IEnumerator e) mb.StartCoroutine(e);
                    }
                    catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }
    }
}
