// Stand-in for Unity's rendering and animation: these components only hold the state that the
// scripts set and read; nothing is drawn or animated.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class Material : Object { }

    public class RuntimeAnimatorController : Object { }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public Material material;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public bool flipX;
        public Color color = Color.white;
    }

    public class ParticleSystemRenderer : Renderer { }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Canvas : Behaviour
    {
        public int sortingOrder;
    }

    public struct AnimatorStateInfo
    {
        public float length { get; internal set; }
    }

    public class Animator : Behaviour
    {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        Dictionary<string, float> floats = new Dictionary<string, float>();
        Dictionary<string, int> ints = new Dictionary<string, int>();
        Dictionary<int, float> weights = new Dictionary<int, float>();

        // The length of the current state; 0 unless the host sets it.
        public float stateLength;
        public RuntimeAnimatorController runtimeAnimatorController;

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
        /// <summary>
        /// The trigger stays set, since no transition ever consumes it, unlike Unity, which resets
        /// a trigger when a transition uses it.
        /// </summary>
        public void SetTrigger(string name) => bools[name] = true;
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out float value) ? value : 0f;
        public void SetInteger(string name, int value) => ints[name] = value;
        public int GetInteger(string name) => ints.TryGetValue(name, out int value) ? value : 0;
        public void SetLayerWeight(int layer, float weight) => weights[layer] = weight;
        /// <summary>
        /// A layer with no weight set reads 0, even base layer 0, which in Unity always weighs 1.
        /// </summary>
        public float GetLayerWeight(int layer) => weights.TryGetValue(layer, out float value) ? value : 0f;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { length = stateLength };

        internal override void Cloned()
        {
            bools = new Dictionary<string, bool>(bools);
            floats = new Dictionary<string, float>(floats);
            ints = new Dictionary<string, int>(ints);
            weights = new Dictionary<int, float>(weights);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }
}

namespace UnityEngine.Experimental.Rendering.Universal
{
    public class Light2D : MonoBehaviour
    {
        public float intensity = 1f;
    }
}
