// Stands in for DOTween's core (DG.Tweening): tweens, their settings and the manager that runs them on the frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// This stub defines only ten Ease values, whereas DOTween's Ease also has cubic, quart, quint,
    /// expo, circ, elastic, bounce and flash curves.
    /// </summary>
    public enum Ease { Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InBack, OutBack }

    public abstract class Tween
    {
        internal UnityEngine.Object target;
        internal float duration, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete, onKill;
        internal bool active = true, started, paused;

        // Reads the start value; runs on the tween's first frame.
        internal abstract void Startup();
        // Moves to the eased progress, or sets the end value when done.
        internal abstract void Apply(float progress, bool done);

        public void Kill(bool complete = false)
        {
            if (!active) return;
            active = false;
            DOTween.tweens.Remove(this);
            if (complete)
            {
                Apply(1, true);
                onComplete?.Invoke();
            }
            onKill?.Invoke();
        }

        public void Complete()
        {
            Kill(true);
        }

        /// <summary>
        /// This stub returns nothing, whereas DOTween's Pause returns the tween so calls can be
        /// chained.
        /// </summary>
        public void Pause()
        {
            paused = true;
        }

        /// <summary>
        /// Likewise this returns nothing, unlike DOTween's chainable Play.
        /// </summary>
        public void Play()
        {
            paused = false;
        }

        internal void Update(float dt)
        {
            if (!active || paused) return;
            // A tween whose target was destroyed goes quietly.
            if (target == null)
            {
                active = false;
                DOTween.tweens.Remove(this);
                return;
            }
            if (!started)
            {
                started = true;
                Startup();
            }
            elapsed += dt;
            if (elapsed >= duration) Kill(true);
            else Apply(Evaluate(ease, elapsed / duration), false);
        }

        static float Evaluate(Ease ease, float t)
        {
            const float c1 = 1.70158f, c3 = c1 + 1;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1 - (float)Math.Cos(t * Math.PI / 2);
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InOutSine: return -((float)Math.Cos(Math.PI * t) - 1) / 2;
                case Ease.InQuad: return t * t;
                case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
                case Ease.InBack: return c3 * t * t * t - c1 * t * t;
                case Ease.OutBack: return 1 + c3 * (t - 1) * (t - 1) * (t - 1) + c1 * (t - 1) * (t - 1);
                default: return t * (2 - t);
            }
        }
    }

    public abstract class Tweener : Tween { }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease == Ease.Unset ? Ease.OutQuad : ease;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onKill = action;
            return t;
        }
    }

    // Runs every live tween once a frame; a tween made during a frame starts on the next one.
    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        internal static T Add<T>(T tween) where T : Tween
        {
            if (tweens.Count == 0)
            {
                EngineLoop.Tick -= Update;
                EngineLoop.Tick += Update;
                EngineLoop.Cleared -= tweens.Clear;
                EngineLoop.Cleared += tweens.Clear;
            }
            tweens.Add(tween);
            return tween;
        }

        static void Update(float dt)
        {
            foreach (Tween t in tweens.ToArray())
            {
                try { t.Update(dt); }
                catch (Exception e) { EngineLoop.Report(e); }
            }
        }
    }
}
