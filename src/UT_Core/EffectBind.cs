/*
 * Plays the particle systems and legacy Animations under this object against a target, after a
 * delay and for a duration, each timed by a FiniteTime. Play restarts the delay and either places
 * the effect at the target with offsets (position binding) or looks up a bone by name under the
 * target. Refesh, called each frame by the owner, starts the duration and playback once the delay
 * has ended, keeps follow-bound effects on the bone, and marks completion when the duration ends.
 * Stop halts everything and marks completion. Awake must run before the other methods, since they
 * use the arrays it caches.
 */
using UnityEngine;

namespace UT_Core
{
    /// <summary>
    /// 特效绑定节点.
    /// </summary>
    public class EffectBind : MonoBehaviour
    {
        public BindType bindType;                                 // 特效绑定类型.
        public string boneName = string.Empty;                  // 骨骼名称( 绑定类型为bone时 ).
        public Transform bone;                                  // 绑定骨骼( 绑定类型为bone时 ).
        public Vector3 positionOffset = Vector3.zero;           // 位置偏移量.
        public Vector3 rotateOffset = Vector3.zero;             // 角度偏移量.
        public bool applyTerrain;                                 // 是否应用地形( 绑定类型为position时 ).
        public float heightOffset;                              // 表贴高度偏移( 绑定类型为position时 ).
        public float trackSpeed;                                // 跟踪速度( 绑定类型为bang时 ).
        public float delay;                                     // 特效延迟时间.
        public float duration;                                  // 特效持续时间.
        private ParticleSystem[] m_particleSystems;             // 子特效列表.
        private Animation[] m_animations;                       // 子动画列表.
        /// <summary>
        /// m_delay times the wait before playback; m_duration times playback itself and only starts
        /// once the delay ends.
        /// </summary>
        private FiniteTime m_delay = new FiniteTime();
        private FiniteTime m_duration = new FiniteTime();
        /// <summary>
        /// Set by Stop or by natural completion; it keeps Refesh from starting playback again,
        /// since the delay stays ended.
        /// </summary>
        private bool m_isComplete;

        ///<summary>
        /// 是否完成.
        ///</summary>
        public bool isEnd
        {
            // True only between the duration's start and its end. Stop and natural completion both
            // stop the timer, so afterwards this reads false again. A duration of 0 ends on the
            // next Refesh; a negative one never ends.
            get { return m_duration.isRunning && m_duration.isEnd; }
        }

        ///<summary>
        /// 加载回调.
        ///</summary>
        private void Awake()
        {
            // Cached once, and only children active at this point are found; SetColor, Stop and
            // Refesh use these arrays.
            m_particleSystems = GetComponentsInChildren<ParticleSystem>();
            m_animations = GetComponentsInChildren<Animation>();
        }

        ///<summary>
        /// 开始播放.
        ///</summary>
        public void Play(Transform target)
        {
            m_isComplete = false;
            // Delay starts counting immediately. Duration and playback start in Refesh once the
            // delay ends, so a duration left from an earlier play is stopped here.
            m_delay.Start(delay, 0, false);
            m_duration.Stop();
            if (target != null)
            {
                // Position binding places the effect once, here. Other types look up the bone and
                // follow it in Refesh. A null target leaves the position and the bone unchanged.
                if (bindType == BindType.position)
                {

                    transform.position = target.position + positionOffset;
                    transform.eulerAngles = target.eulerAngles + rotateOffset;
                    
                }
                else
                {
                    bone = GetChildByName(target, boneName);
                }
            }
        }

        /// <summary>
        /// 设置颜色.
        /// </summary>
        public void SetColor(Color color)
        {
            // 设置特效颜色.
            foreach (var vParSys in m_particleSystems)
            {
                var vRenderer = vParSys.GetComponent<Renderer>();
                if (vRenderer != null)
                {
                    // Renderer.material gives each particle renderer its own material instance,
                    // and startColor affects only particles emitted afterwards.
                    vRenderer.material.color = color;
                }
                var vMain = vParSys.main;
                vMain.startColor = color;
            }

            // 设置拖尾颜色.
            var vTrails = GetComponentsInChildren<TrailRenderer>();
            foreach (var vTrail in vTrails)
            {
                vTrail.startColor = color;
                vTrail.endColor = color;
            }
        }

        ///<summary>
        /// 停止播放.
        ///</summary>
        public void Stop()
        {
            if (m_particleSystems != null)
            {
                foreach (var vParSys in m_particleSystems)
                {
                    vParSys.Stop();
                }
            }
            if (m_animations != null)
            {
                foreach (var vAnim in m_animations)
                {
                    vAnim.Stop();
                }
            }
            m_duration.Stop();
            m_isComplete = true;
        }

        ///<summary>
        /// 刷新周期.
        ///</summary>
        public void Refesh()
        {
            if (m_isComplete)
            {
                return;
            }

            if (isEnd)
            {
                m_duration.Stop();
                m_isComplete = true;
                return;
            }
            // Starts the duration and playback on the first call after the delay ends; a negative
            // delay never ends, so playback then never begins.
            if (m_delay.isEnd && !m_duration.isRunning)
            {
                m_duration.Start(duration, 0, false);
                foreach (var vParSys in m_particleSystems)
                {
                    vParSys.Play();
                }
                foreach (var vAnim in m_animations)
                {
                    vAnim.Play();
                }
            }

            // 绑定类型为position、cameraPosition、cameraInPlane时，若是不跟踪目标则不更新特效位置.
            if (m_duration.isRunning && !m_duration.isEnd && bindType != BindType.position)
            {
                // Only follow updates the transform, and only while the bone exists; the other
                // types just log.
                if (bindType == BindType.follow)
                {
                    if (bone != null)
                    {
                        transform.position = bone.position + positionOffset;
                        transform.eulerAngles = bone.eulerAngles + rotateOffset;
                    }
                }
                else
                {
                    Debug.Log("<color=#ff0000>跟踪尚未支持,马上支持...</color>");
                }
            }
        }

        ///<summary>
        /// 获取指定名称骨骼(递归).
        ///</summary>
        private Transform GetChildByName(Transform root, string name)
        {
            if (root == null)
            {
                return null;
            }
            // Compared in lower case, and each transform is checked before its children, so the
            // first match in depth-first order wins, including the root itself.
            if (root.name.ToLower() == name.ToLower())
            {
                return root;
            }

            foreach (Transform child in root)
            {
                var vFind = GetChildByName(child, name);
                if (vFind != null)
                {
                    return vFind;
                }
            }
            return null;
        }
    }
}
