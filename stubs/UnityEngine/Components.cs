// Stand-in for Unity's rendering, sound and effect components (Unity engine, not available here): no
// rendering and no sound output; each holds the values the game sets and reads. AudioSource.isPlaying is
// true from Play until Stop (a clip has no length here). AnimationCurve evaluates its keys as Unity does.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        readonly Dictionary<string, object> m_Properties = new Dictionary<string, object>();

        public Color color
        {
            get => m_Properties.TryGetValue("_Color", out var c) ? (Color)c : Color.white;
            set => m_Properties["_Color"] = value;
        }

        public int renderQueue = 2000;

        public void SetColor(string name, Color value) => m_Properties[name] = value;
        public void SetTexture(string name, Texture value) => m_Properties[name] = value;
    }

    public class Renderer : Component
    {
        Material m_Material, m_SharedMaterial;
        public bool enabled { get; set; } = true;
        public UnityEngine.Rendering.ShadowCastingMode shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;

        public Material[] materials => new[] { material };

        // as in Unity, the material asset it shares, no instance made; once material was read, that instance
        public Material[] sharedMaterials => new[] { m_Material ?? (m_SharedMaterial ??= new Material { name = name }) };

        // as in Unity, reading material gives the renderer its own instance
        public Material material
        {
            get => m_Material ??= new Material { name = name + " (Instance)" };
            set => m_Material = value;
        }
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        Vector3[] m_Positions = new Vector3[0];

        public int positionCount
        {
            get => m_Positions.Length;
            set => Array.Resize(ref m_Positions, value);
        }

        public void SetPosition(int index, Vector3 position) => m_Positions[index] = position;
        public Vector3 GetPosition(int index) => m_Positions[index];
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public class Light : Behaviour
    {
        public float intensity = 1f;
    }

    public class LensFlare : Behaviour
    {
        public float brightness = 1f;
    }

    public class Animator : Behaviour
    {
        /// <summary>
        /// Does nothing here. Unity's Rebind rebuilds the animator's bindings to the animated
        /// objects and resets its state.
        /// </summary>
        public void Rebind() { }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public float startSize = 1f;
        public int maxParticles = 1000;

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        /// <summary>
        /// Ignores t. Unity's Simulate advances the particles by t seconds.
        /// </summary>
        public void Simulate(float t) { }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool isPlaying { get; private set; }

        /// <summary>The clips started with PlayOneShot, in order (the host's record of effects played).</summary>
        public readonly List<AudioClip> OneShots = new List<AudioClip>();

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void Pause() => isPlaying = false;
        public void UnPause() => isPlaying = true;
        /// <summary>
        /// Only records the clip and ignores volumeScale, where Unity scales the clip's volume by
        /// it.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) => OneShots.Add(clip);

        /// <summary>
        /// Does nothing here. Unity makes a temporary object that plays the clip at position and
        /// then destroys itself.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
    }

    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;

        public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
        }
    }

    public class AnimationCurve
    {
        public Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        public float Evaluate(float time)
        {
            if (keys == null || keys.Length == 0) return 0f;
            if (time <= keys[0].time) return keys[0].value;
            var last = keys[keys.Length - 1];
            if (time >= last.time) return last.value;
            for (int i = 0; i < keys.Length - 1; i++)
            {
                Keyframe a = keys[i], b = keys[i + 1];
                if (time > b.time) continue;
                float dt = b.time - a.time;
                float t = (time - a.time) / dt;
                float t2 = t * t, t3 = t2 * t;
                // cubic Hermite between the two keys with their tangents
                return (2 * t3 - 3 * t2 + 1) * a.value + (t3 - 2 * t2 + t) * dt * a.outTangent
                     + (-2 * t3 + 3 * t2) * b.value + (t3 - t2) * dt * b.inTangent;
            }
            return last.value;
        }
    }

    // Inspector attributes: they exist and do nothing.
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
    [AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }

    // WWW and Network: no network reaches the game here; a request ends at once with an error.
    public class WWW : YieldInstruction
    {
        public WWW(string url) { this.url = url; }
        public string url { get; }
        public string text => "";
        public string error => "no network in this build";
        public bool isDone => true;
    }

    public static class Network
    {
        public static double time => Time.realtimeSinceStartup;
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}

namespace UnityEngine.Profiling
{
    public static class Profiler
    {
        public static long GetRuntimeMemorySizeLong(Object o) => 0;
    }
}
