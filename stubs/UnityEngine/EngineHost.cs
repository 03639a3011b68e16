// Stand-in for the Unity engine (the player itself): the frame loop, messages, coroutines, Invoke, Destroy; driven by the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string, Type, bool), MethodInfo> methods = new Dictionary<(Type, string, Type, bool), MethodInfo>();
        static bool inFrame, inEndOfFrame;

        public static List<string> LoadedScenes = new List<string>();
        public static List<string> Log = new List<string>();
        public static event Action<string> Logged;
        public static List<string> OpenedUrls = new List<string>();
        public static bool QuitCalled;
        public static RuntimePlatform Platform = RuntimePlatform.Android;   // Application.platform
        public static SystemLanguage Language = SystemLanguage.English;    // Application.systemLanguage

        internal sealed class Invocation { public MonoBehaviour owner; public string name; public float due, rate; }

        public static void Reset()
        {
            foreach (var go in objects) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
            objects.Clear(); coroutines.Clear(); invokes.Clear(); pendingDestroy.Clear();
            resources.Clear(); scenes.Clear(); LoadedScenes.Clear(); Log.Clear(); OpenedUrls.Clear();
            QuitCalled = false; Platform = RuntimePlatform.Android; Language = SystemLanguage.English; Logged = null;
            Time.Reset(); PlayerPrefs.DeleteAll(); Input.Reset(); Physics.Reset();
        }

        public static void Frame(float deltaTime = 1f / 60f)
        {
            Time.BeginFrame(deltaTime);
            inFrame = true;
            try
            {
                RunStarts();
                double step = Math.Max(Time.fixedDeltaTime, 0.0001f);
                while (Time.fixedT + step <= Time.t + 1e-6)
                {
                    Time.fixedT += step;
                    Time.inFixed = true;
                    try { SendToLive("FixedUpdate"); Physics.Step((float)step); }
                    finally { Time.inFixed = false; }
                }
                RunStarts();
                SendToLive("Update");
                RunInvokes();
                RunCoroutines(false);
                SendToLive("LateUpdate");
                inEndOfFrame = true;
                RunCoroutines(true);
            }
            finally { inEndOfFrame = false; inFrame = false; }
            while (pendingDestroy.Count > 0)
            {
                var list = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (var o in list) DestroyNow(o);
            }
            Input.EndFrame();
        }

        public static void Run(float seconds, float deltaTime = 1f / 60f)
        {
            for (double t = 0; t < seconds - 1e-6; t += deltaTime) Frame(deltaTime);
        }

        public static bool RunUntil(Func<bool> done, float maxSeconds = 60f, float deltaTime = 1f / 60f)
        {
            for (double t = 0; !done(); t += deltaTime)
            {
                if (t >= maxSeconds - 1e-6) return false;
                Frame(deltaTime);
            }
            return true;
        }

        // OnApplicationPause(bool) to every script on an active object.
        public static void ApplicationPause(bool paused)
        {
            foreach (var go in objects.ToArray())
                if (go.activeInHierarchy)
                    foreach (var b in go.components.OfType<MonoBehaviour>().ToArray()) SendArg(b, "OnApplicationPause", paused);
        }

        // The editor's serialized data: a field by name (private and inherited too). A GameObject given for a
        // component field is replaced by that component of it, as the editor does when one drags an object in.
        public static void SetField(object target, string name, object value)
        {
            var f = FindField(target, name);
            f.SetValue(target, ConvertValue(value, f.FieldType));
        }

        public static T GetField<T>(object target, string name) => (T)FindField(target, name).GetValue(target);

        static FieldInfo FindField(object target, string name)
        {
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(name, all) ?? t.GetField("<" + name + ">k__BackingField", all);
                if (f != null) return f;
            }
            throw new ArgumentException(target.GetType().Name + " has no field '" + name + "'");
        }

        static object ConvertValue(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value)) return value;
            if (value is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            if (value is Component c && type == typeof(GameObject)) return c.gameObject;
            if (value is IEnumerable seq && !(value is string))
            {
                var items = seq.Cast<object>().ToList();
                if (type.IsArray)
                {
                    var arr = Array.CreateInstance(type.GetElementType(), items.Count);
                    for (int i = 0; i < items.Count; i++) arr.SetValue(ConvertValue(items[i], type.GetElementType()), i);
                    return arr;
                }
                if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                {
                    var list = (IList)Activator.CreateInstance(type);
                    foreach (var item in items) list.Add(ConvertValue(item, type.GetGenericArguments()[0]));
                    return list;
                }
            }
            if (type.IsEnum) return Enum.ToObject(type, value);
            return Convert.ChangeType(value, type);
        }

        public static void RegisterResource(string path, Object asset)
        {
            resources[path] = asset;
            if (asset is GameObject go && !go.isAsset) MakeAsset(go, go.activeInHierarchy);
        }
        internal static Object LoadResource(string path) => resources.TryGetValue(path, out var o) && o ? o : null;

        // A prefab: an asset GameObject outside the scene (no messages, not found); children parented to it
        // and components added to it stay inert until Instantiate makes a live copy.
        public static GameObject CreatePrefab(string name) => new GameObject(name, true, typeof(Transform));

        public static void RegisterScene(string name, Action load) => scenes[name] = load;
        /// <summary>
        /// The load finishes within the call: the old roots are destroyed at once and the
        /// registered builder runs before returning. This is unlike Unity, where LoadScene
        /// completes on the next frame.
        /// </summary>
        internal static void LoadScene(string name)
        {
            LoadedScenes.Add(name);
            // A single-mode load: the old scene's root objects go, but for those kept by DontDestroyOnLoad.
            foreach (var go in objects.ToArray())
                if (!go.isAsset && go.transform.parent == null && !go.dontDestroyOnLoad
                    && !go.GetComponents<Component>().Any(c => c.dontDestroyOnLoad)) Object.DestroyImmediate(go);
            // A name that was never registered still clears the old scene and is still added to
            // LoadedScenes. This is unlike Unity, which logs an error for a scene not in the build
            // and keeps the current one.
            if (scenes.TryGetValue(name, out var load)) load();
        }

        public static void SetMouse(Vector3 position, bool held) { Input.mouse = position; Input.held = held; }
        public static void SetKey(KeyCode key, bool held) { if (held) Input.keys.Add(key); else Input.keys.Remove(key); }
        public static void SetTouches(params Touch[] touches) => Input.touchList = touches ?? new Touch[0];

        internal static void Write(string line)
        {
            Log.Add(line);
            Logged?.Invoke(line);
        }

        // ---- lifecycle ----
        internal static void Activate(MonoBehaviour b)
        {
            if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
            if (!b.live && !b.destroyed && b.enabled && b.go.activeInHierarchy) { b.live = true; Send(b, "OnEnable"); }
        }

        internal static void Deactivate(MonoBehaviour b, bool objectInactive)
        {
            if (b.live) { b.live = false; Send(b, "OnDisable"); }
            if (objectInactive) { StopCoroutines(c => c.owner == b); invokes.RemoveAll(i => i.owner == b); }
        }

        static List<GameObject> Subtree(GameObject root)
        {
            var list = new List<GameObject> { root };
            for (int i = 0; i < list.Count; i++) foreach (var c in list[i].transform.children) list.Add(c.gameObject);
            return list;
        }

        internal static void RefreshActivation(GameObject root)
        {
            foreach (var go in Subtree(root))
            {
                foreach (var b in go.components.OfType<MonoBehaviour>().ToArray())
                    if (go.activeInHierarchy) Activate(b); else Deactivate(b, true);
            }
        }

        internal static void MakeAsset(GameObject root, bool wasActive)
        {
            foreach (var go in Subtree(root))
            {
                go.isAsset = true;
                if (wasActive) foreach (var b in go.components.OfType<MonoBehaviour>().ToArray()) Deactivate(b, true);
                objects.Remove(go);
            }
        }

        internal static void DeferDestroy(Object o) { if (!pendingDestroy.Contains(o)) pendingDestroy.Add(o); }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                var all = Subtree(go);
                foreach (var g in all) foreach (var b in g.components.OfType<MonoBehaviour>().ToArray()) Deactivate(b, true);
                foreach (var g in all) foreach (var b in g.components.OfType<MonoBehaviour>().ToArray()) if (b.awoken) Send(b, "OnDestroy");
                go.transform.parentT?.children.Remove(go.transform);
                foreach (var g in all)
                {
                    g.destroyed = true;
                    foreach (var c in g.components) Gone(c);
                    objects.Remove(g);
                }
            }
            else if (o is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (o is Component c)
            {
                if (c is MonoBehaviour b) { Deactivate(b, true); if (b.awoken) Send(b, "OnDestroy"); }
                c.go.components.Remove(c);
                Gone(c);
            }
            else o.destroyed = true;
        }

        static void Gone(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour b) { StopCoroutines(x => x.owner == b); invokes.RemoveAll(i => i.owner == b); }
        }

        // ---- the loop's phases ----
        static void RunStarts()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                bool any = false;
                foreach (var go in objects.ToArray())
                    foreach (var c in go.components.ToArray())
                        if (c is MonoBehaviour b && b.live && !b.started && !b.destroyed) { b.started = any = true; Send(b, "Start"); }
                if (!any) break;
            }
        }

        static void SendToLive(string message)
        {
            foreach (var go in objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                foreach (var c in go.components.ToArray())
                    if (c is MonoBehaviour b && b.live && b.started && !b.destroyed) Send(b, message);
            }
        }

        static void RunInvokes()
        {
            foreach (var inv in invokes.ToArray())
            {
                if (!invokes.Contains(inv) || Time.time < inv.due) continue;
                if (inv.rate > 0) inv.due += inv.rate; else invokes.Remove(inv);
                if (inv.owner.destroyed || !inv.owner.go.activeInHierarchy) continue;
                if (FindMethod(inv.owner.GetType(), inv.name, null, false) == null)
                    Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.name + " couldn't be called.");
                else Send(inv.owner, inv.name);
            }
        }

        // ---- messages (found by name, private and inherited too; cached per type) ----
        internal static MethodInfo FindMethod(Type type, string name, Type argType, bool hasArg)
        {
            var key = (type, name, argType, hasArg);
            if (methods.TryGetValue(key, out var found)) return found;
            for (var t = type; t != null && t != typeof(Object) && found == null; t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    var ps = m.GetParameters();
                    if (ps.Length == 0 || (hasArg && ps.Length == 1 && (argType == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsAssignableFrom(argType))))
                    {
                        if (found == null || ps.Length == 1) found = m;
                    }
                }
            return methods[key] = found;
        }

        internal static void Send(MonoBehaviour b, string message) => Call(b, FindMethod(b.GetType(), message, null, false), null);
        internal static void SendArg(MonoBehaviour b, string message, object arg) => Call(b, FindMethod(b.GetType(), message, arg?.GetType(), true), arg);

        static void Call(MonoBehaviour b, MethodInfo m, object arg)
        {
            if (m == null) return;
            try { m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator routine, string name)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!b.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + b.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = b, root = routine, methodName = name };
            c.stack.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(Predicate<Coroutine> which)
        {
            foreach (var c in coroutines) if (which(c)) c.done = true;
            coroutines.RemoveAll(c => c.done);
        }

        static void Step(Coroutine c)
        {
            while (!c.done)
            {
                var top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); c.done = true; break; }
                if (c.done) break;
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) c.done = true;
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.wait = y;
                c.waitFrame = Time.frameCount;
                if (y is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
                else if (y is WaitForEndOfFrame && !(inFrame && !inEndOfFrame)) c.waitFrame++;
                return;
            }
            coroutines.Remove(c);
        }

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            if (c.done) return false;
            if (c.owner.destroyed || !c.owner.go.activeInHierarchy) { c.done = true; return false; }
            if (c.wait is WaitForEndOfFrame) return endOfFrame && Time.frameCount >= c.waitFrame;
            if (endOfFrame) return false;
            if (c.wait is Coroutine child) return child.done;
            if (c.wait is WaitForSeconds) return Time.frameCount > c.waitFrame && Time.time >= c.resumeAt;
            return Time.frameCount > c.waitFrame;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var c in coroutines.ToArray()) if (Ready(c, endOfFrame)) Step(c);
            coroutines.RemoveAll(c => c.done);
        }
    }
}
