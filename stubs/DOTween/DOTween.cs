// Stand-in for DOTween (no registry serves it): the tweens, sequences and shortcuts the scripts call.
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening.Core;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear,
        InOutCubic
    }

    public abstract class Tween
    {
        public void Kill() { }
    }

    public class Tweener : Tween { }

    public class Sequence : Tween
    {
        public Sequence Append(Tween t) { return this; }
        public Sequence AppendInterval(float interval) { return this; }
    }

    public static class DOTween
    {
        public static Sequence Sequence() { return new Sequence(); }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) { return new Tweener(); }

        internal static void Update(float deltaTime) { }

        internal static void KillAll() { }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { return t; }
        public static T OnPlay<T>(this T t, TweenCallback action) where T : Tween { return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { return t; }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOShakePosition(this Camera target, float duration, float strength, int vibrato, float randomness, bool fadeOut) { return new Tweener(); }
        public static Sequence DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration) { return new Sequence(); }
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration) { return new Tweener(); }
        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration) { return new Tweener(); }
        public static Tweener DOFade(this Image target, float endValue, float duration) { return new Tweener(); }
    }
}
