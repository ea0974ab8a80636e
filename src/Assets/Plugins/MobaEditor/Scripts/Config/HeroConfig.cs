/*
 * Stores a hero's references to weapon, item, effect and audio assets as four groups of parallel
 * lists edited in the Inspector, and turns an enum name into its manifest type, asset bundle name
 * and asset bundle index. Each group is read by position: the entry at index i in a name list
 * pairs with index i in that group's manifest, bundle-name and bundle-index lists. The four lookup
 * methods share one pattern: they set default out values, reject the None name and any empty list,
 * find the first position of the name, then read that position from the other lists of the group.
 */
using Plugins.MobaEditor.Scripts.AssetBundle;
using System;
using System.Collections.Generic;
using UnityEngine;
namespace Assets.Plugins.MobaEditor.Scripts.Config
{
    [Serializable]
    [CreateAssetMenu(fileName = "这里改成你的英雄名_config", menuName = "Configs/HeroConfig")]
    public class HeroConfig : BaseConfig
    {
        /// <summary>
        /// Keys for the weapon lists; None means no weapon is used, and FindWeaponConfig rejects it
        /// before searching.
        /// </summary>
        public enum WeaponConfigName
        {
            None,
            Default,
            Super,
        }
        public enum ItemConfigName
        {
            None,
            Default,
        }
        public enum EffectConfigName
        {
            None,
            Default,
        }
        public enum AudioSourceName
        {
            None,
            Default,
        }
        /// <summary>
        /// Weapon group: these four lists are matched by position, so an entry added or removed in
        /// one needs the same change in the other three, or a name will be paired with another
        /// entry's asset data.
        /// </summary>
        public List<WeaponConfigName> WeaponConfigNameList = new List<WeaponConfigName>();
        public List<ManifestType> WeaponConfigManifestList = new List<ManifestType>();
        public List<string> WeaponConfigAssetBundleNameList = new List<string>();
        public List<int> WeaponConfigAssetBundleIndexList = new List<int>();

        /// <summary>
        /// Item group, matched by position like the weapon lists and read by FindItemConfig.
        /// </summary>
        public List<ItemConfigName> ItemConfigNameList = new List<ItemConfigName>();
        public List<ManifestType> ItemConfigManifestList = new List<ManifestType>();
        public List<string> ItemConfigAssetBundleNameList = new List<string>();
        public List<int> ItemConfigAssetBundleIndexList = new List<int>();

        /// <summary>
        /// Effect group, matched by position and read by FindEffectConfig.
        /// </summary>
        public List<EffectConfigName> EffectConfigNameList = new List<EffectConfigName>();
        public List<ManifestType> EffectConfigManifestList = new List<ManifestType>();
        public List<string> EffectConfigAssetBundleNameList = new List<string>();
        public List<int> EffectConfigAssetBundleIndexList = new List<int>();

        /// <summary>
        /// Audio group, matched by position and read by FindAudioSource.
        /// </summary>
        public List<AudioSourceName> AudioSourceNameList = new List<AudioSourceName>();
        public List<ManifestType> AudioSourceManifestList = new List<ManifestType>();
        public List<string> AudioSourceAssetBundleNameList = new List<string>();
        public List<int> AudioSourceAssetBundleIndexList = new List<int>();

        /// <summary>
        /// Looks up a weapon name and returns true with its three asset values, or false with
        /// manifest none, a null bundle name and index -1. For example, with names [Default, Super]
        /// and two entries in each list, Super is found at position 1 and the second entry of each
        /// list is returned. If a name is listed twice, FindIndex returns the first match, so the
        /// later entry is never read.
        /// </summary>
        public bool FindWeaponConfig(WeaponConfigName findName, out ManifestType manifest, out string assetBundleName, out int assetBundleIndex)
        {
            // The out values are set before any return, so every false result leaves the caller
            // with these defaults.
            manifest = ManifestType.none;
            assetBundleName = null;
            assetBundleIndex = -1;

            //没有用上武器直接return
            if (findName == WeaponConfigName.None)
            {
                return false;
            }

            // If any list in the group is empty, nothing can be resolved, so the search is
            // skipped.
            if (WeaponConfigNameList.Count == 0 || WeaponConfigManifestList.Count == 0 || WeaponConfigAssetBundleNameList.Count == 0 || WeaponConfigAssetBundleIndexList.Count == 0)
            {
                return false;
            }

            // FindIndex gives -1 for a name that is not listed, and the next check turns that into
            // false.
            int index = WeaponConfigNameList.FindIndex(item => item == findName);

            // Covers a name list longer than the manifest list, such as a name added without its
            // manifest entry.
            if (index < 0 || index >= WeaponConfigManifestList.Count)
            {
                return false;
            }

            if (index < 0 || index >= WeaponConfigAssetBundleNameList.Count)
            {
                return false;
            }

            manifest = WeaponConfigManifestList[index];
            assetBundleName = WeaponConfigAssetBundleNameList[index];
            assetBundleIndex = WeaponConfigAssetBundleIndexList[index];
            return true;

        }

        /// <summary>
        /// Same lookup as FindWeaponConfig over the item lists, with the same defaults, the same
        /// false cases and the same first-match rule for duplicates.
        /// </summary>
        public bool FindItemConfig(ItemConfigName findName, out ManifestType manifest, out string assetBundleName, out int assetBundleIndex)
        {
            manifest = ManifestType.none;
            assetBundleName = null;
            assetBundleIndex = -1;

            //没有用上道具直接return
            if (findName == ItemConfigName.None)
            {
                return false;
            }

            if (ItemConfigNameList.Count == 0 || ItemConfigManifestList.Count == 0 || ItemConfigAssetBundleNameList.Count == 0 || ItemConfigAssetBundleIndexList.Count == 0)
            {
                return false;
            }

            int index = ItemConfigNameList.FindIndex(item => item == findName);

            if (index < 0 || index >= ItemConfigManifestList.Count)
            {
                return false;
            }

            if (index < 0 || index >= ItemConfigAssetBundleNameList.Count)
            {
                return false;
            }

            manifest = ItemConfigManifestList[index];
            assetBundleName = ItemConfigAssetBundleNameList[index];
            assetBundleIndex = ItemConfigAssetBundleIndexList[index];
            return true;

        }

        /// <summary>
        /// Same lookup over the effect lists: None, an empty list or an unlisted name gives false
        /// with the default out values.
        /// </summary>
        public bool FindEffectConfig(EffectConfigName findName, out ManifestType manifest, out string assetBundleName, out int assetBundleIndex)
        {
            manifest = ManifestType.none;
            assetBundleName = null;
            assetBundleIndex = -1;

            //没有用上特效直接return
            if (findName == EffectConfigName.None)
            {
                return false;
            }

            if (EffectConfigNameList.Count == 0 || EffectConfigManifestList.Count == 0 || EffectConfigAssetBundleNameList.Count == 0 || EffectConfigAssetBundleIndexList.Count == 0)
            {
                return false;
            }

            int index = EffectConfigNameList.FindIndex(item => item == findName);

            if (index < 0 || index >= EffectConfigManifestList.Count)
            {
                return false;
            }

            if (index < 0 || index >= EffectConfigAssetBundleNameList.Count)
            {
                return false;
            }

            manifest = EffectConfigManifestList[index];
            assetBundleName = EffectConfigAssetBundleNameList[index];
            assetBundleIndex = EffectConfigAssetBundleIndexList[index];
            return true;

        }

        /// <summary>
        /// Same lookup over the audio lists, returning the first matching position's manifest,
        /// bundle name and bundle index.
        /// </summary>
        public bool FindAudioSource(AudioSourceName findName, out ManifestType manifest, out string assetBundleName, out int assetBundleIndex)
        {
            manifest = ManifestType.none;
            assetBundleName = null;
            assetBundleIndex = -1;

            //没有用上音效直接return
            if (findName == AudioSourceName.None)
            {
                return false;
            }

            if (AudioSourceNameList.Count == 0 || AudioSourceManifestList.Count == 0 || AudioSourceAssetBundleNameList.Count == 0 || AudioSourceAssetBundleIndexList.Count == 0)
            {
                return false;
            }

            int index = AudioSourceNameList.FindIndex(item => item == findName);

            if (index < 0 || index >= AudioSourceManifestList.Count)
            {
                return false;
            }

            if (index < 0 || index >= AudioSourceAssetBundleNameList.Count)
            {
                return false;
            }

            manifest = AudioSourceManifestList[index];
            assetBundleName = AudioSourceAssetBundleNameList[index];
            assetBundleIndex = AudioSourceAssetBundleIndexList[index];
            return true;

        }
    }

}
