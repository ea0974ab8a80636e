/*
 * Returns the length in seconds of a named clip in an animator's controller. It gives -1 when the
 * animator, name or controller is missing, when there are no clips, or when no clip has exactly
 * that name.
 */
using UnityEngine;

namespace Plugins.MobaEditor.Scripts.BasicExtension
{
    public static class AnimatorExt
    {
        public static float GetClipLength(this Animator animator, string clipName)
        {
            if (animator == null || string.IsNullOrEmpty(clipName) || animator.runtimeAnimatorController == null)
            {
                return -1f;
            }

            RuntimeAnimatorController rac = animator.runtimeAnimatorController;
            AnimationClip[] clips = rac.animationClips;
            if (clips == null || clips.Length <= 0)
            {
                return -1f;
            }

            // The first clip with the name wins.
            for (int i = 0; i < clips.Length; ++i)
            {
                AnimationClip clip = clips[i];
                if (clip != null && clip.name == clipName)
                {
                    return clip.length;
                }
            }

            return -1f;
        }
    }
}
