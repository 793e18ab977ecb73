// Stands in for DOTween's DG.Tweening.Core and DG.Tweening.Plugins.Options: the tweener that moves one value.
using System;

namespace DG.Tweening.Core
{
    /// <summary>
    /// DOTween's TweenerCore takes three type parameters (start value, end value, plugin options),
    /// but this stub takes one.
    /// </summary>
    public class TweenerCore<T> : Tweener
    {
        readonly Func<T> getter;
        readonly Action<T> setter;
        readonly Func<T, T, float, T> lerp;
        readonly T endValue;
        T startValue;

        internal TweenerCore(UnityEngine.Object target, Func<T> getter, Action<T> setter, T endValue, float duration,
            Func<T, T, float, T> lerp)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.lerp = lerp;
        }

        internal override void Startup()
        {
            startValue = getter();
        }

        internal override void Apply(float progress, bool done)
        {
            setter(done ? endValue : lerp(startValue, endValue, progress));
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    // The stand-in's tweens take no options.
    public struct NoOptions { }
}
