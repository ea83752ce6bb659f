// Stand-in for Unity's Input System: action maps and actions built with the setup calls of a
// generated input class, keyboard bindings and composites, callbacks that reach enabled actions
// only, and a gamepad that the host connects.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.InputSystem
{
    public enum Key { None, Space, Enter, Escape, Backspace, LeftShift, LeftCtrl, UpArrow, DownArrow, LeftArrow, RightArrow, A, D, E, Q, S, W }

    public class InputActionMap
    {
        readonly List<InputAction> actions = new List<InputAction>();

        /// <summary>
        /// The name is dropped, unlike Unity, where a map keeps it as its name.
        /// </summary>
        public InputActionMap(string name) { }

        public InputAction AddAction(string name)
        {
            InputAction action = new InputAction(name);
            actions.Add(action);
            return action;
        }

        public void Enable() => actions.ForEach(a => a.Enable());
        public void Disable() => actions.ForEach(a => a.Disable());
    }

    public class InputAction
    {
        public struct CallbackContext
        {
            public InputAction action { get; internal set; }
            public T ReadValue<T>() where T : struct => action.ReadValue<T>();
        }

        public struct CompositeSyntax
        {
            internal InputAction action;

            // Parts: "Up", "Down", "Left", "Right" of a 2DVector, "Negative", "Positive" of a 1DAxis.
            public CompositeSyntax With(string part, string binding)
            {
                Vector2 push = part.ToLowerInvariant() switch
                {
                    "up" => Vector2.up, "down" => Vector2.down, "left" => Vector2.left,
                    "right" => Vector2.right, "negative" => Vector2.left, "positive" => Vector2.right,
                    _ => throw new ArgumentException("Unknown composite part " + part)
                };
                action.bindings.Add((ParseKey(binding), push));
                return this;
            }
        }

        internal static readonly List<InputAction> all = new List<InputAction>();
        readonly List<(Key key, Vector2 push)> bindings = new List<(Key, Vector2)>();
        bool vector;
        Vector2 value;

        public string name { get; }
        public bool enabled { get; private set; }

        public event Action<CallbackContext> started;
        public event Action<CallbackContext> performed;
        public event Action<CallbackContext> canceled;

        public InputAction(string name = null)
        {
            this.name = name;
            all.Add(this);
        }

        /// <summary>
        /// Only keyboard key paths parse here, and any other path throws, unlike Unity, which
        /// accepts any control path such as a gamepad stick; a plain binding adds 1 on x while its
        /// key is held.
        /// </summary>
        public void AddBinding(string path) => bindings.Add((ParseKey(path), Vector2.right));

        public CompositeSyntax AddCompositeBinding(string composite)
        {
            vector = composite == "2DVector";
            return new CompositeSyntax { action = this };
        }

        public void Enable() => enabled = true;

        public void Disable()
        {
            if (!enabled) return;
            enabled = false;
            if (value != Vector2.zero)
            {
                value = Vector2.zero;
                Raise(canceled);
            }
        }

        public T ReadValue<T>() where T : struct
        {
            if (typeof(T) == typeof(Vector2)) return (T)(object)value;
            // A Vector2 action read as a float gives its x here, where Unity throws for the
            // mismatched type.
            if (typeof(T) == typeof(float)) return (T)(object)value.x;
            throw new InvalidOperationException("Cannot read a " + typeof(T).Name + " from " + name);
        }

        // "<Keyboard>/upArrow" is Key.UpArrow.
        static Key ParseKey(string path) => (Key)Enum.Parse(typeof(Key), path.Substring(path.LastIndexOf('/') + 1), true);

        internal static void KeyChanged(Key key)
        {
            foreach (InputAction action in all.Where(a => a.enabled && a.bindings.Any(b => b.key == key)).ToArray())
                action.Update();
        }

        void Update()
        {
            Vector2 next = Vector2.zero;
            foreach ((Key key, Vector2 push) in bindings)
                if (Host.held.Contains(key)) next += push;
            next = new Vector2(Mathf.Clamp(next.x, -1, 1), Mathf.Clamp(next.y, -1, 1));
            if (vector && next.magnitude > 1f) next = next.normalized;
            Vector2 before = value;
            if (next == before) return;
            value = next;
            if (before == Vector2.zero)
            {
                Raise(started);
                Raise(performed);
            }
            else if (next == Vector2.zero) Raise(canceled);
            else Raise(performed);
        }

        void Raise(Action<CallbackContext> callbacks)
        {
            if (callbacks == null) return;
            foreach (Action<CallbackContext> callback in callbacks.GetInvocationList())
            {
                // As in Unity, an exception in a callback is logged and the others still run.
                try { callback(new CallbackContext { action = this }); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }

    public class Gamepad
    {
        public static Gamepad current { get; internal set; }

        // The last motor speeds set, for the host to read.
        public float lowFrequency { get; private set; }
        public float highFrequency { get; private set; }

        public void SetMotorSpeeds(float lowFrequency, float highFrequency)
        {
            this.lowFrequency = lowFrequency;
            this.highFrequency = highFrequency;
        }
    }
}
