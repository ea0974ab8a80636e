// Stand-in for the Unity editor's API (UnityEditor): the asset database keeps the assets the host
// puts at paths; an animator controller holds parameters and clips.
using System.Collections.Generic;
using UnityEngine;

namespace UnityEditor
{
    public static class AssetDatabase
    {
        private static readonly Dictionary<string, Object> sAssets = new Dictionary<string, Object>();

        internal static void Clear()
        {
            sAssets.Clear();
        }
    }
}

namespace UnityEditor.Animations
{
    public class AnimatorController : RuntimeAnimatorController
    {
        public void AddParameter(string name, AnimatorControllerParameterType type)
        {
            mParameters.Add(new AnimatorControllerParameter { name = name, type = type });
        }

        public void AddMotion(Motion motion)
        {
            var clip = motion as AnimationClip;
            if (clip != null)
            {
                mClips.Add(clip);
            }
        }
    }
}
