// Stand-in for DOTween (DG.Tweening): own tween code driven by the engine stand-in's frame loop; only what src/ calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public enum Ease { Linear, InSine, OutSine, InQuad, OutQuad, OutCubic, InQuint, InExpo, OutCirc }
    public enum LoopType { Restart, Yoyo }
    public enum RotateMode { Fast, LocalAxisAdd }
    public enum LogBehaviour { Default, Verbose, ErrorsOnly }

    public interface IDOTweenInit { IDOTweenInit SetCapacity(int tweenersCapacity, int sequencesCapacity); }

    public class Tween
    {
        internal object target;
        internal float duration, delay, position;
        internal int loops = 1, loop;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal bool active = true;               // false once completed or killed
        internal Func<Action<float>> begin;        // reads the start value when the tween starts (after its delay)
        Action<float> apply;
        internal Tween() { }

        internal void Tick(float dt)
        {
            if (target is UnityEngine.Object o && o == null) { active = false; return; }   // safe mode: target destroyed
            if (delay > 0) { delay -= dt; if (delay > 0) return; dt = -delay; delay = 0; }
            if (apply == null) apply = begin();
            position += dt;
            while (position >= duration)
            {
                if (loops >= 0 && loop + 1 >= loops) { Complete(); return; }
                loop++;
                if (duration <= 0) { position = 0; break; }
                position -= duration;
            }
            Set(duration > 0 ? position / duration : 1, loop);
        }

        internal void Complete()
        {
            if (!active) return;
            if (loops >= 0)
            {
                if (apply == null) apply = begin();
                Set(1, Math.Max(loops, 1) - 1);
            }
            active = false;
            if (loops >= 0) onComplete?.Invoke();
        }

        void Set(float f, int n) => apply(Eval(ease, loopType == LoopType.Yoyo && n % 2 == 1 ? 1 - f : f));

        internal static float Eval(Ease e, float p)
        {
            switch (e)
            {
                case Ease.InSine: return 1 - MathF.Cos(p * MathF.PI / 2);
                case Ease.OutSine: return MathF.Sin(p * MathF.PI / 2);
                case Ease.InQuad: return p * p;
                case Ease.OutQuad: return 1 - (1 - p) * (1 - p);
                case Ease.OutCubic: return 1 - (1 - p) * (1 - p) * (1 - p);
                case Ease.InQuint: return p * p * p * p * p;
                case Ease.InExpo: return p <= 0 ? 0 : MathF.Pow(2, 10 * (p - 1));
                case Ease.OutCirc: return MathF.Sqrt(1 - (p - 1) * (p - 1));
                default: return p;
            }
        }
    }

    public class Tweener : Tween { internal Tweener() { } }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        static DOTween()
        {
            Engine.AfterUpdate += Update;
            Engine.Resetting += tweens.Clear;
        }

        sealed class Settings : IDOTweenInit { public IDOTweenInit SetCapacity(int tweenersCapacity, int sequencesCapacity) => this; }

        /// <summary>
        /// All three arguments are ignored and SetCapacity does nothing, unlike DOTween, which
        /// applies these settings.
        /// </summary>
        public static IDOTweenInit Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null) => new Settings();

        internal static T Add<T>(T t) where T : Tween { tweens.Add(t); return t; }

        static void Update()
        {
            float dt = Time.deltaTime;
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active) continue;
                try { t.Tick(dt); }
                catch (Exception e) { t.active = false; Debug.LogWarning("DOTween: " + e); }
            }
            tweens.RemoveAll(t => !t.active);
        }

        public static bool IsTweening(object targetOrId) => tweens.Exists(t => t.active && t.target == targetOrId);

        public static int Kill(object targetOrId, bool complete = false)
        {
            int n = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active || t.target != targetOrId) continue;
                n++;
                if (complete) t.Complete();
                t.active = false;
            }
            return n;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }
}
