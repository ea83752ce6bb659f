// Stand-in for Unity's object model: Object, GameObject, Component, Behaviour, MonoBehaviour and
// Transform, enough for the game's scripts to run outside Unity. The life cycle lives in Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        string object_name = "";
        internal bool destroyed;

        public virtual string name { get => object_name; set => object_name = value; }

        // A destroyed object compares equal to null and converts to false, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool a_null = a is null || a.destroyed;
            bool b_null = b is null || b.destroyed;
            if (a_null || b_null) return a_null && b_null;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object obj) => !(obj is null) && !obj.destroyed;
        public override bool Equals(object other) => other is Object obj ? this == obj : other == null && !this;
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name;

        public static void Destroy(Object obj)
        {
            if (obj) Host.Destroy(obj);
        }

        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj is Component component ? component.gameObject : obj as GameObject;
            // Any object is made persistent through its root here, where Unity only honours root
            // objects and warns for the others.
            if (go) go.transform.root.gameObject.persistent = true;
        }

        public static GameObject Instantiate(GameObject original) => Host.Instantiate(original, null, null);

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) =>
            Host.Instantiate(original, position, rotation);
    }

    public sealed class GameObject : Object
    {
        /// <summary>
        /// Any string is accepted as a tag here, whereas Unity throws when a tag that is not
        /// defined is set.
        /// </summary>
        public string tag = "Untagged";
        public int layer;
        internal bool active = true;
        internal bool persistent;
        internal bool prefab;
        internal readonly List<Component> components = new List<Component>();

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            Transform transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Host.Register(this);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => Host.SetActive(this, value);

        public T AddComponent<T>() where T : Component, new() => (T)Host.AddComponent(this, new T());

        public T GetComponent<T>() => components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return transform.Subtree().Where(t => includeInactive || t.gameObject.activeInHierarchy)
                .SelectMany(t => t.gameObject.components.Where(c => !c.destroyed).OfType<T>()).ToArray();
        }

        public T GetComponentInParent<T>()
        {
            // Inactive objects are searched too, unlike Unity, whose GetComponentInParent skips
            // inactive ones by default.
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }

        // Over active scene objects only, in the order they were made.
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Host.objects.Where(go => go.tag == tag && go.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        internal bool awoken;
        internal bool started;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();

        internal Component CloneFor(GameObject owner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            copy.awoken = false;
            copy.started = false;
            copy.Cloned();
            return copy;
        }

        // Deep-copies what a stand-in component keeps in collections of its own.
        internal virtual void Cloned() { }
    }

    public class Behaviour : Component
    {
        bool is_enabled = true;

        public bool enabled
        {
            get => is_enabled;
            set
            {
                if (is_enabled == value) return;
                is_enabled = value;
                Host.EnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled => is_enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);
        public void StopCoroutine(Coroutine routine) => Host.StopCoroutines(c => c.handle == routine);
        public void StopCoroutine(IEnumerator routine) => Host.StopCoroutines(c => c.owner == this && c.routine == routine);
        public void StopAllCoroutines() => Host.StopCoroutines(c => c.owner == this);
    }

    public class Transform : Component
    {
        Transform parent_transform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent
        {
            get => parent_transform;
            set => SetParent(value);
        }

        public Transform root => parent_transform == null ? this : parent_transform.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Vector3 position
        {
            // There is no scale: world position comes from the parents' positions and rotations
            // only, while in Unity a parent's scale also moves its children.
            get => parent_transform == null ? localPosition : parent_transform.position + parent_transform.rotation * localPosition;
            set => localPosition = parent_transform == null ? value : Quaternion.Inverse(parent_transform.rotation) * (value - parent_transform.position);
        }

        public Quaternion rotation
        {
            get => parent_transform == null ? localRotation : parent_transform.rotation * localRotation;
            set => localRotation = parent_transform == null ? value : Quaternion.Inverse(parent_transform.rotation) * value;
        }

        public Vector3 up => rotation * Vector3.up;
        public Vector3 forward => rotation * Vector3.forward;

        public void SetParent(Transform new_parent, bool worldPositionStays = true)
        {
            Vector3 world_position = position;
            Quaternion world_rotation = rotation;
            parent_transform?.children.Remove(this);
            parent_transform = new_parent;
            new_parent?.children.Add(this);
            if (worldPositionStays)
            {
                position = world_position;
                rotation = world_rotation;
            }
            if (new_parent != null && new_parent.gameObject.prefab) Host.MakePrefab(gameObject);
        }

        // This transform and every one below it, parents first.
        internal IEnumerable<Transform> Subtree()
        {
            yield return this;
            foreach (Transform child in children.ToArray())
                foreach (Transform t in child.Subtree()) yield return t;
        }
    }

    public sealed class Coroutine
    {
        internal Coroutine() { }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float seconds) { this.seconds = seconds; }
    }
}
