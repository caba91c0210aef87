// Stands in for DOTween (DG.Tweening): DOTween.To / Sequence, the per-frame tween update, and the shortcut extension methods.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        static DOTween()
        {
            Engine.TweenUpdate += Update;
            Engine.Resetting += tweens.Clear;
        }

        static void Update()
        {
            foreach (Tween t in tweens.ToArray())
            {
                try
                {
                    if (!t.paused)
                    {
                        t.Goto(t.elapsed + Time.deltaTime);
                    }
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            tweens.RemoveAll(t => t.done);
        }

        public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            return new Tweener(duration, () =>
            {
                float start = getter();
                return k => setter(start + (endValue - start) * k);
            });
        }

        public static Sequence Sequence()
        {
            return new Sequence();
        }
    }

    public static class ShortcutExtensions
    {
        static Tweener To(Func<Vector3> getter, Action<Vector3> setter, Func<Vector3, Vector3> end, float duration)
        {
            return new Tweener(duration, () =>
            {
                Vector3 start = getter();
                Vector3 delta = end(start) - start;
                return k => setter(start + delta * k);
            });
        }

        static float Angle(float from, float to)
        {
            return from + ((to - from) % 360 + 540) % 360 - 180;
        }

        /// <summary>
        /// Takes no snapping argument; DOTween's DOLocalMove has an optional snapping flag that
        /// rounds the moved values to whole numbers.
        /// </summary>
        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration)
        {
            return To(() => t.localPosition, v => t.localPosition = v, s => endValue, duration);
        }

        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration)
        {
            return DOTween.To(() => t.localPosition.x, x =>
            {
                Vector3 p = t.localPosition;
                p.x = x;
                t.localPosition = p;
            }, endValue, duration);
        }

        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration)
        {
            return DOTween.To(() => t.localPosition.y, y =>
            {
                Vector3 p = t.localPosition;
                p.y = y;
                t.localPosition = p;
            }, endValue, duration);
        }

        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration)
        {
            return To(() => t.localEulerAngles, v => t.localEulerAngles = v, s => new Vector3(Angle(s.x, endValue.x), Angle(s.y, endValue.y), Angle(s.z, endValue.z)), duration);
        }

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
        {
            return To(() => t.localScale, v => t.localScale = v, s => endValue, duration);
        }

        public static Tweener DOFade(this Graphic g, float endValue, float duration)
        {
            return DOTween.To(() => g.color.a, a =>
            {
                Color c = g.color;
                c.a = a;
                g.color = c;
            }, endValue, duration);
        }

        public static Tweener DOAnchorPosY(this RectTransform t, float endValue, float duration)
        {
            return DOTween.To(() => t.anchoredPosition.y, y => t.anchoredPosition = new Vector2(t.anchoredPosition.x, y), endValue, duration);
        }
    }
}
