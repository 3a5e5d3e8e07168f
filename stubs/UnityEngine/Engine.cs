// The host's handle on the Unity engine stand-in (Unity itself is not available here): the frame loop
// that the start and the tests drive. Step() runs one frame at a fixed 1/60 s: Start, Update, invokes,
// coroutines, LateUpdate, scene loads, end-of-frame coroutines, destroys. Reset() clears everything.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;

        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly HashSet<GameObject> s_Known = new HashSet<GameObject>(ReferenceEqualityComparer.Instance);
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float due)> s_Destroys = new List<(Object, float)>();
        static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();

        class InvokeEntry
        {
            public MonoBehaviour Owner;
            public string Method;
            public float Due;
            public float Repeat;
        }

        // the other stand-ins forget their own state here
        internal static event Action Resetting;

        /// <summary>Every line Debug wrote since the last Reset.</summary>
        public static readonly List<string> Log = new List<string>();

        /// <summary>Runs one frame of 1/60 s game time.</summary>
        public static void Step()
        {
            Time.Advance();
            Input.BeginFrame();

            foreach (var b in Behaviours())
            {
                if (b.m_Started || !b.m_Awoken || !b.isActiveAndEnabled || !b.IsAlive) continue;
                b.m_Started = true;
                Call(b, "Start", null, false);
            }
            // No FixedUpdate or physics step runs in a frame here, unlike Unity, which calls
            // FixedUpdate at its fixed rate.
            foreach (var b in Behaviours())
                if (b.m_Started && b.IsAlive && b.isActiveAndEnabled) Call(b, "Update", null, false);

            RunInvokes();
            foreach (var co in s_Coroutines.ToArray())
            {
                if (co.Done || co.AtEndOfFrame || co.ResumeFrame >= Time.frameCount) continue;
                if (co.Wait != null && !co.Wait()) continue;
                Advance(co);
            }
            foreach (var b in Behaviours())
                if (b.m_Started && b.IsAlive && b.isActiveAndEnabled) Call(b, "LateUpdate", null, false);

            SceneManager.ProcessPending();

            foreach (var co in s_Coroutines.ToArray())
            {
                if (co.Done || !co.AtEndOfFrame) continue;
                co.AtEndOfFrame = false;
                Advance(co);
            }
            s_Coroutines.RemoveAll(c => c.Done);

            // Destroys take effect only here, after the end-of-frame coroutines. Unity finishes
            // them before rendering, which is before those coroutines run.
            foreach (var d in s_Destroys.ToArray())
            {
                if (d.due > Time.time) continue;
                s_Destroys.Remove(d);
                if (d.obj.IsAlive) DestroyNow(d.obj);
            }
            Input.EndFrame();
        }

        /// <summary>Runs frames for the given seconds of game time.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
            for (int i = 0; i < frames; i++) Step();
        }

        /// <summary>Runs frames until the condition holds; false if it did not within maxSeconds.</summary>
        public static bool RunUntil(Func<bool> condition, float maxSeconds = 60f)
        {
            int frames = (int)(maxSeconds / FrameTime);
            for (int i = 0; i < frames; i++)
            {
                if (condition()) return true;
                Step();
            }
            return condition();
        }

        /// <summary>Forgets every object, scene, coroutine, prefab, input and time; reloads PlayerPrefs from disk.</summary>
        public static void Reset()
        {
            foreach (var go in s_Objects)
            {
                go.m_Destroyed = true;
                foreach (var c in go.m_Components) c.m_Destroyed = true;
            }
            s_Objects.Clear();
            s_Known.Clear();
            s_Coroutines.Clear();
            s_Destroys.Clear();
            s_Invokes.Clear();
            Log.Clear();
            Resources.Clear();
            SceneManager.Clear();
            Time.Clear();
            Input.Clear();
            PlayerPrefs.Reload();
            Resetting?.Invoke();
        }

        // ---- object registry ----
        internal static void Register(GameObject go)
        {
            foreach (var t in go.transform.SelfAndDescendants())
            {
                var g = t.gameObject;
                if (s_Known.Add(g)) s_Objects.Add(g);
            }
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            foreach (var go in s_Objects.ToArray())
                if (go.IsAlive && !go.m_IsAsset) yield return go;
        }

        static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (var go in s_Objects.ToArray())
            {
                if (!go.IsAlive || go.m_IsAsset) continue;
                foreach (var c in go.m_Components)
                    if (c is MonoBehaviour mb) list.Add(mb);
            }
            return list;
        }

        internal static void MarkAsset(GameObject go, bool asset)
        {
            foreach (var t in go.transform.SelfAndDescendants()) t.gameObject.m_IsAsset = asset;
        }

        /// <summary>Makes an empty prefab asset that Resources.Load(path) returns; add its components and children.</summary>
        public static GameObject NewPrefab(string path)
        {
            var go = new GameObject(path.Substring(path.LastIndexOf('/') + 1), false);
            go.m_IsAsset = true;
            Resources.RegisterPrefab(path, go);
            return go;
        }

        // ---- activation ----
        internal static List<(GameObject, bool)> ActiveStates(GameObject root)
        {
            var list = new List<(GameObject, bool)>();
            foreach (var t in root.transform.SelfAndDescendants()) list.Add((t.gameObject, t.gameObject.activeInHierarchy));
            return list;
        }

        internal static void ApplyActivation(List<(GameObject go, bool was)> states)
        {
            foreach (var (go, was) in states)
            {
                if (!go.IsAlive) continue;
                bool now = go.activeInHierarchy;
                if (now == was) continue;
                foreach (var c in go.m_Components.ToArray())
                {
                    if (!c.IsAlive) continue;
                    if (now)
                    {
                        if (!go.activeInHierarchy) break;
                        AwakeAndEnable(c);
                    }
                    else if (c is Behaviour b && b.m_EnableCalled)
                    {
                        b.m_EnableCalled = false;
                        if (b is MonoBehaviour mb)
                        {
                            Call(mb, "OnDisable", null, false);
                            StopCoroutines(mb, co => true);
                        }
                    }
                }
            }
        }

        internal static void AwakeAndEnable(Component c)
        {
            if (!c.m_Awoken)
            {
                c.m_Awoken = true;
                if (c is MonoBehaviour mb) Call(mb, "Awake", null, false);
            }
            if (c is Behaviour b && b.m_Enabled && !b.m_EnableCalled && c.IsAlive && c.gameObject.activeInHierarchy)
            {
                b.m_EnableCalled = true;
                if (b is MonoBehaviour m) Call(m, "OnEnable", null, false);
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!b.m_Awoken || !b.gameObject.activeInHierarchy) return;
            if (b.m_Enabled && !b.m_EnableCalled)
            {
                b.m_EnableCalled = true;
                if (b is MonoBehaviour m) Call(m, "OnEnable", null, false);
            }
            else if (!b.m_Enabled && b.m_EnableCalled)
            {
                b.m_EnableCalled = false;
                if (b is MonoBehaviour m) Call(m, "OnDisable", null, false);
            }
        }

        // ---- destroy ----
        internal static void ScheduleDestroy(Object obj, float t) => s_Destroys.Add((obj, Time.time + Math.Max(0f, t)));

        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                foreach (var t in go.transform.SelfAndDescendants().Reverse().ToArray())
                {
                    var g = t.gameObject;
                    foreach (var c in g.m_Components.ToArray()) DestroyComponent(c);
                    g.m_Destroyed = true;
                    s_Objects.Remove(g);
                    s_Known.Remove(g);
                }
                go.transform.SetParentRaw(null);
            }
            else if (obj is Component c)
            {
                if (c is Transform) throw new InvalidOperationException("Can't destroy Transform component.");
                DestroyComponent(c);
                c.gameObject.m_Components.Remove(c);
            }
            else obj.m_Destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.m_Destroyed) return;
            if (c is MonoBehaviour mb)
            {
                if (mb.m_EnableCalled)
                {
                    mb.m_EnableCalled = false;
                    Call(mb, "OnDisable", null, false);
                }
                StopCoroutines(mb, co => true);
                CancelInvoke(mb, null);
                if (mb.m_Awoken) Call(mb, "OnDestroy", null, false);
            }
            c.m_Destroyed = true;
        }

        // ---- messages ----
        static MethodInfo FindMethod(Type type, string name)
        {
            if (s_Methods.TryGetValue((type, name), out var m)) return m;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition);
                if (m != null) break;
            }
            s_Methods[(type, name)] = m;
            return m;
        }

        /// <summary>Calls a Unity message or SendMessage target by name; a returned IEnumerator runs as a coroutine.</summary>
        internal static bool Call(MonoBehaviour target, string name, object arg, bool withArg)
        {
            var m = FindMethod(target.GetType(), name);
            if (m == null) return false;
            object result;
            try
            {
                var ps = m.GetParameters();
                object[] args = ps.Length == 0 ? null : new[] { arg ?? DefaultOf(ps[0].ParameterType) };
                result = m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return true;
            }
            if (result is IEnumerator routine && target.IsAlive && target.gameObject.activeInHierarchy)
                StartCoroutine(target, routine, null);
            return true;
        }

        static object DefaultOf(Type t) => t.IsValueType ? Activator.CreateInstance(t) : null;

        internal static IEnumerator CallForCoroutine(MonoBehaviour target, string name, object arg)
        {
            var m = FindMethod(target.GetType(), name);
            if (m == null)
            {
                Debug.LogError("Coroutine '" + name + "' couldn't be started!");
                return null;
            }
            var ps = m.GetParameters();
            return (IEnumerator)m.Invoke(target, ps.Length == 0 ? null : new[] { arg ?? DefaultOf(ps[0].ParameterType) });
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!owner.IsAlive || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(owner, routine, methodName);
            s_Coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            co.Wait = null;
            while (!co.Done)
            {
                if (co.Stack.Count == 0) { co.Done = true; return; }
                var top = co.Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co.Done = true;
                    return;
                }
                if (co.Done) return;
                if (!moved) { co.Stack.Pop(); continue; }
                co.ResumeFrame = Time.frameCount;
                switch (top.Current)
                {
                    case IEnumerator nested:
                        co.Stack.Push(nested);
                        continue;
                    case WaitForSeconds w:
                        float due = Time.time + w.Seconds;
                        co.Wait = () => Time.time >= due - 1e-5f;
                        return;
                    case WaitForSecondsRealtime wr:
                        float dueReal = Time.realtimeSinceStartup + wr.Seconds;
                        co.Wait = () => Time.realtimeSinceStartup >= dueReal - 1e-5f;
                        return;
                    case WaitForEndOfFrame _:
                        co.AtEndOfFrame = true;
                        return;
                    case Coroutine other:
                        co.Wait = () => other.Done;
                        return;
                    case AsyncOperation op:
                        co.Wait = () => op.isDone;
                        return;
                    // Any other yield value, null included, just resumes on the next frame. Unity
                    // gives WaitForFixedUpdate its own timing, which does not happen here.
                    default:
                        return;
                }
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            foreach (var co in s_Coroutines)
                if (ReferenceEquals(co.Owner, owner) && !co.Done && match(co)) co.Done = true;
        }

        // ---- invoke ----
        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat) =>
            s_Invokes.Add(new InvokeEntry { Owner = owner, Method = method, Due = Time.time + time, Repeat = repeat });

        internal static void CancelInvoke(MonoBehaviour owner, string method) =>
            s_Invokes.RemoveAll(i => ReferenceEquals(i.Owner, owner) && (method == null || i.Method == method));

        internal static bool IsInvoking(MonoBehaviour owner, string method) =>
            s_Invokes.Any(i => ReferenceEquals(i.Owner, owner) && i.Method == method);

        static void RunInvokes()
        {
            foreach (var inv in s_Invokes.ToArray())
            {
                if (!s_Invokes.Contains(inv)) continue;
                if (!inv.Owner.IsAlive) { s_Invokes.Remove(inv); continue; }
                if (inv.Due > Time.time + 1e-5f) continue;
                if (inv.Repeat > 0f) inv.Due += inv.Repeat;
                else s_Invokes.Remove(inv);
                Call(inv.Owner, inv.Method, null, false);
            }
        }
    }
}
