// A stand-in for the Unity engine, written from the scripts' own calls; it is not Unity.
// Objects, game objects, components and transforms.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;
        internal virtual bool Dead => destroyed;

        // A destroyed object counts as null, as in the engine.
        public static implicit operator bool(Object o) => o is not null && !o.Dead;
        public static bool operator ==(Object a, Object b) => !a || !b ? !a && !b : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        // Copies the whole object that holds original, with every field, and points references
        // inside it at the copy's own parts; returns the copy's counterpart of original.
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            GameObject root = Copy(original as GameObject ?? ((Component)original).gameObject, map);
            foreach (Object copy in map.Values)
                for (Type t = copy.GetType(); t != typeof(Object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(copy) is Object o && map.TryGetValue(o, out Object own))
                            f.SetValue(copy, own);
            root.transform.par = null;
            root.transform.position = position;
            root.transform.rotation = rotation;
            return map[original];
        }

        static GameObject Copy(GameObject g, Dictionary<Object, Object> map)
        {
            // The copy keeps the original's name, unlike Unity, which appends "(Clone)" to an
            // instantiated object's name.
            var copy = new GameObject(g.name, false) { tag = g.tag };
            map[g] = copy;
            foreach (Component c in g.comps)
            {
                // MemberwiseClone copies every field, private and unserialized ones too, and
                // leaves lists and arrays shared with the original; Unity copies only serialized
                // fields and gives each copy its own lists.
                var k = (Component)c.MemberwiseClone();
                k.started = false;
                map[c] = copy.Attach(k);
            }
            foreach (GameObject child in g.Children())
                Copy(child, map);
            return copy;
        }

        // The object goes at the end of the frame.
        public static void Destroy(Object obj)
        {
            if (obj is not null)
                Host.doomed.Add(obj);
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        internal readonly List<Component> comps = new List<Component>();
        internal bool prefab;
        internal bool Live => !prefab && !destroyed;

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool withTransform)
        {
            this.name = name;
            Host.objects.Add(this);
            if (withTransform)
                AddComponent(typeof(Transform));
        }

        public Transform transform => (Transform)comps[0];

        public Component AddComponent(Type componentType) => Attach((Component)Activator.CreateInstance(componentType));

        internal Component Attach(Component c)
        {
            c.go = this;
            comps.Add(c);
            // Awake waits for the next Host.Step in this stub, whereas Unity calls it inside
            // AddComponent when the object is active.
            if (c is MonoBehaviour)
                Host.pending.Add(c);
            return c;
        }

        public Component GetComponent(Type type) => comps.Find(type.IsInstanceOfType);
        public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));
        public bool CompareTag(string tag) => this.tag == tag;
        public static GameObject Find(string name) => Host.objects.Find(g => g.Live && g.name == name);
        /// <summary>
        /// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Host.objects.FindAll(g => g.Live && g.tag == tag).ToArray();
        internal List<GameObject> Children() => Host.objects.FindAll(g => ReferenceEquals(g.transform.par, transform));
    }

    public class Component : Object
    {
        internal GameObject go;
        internal bool started;
        internal override bool Dead => destroyed || go.destroyed;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public Component GetComponent(Type type) => go.GetComponent(type);
        public T GetComponent<T>() where T : Component => go.GetComponent<T>();
        public bool CompareTag(string tag) => go.CompareTag(tag);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour { }

    // Keeps its pose relative to its parent, so a child follows it.
    public class Transform : Component
    {
        internal Vector3 localPosition;
        internal Quaternion localRotation = Quaternion.identity;
        internal Transform par;

        public Vector3 position
        {
            get => par is null ? localPosition : par.position + par.rotation * localPosition;
            set => localPosition = par is null ? value : Quaternion.Inverse(par.rotation) * (value - par.position);
        }

        public Quaternion rotation
        {
            get => par is null ? localRotation : par.rotation * localRotation;
            set => localRotation = par is null ? value : Quaternion.Inverse(par.rotation) * value;
        }

        public Transform parent
        {
            get => par;
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                par = value;
                position = p;
                rotation = r;
            }
        }

        public Vector3 forward => rotation * new Vector3(0, 0, 1);
        public void Translate(float x, float y, float z) => position += rotation * new Vector3(x, y, z);
        public void Rotate(float xAngle, float yAngle, float zAngle) => rotation *= Quaternion.Euler(xAngle, yAngle, zAngle);
        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
    }
}
