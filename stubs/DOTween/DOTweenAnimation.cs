// Stands in for DOTween Pro's DOTweenAnimation: the tween set up in the Inspector, here a shake of its transform.
using System;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        public float duration = 0.5f;
        public float strength = 10;

        Tween tween;

        // Starts the shake around the current position, or resumes a paused one.
        public void DOPlay()
        {
            if (tween != null && tween.active)
            {
                tween.Play();
                return;
            }
            Vector3 origin = transform.localPosition;
            tween = DOTween.Add(new TweenerCore<float>(transform, () => 0f,
                t => transform.localPosition = origin + new Vector3(strength * (1 - t) * (float)Math.Sin(t * 40), 0, 0),
                1f, duration, (a, b, t) => t)).SetEase(Ease.Linear);
        }

        public void DOPause()
        {
            tween?.Pause();
        }
    }
}
