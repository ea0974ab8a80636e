/*
 * Applies baked lightmap data stored on an object to the renderers beneath it. LightmapTextureList
 * becomes the global LightmapSettings.lightmaps array. LightmapSettingDataList supplies, entry by
 * entry, the lightmap index and scale/offset for the renderer at the same position in hierarchy
 * order. Load can succeed only once per component instance because of the loaded flag, and it
 * reports problems by returning a non-empty message instead of throwing. VisibleControll toggles
 * the objects in a private list, which OnDisable empties.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Plugins.MobaEditor.Scripts.Lightmap
{
    /// <summary>
    /// One record per renderer. Its position in the list decides which renderer it is applied to in
    /// Load; GO and GOName play no part in that.
    /// </summary>
    [Serializable]
    public class LightmapSettingData
    {
        /// <summary>
        /// lightmap作用对象
        /// </summary>
        public GameObject GO;

        /// <summary>
        /// 对象名称
        /// </summary>
        public string GOName;

        /// <summary>
        /// 绑定的lightmap索引
        /// </summary>
        public int LightmapIndex;
        /// <summary>
        /// lightmap的UV信息
        /// </summary>
        public Vector4 LightmapOffsetScale;
    }

    /// <summary>
    /// lightmap数据控制器，每次切换光照贴图均需要找到其控制器，使用Load方法重新更新光照贴图，并获取对象的光照信息
    /// </summary>
    public class LightmapDataController : MonoBehaviour
    {
        /// <summary>
        /// 光照贴图模式
        /// </summary>
        private LightmapsMode mLightmapsMode;
        /// <summary>
        /// 光照贴图是否加载
        /// </summary>
        private bool mLightmapLoaded = false;
        
        /// <summary>
        /// 存储使用到的lightmap贴图
        /// </summary>
        [SerializeField] public List<Texture2D> LightmapTextureList = new List<Texture2D>();

        /// <summary>
        /// 存储静态模型的lightmap信息
        /// </summary>
        [SerializeField] public List<LightmapSettingData> LightmapSettingDataList = new List<LightmapSettingData>();

        /// <summary>
        /// 需要接收控制器开关指令的对象列表
        /// </summary>
        private List<Transform> PerformenceControlledObject =  new List<Transform>();


        /// <summary>
        /// 加载
        /// </summary>
        /// <returns>加载过程中可能出现的异常信息，若正确则为空</returns>
        public string Load()
        {
            // Once loaded, later calls return success at once without touching the global lightmap
            // settings, so reloading through the same instance has no effect.
            if (mLightmapLoaded)
            {
                Debug.LogWarning("LoadingLightMap:ignore when already static batched");
                return string.Empty;
            }
            Debug.Log("LoadingLightMap: begin");
            // The mode is written before any validation, so it changes even when Load then returns
            // an error.
            LightmapSettings.lightmapsMode = mLightmapsMode;
            if(LightmapTextureList == null || LightmapTextureList.Count == 0)
            {
                string msg = string.Format("对象 <color=red>{0}</color> 绑定的光照贴图丢失", gameObject.name);
                Debug.LogError(msg);
                return msg;
            }
            LightmapData[] lightmaps = new LightmapData[LightmapTextureList.Count];
            for (int i = 0; i < LightmapTextureList.Count; ++i)
            {
                lightmaps[i] =new LightmapData{lightmapColor = LightmapTextureList[i]};
            }
            // Replaces the global array as a whole. Index i here is the value that renderers refer
            // to through LightmapIndex.
            LightmapSettings.lightmaps = lightmaps;

            if (LightmapSettingDataList == null || LightmapSettingDataList.Count == 0)
            {
                string msg = string.Format("对象 <color=red>{0}</color> 的光照信息为空", gameObject.name);
                Debug.LogError(msg);
                return msg;
            }
            // Inactive children are included, and matching is by order: renderer i gets entry i.
            // For example, with 3 renderers and 2 entries nothing is assigned and the mismatch
            // message is returned, while the global lightmaps set above stay in place.
            Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>(true);
            if (renderers.Length == LightmapSettingDataList.Count)
            {
                for (int i = 0; i < renderers.Length; ++i)
                {
                    renderers[i].lightmapIndex = LightmapSettingDataList[i].LightmapIndex;
                    renderers[i].lightmapScaleOffset = LightmapSettingDataList[i].LightmapOffsetScale;
                }
            }
            else
            {
                string msg = string.Format("Renderer渲染器数量<color=red>({0})</color>与lightmap信息数量<color=red>({1})</color>不匹配，无法显示",
                    renderers.Length, LightmapSettingDataList.Count);
                Debug.LogError(msg);
                return msg;
            }
            // Set only on the success path, so any error return leaves Load free to be called
            // again.
            mLightmapLoaded = true;
            Debug.Log("LoadingLightMap: end");
            return string.Empty;
        }

        /// <summary>
        /// 可视性控制
        /// </summary>
        /// <param name="visible">是否可见</param>
        public void VisibleControll(bool visible)
        {
            foreach (Transform TF in PerformenceControlledObject)
            {
                TF.gameObject.SetActive(visible);
            }
        }

        /// <summary>
        /// Empties the controlled list whenever the component is disabled, so a later
        /// VisibleControll call finds no objects in it.
        /// </summary>
        private void OnDisable()
        {
            PerformenceControlledObject.Clear();
        }
    }

   
}
