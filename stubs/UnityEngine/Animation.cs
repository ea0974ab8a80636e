// Stand-in for Unity's animation components (UnityEngine): an Animator keeps the parameters of the
// controller it plays and the state last crossfaded to; clips and controllers hold their data. No
// pose is evaluated.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Motion : Object { }

    public class AnimationClip : Motion
    {
        /// <summary>Set by the host here; Unity reads it off the clip's curves.</summary>
        public float length { get; set; }
    }

    public enum AnimatorControllerParameterType
    {
        Float = 1,
        Int = 3,
        Bool = 4,
        Trigger = 9
    }

    public class AnimatorControllerParameter
    {
        public string name { get; set; }
        public int nameHash { get { return Animator.StringToHash(name); } }
        public AnimatorControllerParameterType type { get; set; }
        public float defaultFloat { get; set; }
        public int defaultInt { get; set; }
        public bool defaultBool { get; set; }
    }

    public class RuntimeAnimatorController : Object
    {
        [NonSerialized] internal readonly List<AnimationClip> mClips = new List<AnimationClip>();
        [NonSerialized] internal readonly List<AnimatorControllerParameter> mParameters = new List<AnimatorControllerParameter>();

        public AnimationClip[] animationClips { get { return mClips.ToArray(); } }
    }

    public struct AnimatorStateInfo
    {
        public int shortNameHash { get; internal set; }

        public bool IsName(string name) { return Animator.StringToHash(name) == shortNameHash; }
    }

    public class Animator : Behaviour
    {
        [NonSerialized] private Dictionary<int, object> mValues;
        private RuntimeAnimatorController mController;
        [NonSerialized] private int mState;

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return mController; }
            set { mController = value; mValues = null; }
        }

        public AnimatorControllerParameter[] parameters
        {
            get { return mController == null ? new AnimatorControllerParameter[0] : mController.mParameters.ToArray(); }
        }

        /// <summary>A stable hash of the name (FNV-1a), the same in every run.</summary>
        public static int StringToHash(string name)
        {
            unchecked
            {
                uint hash = 2166136261;
                foreach (char c in name)
                {
                    hash = (hash ^ c) * 16777619;
                }
                return (int)hash;
            }
        }

        private Dictionary<int, object> Values
        {
            get
            {
                if (mValues == null)
                {
                    mValues = new Dictionary<int, object>();
                    foreach (var p in parameters)
                    {
                        mValues[p.nameHash] = p.type == AnimatorControllerParameterType.Float ? (object)p.defaultFloat
                            : p.type == AnimatorControllerParameterType.Int ? (object)p.defaultInt : p.defaultBool;
                    }
                }
                return mValues;
            }
        }

        private void Set(int id, object value)
        {
            if (!Values.ContainsKey(id))
            {
                Debug.LogWarning("Parameter '" + id + "' does not exist.");
                return;
            }
            Values[id] = value;
        }

        private T Get<T>(int id)
        {
            object value;
            return Values.TryGetValue(id, out value) ? (T)value : default(T);
        }

        public void SetFloat(int id, float value) { Set(id, value); }
        public void SetFloat(string name, float value) { Set(StringToHash(name), value); }
        public float GetFloat(int id) { return Get<float>(id); }
        public float GetFloat(string name) { return Get<float>(StringToHash(name)); }
        public void SetInteger(int id, int value) { Set(id, value); }
        public void SetInteger(string name, int value) { Set(StringToHash(name), value); }
        public int GetInteger(int id) { return Get<int>(id); }
        public int GetInteger(string name) { return Get<int>(StringToHash(name)); }
        public void SetBool(int id, bool value) { Set(id, value); }
        public void SetBool(string name, bool value) { Set(StringToHash(name), value); }
        public bool GetBool(int id) { return Get<bool>(id); }
        public bool GetBool(string name) { return Get<bool>(StringToHash(name)); }

        /// <summary>A trigger stays set until reset; no transition consumes it here.</summary>
        public void SetTrigger(int id) { Set(id, true); }
        public void SetTrigger(string name) { Set(StringToHash(name), true); }
        public void ResetTrigger(int id) { Set(id, false); }
        public void ResetTrigger(string name) { Set(StringToHash(name), false); }

        /// <summary>
        /// The duration, layer and time offset are ignored, and the state changes at once, so
        /// GetCurrentAnimatorStateInfo reports the new state straight after the call. Unity blends
        /// over the given duration, and until the transition has run it still reports the state it
        /// left.
        /// </summary>
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer, float normalizedTimeOffset)
        {
            mState = StringToHash(stateName);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { shortNameHash = mState };
        }
    }

    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }

        /// <summary>
        /// This always returns true and plays nothing, and isPlaying stays true until Stop is
        /// called. Unity returns false when there is no default clip, and it clears isPlaying when
        /// a non-looping clip ends.
        /// </summary>
        public bool Play()
        {
            isPlaying = true;
            return true;
        }

        public void Stop() { isPlaying = false; }
    }
}
