// Stand-in for the Unity editor's API (UnityEditor): the asset database keeps the assets the host
// creates or saves as prefabs at paths, with the bundle names their importers are given; an
// animator controller holds parameters and clips.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityEditor
{
    public static class AssetDatabase
    {
        private static readonly Dictionary<string, Object> sAssets = new Dictionary<string, Object>();
        internal static readonly Dictionary<string, AssetImporter> sImporters = new Dictionary<string, AssetImporter>();

        internal static void Clear()
        {
            sAssets.Clear();
            sImporters.Clear();
        }

        public static void CreateAsset(Object asset, string path)
        {
            asset.name = Path.GetFileNameWithoutExtension(path);
            sAssets[path] = asset;
            sImporters[path] = new AssetImporter();
        }

        /// <summary>For a prefab and a Component type, the component on the prefab's root.</summary>
        public static T LoadAssetAtPath<T>(string assetPath) where T : Object
        {
            Object asset;
            sAssets.TryGetValue(assetPath, out asset);
            var prefab = asset as GameObject;
            return prefab != null && typeof(Component).IsAssignableFrom(typeof(T)) ? prefab.GetComponent(typeof(T)) as T : asset as T;
        }

        /// <summary>The assets live in memory only, so there is nothing to write.</summary>
        public static void SaveAssets() { }

        public static string[] GetAllAssetBundleNames()
        {
            return sImporters.Values.Select(i => i.assetBundleName).Where(n => !string.IsNullOrEmpty(n))
                .Distinct().OrderBy(n => n, StringComparer.Ordinal).ToArray();
        }

        public static string[] GetAssetPathsFromAssetBundle(string assetBundleName)
        {
            return sImporters.Where(p => p.Value.assetBundleName == assetBundleName).Select(p => p.Key)
                .OrderBy(p => p, StringComparer.Ordinal).ToArray();
        }

        /// <summary>
        /// The other bundles holding assets (or prefabs whose root component it is) that the serialized
        /// Object fields of this bundle's assets, all components of a prefab, refer to.
        /// </summary>
        public static string[] GetAssetBundleDependencies(string assetBundleName, bool recursive)
        {
            var bundles = new List<string> { assetBundleName };
            for (int i = 0; i < bundles.Count && (i == 0 || recursive); ++i)
            {
                foreach (var path in GetAssetPathsFromAssetBundle(bundles[i]))
                {
                    foreach (var reference in References(sAssets[path]))
                    {
                        var owner = reference is Component ? ((Component)reference).gameObject : reference;
                        var bundle = sAssets.Where(p => p.Value == owner).Select(p => sImporters[p.Key].assetBundleName).FirstOrDefault();
                        if (!string.IsNullOrEmpty(bundle) && !bundles.Contains(bundle))
                        {
                            bundles.Add(bundle);
                        }
                    }
                }
            }
            return bundles.Skip(1).ToArray();
        }

        private static IEnumerable<Object> References(Object asset)
        {
            var prefab = asset as GameObject;
            foreach (var source in prefab != null ? prefab.GetComponentsInChildren<Component>(true) : new[] { asset })
            {
                foreach (var field in Serialization.Fields(source.GetType()))
                {
                    var value = field.GetValue(source);
                    foreach (var item in value as IEnumerable<Object> ?? new[] { value as Object })
                    {
                        if (item != null)
                        {
                            yield return item;
                        }
                    }
                }
            }
        }
    }

    public class AssetImporter : Object
    {
        public string assetBundleName { get; set; }

        public static AssetImporter GetAtPath(string path)
        {
            AssetImporter importer;
            return AssetDatabase.sImporters.TryGetValue(path, out importer) ? importer : null;
        }
    }

    public static class EditorUtility
    {
        /// <summary>Nothing is written (see AssetDatabase.SaveAssets), so no dirty mark is kept.</summary>
        public static void SetDirty(Object target) { }
    }

    public static class PrefabUtility
    {
        /// <summary>A copy without messages that is kept as the asset, out of the scene.</summary>
        public static GameObject SaveAsPrefabAsset(GameObject instanceRoot, string assetPath)
        {
            var prefab = GameObject.Clone(instanceRoot, new Dictionary<object, object>());
            foreach (var transform in prefab.GetComponentsInChildren<Transform>(true))
            {
                Host.sGameObjects.Remove(transform.gameObject);
            }
            AssetDatabase.CreateAsset(prefab, assetPath);
            return prefab;
        }
    }
}

namespace UnityEditor.Animations
{
    public class AnimatorController : RuntimeAnimatorController
    {
        public void AddParameter(string name, AnimatorControllerParameterType type)
        {
            mParameters.Add(new AnimatorControllerParameter { name = name, type = type });
        }

        public void AddMotion(Motion motion)
        {
            var clip = motion as AnimationClip;
            if (clip != null)
            {
                mClips.Add(clip);
            }
        }
    }
}
