// Stand-in for Unity's UnityEngine.SceneManagement: no scene files; loading a scene destroys the objects of the
// current one (not those under DontDestroyOnLoad), makes the new name active and raises sceneLoaded.
using System;
using UnityEngine.Events;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        internal void Complete() { isDone = true; }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        internal Scene(string name) { this.name = name; }
        public string name { get; }
    }

    public static class SceneManager
    {
        internal const string DontDestroyScene = "DontDestroyOnLoad";
        internal static string s_ActiveScene = "";
        static string s_Pending;
        static AsyncOperation s_PendingOp;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => new Scene(s_ActiveScene);

        /// <summary>As in Unity, the load completes at the end of the current frame.</summary>
        public static void LoadScene(string sceneName) => LoadSceneAsync(sceneName);
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            s_Pending = sceneName;
            s_PendingOp = new AsyncOperation();
            return s_PendingOp;
        }

        internal static void Reset() { s_ActiveScene = ""; s_Pending = null; s_PendingOp = null; sceneLoaded = null; }

        internal static void RunPending()
        {
            if (s_Pending == null) return;
            string name = s_Pending; AsyncOperation op = s_PendingOp;
            s_Pending = null; s_PendingOp = null;
            LoadNow(name);
            op?.Complete();
        }

        internal static void LoadNow(string sceneName)
        {
            string old = s_ActiveScene;
            foreach (GameObject go in Lifecycle.Objects.ToArray())
                if (!go.m_Destroyed && go.transform.parent == null && go.m_Scene == old) Lifecycle.DestroyNow(go);
            s_ActiveScene = sceneName;
            Debug.Log("[Scene] loaded " + sceneName);
            sceneLoaded?.Invoke(new Scene(sceneName), LoadSceneMode.Single);
        }
    }
}

namespace UnityEngine.PlayerLoop
{
    /// <summary>Marker of the player loop's Update phase (the game only imports this namespace).</summary>
    public struct Update { }
}

namespace UnityEngine.Networking
{
    /// <summary>The game only imports this namespace; no member of the web request is called.</summary>
    public static class UnityWebRequest { }
}
