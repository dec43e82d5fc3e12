// Stand-in for DOTween's generic tweener and plug-in option types (DG.Tweening.Core,
// DG.Tweening.Plugins.Options), the types DOTween.To and the shortcuts return.
using DG.Tweening.Plugins.Options;

namespace DG.Tweening.Core
{
    /// <summary>
    /// Tweens a value read by a getter and written by a setter; the value between start and end
    /// comes from an interpolation for its type.
    /// </summary>
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        internal DOGetter<T1> getter;
        internal DOSetter<T1> setter;
        internal T2 endValue;
        internal System.Func<T1, T2, float, T1> interpolate;
        private T1 startValue;

        internal override void Startup()
        {
            startValue = getter();
        }

        internal override void Apply(float e, float t)
        {
            setter(interpolate(startValue, endValue, e));
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    public struct NoOptions
    {
    }

    public struct VectorOptions
    {
    }
}
