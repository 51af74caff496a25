// Stand-in for DOTween's DOTweenModuleUI: the UI tweens the game starts (Slider, CanvasGroup, Text).
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTweenModuleUI
    {
        public static Tweener DOValue(this Slider target, float endValue, float duration, bool snapping = false)
        {
            float start = 0;
            return new Tweener(target, duration, () => start = target.value, p =>
            {
                float value = start + (endValue - start) * p;
                target.value = snapping ? (float)Math.Round(value) : value;
            });
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            float start = 0;
            return new Tweener(target, duration, () => start = target.alpha,
                p => target.alpha = start + (endValue - start) * p);
        }

        /// <summary>
        /// Types endValue over the start text one character at a time, as DOTween does: the typed
        /// characters come first, then what is left of the start text (a longer one shrinks in step).
        /// </summary>
        public static Tweener DOText(this Text target, string endValue, float duration)
        {
            string start = "";
            return new Tweener(target, duration, () => start = target.text ?? "", p =>
            {
                int typed = (int)Math.Round(endValue.Length * p);
                string text = endValue.Substring(0, typed);
                if (typed < endValue.Length && typed < start.Length)
                {
                    int rest = start.Length > endValue.Length
                        ? start.Length - (int)(start.Length * ((float)typed / endValue.Length))
                        : start.Length - typed;
                    text += start.Substring(typed, rest);
                }
                target.text = text;
            });
        }
    }
}
