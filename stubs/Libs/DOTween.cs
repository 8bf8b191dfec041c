// Stand-in for DOTween (DG.Tweening): tweens move their values frame by frame with real easing curves,
// advanced by one manager on PlayerLoop.AfterUpdate (scaled time); called members only.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening.Core;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    // Unset (a field never set) means the library's default, OutQuad.
    public enum Ease { Unset, Linear, InSine, OutSine, OutQuad, OutQuart, OutQuint, OutBack }

    public class Tweener
    {
        internal readonly object target;
        readonly float duration;
        readonly Func<Action<float>> begin; // captures the start value, returns the setter of eased progress
        Action<float> apply;
        float delay, elapsed;
        Ease ease = Ease.Unset;
        internal bool killed;
        internal int born;
        bool paused;
        TweenCallback onStart, onUpdate, onComplete;

        internal Tweener(object target, float duration, Func<Action<float>> begin)
        {
            this.target = target; this.duration = duration; this.begin = begin;
            TweenManager.Add(this);
        }

        public Tweener SetDelay(float d) { delay = d; return this; }
        public Tweener SetEase(Ease e) { ease = e; return this; }
        public Tweener OnStart(TweenCallback c) { onStart = c; return this; }
        public Tweener OnUpdate(TweenCallback c) { onUpdate = c; return this; }
        public Tweener OnComplete(TweenCallback c) { onComplete = c; return this; }
        public void Play() { paused = false; }
        public void Pause() { paused = true; }
        public void Kill() { killed = true; }

        // Advances by dt; returns false once the tween is done or killed.
        internal bool Step(float dt)
        {
            if (killed) return false;
            if (target is UnityEngine.Object o && o == null) { killed = true; return false; }
            if (paused) return true;
            if (delay > 0f) { delay -= dt; if (delay > 0f) return true; dt = -delay; delay = 0f; }
            if (apply == null) { apply = begin(); onStart?.Invoke(); if (killed) return false; }
            elapsed += dt;
            float p = duration <= 0f ? 1f : Math.Min(1f, elapsed / duration);
            apply(Evaluate(ease, p));
            onUpdate?.Invoke();
            if (p < 1f) return true;
            killed = true;
            onComplete?.Invoke();
            return false;
        }

        internal static float Evaluate(Ease e, float t)
        {
            switch (e)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1f - MathF.Cos(t * MathF.PI / 2f);
                case Ease.OutSine: return MathF.Sin(t * MathF.PI / 2f);
                case Ease.OutQuart: return 1f - MathF.Pow(1f - t, 4f);
                case Ease.OutQuint: return 1f - MathF.Pow(1f - t, 5f);
                case Ease.OutBack: { const float s = 1.70158f; t -= 1f; return t * t * ((s + 1f) * t + s) + 1f; }
                default: return 1f - (1f - t) * (1f - t); // OutQuad
            }
        }
    }

    public static class DOTween
    {
        public static void Kill(object target) => TweenManager.Kill(target);
    }

    public static class ShortcutExtensions
    {
        static readonly System.Random shakeRandom = new System.Random(1);

        static Vector3 Lerp(Vector3 a, Vector3 b, float p) => a + (b - a) * p;
        static float Lerp(float a, float b, float p) => a + (b - a) * p;
        // Fast rotate mode: each Euler angle takes the short way (at most 180 degrees).
        static Vector3 Shortest(Vector3 from, Vector3 to) => new Vector3(from.x + Wrap(to.x - from.x), from.y + Wrap(to.y - from.y), from.z + Wrap(to.z - from.z));
        static float Wrap(float d) => (d % 360f + 540f) % 360f - 180f;

        /// <summary>
        /// The snapping argument is ignored here, in DOLocalMove and in the three single-axis local
        /// moves below, so positions never round. In DOTween, true smoothly snaps every tweened
        /// value to whole numbers.
        /// </summary>
        public static Tweener DOMove(this Transform t, Vector3 end, float duration, bool snapping = false) =>
            new Tweener(t, duration, () => { var a = t.position; return p => t.position = Lerp(a, end, p); });
        public static Tweener DOLocalMove(this Transform t, Vector3 end, float duration, bool snapping = false) =>
            new Tweener(t, duration, () => { var a = t.localPosition; return p => t.localPosition = Lerp(a, end, p); });
        public static Tweener DOLocalMoveX(this Transform t, float end, float duration, bool snapping = false) =>
            new Tweener(t, duration, () => { var a = t.localPosition.x; return p => { var v = t.localPosition; t.localPosition = new Vector3(Lerp(a, end, p), v.y, v.z); }; });
        public static Tweener DOLocalMoveY(this Transform t, float end, float duration, bool snapping = false) =>
            new Tweener(t, duration, () => { var a = t.localPosition.y; return p => { var v = t.localPosition; t.localPosition = new Vector3(v.x, Lerp(a, end, p), v.z); }; });
        public static Tweener DOLocalMoveZ(this Transform t, float end, float duration, bool snapping = false) =>
            new Tweener(t, duration, () => { var a = t.localPosition.z; return p => { var v = t.localPosition; t.localPosition = new Vector3(v.x, v.y, Lerp(a, end, p)); }; });
        public static Tweener DOLocalRotate(this Transform t, Vector3 end, float duration) =>
            new Tweener(t, duration, () => { var a = t.localEulerAngles; var b = Shortest(a, end); return p => t.localEulerAngles = Lerp(a, b, p); });
        public static Tweener DOLookAt(this Transform t, Vector3 towards, float duration) =>
            new Tweener(t, duration, () =>
            {
                var a = t.eulerAngles; var d = towards - t.position;
                float yaw = MathF.Atan2(d.x, d.z) * 180f / MathF.PI;
                float pitch = -MathF.Atan2(d.y, MathF.Sqrt(d.x * d.x + d.z * d.z)) * 180f / MathF.PI;
                var b = Shortest(a, new Vector3(pitch, yaw, 0f));
                return p => t.eulerAngles = Lerp(a, b, p);
            });
        public static Tweener DOScale(this Transform t, Vector3 end, float duration) =>
            new Tweener(t, duration, () => { var a = t.localScale; return p => t.localScale = Lerp(a, end, p); });
        public static Tweener DOScaleX(this Transform t, float end, float duration) =>
            new Tweener(t, duration, () => { var a = t.localScale.x; return p => { var v = t.localScale; t.localScale = new Vector3(Lerp(a, end, p), v.y, v.z); }; });

        // Jumps to a new random offset vibrato times a second around the start local position
        // (shrinking with fadeOut), and ends back at the start.
        public static Tweener DOShakePosition(this Transform t, float duration, float strength, int vibrato, float randomness, bool snapping, bool fadeOut) =>
            new Tweener(t, duration, () =>
            {
                // This stub ignores the randomness and snapping arguments and picks each offset
                // per axis, uniformly within the faded strength. DOTween uses randomness to vary
                // the direction of each shake and snapping to round the position to whole numbers.
                var a = t.localPosition; var off = Vector3.zero; int seg = -1;
                return p =>
                {
                    if (p >= 1f) { t.localPosition = a; return; }
                    int s = (int)(p * duration * vibrato);
                    if (s != seg)
                    {
                        seg = s;
                        float k = strength * (fadeOut ? 1f - p : 1f);
                        off = new Vector3(Rand() * k, Rand() * k, Rand() * k);
                    }
                    t.localPosition = a + off;
                };
            }).SetEase(Ease.Linear);
        static float Rand() => (float)(shakeRandom.NextDouble() * 2.0 - 1.0);

        public static Tweener DOSizeDelta(this RectTransform t, Vector2 end, float duration) =>
            new Tweener(t, duration, () => { var a = t.sizeDelta; return p => t.sizeDelta = new Vector2(Lerp(a.x, end.x, p), Lerp(a.y, end.y, p)); });
        public static Tweener DOFade(this Graphic g, float end, float duration) =>
            new Tweener(g, duration, () => { float a = g.color.a; return p => { var c = g.color; g.color = new Color(c.r, c.g, c.b, Lerp(a, end, p)); }; });
        public static Tweener DOFillAmount(this Image i, float end, float duration) =>
            new Tweener(i, duration, () => { float a = i.fillAmount; return p => i.fillAmount = Lerp(a, end, p); });

        public static void DOKill(this Component c) => TweenManager.Kill(c);
    }
}

namespace DG.Tweening.Core
{
    // Advances every live tween once a frame. A tween made during a frame (or between frames)
    // first moves on the next frame.
    internal static class TweenManager
    {
        static readonly List<Tweener> live = new List<Tweener>();
        static int frame;

        static TweenManager() { PlayerLoop.BeforeUpdate += () => frame++; PlayerLoop.AfterUpdate += Update; }

        internal static void Add(Tweener t) { t.born = frame; live.Add(t); }

        internal static void Kill(object target)
        {
            foreach (var t in live) if (t != null && ReferenceEquals(t.target, target)) t.killed = true;
        }

        static void Update()
        {
            float dt = Time.deltaTime;
            for (int i = 0; i < live.Count; i++)
            {
                var t = live[i];
                if (t == null || t.born >= frame) continue;
                bool keep;
                try { keep = t.Step(dt); } catch (Exception e) { Debug.LogException(e); keep = false; } // as Unity logs a throwing callback
                if (!keep) { t.killed = true; live[i] = null; }
            }
            live.RemoveAll(t => t == null);
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    // Holds nothing the scripts use; it exists so their `using DG.Tweening.Plugins.Options;` resolves.
    internal static class OptionsNamespace { }
}
