// Stand-in for DOTween (DG.Tweening): the DO* shortcuts src/ calls, on the engine stand-in's components.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static Tweener To(object target, float duration, Func<Action<float>> begin) =>
            DOTween.Add(new Tweener { target = target, duration = duration, begin = begin });

        static float L(float a, float b, float p) => a + (b - a) * p;

        static Tweener F(object target, Func<float> get, Action<float> set, float end, float d) =>
            To(target, d, () => { float a = get(); return p => set(L(a, end, p)); });

        static Tweener V(object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float d) =>
            To(target, d, () => { Vector3 a = get(); return p => set(Vector3.LerpUnclamped(a, end, p)); });

        // one axis only: the other axes are read anew each frame, so tweens on different axes run side by side
        static Tweener Axis(Transform t, Func<Vector3> get, Action<Vector3> set, int i, float end, float d) =>
            To(t, d, () => { float a = get()[i]; return p => { Vector3 v = get(); v[i] = L(a, end, p); set(v); }; });

        static Tweener C(object target, Func<Color> get, Action<Color> set, Color end, float d) =>
            To(target, d, () => { Color a = get(); return p => set(Color.LerpUnclamped(a, end, p)); });

        static Tweener Alpha(object target, Func<Color> get, Action<Color> set, float end, float d) =>
            F(target, () => get().a, a => { Color c = get(); c.a = a; set(c); }, end, d);

        static Tweener Rot(Transform t, Func<Quaternion> get, Action<Quaternion> set, Vector3 end, float d, RotateMode mode) =>
            To(t, d, () =>
            {
                Quaternion a = get();
                if (mode == RotateMode.LocalAxisAdd) return p => set(a * Quaternion.Euler(end * p));
                Quaternion b = Quaternion.Euler(end);
                return p => set(Quaternion.SlerpUnclamped(a, b, p));
            });

        /// <summary>
        /// This stub has no optional snapping argument, unlike DOTween's DOMove family.
        /// </summary>
        public static Tweener DOMove(this Transform t, Vector3 end, float d) => V(t, () => t.position, v => t.position = v, end, d);
        public static Tweener DOMoveX(this Transform t, float end, float d) => Axis(t, () => t.position, v => t.position = v, 0, end, d);
        public static Tweener DOMoveY(this Transform t, float end, float d) => Axis(t, () => t.position, v => t.position = v, 1, end, d);
        public static Tweener DOMoveZ(this Transform t, float end, float d) => Axis(t, () => t.position, v => t.position = v, 2, end, d);
        public static Tweener DOLocalMove(this Transform t, Vector3 end, float d) => V(t, () => t.localPosition, v => t.localPosition = v, end, d);
        public static Tweener DOLocalMoveX(this Transform t, float end, float d) => Axis(t, () => t.localPosition, v => t.localPosition = v, 0, end, d);
        public static Tweener DOLocalMoveY(this Transform t, float end, float d) => Axis(t, () => t.localPosition, v => t.localPosition = v, 1, end, d);
        public static Tweener DOLocalMoveZ(this Transform t, float end, float d) => Axis(t, () => t.localPosition, v => t.localPosition = v, 2, end, d);

        public static Tweener DORotate(this Transform t, Vector3 end, float d, RotateMode mode = RotateMode.Fast) =>
            Rot(t, () => t.rotation, q => t.rotation = q, end, d, mode);
        public static Tweener DOLocalRotate(this Transform t, Vector3 end, float d, RotateMode mode = RotateMode.Fast) =>
            Rot(t, () => t.localRotation, q => t.localRotation = q, end, d, mode);
        /// <summary>
        /// There is no axis constraint or up vector here, unlike DOTween's DOLookAt, which takes
        /// both as optional arguments.
        /// </summary>
        public static Tweener DOLookAt(this Transform t, Vector3 towards, float d) =>
            To(t, d, () =>
            {
                Quaternion a = t.rotation, b = Quaternion.LookRotation(towards - t.position);
                return p => t.rotation = Quaternion.SlerpUnclamped(a, b, p);
            });

        public static Tweener DOScale(this Transform t, Vector3 end, float d) => V(t, () => t.localScale, v => t.localScale = v, end, d);
        public static Tweener DOScale(this Transform t, float end, float d) => t.DOScale(new Vector3(end, end, end), d);
        public static Tweener DOScaleY(this Transform t, float end, float d) => Axis(t, () => t.localScale, v => t.localScale = v, 1, end, d);
        public static Tweener DOScaleZ(this Transform t, float end, float d) => Axis(t, () => t.localScale, v => t.localScale = v, 2, end, d);

        // shakes the scale around its start value and ends there: vibrato half-swings, damped linearly;
        // elasticity scales the swings below the start value (0 = never below)
        public static Tweener DOPunchScale(this Transform t, Vector3 punch, float d, int vibrato = 10, float elasticity = 1) =>
            To(t, d, () =>
            {
                Vector3 a = t.localScale;
                return p =>
                {
                    float s = MathF.Sin(p * vibrato * MathF.PI);
                    t.localScale = a + punch * ((s < 0 ? s * elasticity : s) * (1 - p));
                };
            }).SetEase(Ease.Linear);

        public static Tweener DOFade(this Graphic g, float end, float d) => Alpha(g, () => g.color, c => g.color = c, end, d);
        public static Tweener DOColor(this Graphic g, Color end, float d) => C(g, () => g.color, c => g.color = c, end, d);
        public static Tweener DOFade(this SpriteRenderer r, float end, float d) => Alpha(r, () => r.color, c => r.color = c, end, d);
        public static Tweener DOFade(this CanvasGroup g, float end, float d) => F(g, () => g.alpha, a => g.alpha = a, end, d);
        public static Tweener DOFade(this AudioSource s, float end, float d) => F(s, () => s.volume, v => s.volume = v, end, d);
        public static Tweener DOFade(this Material m, float end, float d) => Alpha(m, () => m.color, c => m.color = c, end, d);
        public static Tweener DOFade(this Material m, float end, string property, float d) =>
            Alpha(m, () => m.GetColor(property), c => m.SetColor(property, c), end, d);
        public static Tweener DOFloat(this Material m, float end, string property, float d) =>
            F(m, () => m.GetFloat(property), v => m.SetFloat(property, v), end, d);

        public static Tweener DOFieldOfView(this Camera c, float end, float d) => F(c, () => c.fieldOfView, v => c.fieldOfView = v, end, d);
        public static Tweener DOOrthoSize(this Camera c, float end, float d) => F(c, () => c.orthographicSize, v => c.orthographicSize = v, end, d);

        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);
    }
}
