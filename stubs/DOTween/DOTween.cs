// Small working replacement of the DOTween tween library: tweens on transforms and images that advance
// each frame in scaled time, with OnComplete, eases, loops and sequences. A hidden object's Update drives
// them, as DOTween's own component does.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease { Unset, Linear, OutQuad, OutBack }
    public enum RotateMode { Fast, FastBeyond360 }
    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal UnityEngine.Object target;
        internal float duration;
        internal Ease ease = Ease.OutQuad;
        internal int loops = 1;
        internal TweenCallback onComplete;
        internal bool killed;
        float elapsed;
        int loopsDone;

        /// <summary>Puts the tween at a time within one loop.</summary>
        internal abstract void Goto(float time);

        /// <summary>Returns true once the tween has completed.</summary>
        internal bool Advance(float dt)
        {
            elapsed += dt;
            while (elapsed >= duration)
            {
                if (loops != -1 && ++loopsDone >= loops)
                {
                    Goto(duration);
                    onComplete?.Invoke();
                    return true;
                }
                if (duration <= 0) break;
                elapsed -= duration;
            }
            Goto(elapsed);
            return false;
        }

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.OutBack: t -= 1; return t * t * (2.70158f * t + 1.70158f) + 1;
                default: return -t * (t - 2);
            }
        }
    }

    public class Tweener : Tween
    {
        readonly Func<Action<float>> setup;
        Action<float> apply;

        /// <summary>setup reads the start value when the tween first runs and returns the setter.</summary>
        internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> setup)
        {
            this.target = target;
            this.duration = duration;
            this.setup = setup;
        }

        internal override void Goto(float time)
        {
            apply ??= setup();
            apply(Evaluate(ease, duration <= 0 ? 1 : Mathf.Clamp01(time / duration)));
        }
    }

    public sealed class Sequence : Tween
    {
        readonly List<(Tween tween, float start)> parts = new List<(Tween, float)>();

        public Sequence Append(Tween t)
        {
            DOTween.tweens.Remove(t);
            parts.Add((t, duration));
            duration += t.duration;
            return this;
        }

        internal override void Goto(float time)
        {
            // Appended tweens are only ever moved with Goto, so their own OnComplete callbacks and
            // loops never run in this stub, whereas DOTween calls a nested tween's OnComplete when
            // the sequence passes its end.
            foreach (var (tween, start) in parts)
                if (time >= start) tween.Goto(Math.Min(time - start, tween.duration));
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenComponent driver;

        public static Sequence Sequence() => Add(new Sequence());

        internal static T Add<T>(T t) where T : Tween
        {
            if (driver == null)
            {
                tweens.Clear();
                var go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                driver = go.AddComponent<DOTweenComponent>();
            }
            tweens.Add(t);
            return t;
        }

        internal static void Tick(float dt)
        {
            if (dt <= 0) return;
            foreach (Tween t in tweens.ToArray())
            {
                if (t.killed || !tweens.Contains(t)) continue;
                bool done;
                try { done = t.target is not null && t.target == null || t.Advance(dt); }
                catch (Exception e) { Debug.LogException(e); done = true; }
                if (done) { t.killed = true; tweens.Remove(t); }
            }
        }
    }

    /// <summary>The hidden object's script that advances every tween once a frame.</summary>
    public sealed class DOTweenComponent : MonoBehaviour
    {
        void Update() { DOTween.Tick(Time.deltaTime); }
    }

    public static class ShortcutExtensions
    {
        static TweenerCore<T1, T2, TOptions> Make<T1, T2, TOptions>(UnityEngine.Object target, float duration, Func<Action<float>> setup)
            where TOptions : struct => DOTween.Add(new TweenerCore<T1, T2, TOptions>(target, duration, setup));

        /// <summary>
        /// snapping is ignored here; DOTween rounds the values to whole numbers when it is true.
        /// </summary>
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            Make<Vector3, Vector3, VectorOptions>(target, duration, () =>
            {
                Vector3 from = target.position;
                return k => target.position = Vector3.LerpUnclamped(from, endValue, k);
            });

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveX(this Transform target, float endValue, float duration, bool snapping = false) =>
            Make<Vector3, Vector3, VectorOptions>(target, duration, () =>
            {
                float from = target.position.x;
                return k => { Vector3 p = target.position; p.x = from + (endValue - from) * k; target.position = p; };
            });

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
            Make<Vector3, Vector3, VectorOptions>(target, duration, () =>
            {
                float from = target.position.y;
                return k => { Vector3 p = target.position; p.y = from + (endValue - from) * k; target.position = p; };
            });

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration) =>
            Make<Vector3, Vector3, VectorOptions>(target, duration, () =>
            {
                Vector3 from = target.localScale;
                return k => target.localScale = Vector3.LerpUnclamped(from, endValue, k);
            });

        /// <summary>Stops the target's tweens where they are, without their OnComplete.</summary>
        public static int DOKill(this Component target) => DOTween.tweens.RemoveAll(t => t.target == target);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, float endValue, float duration) =>
            target.DOScale(Vector3.one * endValue, duration);

        /// <summary>Turns through the Euler angles from the current ones to the end ones, the long way if that is the way.</summary>
        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            Make<Quaternion, Vector3, QuaternionOptions>(target, duration, () =>
            {
                Vector3 from = target.eulerAngles;
                return k => target.rotation = Quaternion.Euler(Vector3.LerpUnclamped(from, endValue, k));
            });

        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Image target, float endValue, float duration) =>
            Make<Color, Color, ColorOptions>(target, duration, () =>
            {
                float from = target.color.a;
                return k => { Color c = target.color; c.a = from + (endValue - from) * k; target.color = c; };
            });
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        /// <summary>-1 loops forever.</summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }
        public static T Play<T>(this T t) where T : Tween => t;
    }
}

namespace DG.Tweening.Core
{
    public sealed class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        internal TweenerCore(UnityEngine.Object target, float duration, Func<Action<float>> setup) : base(target, duration, setup) { }
    }
}

namespace DG.Tweening.Plugins.Options
{
    public struct VectorOptions { }
    public struct QuaternionOptions { }
    public struct ColorOptions { }
}

namespace DG.Tweening.Plugins.Core.PathCore
{
    /// <summary>A tween path; UICtl names the type in an alias but makes none.</summary>
    public class Path { }
}
