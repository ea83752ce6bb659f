// Stand-in for the Unity player loop, driven by whoever plays the host's part (the example and the
// tests): scenes registered with a builder, frames, fixed steps, coroutines, keys and a gamepad.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.InputSystem;

namespace UnityEngine
{
    public static class Host
    {
        internal sealed class Routine
        {
            internal MonoBehaviour owner;
            internal IEnumerator routine;
            internal Coroutine handle;
            internal object wait;
            internal int yield_frame;
            internal double resume_at;
            internal bool done;
        }

        public const float fixed_step = 0.02f;
        /// <summary>
        /// Each frame lasts exactly this long, scaled by Time.timeScale for game time, whereas a
        /// Unity frame lasts as long as it takes to run.
        /// </summary>
        public static float frame_time = 1f / 60f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly HashSet<Key> held = new HashSet<Key>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<Object> to_destroy = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static string pending_scene;
        static bool building;
        static double fixed_time_left;
        internal static string active_scene = "";
        internal static int frame;
        internal static double time, real_time;

        public static void RegisterScene(string name, Action builder) => scenes[name] = builder;
        internal static bool HasScene(string name) => scenes.ContainsKey(name);

        // Loads a scene now, as the start of the game does.
        public static void LoadScene(string name)
        {
            pending_scene = name;
            LoadPending();
        }

        // Takes an object and its children out of the scene: a prefab that only Instantiate uses.
        public static GameObject MakePrefab(GameObject go)
        {
            foreach (Transform t in go.transform.Subtree())
            {
                t.gameObject.prefab = true;
                objects.Remove(t.gameObject);
            }
            return go;
        }

        public static void Press(Key key)
        {
            held.Add(key);
            InputAction.KeyChanged(key);
        }

        public static void Release(Key key)
        {
            held.Remove(key);
            InputAction.KeyChanged(key);
        }

        public static void ConnectGamepad() => Gamepad.current = new Gamepad();

        public static void Run(float seconds)
        {
            for (float passed = 0; passed < seconds - 1e-5f; passed += frame_time) Frame();
        }

        public static void Frame()
        {
            RunStarts();
            real_time += frame_time;
            fixed_time_left += frame_time * Time.timeScale;
            while (fixed_time_left >= fixed_step - 1e-6)
            {
                fixed_time_left -= fixed_step;
                Time.deltaTime = fixed_step;
                Send("FixedUpdate");
                Physics2D.Step(fixed_step);
                RunStarts();
            }
            Time.deltaTime = frame_time * Time.timeScale;
            time += Time.deltaTime;
            Send("Update");
            RunRoutines();
            frame++;
            foreach (Object obj in to_destroy.ToArray()) DestroyNow(obj);
            to_destroy.Clear();
            if (pending_scene != null) LoadPending();
        }

        // Everything back to a new start, with a fresh folder for persistentDataPath.
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) go.destroyed = true;
            objects.Clear();
            scenes.Clear();
            routines.Clear();
            to_destroy.Clear();
            held.Clear();
            pending_scene = null;
            active_scene = "";
            frame = 0;
            time = real_time = fixed_time_left = 0;
            Time.timeScale = 1f;
            Time.deltaTime = 0f;
            Random.InitState(1);
            PlayerPrefs.Reset();
            InputAction.all.Clear();
            Gamepad.current = null;
            Physics2D.Reset();
            Debug.logged.Clear();
            Application.Reset();
            AkSoundEngine.Reset();
            Steamworks.SteamUserStats.Reset();
            SteamManager.Reset();
            string folder = Path.Combine(Path.GetTempPath(), "unity-stand-in-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable(Application.data_path_setting, folder);
        }

        internal static void RequestScene(string name) => pending_scene = name;

        internal static void LoadPending()
        {
            string name = pending_scene;
            pending_scene = null;
            if (!scenes.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (GameObject go in objects.ToArray())
                if (!go.transform.root.gameObject.persistent && !go.destroyed) DestroyNow(go);
            active_scene = name;
            building = true;
            try { scenes[name](); }
            finally { building = false; }
            foreach (GameObject go in objects.ToArray()) Activate(go);
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        internal static Component AddComponent(GameObject go, Component component)
        {
            component.gameObject = go;
            FillSerializedFields(component);
            go.components.Add(component);
            if (!building && !go.prefab && go.activeInHierarchy) Wake(component);
            return component;
        }

        // Unity never leaves a field of a serializable class empty (a sound event, say).
        static void FillSerializedFields(Component component)
        {
            foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                Type type = field.FieldType;
                if (field.GetValue(component) == null && type.IsClass && type.IsSerializable && !typeof(Object).IsAssignableFrom(type)
                    && type != typeof(string) && !type.IsArray && !type.IsGenericType && type.GetConstructor(Type.EmptyTypes) != null)
                    field.SetValue(component, Activator.CreateInstance(type));
            }
        }

        static void Wake(Component component)
        {
            if (component.destroyed) return;
            if (!component.awoken)
            {
                component.awoken = true;
                Call(component, "Awake");
            }
            if (component is Behaviour behaviour && behaviour.enabled && component.gameObject.activeInHierarchy) Call(component, "OnEnable");
        }

        static void Activate(GameObject root)
        {
            foreach (Transform t in root.transform.Subtree())
                foreach (Component component in t.gameObject.components.ToArray())
                    if (t.gameObject.activeInHierarchy && !component.awoken) Wake(component);
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.active == value) return;
            bool was_active = go.activeInHierarchy;
            if (was_active && !value && !building && !go.prefab) Deactivated(go);
            go.active = value;
            if (!was_active && go.activeInHierarchy && !building && !go.prefab)
                foreach (Transform t in go.transform.Subtree())
                    foreach (Component component in t.gameObject.components.ToArray())
                        if (t.gameObject.activeInHierarchy) Wake(component);
        }

        static void Deactivated(GameObject go)
        {
            foreach (Transform t in go.transform.Subtree())
            {
                if (!t.gameObject.activeInHierarchy) continue;
                StopCoroutines(r => r.owner.gameObject == t.gameObject);
                foreach (Behaviour behaviour in t.gameObject.components.OfType<Behaviour>().ToArray())
                    if (behaviour.enabled && behaviour.awoken) Call(behaviour, "OnDisable");
            }
        }

        internal static void EnabledChanged(Behaviour behaviour)
        {
            if (building || behaviour.gameObject.prefab || !behaviour.awoken || !behaviour.gameObject.activeInHierarchy) return;
            Call(behaviour, behaviour.enabled ? "OnEnable" : "OnDisable");
        }

        internal static void Destroy(Object obj)
        {
            if (!to_destroy.Contains(obj)) to_destroy.Add(obj);
        }

        /// <summary>
        /// Sends OnDisable but never OnDestroy, either here or on a scene change; Unity also calls
        /// OnDestroy on each script that has awoken.
        /// </summary>
        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Deactivated(go);
                foreach (Transform t in go.transform.Subtree().ToArray())
                {
                    t.gameObject.destroyed = true;
                    foreach (Component component in t.gameObject.components) component.destroyed = true;
                    objects.Remove(t.gameObject);
                    StopCoroutines(r => r.owner.gameObject == t.gameObject);
                }
                go.transform.parent?.children.Remove(go.transform);
            }
            else if (obj is Component component)
            {
                if (component is Behaviour behaviour && behaviour.enabled && behaviour.awoken && component.gameObject.activeInHierarchy)
                    Call(component, "OnDisable");
                if (component is MonoBehaviour mono) StopCoroutines(r => r.owner == mono);
                component.destroyed = true;
                component.gameObject.components.Remove(component);
            }
            else obj.destroyed = true;
        }

        internal static GameObject Instantiate(GameObject original, Vector3? position, Quaternion? rotation)
        {
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            bool was_building = building;
            building = true;
            GameObject copy = Copy(original, copies);
            copy.name = original.name + "(Clone)";
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            foreach (Object made in copies.Values)
                if (made is Component component) Relink(component, copies);
            building = was_building;
            if (!building) Activate(copy);
            return copy;
        }

        static GameObject Copy(GameObject original, Dictionary<Object, Object> copies)
        {
            GameObject copy = new GameObject(original.name) { tag = original.tag, layer = original.layer, active = original.active };
            copies[original] = copy;
            copies[original.transform] = copy.transform;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            foreach (Component component in original.components.Skip(1))
            {
                Component made = component.CloneFor(copy);
                copy.components.Add(made);
                copies[component] = made;
            }
            foreach (Transform child in original.transform.children)
                Copy(child.gameObject, copies).transform.SetParent(copy.transform, false);
            return copy;
        }

        // Fields that pointed into the original hierarchy point into the copy, as in Unity.
        static void Relink(Component component, Dictionary<Object, Object> copies)
        {
            for (Type type = component.GetType(); type != null && type != typeof(Component); type = type.BaseType)
                foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(component);
                    if (value is Object obj && copies.TryGetValue(obj, out Object made)) field.SetValue(component, made);
                    else if (value is Array array && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
                    {
                        Array relinked = (Array)array.Clone();
                        for (int i = 0; i < relinked.Length; i++)
                            if (relinked.GetValue(i) is Object item && copies.TryGetValue(item, out Object item_copy)) relinked.SetValue(item_copy, i);
                        field.SetValue(component, relinked);
                    }
                }
        }

        static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (Behaviour behaviour in Live<Behaviour>())
                    if (!behaviour.started && behaviour.awoken && behaviour.isActiveAndEnabled && !behaviour.destroyed)
                    {
                        behaviour.started = true;
                        any = true;
                        Call(behaviour, "Start");
                    }
            }
        }

        // Components of active scene objects, in scene order.
        internal static List<T> Live<T>() =>
            objects.ToArray().Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<T>()).ToList();

        /// <summary>
        /// Sends in scene order and, on each object, in component order, whereas Unity orders
        /// scripts by its script execution order rather than by the hierarchy.
        /// </summary>
        static void Send(string message)
        {
            foreach (Behaviour behaviour in Live<Behaviour>())
                if (behaviour.started && behaviour.isActiveAndEnabled && !behaviour.destroyed) Call(behaviour, message);
        }

        internal static void Call(Component component, string message, params object[] args)
        {
            Type type = component.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; method == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethod(message, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                messages[(type, message)] = method;
            }
            if (method == null || !(component is MonoBehaviour)) return;
            // As in Unity, an exception in a script is logged and the loop goes on.
            try { method.Invoke(component, method.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Routine state = new Routine { owner = owner, routine = routine, handle = new Coroutine() };
            routines.Add(state);
            Step(state);
            return state.handle;
        }

        internal static void StopCoroutines(Func<Routine, bool> which)
        {
            foreach (Routine routine in routines.Where(which).ToArray())
            {
                routine.done = true;
                routines.Remove(routine);
            }
        }

        static void Step(Routine state)
        {
            if (state.done) return;
            bool more;
            try { more = state.routine.MoveNext(); }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more || state.done)
            {
                state.done = true;
                routines.Remove(state);
                return;
            }
            state.wait = state.routine.Current;
            state.yield_frame = frame;
            if (state.wait is WaitForSeconds scaled) state.resume_at = time + scaled.seconds;
            else if (state.wait is WaitForSecondsRealtime real) state.resume_at = real_time + real.seconds;
        }

        static void RunRoutines()
        {
            foreach (Routine state in routines.ToArray())
            {
                if (state.done || state.yield_frame == frame) continue;
                bool ready = state.wait switch
                {
                    WaitForSeconds _ => time >= state.resume_at - 1e-6,
                    WaitForSecondsRealtime _ => real_time >= state.resume_at - 1e-6,
                    Coroutine inner => !routines.Any(r => r.handle == inner),
                    _ => true
                };
                if (ready) Step(state);
            }
        }
    }
}
