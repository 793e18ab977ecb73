// Stands in for DOTween's shortcut extensions (ShortcutExtensions, DOTweenModuleUI, DOTweenModuleSprite, legacy ShortcutExtensions46).
using System;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>
        /// Unlike DOTween, whose DOMove, DOLocalMove, DOLocalMoveX and DOLocalMoveY also take an
        /// optional snapping flag, these movers have no snapping argument.
        /// </summary>
        public static TweenerCore<Vector3> DOMove(this Transform target, Vector3 endValue, float duration) =>
            Move(target, () => target.position, v => target.position = v, endValue, duration);

        public static TweenerCore<Vector3> DOLocalMove(this Transform target, Vector3 endValue, float duration) =>
            Move(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);

        public static TweenerCore<float> DOLocalMoveX(this Transform target, float endValue, float duration) =>
            Float(target, () => target.localPosition.x,
                x => target.localPosition = new Vector3(x, target.localPosition.y, target.localPosition.z), endValue, duration);

        public static TweenerCore<float> DOLocalMoveY(this Transform target, float endValue, float duration) =>
            Float(target, () => target.localPosition.y,
                y => target.localPosition = new Vector3(target.localPosition.x, y, target.localPosition.z), endValue, duration);

        public static TweenerCore<Vector3> DOScale(this Transform target, Vector3 endValue, float duration) =>
            Move(target, () => target.localScale, v => target.localScale = v, endValue, duration);

        public static TweenerCore<Vector3> DOScale(this Transform target, float endValue, float duration) =>
            DOScale(target, new Vector3(endValue, endValue, endValue), duration);

        // Rotations take the shortest way round on each axis.
        public static TweenerCore<Vector3> DORotate(this Transform target, Vector3 endValue, float duration) =>
            DOTween.Add(new TweenerCore<Vector3>(target, () => target.eulerAngles, v => target.eulerAngles = v, endValue, duration, Turn));

        /// <summary>
        /// DOTween's rotate shortcuts also take a RotateMode argument; this stub has none and
        /// always turns by the shorter way on each axis.
        /// </summary>
        public static TweenerCore<Vector3> DOLocalRotate(this Transform target, Vector3 endValue, float duration) =>
            DOTween.Add(new TweenerCore<Vector3>(target, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration, Turn));

        static TweenerCore<Vector3> Move(Transform target, Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration) =>
            DOTween.Add(new TweenerCore<Vector3>(target, getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t));

        internal static TweenerCore<float> Float(UnityEngine.Object target, Func<float> getter, Action<float> setter, float endValue, float duration) =>
            DOTween.Add(new TweenerCore<float>(target, getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t));

        static Vector3 Turn(Vector3 a, Vector3 b, float t) =>
            new Vector3(a.x + Delta(a.x, b.x) * t, a.y + Delta(a.y, b.y) * t, a.z + Delta(a.z, b.z) * t);

        static float Delta(float from, float to)
        {
            float d = (to - from) % 360;
            return d > 180 ? d - 360 : d < -180 ? d + 360 : d;
        }
    }

    public static class DOTweenModuleUI
    {
        public static TweenerCore<float> DOFade(this Image target, float endValue, float duration) => Fade(target, endValue, duration);

        public static TweenerCore<float> DOFade(this Text target, float endValue, float duration) => Fade(target, endValue, duration);

        public static TweenerCore<float> DOFade(this CanvasGroup target, float endValue, float duration) =>
            ShortcutExtensions.Float(target, () => target.alpha, a => target.alpha = a, endValue, duration);

        public static TweenerCore<Color> DOColor(this Image target, Color endValue, float duration) =>
            DOTween.Add(new TweenerCore<Color>(target, () => target.color, c => target.color = c, endValue, duration,
                (a, b, t) => new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t)));

        // Types the end text over the start text, one character at a time.
        public static TweenerCore<string> DOText(this Text target, string endValue, float duration) =>
            DOTween.Add(new TweenerCore<string>(target, () => target.text ?? "", s => target.text = s, endValue, duration, (a, b, t) =>
            {
                // DOTween's DOText also takes rich-text, scramble mode and scramble characters
                // arguments, which this stub lacks.
                int n = (int)Math.Round(t * Math.Max(a.Length, b.Length));
                return b.Substring(0, Math.Min(n, b.Length)) + (n < a.Length ? a.Substring(n) : "");
            }));

        static TweenerCore<float> Fade(Graphic target, float endValue, float duration) =>
            ShortcutExtensions.Float(target, () => target.color.a, a => target.color = new Color(target.color.r, target.color.g, target.color.b, a), endValue, duration);
    }

    public static class DOTweenModuleSprite
    {
        public static TweenerCore<float> DOFade(this SpriteRenderer target, float endValue, float duration) =>
            ShortcutExtensions.Float(target, () => target.color.a, a => target.color = new Color(target.color.r, target.color.g, target.color.b, a), endValue, duration);
    }

    // The legacy class name for the UI shortcuts, called by name (not as extensions).
    public static class ShortcutExtensions46
    {
        public static TweenerCore<float> DOFade(Image target, float endValue, float duration) =>
            DOTweenModuleUI.DOFade(target, endValue, duration);
    }
}
