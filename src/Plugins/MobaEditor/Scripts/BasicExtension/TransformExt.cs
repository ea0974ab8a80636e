/*
 * Recursive helpers over a transform hierarchy: a depth-first search for the first transform with
 * a given name, and a pre-order walk that runs an action on the root and every descendant.
 */
using UnityEngine;
using System;

namespace Plugins.MobaEditor.Scripts.BasicExtension
{
    public static class TransformExt
    {
        /// <summary>
        /// find a tranform recursively by name
        /// </summary>
        public static Transform FindChildByName(this Transform root, string name)
        {
            if (root == null)
            {
                return null;
            }

            // The root is checked first, then each child's whole subtree in order, so the first
            // match in that order is returned.
            if (root.name == name)
            {
                return root;
            }

            foreach (Transform child in root)
            {
                Transform result = FindChildByName(child, name);
                if (result != null)
                {
                    return result;
                }
            }

            return null;
        }

        public static void TraverseAllTransform(this Transform root, Action<Transform> executeAction)
        {
            if (root == null || executeAction == null)
            {
                return;
            }

            if (executeAction == null)
                return;

            executeAction(root);
            foreach (Transform child in root)
            {
                TraverseAllTransform(child, executeAction);
            }
        }

        /// <summary>
        /// Runs the same walk as TraverseAllTransform.
        /// </summary>
        public static void ExecuteActionForAllTransform(this Transform root, Action<Transform> executeAction)
        {
            TraverseAllTransform(root, executeAction);
        }
    }
}
