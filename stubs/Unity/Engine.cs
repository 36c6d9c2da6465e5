/*
 * Stand-in for the Unity engine's player loop (not the engine itself). The host (the example or a
 * test) builds objects, registers scene builders in `scenes`, sets input and calls Step: one frame
 * of 0.02 s of game time times Time.timeScale. Per frame: pending Awake, pending Start, Update,
 * coroutines and Invoke due, FixedUpdate and the physics step (not while timeScale is 0),
 * OnBecameVisible, OnGUI, then the objects destroyed this frame go.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Each Step moves game time by this fixed 0.02 s times timeScale and runs Update, then
        /// FixedUpdate, once each. Unity varies frame length, runs FixedUpdate zero or more times a
        /// frame, and runs it before Update.
        /// </summary>
        public const float FixedStep = 0.02f;
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<Routine> invokes = new List<Routine>();
        static readonly List<KeyValuePair<GameObject, double>> destroyAt = new List<KeyValuePair<GameObject, double>>();
        static readonly List<KeyValuePair<AsyncOperation, string>> loads = new List<KeyValuePair<AsyncOperation, string>>();
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        internal static double time;
        internal static int frame;

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public string name;
            public bool stopped;
            public object waitFor;
            public int resumeFrame;
            public double resumeAt;
        }

        // Clears the world, the clock and the input: a fresh engine for the next run.
        public static void Reset()
        {
            foreach (GameObject go in objects.ToList()) Remove(go);
            routines.Clear(); invokes.Clear(); destroyAt.Clear(); loads.Clear(); scenes.Clear();
            Physics2D.contacts.Clear();
            time = 0; frame = 0; Time.timeScale = 1; Application.loadedLevelName = "";
            Debug.lines.Clear(); GUI.drawn.Clear();
            Input.Clear();
        }

        public static void Run(float seconds)
        {
            for (int i = Mathf.RoundToInt(seconds / FixedStep); i > 0; i--) Step();
        }

        public static void Step()
        {
            frame++;
            Time.deltaTime = FixedStep * Time.timeScale;
            time += Time.deltaTime;
            foreach (var load in loads.ToList())
            {
                loads.Remove(load);
                LoadScene(load.Value);
                load.Key.isDone = true;
            }
            foreach (MonoBehaviour mb in Scripts(false))
                if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
            foreach (MonoBehaviour mb in Scripts(true))
                if (!mb.started && mb.enabled && mb.gameObject.alive)
                {
                    mb.started = true;
                    object result = Call(mb, "Start");
                    if (result is IEnumerator) StartCoroutine(mb, (IEnumerator)result, null);
                }
            foreach (MonoBehaviour mb in Scripts(true)) if (mb.started) Call(mb, "Update");
            foreach (Routine r in routines.ToList()) if (Ready(r)) Advance(r);
            foreach (Routine r in invokes.ToList())
                if (r.resumeAt <= time + 1e-6)
                {
                    invokes.Remove(r);
                    if (r.owner.gameObject.alive) Call(r.owner, r.name);
                }
            if (Time.timeScale > 0)
            {
                foreach (MonoBehaviour mb in Scripts(true)) if (mb.started) Call(mb, "FixedUpdate");
                Physics2D.Step(Time.deltaTime);
            }
            Camera.CheckVisible();
            GUI.drawn.Clear();
            // OnGUI runs once per Step and LateUpdate is never called. Unity calls OnGUI once or
            // more a frame for its events, and calls LateUpdate after Update.
            foreach (MonoBehaviour mb in Scripts(true)) if (mb.started) Call(mb, "OnGUI");
            foreach (var d in destroyAt.ToList())
                if (d.Value <= time + 1e-6) { destroyAt.Remove(d); MarkPending(d.Key); }
            foreach (GameObject go in objects.Where(o => o.pending).ToList()) Remove(go);
            Input.EndFrame();
        }

        static List<MonoBehaviour> Scripts(bool enabledOnly)
        {
            return objects.Where(o => o.alive).SelectMany(o => o.components.OfType<MonoBehaviour>())
                .Where(mb => !enabledOnly || mb.awoken && mb.enabled).ToList();
        }

        internal static MethodInfo Method(Type type, string name)
        {
            Dictionary<string, MethodInfo> byName;
            if (!methods.TryGetValue(type, out byName)) methods[type] = byName = new Dictionary<string, MethodInfo>();
            MethodInfo m;
            if (!byName.TryGetValue(name, out m))
            {
                for (Type t = type; m == null && t != null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
                byName[name] = m;
            }
            return m;
        }

        static object Call(MonoBehaviour mb, string name) { return Call(mb, Method(mb.GetType(), name), null); }

        // A fault in a script is logged and the frame goes on, as in the engine.
        internal static object Call(object target, MethodInfo m, object[] args)
        {
            if (m == null) return null;
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.Log("Exception: " + e.InnerException); return null; }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body, string name)
        {
            var r = new Routine { owner = owner, body = body, name = name };
            routines.Add(r);
            Advance(r);
        }

        static bool Ready(Routine r)
        {
            if (r.stopped || r.owner.gameObject.destroyed) { routines.Remove(r); return false; }
            if (!r.owner.gameObject.alive || frame < r.resumeFrame || time + 1e-6 < r.resumeAt) return false;
            if (r.waitFor is WWW) return ((WWW)r.waitFor).isDone;
            if (r.waitFor is AsyncOperation) return ((AsyncOperation)r.waitFor).isDone;
            return true;
        }

        static void Advance(Routine r)
        {
            bool more;
            try { more = r.body.MoveNext(); }
            catch (Exception e) { Debug.Log("Exception: " + e); more = false; }
            if (!more || r.stopped) { routines.Remove(r); return; }
            r.waitFor = r.body.Current;
            r.resumeFrame = frame + 1;
            // Here a yielded value other than WaitForSeconds, WWW or AsyncOperation holds the
            // routine only until the next Step. Unity resumes WaitForEndOfFrame later in the same
            // frame and waits for a yielded Coroutine to finish.
            r.resumeAt = r.waitFor is WaitForSeconds ? time + ((WaitForSeconds)r.waitFor).seconds : 0;
        }

        internal static void Destroy(GameObject go, float t)
        {
            if (t > 0) destroyAt.Add(new KeyValuePair<GameObject, double>(go, time + t));
            else MarkPending(go);
        }

        static void MarkPending(GameObject go)
        {
            go.pending = true;
            foreach (Transform child in go.transform.children) MarkPending(child.gameObject);
        }

        static void Remove(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            objects.Remove(go);
            if (go.transform.parent is object) go.transform.parent.children.Remove(go.transform);
        }

        // Unloads what is not kept (DontDestroyOnLoad) and loads the scene.
        internal static void LoadLevel(string name)
        {
            foreach (GameObject go in objects.ToList())
                if (go.transform.parent is null && !go.keep) { MarkPending(go); }
            foreach (GameObject go in objects.Where(o => o.pending).ToList()) Remove(go);
            LoadScene(name);
        }

        internal static AsyncOperation LoadAdditive(string name)
        {
            var op = new AsyncOperation();
            loads.Add(new KeyValuePair<AsyncOperation, string>(op, name));
            return op;
        }

        static void LoadScene(string name)
        {
            Application.loadedLevelName = name;
            Debug.Log("Scene loaded: " + name);
            Action build;
            if (scenes.TryGetValue(name, out build)) build();
        }

        internal static GameObject Clone(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            go.activeSelf = source.activeSelf;
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.parent = parent;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localScale = source.transform.localScale;
            go.transform.eulerAngles = source.transform.eulerAngles;
            foreach (Component c in source.components.Skip(1))
            {
                Component copy = (Component)c.Copy();
                // A clone waits for the next Step for its Awake, whereas Unity's Instantiate calls
                // Awake on an active clone before returning.
                if (copy is MonoBehaviour) ((MonoBehaviour)copy).awoken = ((MonoBehaviour)copy).started = false;
                go.Attach(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children.ToList()) Clone(child.gameObject, go.transform, map);
            return go;
        }

        static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.NonPublic | BindingFlags.Instance);

        // Points references to the original's parts at their copies; serializable values are copied.
        internal static void Remap(Component c, Dictionary<object, object> map)
        {
            // Only fields holding a mapped object or an Object[] are pointed at the copies.
            // Unity's Instantiate also redirects references held in lists and in serializable
            // classes, and copies those classes too.
            for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(c), copy;
                    if (value == null) continue;
                    if (map.TryGetValue(value, out copy)) f.SetValue(c, copy);
                    else if (value is Object[])
                        f.SetValue(c, ((Object[])value).Select(o => o is object && map.TryGetValue(o, out copy) ? copy : o).ToArray().CastTo(f.FieldType));
                    else if (f.FieldType.IsDefined(typeof(SerializableAttribute), false) && f.FieldType.Assembly == typeof(Object).Assembly && !f.FieldType.IsValueType)
                        f.SetValue(c, memberwiseClone.Invoke(value, null));
                }
        }

        static Array CastTo(this object[] items, Type arrayType)
        {
            Array a = Array.CreateInstance(arrayType.GetElementType(), items.Length);
            Array.Copy(items, a, items.Length);
            return a;
        }
    }
}
