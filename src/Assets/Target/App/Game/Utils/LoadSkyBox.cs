/*
 * Assigns the serialized material as the scene's skybox when Load is called, and leaves the
 * current skybox in place when none is set.
 */
using UnityEngine;

namespace Assets.Target.App.Game.Utils
{
    /// <summary>
    /// 加载天空盒 命令
    /// </summary>
    public class LoadSkyBox : MonoBehaviour
    {
        [SerializeField]
        private Material m_Skybox;
        public void Load()
        {
            if (m_Skybox!=null)
            {
                RenderSettings.skybox = m_Skybox;
            }
        }


    }



}
