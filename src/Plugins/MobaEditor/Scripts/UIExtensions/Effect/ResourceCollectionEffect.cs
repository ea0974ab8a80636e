/*
 * Plays a burst-and-gather effect on pooled UI items. Start clones ResourceItem Precount times and
 * parks the clones far away. Play resets any running sequences and picks a random angle and radius
 * for each item. Each item then gets a DOTween sequence: it waits StartInterval·index, fades in
 * while flying out, pauses, moves to TargetTransform, pops in scale and shrinks away. Callbacks
 * report each item's start, each finished item with a running count, and the end of the set. Play
 * reads the pool, so Start must have run first.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Random = System.Random;

namespace Plugins.MobaEditor.Scripts.UIExtensions.Effect
{

    public class ResourceCollectionEffect : MonoBehaviour
    {
        /// <summary>
        /// Idle items are hidden by being moved to this far-off point rather than by being
        /// deactivated.
        /// </summary>
        private static readonly Vector3 sOriginPoint = new Vector3(9999, 9999, 9999);

        public RectTransform ResourceItem;
        public int Precount;
        public Transform TargetTransform;



        /// <summary>
        /// 散出去的最小半径
        /// </summary>
        public float MinRadius = 200;

        /// <summary>
        /// 散出去的最大半径
        /// </summary>
        public float MaxRadius = 300;

        /// <summary>
        /// 每隔 X 秒散出去一个 
        /// </summary>
        public float StartInterval = 0.05f;


        /// <summary>
        /// 整体用多少时间散出去
        /// </summary>
        public float SplashDuration = 0.3f;


        public Ease SplashEase = Ease.Linear;

        /// <summary>
        /// 散出去之后停留多少时间
        /// </summary>
        public float PauseInterval = 0.3f;

        /// <summary>
        /// 整体用多少时间回收
        /// </summary>
        public float CollectionDuration = 0.6f;

        public Ease CollectionEase = Ease.InOutCubic;

        /// <summary>
        /// Play reuses the clones in order; a request for more items than the pool holds plays only
        /// the pooled ones.
        /// </summary>
        private List<RectTransform> mItemPool;
        private List<Sequence> mSequenceList;

        private void Start()
        {
            if (ResourceItem == null)
            {
                Debug.LogError("item资源不能为空");
                return;
            }

            mItemPool = new List<RectTransform>();
            // If Precount is 0 or less, the pool is empty, so any Play with a positive count only
            // logs the shortage.
            for (var i = 0; i < Precount; i++)
            {
                var item = Instantiate(ResourceItem);
                mItemPool.Add(item);
                item.SetParent(transform, false);
                item.position = sOriginPoint;
                item.gameObject.SetActive(true);
            }
            mSequenceList = new List<Sequence>();
        }

        private void OnDestroy()
        {
            if (mItemPool != null)
            {
                foreach (var item in mItemPool)
                {
                    if (item != null)
                    {
                        Destroy(item.gameObject);
                    }
                }
                mItemPool.Clear();
                mItemPool = null;
            }
            if (mSequenceList != null)
            {
                foreach (var sequence in mSequenceList)
                {
                    if (sequence != null)
                    {
                        sequence.Kill();
                    }
                }
                mSequenceList.Clear();
                mSequenceList = null;
            }
        }


        private static float random(float minValue, float maxValue)
        {
            if (minValue == maxValue)
            {
                return minValue;
            }

            // A new generator is seeded from the clock on every call, folding the 64-bit tick
            // count into 32 bits by OR-ing its halves. Calls within one tick therefore return the
            // same number, so randomList's retry loop repeats until the tick count changes.
            var seed = DateTime.Now.Ticks;
            var ran = new Random((int) (seed & 0xffffffffL) | (int) (seed >> 32));
            // Maps NextDouble's [0,1) onto [minValue, maxValue); for example, 0.25 with 0 and 360
            // gives 90.
            return (float) (ran.NextDouble() * (maxValue - minValue) + minValue);
        }

        private static List<float> randomList(int count, float minValue, float maxValue)
        {
            // Values never repeat unless minValue equals maxValue, in which case every entry is
            // that single value.
            var list = new List<float>();
            for (var i = 0; i < count; i++)
            {
                if (minValue == maxValue)
                {
                    list.Add(minValue);
                }
                else
                {
                    var value = random(minValue, maxValue);
                    while (list.Contains(value))
                    {
                        value = random(minValue, maxValue);
                    }

                    list.Add(value);
                }
            }
            return list;
        }

        public void Reset()
        {
            // Killing without completing stops items mid-flight and skips the sequences'
            // completion callbacks. Because Play calls this first, a new Play cancels the previous
            // one.
            if (mSequenceList != null)
            {
                foreach (var sequence in mSequenceList)
                {
                    if (sequence == null)
                    {
                        continue;
                    }

                    sequence.Kill();
                }
                mSequenceList.Clear();
            }

            if (mItemPool != null)
            {
                foreach (var recTransform in mItemPool)
                {
                    recTransform.position = sOriginPoint;
                }
            }
        }

        public void SetItem(Action<RectTransform> callback)
        {
            if (callback == null)
            {
                return;
            }

            foreach (var recTransform in mItemPool)
            {
                if (recTransform != null)
                {
                    callback(recTransform);
                }
            }
        }

        public void Play(int collectionCount, Action onItemBegin, Action<int> onItemComplete, Action onComplete)
        {
            // A shortage is only logged; the loop below stops at the pool size.
            if (collectionCount > mItemPool.Count)
            {
                Debug.LogErrorFormat("预创建的item数量不足 {0}/{1}", mItemPool.Count, collectionCount);
            }

            Reset();
            var randomDegreesArray = randomList(collectionCount, 0, 360);
            // Radii are drawn as squares and then rooted, which spreads items evenly over the
            // ring's area instead of crowding its inner edge. For example, radii 200 and 300 give
            // draws between 40000 and 90000.
            var randomRadiusSqrArray = randomList(collectionCount, (float) Math.Pow(MinRadius, 2),
                (float) Math.Pow(MaxRadius, 2));
            // Every item's closure shares this counter, so onItemComplete receives 0, 1, 2… in
            // finishing order rather than by item index.
            var completeItemCounter = 0;
            for (var index = 0; index < collectionCount; index++)
            {
                if (index >= mItemPool.Count)
                {
                    break;
                }

                var item = mItemPool[index];
                var radius = (float) Math.Sqrt(randomRadiusSqrArray[index]);
                setAnimeSequence(index, item, randomDegreesArray[index], radius,
                    TargetTransform.position, onItemBegin, () =>
                    {
                        if (onItemComplete != null)
                        {
                            onItemComplete(completeItemCounter);
                        }

                        completeItemCounter++;
                        // onComplete fires once every item played has finished; the pool size caps
                        // how many play.
                        if (completeItemCounter == Math.Min(collectionCount, mItemPool.Count))
                        {
                            if (onComplete != null)
                            {
                                onComplete();
                            }
                        }
                    });
            }
        }

        private void setAnimeSequence(int index, RectTransform item, float degrees, float radius,
            Vector3 collectionPoint, Action onBegin, Action onComplete)
        {
            // Setting anchoredPosition to zero after the world position means the burst starts
            // from the item's anchor point.
            item.transform.position = Vector3.zero;
            item.anchoredPosition = Vector2.zero;
            item.localScale = Vector3.one;
            var images = item.GetComponentsInChildren<Image>();
            foreach (var image in images)
            {
                // A zero-length fade makes the images transparent at once, so the item stays
                // invisible during its start delay.
                image.DOFade(0, 0);
            }
            var splashSequence = DOTween.Sequence();
            if (mSequenceList != null)
            {
                mSequenceList.Add(splashSequence);
            }

            Tweener tweener = null;
            // This staggers the starts; for example, item 3 with a 0.05 interval waits 0.15 s.
            splashSequence.AppendInterval(StartInterval * index);
            // Sine feeds x and cosine feeds y, so 0 degrees points straight up from the anchored
            // origin.
            var targetPos = targetUIPoint(item.anchoredPosition, degrees, radius);

            tweener = item.DOAnchorPos(targetPos, SplashDuration).SetEase(SplashEase).OnPlay(() =>
            {
                if (onBegin != null)
                {
                    onBegin();
                }

                foreach (var image in images)
                {
                    image.DOFade(1, SplashDuration).SetEase(SplashEase);
                }
            });
           
            
            splashSequence.Append(tweener);
            splashSequence.AppendInterval(PauseInterval);
            // The gather runs in world space toward TargetTransform's position as it was when Play
            // ran.
            tweener = item.DOMove(collectionPoint, CollectionDuration).SetEase(CollectionEase);
            splashSequence.Append(tweener);
            // Each of the two 0.15 s tweens starts from a constant getter: the first grows the
            // item from 1 to 1.5, and the second shrinks it from 1.5 to 0.
            DOSetter<float> setter = value => { item.localScale = new Vector3(value, value, value); };
            tweener = DOTween.To(() => 1, setter, 1.5f, 0.15f);
            splashSequence.Append(tweener);
            tweener = DOTween.To(() => 1.5f, setter, 0f, 0.15f);
            splashSequence.Append(tweener);
            splashSequence.OnComplete(() =>
            {
                // Parking the item again after the last step leaves it ready for the next Play.
                item.transform.position = sOriginPoint;
                if (onComplete != null)
                {
                    onComplete();
                }
            });
        }

        /// <summary>
        /// For example, 90 degrees and radius 200 from (0,0) give (200,0).
        /// </summary>
        private Vector2 targetUIPoint(Vector2 origin, float degrees, float radius)
        {
            var radian = Math.PI * 2 / 360 * degrees;
            var x = (float)(origin.x + Math.Sin(radian) * radius);
            var y = (float) (origin.y + Math.Cos(radian) * radius);
            return new Vector2(x, y);
        }
    }
}
