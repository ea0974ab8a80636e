/*
 * Describes one bundle: its position, type, name, encryption flag, asset paths and the positions
 * of the bundles it depends on, plus slots for the loaded bundle object and its loaded sub-assets.
 * AssetShortcut fills a case-insensitive set with each asset's full path and its bare file name,
 * so either form can be matched. HasFlag and AddFlag treat flag as a bit set.
 */
using Plugins.MobaEditor.Scripts.AssetBundle;
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class AssetBundleInfo
{
    public AssetBundleProject project;
    public int index;               // 索引
    public ManifestType type;       // bundle的类型
    public string bundleName;       // 名字

    public InfoFlag flag;
    
    [SerializeField] public bool bEncrypted;

    public string filePath;    //bundle所在路径

    [SerializeField] public List<string> assetList = new List<string> ();      //bundle内的资源包括多个subAssets
    [SerializeField] public List<int> dependencies = new List<int>();           //依赖bundle
    
    public object bundleObj;    // 实际的assetbundleou对象

    public HashSet<string> AssetHash { get; private set; } = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

    public void AssetShortcut()
    {
        // The set is filled only while empty, so assets added to assetList after the first call
        // are never added to it.
        if (AssetHash.Count == 0)
        {
            for (int i = 0; i < assetList.Count; ++i)
            {
                AssetHash.Add(assetList[i]);
                AssetHash.Add(System.IO.Path.GetFileNameWithoutExtension(assetList[i]));
            }
        }
    }

    //存储sub assets的Obj资源
    public Dictionary<string, object> assetDic = new Dictionary<string, object>();

    public bool HasFlag(InfoFlag flag)
    {
        return (this.flag & flag) == flag;
    }

    public void AddFlag(InfoFlag flag)
    {
        this.flag |= flag;
    }
}
