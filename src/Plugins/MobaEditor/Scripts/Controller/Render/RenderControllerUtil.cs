/*
 * Static helpers that switch groups of render components on or off. Each component type has an
 * array overload and a List overload that behave the same way. A null collection is ignored, and
 * null entries inside it are skipped. Mesh renderers are simply enabled or disabled. Particle
 * systems and trail renderers are also cleared, so turning them back on does not show particles or
 * trail segments left over from before.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Plugins.MobaEditor.Scripts.Controller.Render
{
    public static class RenderControllerUtil
    {
        #region MeshRenderer

        public static void ResetMeshRendererList(MeshRenderer[] array, bool isEnable)
        {
            if (array == null)
            {
                return;
            }

            foreach (var item in array)
            {
                if (item != null)
                {
                    item.enabled = isEnable;
                }
            }
        }

        /// <summary>
        /// Only the renderer's enabled flag changes; the GameObject's active state is left as it
        /// is.
        /// </summary>
        public static void ResetMeshRendererList(List<MeshRenderer> list, bool isEnable)
        {
            if (list == null)
            {
                return;
            }

            foreach (var item in list)
            {
                if (item != null)
                {
                    item.enabled = isEnable;
                }
            }
        }
        #endregion


        #region ParticleSystem
        

        public static void ResetParticleSystemList(ParticleSystem[] array, bool isEnable)
        {
            if (array == null)
            {
                return;
            }

            foreach (var item in array)
            {
                if (item != null)
                {
                    // Clear runs before Play or Stop, so existing particles vanish at once on
                    // hide, and a re-enabled system starts with no particles.
                    item.Clear();
                    if (isEnable)
                    {
                        item.Play();
                    }
                    else
                    {
                        item.Stop();
                    }
                }
            }
        }

        public static void ResetParticleSystemList(List<ParticleSystem> list, bool isEnable)
        {
            if (list == null)
            {
                return;
            }

            foreach (var item in list)
            {
                if (item != null)
                {
                    item.Clear();
                    if (isEnable)
                    {
                        item.Play();
                    }
                    else
                    {
                        item.Stop();
                    }
                }
            }
        }
        #endregion


        #region TrailRenderer

        public static void ResetTrailRendererList(TrailRenderer[] array, bool isEnable)
        {
            if (array == null)
            {
                return;
            }

            foreach (var item in array)
            {
                if (item != null)
                {
                    // Clearing right after re-enabling drops points recorded before the hide, so
                    // the trail does not draw a streak from the old position to the current one.
                    if (isEnable)
                    {
                        item.enabled = true;
                        item.Clear();
                    }
                    else
                    {
                        // On hide, points are cleared while the trail is still enabled and only
                        // then is it turned off, so none of the old trail remains when it is next
                        // enabled.
                        item.Clear();
                        item.enabled = false;
                    }
                }
            }
        }

        public static void ResetTrailRendererList(List<TrailRenderer> list, bool isEnable)
        {
            if (list == null)
            {
                return;
            }

            foreach (var item in list)
            {
                if (item != null)
                {
                    if (isEnable)
                    {
                        item.enabled = true;
                        item.Clear();
                    }
                    else
                    {
                        item.Clear();
                        item.enabled = false;
                    }
                }
            }
        }
        #endregion
    }
}
