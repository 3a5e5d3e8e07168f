// Stand-in for UnityEngine.SceneManagement and AsyncOperation (Unity engine, not available here).
// Scenes are engine assets and are not written: a load (at the end of the frame) destroys what a Single
// load replaces and raises sceneLoaded, where the host makes the scene's objects.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal bool m_Done;
        internal float m_Progress;

        internal AsyncOperation(bool done) { m_Done = done; m_Progress = done ? 1f : 0f; }

        public bool isDone => m_Done;
        public float progress => m_Progress;
        public bool allowSceneActivation { get; set; } = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal int m_Handle;
        internal string m_Name;

        public string name => m_Name;
        public bool isLoaded
        {
            get
            {
                int handle = m_Handle;
                return handle != 0 && SceneManager.s_Loaded.Any(s => s.m_Handle == handle);
            }
        }
        public bool IsValid() => m_Handle != 0;

        public GameObject[] GetRootGameObjects()
        {
            int handle = m_Handle;
            return Engine.SceneObjects().Where(g => g.transform.parent == null && g.m_Scene.m_Handle == handle).ToArray();
        }
    }

    public static class SceneManager
    {
        static int s_NextHandle;
        internal static readonly List<Scene> s_Loaded = new List<Scene>();
        static Scene s_Active;
        static Scene? s_Creating;
        static readonly List<(string name, LoadSceneMode mode, AsyncOperation op)> s_Pending = new List<(string, LoadSceneMode, AsyncOperation)>();

        /// <summary>Raised after a scene loads: the host makes the scene's objects here.</summary>
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        internal static Scene CreationScene => s_Creating ?? s_Active;

        public static Scene GetActiveScene() => s_Active;

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);

        public static void LoadScene(string sceneName, LoadSceneMode mode) => s_Pending.Add((sceneName, mode, null));

        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncOperation(false);
            s_Pending.Add((sceneName, mode, op));
            return op;
        }

        // Called by the frame loop once a frame.
        internal static void ProcessPending()
        {
            foreach (var p in s_Pending.ToArray())
            {
                if (p.op != null)
                {
                    // loading advances a tenth a frame and, as in Unity, stops at 0.9 until activation is allowed
                    p.op.m_Progress = Math.Min(0.9f, p.op.m_Progress + 0.1f);
                    if (p.op.m_Progress < 0.9f - 1e-4f || !p.op.allowSceneActivation) continue;
                }
                s_Pending.Remove(p);
                Load(p.name, p.mode);
                if (p.op != null)
                {
                    p.op.m_Progress = 1f;
                    p.op.m_Done = true;
                }
            }
        }

        static void Load(string name, LoadSceneMode mode)
        {
            var scene = new Scene { m_Handle = ++s_NextHandle, m_Name = name };
            if (mode == LoadSceneMode.Single)
            {
                foreach (var go in Engine.SceneObjects().Where(g => g.transform.parent == null && !g.m_DontDestroy).ToArray())
                    if (go.IsAlive) Engine.DestroyNow(go);
                s_Loaded.Clear();
                s_Active = scene;
                Time.LevelLoaded();
            }
            s_Loaded.Add(scene);
            s_Creating = scene;
            try { sceneLoaded?.Invoke(scene, mode); }
            finally { s_Creating = null; }
        }

        internal static void Clear()
        {
            s_Loaded.Clear();
            s_Pending.Clear();
            s_Active = default;
            s_Creating = null;
            sceneLoaded = null;
        }
    }
}
