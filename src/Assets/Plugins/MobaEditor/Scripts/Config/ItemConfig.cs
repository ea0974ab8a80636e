/*
 * Item asset config that adds two node-name strings to BaseConfig, created per item through the
 * Configs/ItemConfig asset menu.
 */
using Plugins.MobaEditor.Scripts.AssetBundle;
using System;
using UnityEngine;
namespace Assets.Plugins.MobaEditor.Scripts.Config
{
    [Serializable]
    [CreateAssetMenu(fileName = "这里改成你的道具名_config", menuName = "Configs/ItemConfig")]
    public class ItemConfig : BaseConfig
    {
        /// <summary>道具动画绑定的节点</summary>
        public string AnimatorBindNodeName;
        /// <summary>道具生命周期绑定的节点</summary>
        public string LifeTimeBindNodeName;
    }
}
