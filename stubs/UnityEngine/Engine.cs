// Stand-in for the Unity engine's player loop (UnityEngine): lifecycle messages, coroutines,
// cloning, destruction and scene loads, plus the hooks a host program uses to drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string name;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal int resumeFrame;
        internal float resumeTime = -1;
        internal object waitOn;
        internal bool done;
    }

    /// <summary>The host program's side of the engine: scenes, prefabs, frames and input.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Action> frameHooks = new List<Action>();
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<GameObject> destroyQueue = new List<GameObject>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static int suspended;
        internal static int frame;
        internal static string pendingScene;
        internal static int pendingFrame;
        static GameObject prefabRoot;

        public static int FrameCount => frame;
        public static bool QuitRequested { get; internal set; }
        public static string ActiveScene { get; private set; }
        public static IReadOnlyList<GameObject> Objects => objects;

        /// <summary>An inactive holder kept across loads: prefabs built under it never wake.</summary>
        public static Transform PrefabRoot
        {
            get
            {
                if (prefabRoot == null)
                {
                    prefabRoot = new GameObject("Prefabs");
                    prefabRoot.SetActive(false);
                    prefabRoot.keepOnLoad = true;
                }
                return prefabRoot.transform;
            }
        }

        public static void RegisterScene(string name, Action build) => scenes[name] = build;
        public static void RegisterPrefab(string resourcePath, GameObject prefab) => prefabs[resourcePath] = prefab;

        public static void LoadScene(string name)
        {
            foreach (var go in objects.ToArray())
                if (go.transform.parentT == null && !go.keepOnLoad) DestroyNow(go);
            ActiveScene = name;
            Console.WriteLine("[scene] " + name);
            suspended++;
            // A name that was never registered throws KeyNotFoundException here, after the old
            // roots are already gone. Unity instead logs an error and keeps the current scene.
            try { scenes[name](); }
            finally { suspended--; }
            foreach (var go in objects.ToArray())
                if (go.transform.parentT == null && go.activeInHierarchy) Activate(go);
        }

        /// <summary>One frame of 1/60 s: input, Start, Update, coroutines, tweens, physics, visibility, destroys, scene load.</summary>
        public static void Frame()
        {
            frame++;
            Time.Advance();
            Input.BeginFrame();
            foreach (var mb in behaviours.ToArray())
                if (!mb.started && mb.awoken && mb.enabledState && mb.owner.activeInHierarchy)
                {
                    mb.started = true;
                    Send(mb, "Start");
                }
            foreach (var mb in behaviours.ToArray())
                if (mb.started && mb.enabledState && mb.owner.activeInHierarchy) Send(mb, "Update");
            foreach (var co in coroutines.ToArray())
                if (!co.done && Ready(co)) Step(co);
            coroutines.RemoveAll(c => c.done);
            DG.Tweening.DOTween.Step();
            foreach (var hook in frameHooks.ToArray()) hook();
            // Physics steps once per rendered frame, after Update and coroutines. Unity runs
            // physics on a fixed timestep before Update.
            Physics.Step();
            SpriteRenderer.StepVisibility();
            foreach (var go in destroyQueue.ToArray()) DestroyNow(go);
            destroyQueue.Clear();
            if (pendingScene != null && frame >= pendingFrame)
            {
                var s = pendingScene;
                pendingScene = null;
                LoadScene(s);
            }
        }

        public static void SetKey(KeyCode key, bool held) => Input.SetKey(key, held);
        public static void SetMouse(bool held, Vector3 position) => Input.SetMouse(held, position);

        /// <summary>The app goes to the background (true) or comes back (false).</summary>
        public static void ApplicationPause(bool paused) => Broadcast("OnApplicationPause", paused);

        internal static void Broadcast(string message, params object[] args)
        {
            foreach (var mb in behaviours.ToArray())
                if (mb.awoken && mb.owner.activeInHierarchy) Send(mb, message, args);
        }

        // ---- lifecycle ----

        internal static void Activate(GameObject go)
        {
            if (suspended > 0) return;
            foreach (var c in go.components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                WakeComponent(c);
            }
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.activeFlag && go.activeInHierarchy) Activate(child.gameObject);
        }

        internal static void WakeComponent(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake");
            }
            if (mb.owner.activeInHierarchy && mb.enabled && !mb.enabledState && !mb.destroyed) EnableBehaviour(mb);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                if (c is SpriteRenderer sr) sr.wasVisible = false;
                if (!(c is MonoBehaviour mb)) continue;
                DisableBehaviour(mb);
                StopCoroutines(mb, null);
            }
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.activeFlag) Deactivate(child.gameObject);
        }

        internal static void EnableBehaviour(MonoBehaviour mb)
        {
            if (mb.enabledState) return;
            mb.enabledState = true;
            Send(mb, "OnEnable");
        }

        internal static void DisableBehaviour(MonoBehaviour mb)
        {
            if (!mb.enabledState) return;
            mb.enabledState = false;
            Send(mb, "OnDisable");
        }

        internal static void Destroy(Object o)
        {
            // Destroying a component queues its whole GameObject here, whereas Unity's Destroy on
            // a component removes only that component.
            var go = o as GameObject ?? (o as Component)?.gameObject;
            if (go != null && !destroyQueue.Contains(go)) destroyQueue.Add(go);
        }

        static void DestroyNow(GameObject go)
        {
            if (go.destroyed) return;
            if (go.activeInHierarchy) Deactivate(go);
            go.transform.parentT?.children.Remove(go.transform);
            MarkDestroyed(go);
        }

        static void MarkDestroyed(GameObject go)
        {
            foreach (var child in go.transform.children.ToArray()) MarkDestroyed(child.gameObject);
            foreach (var c in go.components)
                if (c is MonoBehaviour mb)
                {
                    StopCoroutines(mb, null);
                    if (mb.awoken) Send(mb, "OnDestroy");
                    behaviours.Remove(mb);
                }
            go.destroyed = true;
            objects.Remove(go);
        }

        // ---- messages ----

        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            if (methods.TryGetValue(key, out var found)) return found;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && (argCount < 0 || m.GetParameters().Length == argCount));
            methods[key] = found;
            return found;
        }

        internal static void Send(MonoBehaviour mb, string message, params object[] args)
        {
            var m = FindMethod(mb.GetType(), message, args.Length) ?? (args.Length > 0 ? FindMethod(mb.GetType(), message, 0) : null);
            if (m == null) return;
            Invoke(m, mb, m.GetParameters().Length == 0 ? null : args);
        }

        internal static object Invoke(MethodInfo m, object target, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { LogException(e.InnerException); return null; }
        }

        internal static void LogException(Exception e)
        {
            var where = e.StackTrace?.Split('\n').FirstOrDefault()?.Trim();
            Console.WriteLine($"[exception] {e.GetType().Name}: {e.Message} {where}");
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string name)
        {
            if (!mb.owner.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{mb.name}' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = mb, name = name };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour mb, string name, bool hasArg, object arg)
        {
            var m = FindMethod(mb.GetType(), name, hasArg ? 1 : 0);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError($"Coroutine '{name}' couldn't be started!");
                return null;
            }
            if (!mb.owner.activeInHierarchy) return StartCoroutine(mb, null, name);
            var routine = (IEnumerator)Invoke(m, mb, hasArg ? new[] { arg } : null);
            return routine == null ? null : StartCoroutine(mb, routine, name);
        }

        internal static void StopCoroutines(MonoBehaviour mb, string name)
        {
            foreach (var co in coroutines)
                if (co.owner == (object)mb && (name == null || co.name == name)) co.done = true;
        }

        static bool Ready(Coroutine co)
        {
            if (frame < co.resumeFrame) return false;
            if (co.resumeTime >= 0 && Time.time < co.resumeTime - 1e-4f) return false;
            switch (co.waitOn)
            {
                case Coroutine c: return c.done;
                case WWW w: return w.isDone;
                case AsyncOperation a: return a.isDone;
                default: return true;
            }
        }

        static void Step(Coroutine co)
        {
            while (!co.done)
            {
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { LogException(e); co.done = true; return; }
                if (co.done) return;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { co.done = true; return; }
                    continue;
                }
                var y = top.Current;
                co.resumeFrame = frame + 1;
                co.resumeTime = -1;
                co.waitOn = null;
                if (y is WaitForSeconds w) co.resumeTime = Time.time + w.seconds;
                else if (y is IEnumerator e) { co.stack.Push(e); continue; }
                else if (y is Coroutine || y is WWW || y is AsyncOperation) co.waitOn = y;
                return;
            }
        }

        // ---- cloning ----

        internal static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            var src = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            suspended++;
            GameObject clone;
            try
            {
                clone = CloneObject(src, map, parent);
                clone.name = src.name + "(Clone)";
                foreach (var pair in map.ToArray())
                    if (pair.Key is Component c) CopyFields(c, pair.Value, map);
            }
            finally { suspended--; }
            // While a scene is being built, suspended is above zero, so the clone is not woken
            // here. It gets Awake and OnEnable only when LoadScene activates the roots after the
            // build, whereas Unity calls them inside Instantiate.
            if (suspended == 0 && clone.activeInHierarchy) Activate(clone);
            return original is GameObject ? clone as T : (T)map[original];
        }

        static GameObject CloneObject(GameObject src, Dictionary<Object, Object> map, Transform parent)
        {
            var go = src.transform is RectTransform ? new GameObject(src.name, typeof(RectTransform)) : new GameObject(src.name);
            go.tag = src.tag;
            go.layer = src.layer;
            go.activeFlag = src.activeFlag;
            map[src] = go;
            map[src.transform] = go.transform;
            if (parent != null)
            {
                go.transform.parentT = parent;
                parent.children.Add(go.transform);
            }
            foreach (var c in src.components.Skip(1))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(copy);
                map[c] = copy;
            }
            foreach (var child in src.transform.children) CloneObject(child.gameObject, map, go.transform);
            return go;
        }

        static readonly Assembly engineAssembly = typeof(Object).Assembly;

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            for (var t = src.GetType(); t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly) continue;
                    bool engine = t.Assembly == engineAssembly;
                    if (!engine && !f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
                    if (!Serializable(f.FieldType)) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), map));
                }
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract) return false;
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
            if (t.Assembly == engineAssembly) return true;
            return t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System");
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                // A null field of a serializable class stays null in the clone, whereas Unity's
                // serializer fills such a field with a new default instance.
                case null: return null;
                case Object o: return map.TryGetValue(o, out var r) ? r : o;
                case string _: return v;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), map), i);
                    return arr;
                case IList list:
                    var copy = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var item in list) copy.Add(CopyValue(item, map));
                    return copy;
            }
            if (v.GetType().IsValueType) return v;
            var inst = Activator.CreateInstance(v.GetType(), true);
            CopyFields(v, inst, map);
            return inst;
        }
    }
}
