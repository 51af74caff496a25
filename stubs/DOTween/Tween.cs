// Stand-in for DOTween's Tween, Tweener, TweenCallback and the settings/control extensions
// (TweenSettingsExtensions, TweenExtensions): only the members the game calls.
using System;
using DG.Tweening.Core;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// A running tween. It starts playing when created, takes its start value when its delay is over,
    /// and is removed once complete or when its target is destroyed.
    /// </summary>
    public abstract class Tween
    {
        internal UnityEngine.Object target;
        internal float duration;
        internal float delay;
        internal int loops = 1;
        internal float elapsed;
        internal bool isPlaying = true;
        internal bool isActive = true;
        internal bool startedUp;
        internal TweenCallback onComplete;

        internal abstract void Startup();
        internal abstract void Apply(float position);
    }

    /// <summary>
    /// Tweens one value of a target from its value at start-up to an end value.
    /// </summary>
    public sealed class Tweener : Tween
    {
        private readonly Action startup;
        private readonly Action<float> apply;

        internal Tweener(UnityEngine.Object target, float duration, Action startup, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.startup = startup;
            this.apply = apply;
            TweenManager.Add(this);
        }

        internal override void Startup() => startup();
        internal override void Apply(float position) => apply(position);
    }

    public static class TweenSettingsExtensions
    {
        /// <summary>Called once when the tween completes all its loops.</summary>
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        /// <summary>Waits this many seconds before the tween starts (first loop only).</summary>
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        /// <summary>Number of loops; -1 repeats forever. Each loop restarts from the start value.</summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops == 0 ? 1 : loops;
            return t;
        }
    }

    public static class TweenExtensions
    {
        public static T Play<T>(this T t) where T : Tween
        {
            t.isPlaying = true;
            return t;
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            t.isPlaying = false;
            return t;
        }
    }
}
