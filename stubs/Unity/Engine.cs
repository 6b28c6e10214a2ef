// The frame driver of the Unity stand-in (not Unity API): keeps the objects, wakes components as Unity does,
// runs the frames (Start, Update, FixedUpdate, coroutines, Invoke, delayed Destroy, tweens), loads scenes by
// name at the end of a frame and builds prefabs. The host and the tests drive it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class Engine
    {
        public static float frameTime = 0.02f;
        public static float speed;
        public static bool echo;
        public static readonly List<string> log = new List<string>();
        public static readonly List<Exception> exceptions = new List<Exception>();

        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, GameObject> templates = new Dictionary<string, GameObject>();
        static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static List<Behaviour> waking;
        // The behaviours that run, made again only after a change to what runs (objects, activity, enabled, awoken, destroyed)
        internal static List<Behaviour> running;
        static string nextScene;
        internal static string activeScene = "";
        static float fixedTime;

        public static void Reset()
        {
            foreach (GameObject go in objects.ToList()) Remove(go);
            objects.Clear();
            scenes.Clear();
            prefabs.Clear();
            templates.Clear();
            doomed.Clear();
            log.Clear();
            exceptions.Clear();
            nextScene = null;
            activeScene = "";
            waking = running = null;
            Time.time = fixedTime = 0;
            DG.Tweening.DOTween.KillAll();
            PlayerPrefs.Load();
        }

        public static void AddScene(string name, Action build) { scenes[name] = build; }
        public static void AddPrefab(string path, Func<GameObject> build) { prefabs[path] = build; }

        public static void Start(string scene)
        {
            nextScene = scene;
            LoadPending();
        }

        public static void Frame()
        {
            Time.deltaTime = frameTime;
            Time.time += frameTime;
            foreach (Behaviour b in Running())
                if (!b.started && b.isActiveAndEnabled) { b.started = true; Call(b, "Start"); }
            foreach (Behaviour b in Running()) if (b.started) Call(b, "Update");
            // Unity runs FixedUpdate before Update in each frame, and it calls LateUpdate after
            // Update; here Update comes first, then FixedUpdate, and LateUpdate is never called.
            while (fixedTime + Time.fixedDeltaTime <= Time.time)
            {
                fixedTime += Time.fixedDeltaTime;
                foreach (Behaviour b in Running()) if (b.started) Call(b, "FixedUpdate");
            }
            // Only running behaviours are visited here, so the coroutines and Invoke calls of a
            // disabled behaviour wait until it is enabled again, whereas Unity keeps running the
            // coroutines of a disabled MonoBehaviour.
            foreach (MonoBehaviour m in Running().OfType<MonoBehaviour>())
            {
                // copies by ToArray, which makes none of an empty list: most behaviours have nothing waiting
                foreach (Coroutine c in m.routines.ToArray()) if (!c.done && c.Ready()) c.Step();
                m.routines.RemoveAll(c => c.done);
                foreach (var due in m.invokes.ToArray())
                {
                    if (due.Value > Time.time) continue;
                    m.invokes.Remove(due);
                    if (!m.destroyed) Call(m, due.Key, true);
                }
            }
            DG.Tweening.DOTween.Step(frameTime);
            foreach (var d in doomed.Where(d => d.Value <= Time.time).ToList())
            {
                doomed.Remove(d);
                Remove(d.Key);
            }
            PlayerPrefs.Flush();
            LoadPending();
        }

        public static void Run(float seconds)
        {
            float end = Time.time + seconds - frameTime / 2;
            var wall = System.Diagnostics.Stopwatch.StartNew();
            float start = Time.time;
            while (Time.time < end)
            {
                Frame();
                if (speed > 0)
                {
                    int ahead = (int)((Time.time - start) / speed * 1000 - wall.ElapsedMilliseconds);
                    if (ahead > 0) Thread.Sleep(ahead);
                }
            }
        }

        public static bool RunUntil(Func<bool> done, float maxSeconds)
        {
            float end = Time.time + maxSeconds;
            while (!done())
            {
                if (Time.time >= end) return false;
                Frame();
            }
            return true;
        }

        // The behaviours that run now, in creation order; a change makes a new list, so a phase's loop keeps its own.
        static List<Behaviour> Running()
        {
            if (running != null) return running;
            running = new List<Behaviour>();
            foreach (GameObject go in objects)
                if (!go.destroyed && go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is Behaviour b && b.awoken && b.on && !b.destroyed) running.Add(b);
            return running;
        }

        static void LoadPending()
        {
            if (nextScene == null) return;
            string name = nextScene;
            nextScene = null;
            if (!scenes.TryGetValue(name, out Action build)) { Debug.LogError("Scene '" + name + "' is not in the build"); return; }
            foreach (GameObject go in objects.ToList())
                if (!go.destroyed && !go.isTemplate && go.transform.parent == null && !go.keep) Remove(go);
            activeScene = scenes.Keys.First(k => k.Equals(name, StringComparison.OrdinalIgnoreCase));
            Build(() => { build(); return null; });
        }

        internal static void LoadScene(string name) { nextScene = name; }

        // Runs a scene or prefab builder; what it makes is woken only once it has returned, as Unity loads whole.
        static GameObject Build(Func<GameObject> build)
        {
            List<Behaviour> outer = waking;
            var made = waking = new List<Behaviour>();
            GameObject root;
            try { root = build(); }
            finally { waking = outer; }
            if (outer != null) { outer.AddRange(made); return root; }
            made.ForEach(b => b.pending = false);
            foreach (Behaviour b in made) if (!b.awoken && !b.destroyed && b.gameObject.activeInHierarchy) Awaken(b);
            return root;
        }

        internal static void Added(Component c)
        {
            if (!(c is Behaviour b)) return;
            if (waking != null) { b.pending = true; waking.Add(b); return; }
            if (c.gameObject.activeInHierarchy) Awaken(b);
        }

        static void Awaken(Behaviour b)
        {
            b.awoken = true;
            running = null;
            Call(b, "Awake");
            if (b.on && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, "OnEnable");
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            running = null;
            foreach (Component c in go.components.ToList())
            {
                if (!(c is Behaviour b) || b.pending || b.destroyed) continue;
                if (nowActive) { if (!b.awoken) Awaken(b); else if (b.on) Call(b, "OnEnable"); }
                else if (b.awoken && b.on) { Call(b, "OnDisable"); if (b is MonoBehaviour m) m.routines.ForEach(r => r.done = true); }
            }
            foreach (Transform child in go.transform)
                if (child.gameObject.activeSelf) ActiveChanged(child.gameObject, nowActive);
        }

        internal static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            return methods[(type, name)] = m;
        }

        // Calls a message such as Update on a component, if it has one; an exception is logged and the frame goes on.
        internal static void Call(Behaviour b, string message, bool mustExist = false)
        {
            MethodInfo m = Method(b.GetType(), message);
            if (m == null)
            {
                if (mustExist) Debug.LogError("Trying to Invoke method: " + b.GetType().Name + "." + message + " couldn't be called.");
                return;
            }
            try
            {
                object r = m.Invoke(b, null);
                // Any message that returns an IEnumerator, Update included, is started as a
                // coroutine here; Unity accepts that only for Start and some event messages, not
                // for Update or Awake.
                if (r is System.Collections.IEnumerator e && b is MonoBehaviour mb) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException e) { Exception(e.InnerException); }
        }

        internal static void Exception(Exception e)
        {
            exceptions.Add(e);
            Debug.Write("Exception: " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        internal static void Invoke(Action callback)
        {
            try { callback(); }
            catch (Exception e) { Exception(e); }
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj == null) return;
            if (t <= 0) t = 0;
            doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        static void Remove(Object obj)
        {
            if (obj == null) return;
            running = null;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform) Remove(child.gameObject);
                bool active = go.activeInHierarchy;
                foreach (Component c in go.components.ToList()) Drop(c, active);
                go.destroyed = true;
                go.transform.parent?.children.Remove(go.transform);
                objects.Remove(go);
            }
            else if (obj is Component c) { c.gameObject.components.Remove(c); Drop(c, c.gameObject.activeInHierarchy); }
            else obj.destroyed = true;
        }

        static void Drop(Component c, bool active)
        {
            if (c is Behaviour b && b.awoken)
            {
                if (active && b.on) Call(b, "OnDisable");
                Call(b, "OnDestroy");
            }
            c.destroyed = true;
        }

        internal static IEnumerable<Object> Live(Type type)
        {
            foreach (GameObject go in objects.ToList())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (Component c in go.components) if (type.IsInstanceOfType(c) && !c.destroyed) yield return c;
            }
        }

        internal static GameObject Template(string path)
        {
            if (templates.TryGetValue(path, out GameObject template)) return template;
            if (!prefabs.TryGetValue(path, out Func<GameObject> build)) return null;
            return templates[path] = new GameObject(path.Split('/').Last()) { isTemplate = true, prefab = build };
        }

        internal static Object Instantiate(Object original)
        {
            var source = original as GameObject;
            // Only prefab templates can be cloned, by running their builder again, whereas Unity's
            // Instantiate copies any object or component with its current state.
            if (source?.prefab == null) throw new NotSupportedException("Instantiate works on prefabs from Resources.Load");
            GameObject made = Build(source.prefab);
            made.name = source.name + "(Clone)";
            return made;
        }
    }
}
