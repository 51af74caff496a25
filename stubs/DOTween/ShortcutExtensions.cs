// Stand-in for DOTween's ShortcutExtensions: the Transform tweens the game starts.
using System;
using DG.Tweening.Core.Utils;
using UnityEngine;
using Random = UnityEngine.Random;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 start = Vector3.zero;
            return new Tweener(target, duration, () => start = target.position,
                p => target.position = Snap(start + (endValue - start) * p, snapping));
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float start = 0;
            return new Tweener(target, duration, () => start = target.position.x, p =>
            {
                Vector3 position = target.position;
                position.x = start + (endValue - start) * p;
                target.position = Snap(position, snapping);
            });
        }

        /// <summary>
        /// Turns to the Euler angles the short way round each axis (DOTween's RotateMode.Fast).
        /// </summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            // DOTween's DORotate also takes a RotateMode that defaults to Fast. This stub has no
            // mode parameter, so it always turns the short way round each axis.
            Vector3 start = Vector3.zero;
            Vector3 change = Vector3.zero;
            return new Tweener(target, duration, () =>
            {
                start = target.eulerAngles;
                change = new Vector3(ShortAngle(endValue.x - start.x), ShortAngle(endValue.y - start.y), ShortAngle(endValue.z - start.z));
            }, p => target.rotation = Quaternion.Euler(start + change * p));
        }

        public static Tweener DORotateQuaternion(this Transform target, Quaternion endValue, float duration)
        {
            Quaternion start = Quaternion.identity;
            return new Tweener(target, duration, () => start = target.rotation,
                p => target.rotation = Quaternion.Slerp(start, endValue, p));
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = Vector3.zero;
            return new Tweener(target, duration, () => start = target.localScale,
                p => target.localScale = start + (endValue - start) * p);
        }

        /// <summary>
        /// Moves the local position through vibrato-per-second random offsets within strength, each
        /// turned from the last by 180 ± randomness degrees, shrinking when fadeOut, and back to the start.
        /// </summary>
        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10,
            float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            Vector3 start = Vector3.zero;
            Vector3[] points = null;
            return new Tweener(target, duration, () =>
            {
                start = target.localPosition;
                points = ShakePoints(duration, strength, vibrato, randomness, fadeOut);
            }, p =>
            {
                float at = p * points.Length;
                int i = Math.Min((int)at, points.Length - 1);
                Vector3 from = i == 0 ? Vector3.zero : points[i - 1];
                target.localPosition = Snap(start + from + (points[i] - from) * (at - i), snapping);
            });
        }

        private static Vector3[] ShakePoints(float duration, Vector3 strength, int vibrato, float randomness, bool fadeOut)
        {
            int count = Math.Max(2, (int)(vibrato * duration));
            Vector3[] points = new Vector3[count];
            float angle = Random.Range(0f, 360f);
            // The last point stays zero: the shake ends where it started.
            for (int i = 0; i < count - 1; i++)
            {
                if (i > 0) angle = angle - 180 + Random.Range(-randomness, randomness);
                float size = fadeOut ? 1f - (float)i / (count - 1) : 1f;
                Vector3 offset = DOTweenUtils.Vector3FromAngle(angle, size);
                offset.z = size * Random.Range(-1f, 1f);
                points[i] = Vector3.Scale(offset, strength);
            }
            return points;
        }

        private static float ShortAngle(float degrees)
        {
            degrees %= 360;
            if (degrees > 180) return degrees - 360;
            if (degrees < -180) return degrees + 360;
            return degrees;
        }

        private static Vector3 Snap(Vector3 v, bool snapping)
        {
            return snapping ? new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z)) : v;
        }
    }
}
