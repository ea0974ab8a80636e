/*
 * Scatters a set of animated objects outward from this object, each making one jump to a random
 * point on a flat disc around it. It also exposes the most recently awakened instance as Current.
 */
using System;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

public class GoldCoinExplodeAnimation : MonoBehaviour
{
    public Animator[] animators;

    public float explodeRadius = 5;
    public float explodeHeight = 5;

    public static GoldCoinExplodeAnimation Current { get; private set; }

    private void Awake()
    {
        // The last instance to wake becomes Current; OnDestroy clears it only if it still points
        // at this instance.
        Current = this;
    }

    private void OnDestroy()
    {
        if (Current == this)
        {
            Current = null;
        }
    }

    public void ResetAnimation(float objSacle = 1.0f)
    {
        var scaleVector = Vector3.one * objSacle;
        for (int i = 0; i < animators.Length; ++i)
        {
            var animator = animators[i];
            animator.transform.localScale = scaleVector;
            animator.gameObject.SetActive(false);
        }
    }

    [ContextMenu("play")]
    public void Play()
    {
        if (animators == null || animators.Length <= 0)
        {
            return;
        }

        for (int i = 0; i < animators.Length; ++i)
        {
            var animator = animators[i];
            // Each target lies within explodeRadius on the horizontal plane. Jump height is random
            // up to explodeHeight, and each jump takes 0.5 seconds after a random delay of up to
            // 0.35 seconds.
            var randomInCircle = Random.insideUnitCircle * explodeRadius;
            Vector3 dest = transform.position + new Vector3(randomInCircle.x, 0, randomInCircle.y);

            animator.transform.localPosition = Vector3.zero;
            animator.gameObject.SetActive(true);
            animator.transform
                .DOJump(dest, Random.value * explodeHeight, 1, 0.5f)
                .SetDelay(Random.value * 0.35f);
        }
    }
}
