/*
 * Stand-in for the Unity engine (not the engine itself): UnityEngine.Object, GameObject, Component,
 * Behaviour, MonoBehaviour and Transform, plain objects that the frame loop in Engine.cs drives.
 * A destroyed object compares equal to null, as in Unity.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int count;
        internal readonly int id = ++count;
        internal bool destroyed;
        string objectName;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static bool operator ==(Object a, Object b) { return ReferenceEquals(Live(a), Live(b)); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return Live(o) != null; }
        static Object Live(Object o) { return o is null || o.destroyed ? null : o; }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return id; }
        public override string ToString() { return name; }

        internal Object Copy() { return (Object)MemberwiseClone(); }

        public static void Destroy(Object obj) { Destroy(obj, 0); }
        public static void Destroy(Object obj, float t)
        {
            GameObject go = obj as GameObject;
            // Only a GameObject is handed to Engine; destroying a component or any other object
            // does nothing here, while Unity removes the component or frees the asset.
            if (go != null) Engine.Destroy(go, t);
        }

        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
            go.keep = true;
        }

        // A copy of the object, its children and components, references among them pointed at the copies.
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<object, object>();
            GameObject copy = Engine.Clone((GameObject)original, null, map);
            // The copy is always made active and its rotation argument is ignored; Unity's copy
            // keeps the original's active state and takes the given rotation.
            copy.activeSelf = true;
            copy.transform.position = position;
            foreach (Component c in map.Values.OfType<Component>())
                Engine.Remap(c, map);
            return copy;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keep, pending;
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            activeSelf = true;
            AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get; internal set; }
        public bool active { get { return activeSelf; } set { SetActive(value); } }
        public bool activeInHierarchy
        {
            get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }
        internal bool alive { get { return activeInHierarchy && !pending; } }

        public void SetActive(bool value) { activeSelf = value; }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            Attach(c);
            foreach (FieldInfo f in typeof(T).GetFields())
                if (f.FieldType == typeof(GUIStyle) && f.GetValue(c) == null)
                    f.SetValue(c, new GUIStyle());   // the editor's serializer fills these
            return c;
        }

        internal void Attach(Component c) { c.gameObject = this; components.Add(c); }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
        public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }

        // Calls the method on every script of the object that has it, public or not.
        public void SendMessage(string methodName, object value = null)
        {
            if (!alive) return;
            foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>())
            {
                MethodInfo m = Engine.Method(mb.GetType(), methodName);
                // A method that no script has is skipped silently; Unity's SendMessage logs an
                // error when nothing receives it.
                if (m != null)
                    Engine.Call(mb, m, m.GetParameters().Length == 0 ? null : new[] { value });
            }
        }

        public static GameObject Find(string name)
        {
            // Matches the whole name only; Unity's Find also accepts a slash path through the
            // hierarchy.
            return Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);
        }

        public static GameObject FindWithTag(string tag)
        {
            return Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.tag == tag);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }

        public Component[] GetComponentsInChildren(Type type)
        {
            var found = new List<Component>();
            Collect(transform, type, found);
            return found.ToArray();
        }

        static void Collect(Transform t, Type type, List<Component> found)
        {
            if (!t.gameObject.activeInHierarchy) return;
            found.AddRange(t.gameObject.components.Where(type.IsInstanceOfType));
            foreach (Transform child in t.children) Collect(child, type, found);
        }

        public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
        public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }

        public void SendMessage(string methodName, object value = null) { gameObject.SendMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine) { Engine.StartCoroutine(this, routine, null); }

        // Runs the named method, as a coroutine when it returns IEnumerator.
        public void StartCoroutine(string methodName)
        {
            object result = Engine.Call(this, Engine.Method(GetType(), methodName), null);
            if (result is IEnumerator) Engine.StartCoroutine(this, (IEnumerator)result, methodName);
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Engine.Routine r in Engine.routines)
                if (r.owner == this && r.name == methodName) r.stopped = true;
        }

        public void StopAllCoroutines()
        {
            foreach (Engine.Routine r in Engine.routines)
                if (r.owner == this) r.stopped = true;
        }

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new Engine.Routine { owner = this, name = methodName, resumeAt = Engine.time + time });
        }

        public static void print(object message) { Debug.Log(message); }
    }

    public class Transform : Component
    {
        Vector3 local;
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 eulerAngles;

        public Vector3 localPosition { get { return local; } set { local = value; } }

        public Vector3 position
        {
            // World position is the parent's position plus the local offset, ignoring the parent's
            // rotation and scale, which Unity applies.
            get { return parentTransform == null ? local : parentTransform.position + local; }
            set { local = parentTransform == null ? value : value - parentTransform.position; }
        }

        // Keeps the world position, so the object then moves with its new parent.
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 world = position;
                if (parentTransform is object) parentTransform.children.Remove(this);
                parentTransform = value;
                if (value is object) value.children.Add(this);
                position = world;
            }
        }

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public void Translate(float x, float y, float z) { local += new Vector3(x, y, z); }
        /// <summary>
        /// Angles only add up in a plain field and move nothing; in Unity rotation turns the object
        /// and its children.
        /// </summary>
        public void Rotate(float x, float y, float z) { eulerAngles += new Vector3(x, y, z); }
        public void Rotate(Vector3 angles) { eulerAngles += angles; }
    }
}
