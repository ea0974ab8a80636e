/*
 * Describes a weapon asset: the projectile, effect and audio entries it uses, each stored as
 * parallel lists matched by position. FindProjectile and FindEffectConfig turn a name into a
 * manifest type, asset bundle name and bundle index. They return false with default out values
 * when the name is None, a list is empty or the name is not listed. FindAudioSource instead maps
 * an audio type such as Launch or Impact to the audio name configured for it. Projectile bundle
 * indexes are kept as strings, unlike the int indexes of the effect lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Plugins.MobaEditor.Scripts.AssetBundle;
namespace Assets.Plugins.MobaEditor.Scripts.Config
{
    [Serializable]
    [CreateAssetMenu(fileName = "这里改成你的武器名_config", menuName = "Configs/WeaponConfig")]
    public class WeaponConfig : BaseConfig
    {
        public enum ProjectileName
        { //子弹的名称
            None,
            Default,
            Default_Enemy,
        }
        public enum EffectConfigName
        {
            None,
            //Muzzle_Flare:枪火特效，Impact：打到物体的特效，Disappear：消失的特效
            Impact = 100,
            Disappear = 200,
            Muzzle_Flare = 300,
            /// <summary>
            /// The enemy variants add EffectDistance.Enemy_Distance to the own-side values, giving
            /// Enemy_Impact 10100, Enemy_Disappear 10200 and Enemy_Muzzle_Flare 10300, so the two
            /// ranges never overlap.
            /// </summary>
            Enemy_Impact = Impact + (int)EffectDistance.Enemy_Distance,
            Enemy_Disappear = Disappear + (int)EffectDistance.Enemy_Distance,
            Enemy_Muzzle_Flare = Muzzle_Flare + (int)EffectDistance.Enemy_Distance,
            /// <summary>
            /// Born at 20000 sits above every enemy value.
            /// </summary>
            Born = 20000,
        }
        //对枪口特效添加的距离偏移量(用来区分是敌人还是自己的枪口特效)
        public enum EffectDistance
        {
            /// <summary>
            /// Changing this value shifts all three Enemy_ members of EffectConfigName. It must
            /// stay above the own-side values: with 100, for example, Enemy_Impact would equal
            /// Disappear at 200.
            /// </summary>
            Enemy_Distance = 10000,
        }
        /// <summary>
        /// Values are grouped by hundreds, and related kinds share a hundred, such as Disappear 100
        /// and Impact 101 or Summon 300 and Summon_attack 301.
        /// </summary>
        public enum AudioSourceType
        {   //音效类型
            None = 0,
            Launch = 1,         //发射
            Disappear = 100,     //消失
            Impact = 101,       //撞击
            Noise = 200,        //噪音
            Summon = 300,       //召唤
            Summon_attack = 301,//召唤攻击
            Build = 400,        //建造
        }
        public enum AudioSourceName
        {   //音效的名称
            None = 0,
            //协防兵的音效
            weapon_audio_two_gun = 1,
            /// <summary>
            /// Members without a value count up from the previous one: rocket is 2, shotgun 3,
            /// super_shotgun 4 and boom 5.
            /// </summary>
            weapon_audio_rocket,
            weapon_audio_shotgun,
            weapon_audio_super_shotgun,
            weapon_audio_boom,
            //2000开始记数大招音效
            big_ray_attack = 2000,  //激光技能大音效
            /// <summary>
            /// big_ray_skill is 2001; in the same way the franky_ members run from 2100 to 2104 and
            /// the nicole_ members from 2200 to 2203.
            /// </summary>
            big_ray_skill,          //激光技能大招
            franky_attack = 2100,           //弗兰奇常规攻击
            franky_attack_hit,              //弗兰奇常规攻击的击中音效
            franky_attack_duration,         //弗兰奇常规攻击的持续音效
            franky_skill,                   //弗兰奇技能
            franky_skill_duration,          //弗兰奇技能持续音效
            nicole_attack = 2200,  //妮可普攻
            nicole_skill,          //妮可技能
            nicole_turret_attack,  //妮可炮塔攻击
            nicole_turret_destroy, //妮可炮塔死亡

        }
    
        /// <summary>武器生命周期绑定的节点</summary>
        public string LifeTimeBindNodeName;
        /// <summary>
        /// Projectile group, matched by position. The bundle index is a string here, so
        /// FindProjectile returns it as a string with null as its default.
        /// </summary>
        public List<ProjectileName> ProjectileNameList = new List<ProjectileName>();
        public List<ManifestType> ProjectileManifestList = new List<ManifestType>();
        public List<string> ProjectileAssetBundleNameList = new List<string>();
        public List<string> ProjectileAssetBundleIndexList = new List<string>();

        /// <summary>
        /// Effect group, matched by position and read by FindEffectConfig.
        /// </summary>
        public List<EffectConfigName> EffectConfigNameList = new List<EffectConfigName>();
        public List<ManifestType> EffectConfigManifestList = new List<ManifestType>();
        public List<string> EffectConfigAssetBundleNameList = new List<string>();
        public List<int> EffectConfigAssetBundleIndexList = new List<int>();

        /// <summary>
        /// Pairs an AudioSourceType with the AudioSourceName at the same position in the next list;
        /// FindAudioSource reads the two together.
        /// </summary>
        public List<AudioSourceType> AudioSourceTypeList = new List<AudioSourceType>();
        public List<AudioSourceName> AudioSourceNameList = new List<AudioSourceName>();
        /// <summary>
        /// Turns a projectile name into its asset values under the same rules as the effect lookup:
        /// None, any empty list or an unlisted name returns false, and the first match wins when a
        /// name is listed twice.
        /// </summary>
        public bool FindProjectile(ProjectileName findName, out ManifestType manifest, out string assetBundleName, out string assetBundleIndex)
        {
            manifest = ManifestType.none;
            assetBundleName = null;
            assetBundleIndex = null;

            //没有用上子弹直接return
            if (findName == ProjectileName.None)
            {
                return false;
            }

            if (ProjectileNameList.Count == 0 || ProjectileManifestList.Count == 0 || ProjectileAssetBundleNameList.Count == 0 || ProjectileAssetBundleIndexList.Count == 0)
            {
                return false;
            }

            int index = ProjectileNameList.FindIndex(item => item == findName);

            if (index < 0 || index >= ProjectileManifestList.Count)
            {
                return false;
            }

            if (index < 0 || index >= ProjectileAssetBundleNameList.Count)
            {
                return false;
            }

            manifest = ProjectileManifestList[index];
            assetBundleName = ProjectileAssetBundleNameList[index];
            assetBundleIndex = ProjectileAssetBundleIndexList[index];
            return true;

        }

        /// <summary>
        /// FindIndex compares exact enum values, so a lookup of Enemy_Impact (10100) needs an
        /// Enemy_Impact entry; an Impact entry does not match it.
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
        /// Returns the audio name set for a type. For example, if Launch sits at position 0 and
        /// weapon_audio_rocket at position 0 of the name list, Launch yields weapon_audio_rocket.
        /// None, empty lists or an unlisted type give false with AudioSourceName.None.
        /// </summary>
        public bool FindAudioSource(AudioSourceType audioSourceType, out AudioSourceName audioSourceName)
        {
            audioSourceName = AudioSourceName.None;
            //没有用上音效直接return
            if (audioSourceType == AudioSourceType.None)
            {
                return false;
            }

            if (AudioSourceTypeList.Count == 0 || AudioSourceNameList.Count == 0)
            {
                return false;
            }

            int index = AudioSourceTypeList.FindIndex(item => item == audioSourceType);
            if (index < 0 || index >= AudioSourceNameList.Count)
            {
                return false;
            }
            audioSourceName = AudioSourceNameList[index];
            return true;
        }
    }

}
