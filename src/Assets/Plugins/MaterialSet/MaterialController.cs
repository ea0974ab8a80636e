/*
 * Puts one material slot (ReplacePos) of a renderer onto ReplaceMat's shader, copies its flare and
 * fade colors and sets Speed, and later restores OriginalMat's shader. ReplaceMaterial and
 * RevertMaterial act at once on one MeshRenderer. AddReplaceTransform and AddRevertTransform
 * instead register work for Update, which keeps registered renderers on the replacement shader and
 * then drains the revert queue. Both paths share ReplacePos and may lower it to fit a renderer
 * with fewer materials.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Plugins.MaterialSet
{
    public class MaterialController : MonoBehaviour
    {
        readonly Color FadeColor = new Color(1.0f, 0.3f, 0, 1f);
        public Material OriginalMat;

        public Material ReplaceMat;
        public int ReplacePos;
        public float Speed = 3;
        Dictionary<string, Renderer> mReplaceDict = new Dictionary<string, Renderer> ();
        Queue<string> mRemoveQueue = new Queue<string> ();

        public void ReplaceMaterial (Transform operateObj)
        {
            if ( operateObj == null || operateObj.gameObject == null )
            {
                return;
            }

            MeshRenderer render = operateObj.gameObject.GetComponent<MeshRenderer> ();
            if ( render )
            {
                // The clamp is kept, so later calls on other renderers use the smaller value; with
                // no materials it becomes -1, which the range check below rejects.
                if ( ReplacePos >= render.materials.Length )
                {
                    ReplacePos = render.materials.Length - 1;
                }

                if ( ReplacePos < render.materials.Length && ReplacePos >= 0 && render.materials[ReplacePos] && ReplaceMat )
                {
                    render.materials[ReplacePos].shader = ReplaceMat.shader;
                    render.materials[ReplacePos].SetColor ("_FlareColor", ReplaceMat.GetColor ("_FlareColor"));
                    render.materials[ReplacePos].SetColor ("_FadeColor", ReplaceMat.GetColor ("_FadeColor"));
                    render.materials[ReplacePos].SetFloat ("_Speed", Speed);
                }
            }
        }

        public void RevertMaterial (Transform operateObj)
        {
            if ( operateObj == null || operateObj.gameObject == null )
            {
                return;
            }

            MeshRenderer render = operateObj.gameObject.GetComponent<MeshRenderer> ();
            if ( render && ReplacePos < render.materials.Length && ReplacePos >= 0 && render.materials[ReplacePos] && OriginalMat )
            {
                render.materials[ReplacePos].shader = OriginalMat.shader;
            }
        }

        public void AddReplaceTransform (Transform obj)
        {
            if ( obj == null )
            {
                return;
            }

            string key = obj.GetInstanceID ().ToString ();
            Renderer rend = obj.GetComponent<Renderer> ();
            // A transform that is already registered, or one with no Renderer, is ignored, so the
            // first registration stays.
            if ( mReplaceDict.ContainsKey (key) || rend == null )
                return;
            mReplaceDict[key] = rend;
        }

        public void AddRevertTransform (Transform obj)
        {
            if ( obj == null )
            {
                return;
            }

            string key = obj.GetInstanceID ().ToString ();
            // Queued without checking registration; Update skips keys that are not in the
            // dictionary.
            mRemoveQueue.Enqueue (key);
        }

        void Update ()
        {
            // Without both materials nothing is applied or reverted, and queued keys wait for a
            // later frame.
            if ( OriginalMat == null || ReplaceMat == null )
            {
                return;
            }

            foreach ( Renderer render in mReplaceDict.Values )
            {
                if ( ReplacePos >= render.materials.Length )
                {
                    ReplacePos = render.materials.Length - 1;
                }

                // The shader comparison means colors and speed are copied only when the slot still
                // has another shader, not every frame.
                if ( ReplacePos >= 0 && ReplacePos < render.materials.Length && render.materials[ReplacePos] && render.materials[ReplacePos].shader != ReplaceMat.shader )
                {
                    render.materials[ReplacePos].shader = ReplaceMat.shader;
                    render.materials[ReplacePos].SetColor ("_FlareColor", ReplaceMat.GetColor ("_FlareColor"));
                    render.materials[ReplacePos].SetColor ("_FadeColor", ReplaceMat.GetColor ("_FadeColor"));
                    render.materials[ReplacePos].SetFloat ("_Speed", Speed);
                }
            }

            // Reverts run after the replace pass, so a transform that is registered and queued for
            // revert in the same frame ends on the original shader.
            while ( mRemoveQueue.Count > 0 )
            {
                string key = mRemoveQueue.Dequeue ();
                if ( !mReplaceDict.ContainsKey (key) )
                    continue;
                Renderer curRend = mReplaceDict[key];
                if ( ReplacePos >= 0 && ReplacePos < curRend.materials.Length && curRend.materials[ReplacePos] )
                {
                    curRend.materials[ReplacePos].shader = OriginalMat.shader;
                }
                mReplaceDict.Remove (key);
            }
        }
    }
}
