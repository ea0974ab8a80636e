/*
 * Holds one lazily created, shared instance that tracks the lightmap controller of the current
 * scene; Clear empties the global lightmap array and drops that reference.
 */
using UnityEngine;

namespace Assets.Plugins.MobaEditor.Scripts.Lightmap
{
    public class LightmapManager
    {
        private static LightmapManager sInstance;

        private LightmapManager() { }

        public static LightmapManager Instance
        {
            get
            {
                if (sInstance == null)
                {
                    sInstance = new LightmapManager();
                }
                return sInstance;
            }
        }

        /// <summary>
        /// 当前场景的光照贴图控制对象
        /// </summary>
        public LightmapDataController CurrentController;

        public void Clear()
        {
            // Assigns an empty array, so no lightmap textures from the previous scene remain set.
            LightmapSettings.lightmaps = new LightmapData[0];
            CurrentController = null;
        }
    }
}
