// Stand-in only (not a Unity type): the headless player loop that the Player host and the tests drive.
// One fixed step a frame: Start, FixedUpdate, Update, Invoke timers, coroutines, FrameTick (tweens), LateUpdate,
// end-of-frame coroutines, due destroys, a pending scene load, then the input's per-frame flags are cleared.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameSeconds = 1f / 60f;

        /// <summary>Raised once a frame after Update and coroutines, before LateUpdate (DOTween advances here).</summary>
        public static event Action FrameTick;
        /// <summary>Raised when the whole engine is reset (tests): stand-ins drop their static state.</summary>
        public static event Action Resetting;
        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>Loads the game's assembly and the plug-ins it references, so their types can be found by name.</summary>
        internal static void LoadGameAssemblies()
        {
            try
            {
                foreach (AssemblyName r in Assembly.Load("Assembly-CSharp").GetReferencedAssemblies()) Assembly.Load(r);
            }
            catch (System.IO.FileNotFoundException) { }
        }

        /// <summary>Runs the RuntimeInitializeOnLoadMethod hooks around the load of the first scene.</summary>
        public static void Boot(string firstScene)
        {
            LoadGameAssemblies();
            var hooks = AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => a.GetReferencedAssemblies().Any(r => r.Name == "UnityEngine"))
                .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); } })
                .SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                .Select(m => (m, a: m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>()))
                .Where(x => x.a != null).ToList();
            foreach (var h in hooks.Where(x => x.a.loadType != RuntimeInitializeLoadType.AfterSceneLoad)) h.m.Invoke(null, null);
            SceneManager.LoadNow(firstScene);
            foreach (var h in hooks.Where(x => x.a.loadType == RuntimeInitializeLoadType.AfterSceneLoad)) h.m.Invoke(null, null);
        }

        static float s_NextTime;

        /// <summary>Runs one frame; Time.time is the time at the frame's beginning (0 for the first frame).</summary>
        public static void Step()
        {
            Time.time = s_NextTime;
            s_NextTime += Time.deltaTime;
            Lifecycle.RunStarts();
            Lifecycle.Broadcast("FixedUpdate");
            Lifecycle.Broadcast("Update");
            Lifecycle.RunInvokes();
            Coroutines.Tick(false);
            FrameTick?.Invoke();
            Lifecycle.Broadcast("LateUpdate");
            Coroutines.Tick(true);
            Lifecycle.RunDestroys(false);
            SceneManager.RunPending();
            Input.EndFrame();
        }

        /// <summary>Runs the frames that begin within the given seconds after the last frame's time.</summary>
        public static void RunFor(float seconds)
        {
            float end = Time.time + seconds + 1e-4f;
            do Step(); while (s_NextTime <= end && !QuitRequested);
        }

        /// <summary>OnApplicationQuit for every live behaviour, as when the player closes the game.</summary>
        public static void Quit()
        {
            Lifecycle.BroadcastAll("OnApplicationQuit");
            QuitRequested = true;
        }

        /// <summary>Drops every object, timer and scene without calling their messages; time starts again at 0.</summary>
        public static void Reset()
        {
            foreach (GameObject go in Lifecycle.Objects.ToArray())
            {
                go.m_Destroyed = true;
                foreach (Component c in go.m_Components) c.m_Destroyed = true;
            }
            Lifecycle.Clear();
            Coroutines.s_All.Clear();
            SceneManager.Reset();
            Resources.s_Cache.Clear();
            Time.time = 0f; s_NextTime = 0f; Time.timeScale = 1f;
            QuitRequested = false;
            PlayerPrefs.s_Values = null;
            Resetting?.Invoke();
        }
    }
}
