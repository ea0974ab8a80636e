// Stand-in for DOTween (no registry serves it): the tweens, sequences and shortcuts the scripts call,
// run on the host's frame loop by DOTween.Update, as DOTween's own scene component runs them.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening.Core;
using Random = UnityEngine.Random;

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
        internal float mDelay;
        internal Ease mEase;
        internal TweenCallback mOnPlay;
        internal TweenCallback mOnComplete;
        /// <summary>Killed or complete: it is run no more.</summary>
        internal bool mDone;
        private bool mPlaying;

        internal Tween() { DOTween.sTweens.Add(this); }

        public void Kill() { mDone = true; }

        /// <summary>
        /// Runs deltaTime seconds: the delay first, then the start (start value, OnPlay), then the
        /// tween itself. Returns the time left over once it completes, or -1 while it runs or when it
        /// was killed.
        /// </summary>
        internal float Advance(float deltaTime)
        {
            if (!mPlaying)
            {
                mDelay -= deltaTime;
                if (mDelay > 0)
                {
                    return -1;
                }
                deltaTime = -mDelay;
                mPlaying = true;
                Begin();
                if (mOnPlay != null)
                {
                    mOnPlay();
                }
            }
            float left = mDone ? -1 : Run(deltaTime);
            if (left < 0 || mDone)
            {
                return -1;
            }
            mDone = true;
            if (mOnComplete != null)
            {
                mOnComplete();
            }
            return left;
        }

        internal abstract void Begin();
        internal abstract float Run(float deltaTime);
    }

    public class Tweener : Tween
    {
        private readonly UnityEngine.Object mTarget;
        private readonly float mDuration;
        private readonly Func<Action<float>> mBegin;
        private Action<float> mApply;
        private float mElapsed;

        /// <summary>begin takes the start value and gives what sets the value for an eased progress 0..1.</summary>
        internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> begin)
        {
            mTarget = target;
            mDuration = duration;
            mBegin = begin;
        }

        internal override void Begin() { mApply = mBegin(); }

        internal override float Run(float deltaTime)
        {
            // A destroyed target stops the tween quietly, as DOTween's safe mode does.
            if (!ReferenceEquals(mTarget, null) && mTarget == null)
            {
                Kill();
                return -1;
            }
            mElapsed += deltaTime;
            // The small margin lets a frame loop's summed steps reach the duration they add up to.
            if (mElapsed >= mDuration - 1e-5f)
            {
                mApply(1);
                return Math.Max(0, mElapsed - mDuration);
            }
            float t = mElapsed / mDuration;
            mApply(mEase == Ease.InOutCubic ? (t < 0.5f ? 4 * t * t * t : 1 - (2 - 2 * t) * (2 - 2 * t) * (2 - 2 * t) / 2) : t);
            return -1;
        }
    }

    /// <summary>Plays its tweens and intervals one after another.</summary>
    public class Sequence : Tween
    {
        private readonly List<Tween> mSteps = new List<Tween>();
        private int mStep;

        public Sequence Append(Tween t)
        {
            DOTween.sTweens.Remove(t);
            mSteps.Add(t);
            return this;
        }

        public Sequence AppendInterval(float interval) { return Append(new Tweener(null, interval, () => t => { })); }

        internal override void Begin() { }

        internal override float Run(float deltaTime)
        {
            for (; mStep < mSteps.Count && !mDone; mStep++)
            {
                deltaTime = mSteps[mStep].Advance(deltaTime);
                if (deltaTime < 0)
                {
                    // A step killed on its own (its target gone) stops the sequence too.
                    mDone |= mSteps[mStep].mDone;
                    return -1;
                }
            }
            return deltaTime;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> sTweens = new List<Tween>();

        public static Sequence Sequence() { return new Sequence(); }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return new Tweener(null, duration, () =>
            {
                float from = getter();
                return t => setter(from + (endValue - from) * t);
            });
        }

        /// <summary>Runs every tween not in a sequence; those made during this update start with the next.</summary>
        internal static void Update(float deltaTime)
        {
            foreach (var tween in sTweens.ToArray())
            {
                if (!tween.mDone)
                {
                    tween.Advance(deltaTime);
                }
            }
            sTweens.RemoveAll(t => t.mDone);
        }

        internal static void KillAll()
        {
            foreach (var tween in sTweens)
            {
                tween.Kill();
            }
            sTweens.Clear();
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.mEase = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.mDelay = delay; return t; }
        public static T OnPlay<T>(this T t, TweenCallback action) where T : Tween { t.mOnPlay = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.mOnComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// Vibrato is taken as shakes a second: each shake goes out strength away from the start
        /// (less each time with fadeOut), turned half round from the last plus up to randomness
        /// degrees either way, and the tween ends back at the start.
        /// </summary>
        public static Tweener DOShakePosition(this Camera target, float duration, float strength, int vibrato, float randomness, bool fadeOut)
        {
            var transform = target.transform;
            return new Tweener(target, duration, () =>
            {
                var from = transform.position;
                int count = Math.Max(1, (int)Math.Round(vibrato * duration));
                var points = new Vector3[count + 2];
                float angle = Random.Range(0, 360);
                for (int i = 1; i <= count; i++)
                {
                    float size = fadeOut ? strength * (count + 1 - i) / count : strength;
                    points[i] = new Vector3((float)Math.Cos(angle * Mathf.Deg2Rad), (float)Math.Sin(angle * Mathf.Deg2Rad), 0) * size;
                    angle += 180 + Random.Range(-randomness, randomness);
                }
                return t =>
                {
                    float s = t * (count + 1);
                    int i = Math.Min((int)s, count);
                    transform.position = from + Vector3.LerpUnclamped(points[i], points[i + 1], s - i);
                };
            });
        }

        /// <summary>A straight run to endValue with numJumps parabolas of height jumpPower on top.</summary>
        public static Sequence DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration)
        {
            return DOTween.Sequence().Append(new Tweener(target, duration, () =>
            {
                var from = target.position;
                return t =>
                {
                    float hop = t * numJumps % 1;
                    target.position = Vector3.LerpUnclamped(from, endValue, t) + Vector3.up * (4 * jumpPower * hop * (1 - hop));
                };
            }));
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                var from = target.position;
                return t => target.position = Vector3.LerpUnclamped(from, endValue, t);
            });
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                var from = target.anchoredPosition;
                return t => target.anchoredPosition = from + (endValue - from) * t;
            });
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.color.a;
                return t =>
                {
                    var color = target.color;
                    color.a = from + (endValue - from) * t;
                    target.color = color;
                };
            });
        }
    }
}
