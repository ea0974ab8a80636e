using System.Collections.Generic;
using Plugins.MobaEditor.Scripts.BasicExtension;
using UnityEngine;

namespace Plugins.MobaEditor.Scripts.Controller.Render
{
    public class BaseRenderController : MonoBehaviour
    {
        #region Filed

        public List<MeshRenderer> MeshRendererList = new List<MeshRenderer>();
        public List<ParticleSystem> ParticleSystemList = new List<ParticleSystem>();
        public List<TrailRenderer> TrailRendererList = new List<TrailRenderer>();

        #endregion
        
        #region Funtion
        private void Update()
        {
#if UNITY_EDITOR
            onEditorUpdate();
#else
             onGameUpdate();
#endif
        }

        protected virtual void onEditorUpdate()
        {
            MeshRendererList.Clear();
            ParticleSystemList.Clear();
            TrailRendererList.Clear();

            transform.TraverseAllTransform(item =>
            {
                MeshRenderer meshRenderer = item.GetComponent<MeshRenderer>();
                ParticleSystem particleSystem = item.GetComponent<ParticleSystem>();
                TrailRenderer trailRenderer = item.GetComponent<TrailRenderer>();

                if (meshRenderer != null)
                {
                    MeshRendererList.Add(meshRenderer);
                }

                if (particleSystem != null)
                {
                    ParticleSystemList.Add(particleSystem);
                }

                if (trailRenderer != null)
                {
                    TrailRendererList.Add(trailRenderer);
                }
            });
        }

        protected virtual void onGameUpdate()
        {
        }

        public void ResetAllRenderComponent(bool isEnable)
        {
            RenderControllerUtil.ResetMeshRendererList(MeshRendererList, isEnable);
            RenderControllerUtil.ResetParticleSystemList(ParticleSystemList, isEnable);
            RenderControllerUtil.ResetTrailRendererList(TrailRendererList, isEnable);
        }
        #endregion
    }
}
