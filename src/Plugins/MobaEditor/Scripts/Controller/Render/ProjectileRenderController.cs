/*
 * Extends the base render controller with a second group of components, for objects tagged
 * DelayHide. In the editor, each Update rebuilds both groups by walking the hierarchy and sorting
 * each visited transform's MeshRenderer, ParticleSystem and TrailRenderer by tag. Outside the
 * editor the lists are not rebuilt and keep their serialized contents. ResetAllRenderComponent
 * from the base class touches only the untagged group, and ResetAllDelayRenderComponent touches
 * only the tagged one, so a caller can hide the two groups at different times.
 */
using System.Collections.Generic;
using Plugins.MobaEditor.Scripts.BasicExtension;
using UnityEngine;

namespace Plugins.MobaEditor.Scripts.Controller.Render
{
    public class ProjectileRenderController : BaseRenderController
    {
        #region Field
        public float delayRecoveryTime;
        public List<MeshRenderer> DelayMeshRendererList = new List<MeshRenderer>();
        public List<ParticleSystem> DelayParticleSystemList = new List<ParticleSystem>();
        public List<TrailRenderer> DelayTrailRendererList = new List<TrailRenderer>();

        #endregion
        
        #region Function
        protected override void onEditorUpdate()
        {
            // All six lists are cleared first; without this, each editor frame would append the
            // same components again.
            MeshRendererList.Clear();
            ParticleSystemList.Clear();
            TrailRendererList.Clear();
            DelayMeshRendererList.Clear();
            DelayParticleSystemList.Clear();
            DelayTrailRendererList.Clear();

            transform.TraverseAllTransform(item =>
            {
                // Each component type is looked up separately, so one transform holding a mesh,
                // particles and a trail is added to three lists.
                MeshRenderer meshRenderer = item.GetComponent<MeshRenderer>();
                ParticleSystem particleSystem = item.GetComponent<ParticleSystem>();
                TrailRenderer trailRenderer = item.GetComponent<TrailRenderer>();

                //带有“DelayHide”tag的组件放入延时列表，单独控制其显示与隐藏
                if (item.tag == "DelayHide")
                {
                    if (meshRenderer != null)
                    {
                        DelayMeshRendererList.Add(meshRenderer);
                    }
                    if (particleSystem != null)
                    {
                        DelayParticleSystemList.Add(particleSystem);
                    }
                    if (trailRenderer != null)
                    {
                        DelayTrailRendererList.Add(trailRenderer);
                    }
                }
                else
                {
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
                }
            });
        }

        /// <summary>
        /// Performs the same reset as the base method, but on the tagged lists only.
        /// </summary>
        public void ResetAllDelayRenderComponent(bool isEnable)
        {
            RenderControllerUtil.ResetMeshRendererList(DelayMeshRendererList, isEnable);
            RenderControllerUtil.ResetParticleSystemList(DelayParticleSystemList, isEnable);
            RenderControllerUtil.ResetTrailRendererList(DelayTrailRendererList, isEnable);
        }
        #endregion
    }
}
