/*
 * Effect config asset that adds a duration to the base config fields.
 */
using System;
using UnityEngine;

namespace Assets.Plugins.MobaEditor.Scripts.Config
{
    //一些特效表字段
    [Serializable]
    [CreateAssetMenu(menuName = "Configs/EffectConfig", fileName = "这里改成你的特效名_config")]
    public class EffectConfig : BaseConfig
    {
        public float Duration;
    }
}
