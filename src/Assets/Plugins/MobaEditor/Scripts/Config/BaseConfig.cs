/*
 * Base config asset, created from the Configs menu, holding a name, description, manifest type and
 * bundle name; its bundle index starts at -1.
 */
using Plugins.MobaEditor.Scripts.AssetBundle;
using System;
using UnityEngine;

namespace Assets.Plugins.MobaEditor.Scripts.Config
{
    [Serializable]
    [CreateAssetMenu(menuName = "Configs/BaseConfig", fileName = "这里改成你的资源名_config")]
    public class BaseConfig : ScriptableObject
    {
        public string Name;
        public string Describe;
        public ManifestType Manifest;
        public string AssetBundleName;
        public int AssetBundleIndex = -1;
    }


}
