/*
 * Maps animator state names to effect nodes and drives the EffectBind of the most recently played
 * name. GetAnimation, run from Awake, lists the clips of the first Animator under this object and
 * seeds one empty node per distinct clip name. The indexer assigns a node and caches the
 * EffectBind found under it. Play switches the Animator to the named state and starts that bind,
 * and Update refreshes only that bind until it ends.
 */
using UnityEngine;
using System.Collections.Generic;
using UT_Core;

namespace UT_Utility
{
    /// <summary>
    /// 事件播放
    /// </summary>
    public class EffectPlay : MonoBehaviour
    {
        #region Members
        public Animator animator;
        public Dictionary<string, AnimationClip> animationClips = new Dictionary<string, AnimationClip>();
        private Dictionary<string, Transform> m_effectNodes = new Dictionary<string, Transform>();
        private Dictionary<string, EffectBind> m_effectBinds = new Dictionary<string, EffectBind>();
        private EffectBind m_effectBind;
        #endregion

        #region Public Properties 
        /// <summary>
        /// 特效绑定点
        /// </summary>
        public Transform this[string name]
        {
            // Throws KeyNotFoundException for a name never set and never seeded by GetAnimation.
            get { return m_effectNodes[name]; }
            set
            {
                // 获取特效绑定组件.
                if (value == null)
                {
                    m_effectBinds.Remove(name);
                }
                else
                {
                   // Only the first EffectBind under the node is used; a node without one is still
                   // recorded but has no effect to play.
                   var vBind = value.GetComponentInChildren<EffectBind>();
                    if (vBind == null)
                    {
                        m_effectBinds.Remove(name);
                    }
                    else
                    {
                        m_effectBinds[name] = vBind;
                    }
                }
                m_effectNodes[name] = value;
            }
        }
        #endregion

        #region Mono Methods 

        public void Awake()
        {
            GetAnimation();
        }

        ///<summary>
        /// 刷新回调.
        ///</summary>
        private void Update()
        {
            // 刷新绑定.
            if (m_effectBind != null && !m_effectBind.isEnd)
            {
                m_effectBind .Refesh ();
            }
        }
        #endregion

        #region PrivateMethods
        public void GetAnimation()
        {
            animationClips.Clear();
            m_effectNodes.Clear();
            // Includes inactive children. Only the clips of the first Animator found are listed,
            // each name once.
            animator = gameObject.GetComponentInChildren<Animator>( true);

            if (animator != null && animator.runtimeAnimatorController != null)
            {
                AnimationClip[] clips = animator.runtimeAnimatorController.animationClips;
                foreach (AnimationClip clip in clips)
                {
                    string name = clip.name;
                    if (animationClips.ContainsKey(name) == false)
                    {
                        animationClips.Add(name, clip);
                        m_effectNodes.Add(name, null);
                    }
                }
            }                                        
        }

        public void Play(string name)
        {
            if (animator != null)
            {
                // Zero transition time, on layer 0, from the start of the state.
                animator.CrossFade(name, 0,0,0);

                // TryGetValue sets m_effectBind to null when the name has no bind, so the
                // previously played effect stops being refreshed without being stopped.
                if (m_effectBinds.TryGetValue(name, out m_effectBind))
                {
                    m_effectBind.Play(transform);
                }
            }
        }

        public void Stop(string name)
        {
            if (animator != null)
            {
                EffectBind vBind;
                // Only stops the bind; m_effectBind stays set, and its Refesh returns early once
                // complete.
                if (m_effectBinds.TryGetValue(name, out vBind))
                {
                    vBind.Stop();
                }
            }
        }
        #endregion
    }
}
