// Stand-in for DOTween's internal TweenManager and EaseManager, and the namespaces DG.Tweening.Core.*
// that the game imports (ShopView.cs).
using System.Collections.Generic;
using DG.Tweening.Core.Easing;
using UnityEngine;

namespace DG.Tweening.Core
{
    /// <summary>
    /// Advances every tween by Time.deltaTime once a frame (Engine.FrameTick); drops them all when
    /// the engine is reset.
    /// </summary>
    internal static class TweenManager
    {
        private static readonly List<Tween> tweens = new List<Tween>();

        static TweenManager()
        {
            Engine.FrameTick += Tick;
            Engine.Resetting += tweens.Clear;
        }

        internal static void Add(Tween t) => tweens.Add(t);

        private static void Tick()
        {
            float dt = Time.deltaTime;
            // Callbacks may start new tweens; those run from the next frame.
            foreach (Tween t in tweens.ToArray())
            {
                if (t.isActive && !Update(t, dt))
                {
                    t.isActive = false;
                }
            }
            tweens.RemoveAll(t => !t.isActive);
        }

        /// <summary>Returns false when the tween has ended.</summary>
        private static bool Update(Tween t, float dt)
        {
            // A destroyed target ends the tween silently, as DOTween's safe mode does.
            if (t.target == null) return false;
            if (!t.isPlaying) return true;
            t.elapsed += dt;
            if (t.elapsed < t.delay) return true;
            if (!t.startedUp)
            {
                t.startedUp = true;
                t.Startup();
            }
            float time = t.elapsed - t.delay;
            int loop = t.duration > 0 ? (int)(time / t.duration) : int.MaxValue;
            if (t.loops >= 0 && loop >= t.loops)
            {
                t.Apply(1);
                t.onComplete?.Invoke();
                return false;
            }
            if (t.duration <= 0)
            {
                t.Apply(1);
                return true;
            }
            t.Apply(EaseManager.OutQuad(time / t.duration - loop));
            // Endless loops keep only the time inside the current loop.
            if (t.loops < 0) t.elapsed -= loop * t.duration;
            return true;
        }
    }
}

namespace DG.Tweening.Core.Easing
{
    internal static class EaseManager
    {
        /// <summary>DOTween's default ease: fast at first, slowing to the end.</summary>
        internal static float OutQuad(float t) => t * (2 - t);
    }
}

namespace DG.Tweening.Core.Utils
{
    internal static class DOTweenUtils
    {
        /// <summary>A vector in the XY plane at the given angle (degrees) and length.</summary>
        internal static Vector3 Vector3FromAngle(float degrees, float magnitude)
        {
            float radians = degrees * Mathf.Deg2Rad;
            return new Vector3(magnitude * Mathf.Cos(radians), magnitude * Mathf.Sin(radians), 0);
        }
    }
}

namespace DG.Tweening.Core.Enums
{
    /// <summary>
    /// Nothing here is used: the type only gives the namespace that ShopView.cs imports.
    /// </summary>
    internal enum UpdateMode
    {
    }
}
