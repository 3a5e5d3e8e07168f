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
        internal string m_Name;

        public string name => m_Name;
    }

    public static class SceneManager
    {
        static Scene s_Active;
        static readonly List<(string name, LoadSceneMode mode, AsyncOperation op)> s_Pending = new List<(string, LoadSceneMode, AsyncOperation)>();

        /// <summary>Raised after a scene loads: the host makes the scene's objects here.</summary>
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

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
            var scene = new Scene { m_Name = name };
            if (mode == LoadSceneMode.Single)
            {
                foreach (var go in Engine.SceneObjects().Where(g => g.transform.parent == null && !g.m_DontDestroy).ToArray())
                    if (go.IsAlive) Engine.DestroyNow(go);
                s_Active = scene;
                Time.LevelLoaded();
            }
            sceneLoaded?.Invoke(scene, mode);
        }

        internal static void Clear()
        {
            s_Pending.Clear();
            s_Active = default;
            sceneLoaded = null;
        }
    }
}
