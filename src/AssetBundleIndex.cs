using System;
using System.IO;
using System.Collections.Generic;
using Plugins.MobaEditor.Scripts.AssetBundle;
using UnityEngine;
using UnityEngine.Networking;
using Plugins.MobaEditor.Scripts.BasicExtension;
using UnityEngine.UI;
using Assets.Plugins.MobaEditor.Scripts.Config;
#if UNITY_EDITOR
using UnityEditor;
#endif

/// <summary>
/// Holds the list of bundle infos and a static name-to-position lookup shared by all instances.
/// </summary>
public class AssetBundleIndex : MonoBehaviour
{
    public static readonly string Index_Asset_Dic = "Index/";
    //stroed index Prefab path 
    public static readonly string Index_Asset_Path = "Assets/Resource/Index/AssetBundleIndex.prefab";

    [SerializeField] public AssetBundleProject project;

    // 索引列表
    [SerializeField] private List<AssetBundleInfo> infoList = new List<AssetBundleInfo>();

    // bundle名-->AssetBundleIndex索引
    private static Dictionary<string, int> bundleDic = new Dictionary<string, int>();

    // RefreshAssetBundleList改过的配置
    private List<BaseConfig> changedConfigList = new List<BaseConfig>();

    public static AssetBundleIndex GetAssetBundleIndex()
    {
#if UNITY_EDITOR
        return AssetDatabase.LoadAssetAtPath<AssetBundleIndex>(Index_Asset_Path);
#else
        return null;
#endif
    }

    public List<AssetBundleInfo> InfoList
    {
        get
        {
            return infoList;
        }
    }

    public static Dictionary<string, int> BundleDic
    {
        get
        {
            return bundleDic;
        }
    }

    //保证List的大小和Capacity相同 用IndexOf可以找到处理
    private void RegulateObjectListCapacity<TObject>(List<TObject> originList, int capacity)
    {
        if (originList.Count < capacity)
        {
            originList.Capacity = capacity;
            for (int index = originList.Count; index < capacity; ++index)
            {
                originList.Add(default(TObject));
            }
        }
        else if (originList.Count > capacity)
        {
            //先缩小列表
            for (int excess = originList.Count - capacity; excess > 0; --excess)
            {
                // Removes from the tail backwards, so earlier elements keep their positions.
                originList.RemoveAt(capacity + excess - 1);
            }

            originList.Capacity = capacity;
        }
    }
    
    //检查资源引用的Index是否处于Bundle中（加密的话就代表补充ab后缀的时候相对于加密后的处理）然后assets指向bundle
    //校验更新资源索引
    private void VerifyAssetIndex(bool bEncrypt, ref List<string> assetNames, ref List<int> assetIndexs)
    {
        // Pads the index list so every name has a slot; existing entries are not reset.
        if (assetIndexs.Count < assetNames.Count)
        {
            RegulateObjectListCapacity(assetIndexs, assetNames.Count);
        }

        for (int i = 0; i < assetNames.Count; ++i)
        {
            int bundleIndex;
            string bundleName = assetNames[i];
            if (string.IsNullOrEmpty(bundleName))
            {
                // An empty name marks its slot as -1.
                assetIndexs[i] = -1;
                continue;
            }
            
            if (bEncrypt)
            {
                // With encryption the lookup uses the .ab name, while the stored name still
                // becomes .assetbundle; e.g. "a/b.prefab" is looked up as "a/b.ab" and stored as
                // "a/b.assetbundle".
                bundleName = Path.ChangeExtension(assetNames[i], "ab");
            }

            assetNames[i] = Path.ChangeExtension(assetNames[i], "assetbundle");

            // A name not found in the lookup leaves whatever index was already in that slot.
            if (bundleDic.TryGetValue(bundleName, out bundleIndex))
            {
                assetIndexs[i] = bundleIndex;
            }
        }
    }

    /// <summary>
    /// Same as the integer version but stores indexes as text, with "-1" for empty names.
    /// </summary>
    private void VerifyAssetIndex(bool bEncrypt, ref List<string> assetNames, ref List<string> assetIndexs)
    {
        if (assetIndexs.Count < assetNames.Count)
        {
            RegulateObjectListCapacity(assetIndexs, assetNames.Count);
        }

        for (int i = 0; i < assetNames.Count; ++i)
        {
            int bundleIndex;
            string bundleName = assetNames[i];
            if (string.IsNullOrEmpty(bundleName))
            {
                assetIndexs[i] = "-1";
                continue;
            }

            if (bEncrypt)
            {
                bundleName = Path.ChangeExtension(assetNames[i], "ab");
            }

            assetNames[i] = Path.ChangeExtension(assetNames[i], "assetbundle");

            if (bundleDic.TryGetValue(bundleName, out bundleIndex))
            {
                assetIndexs[i] = bundleIndex.ToString();
            }
        }
    }


    //刷新buandle列表
    public void RefreshAssetBundleList(bool bEncrypt = true)
    {
#if UNITY_EDITOR
        // With bEncrypt the index holds the .ab names, which VerifyAssetIndex looks up.
        infoList.Clear();
        string[] bundleNames = AssetDatabase.GetAllAssetBundleNames();
        for (int i = 0; i < bundleNames.Length; ++i)
        {
            AssetBundleInfo info = new AssetBundleInfo();
            info.index = i;
            info.bundleName = bEncrypt ? Path.ChangeExtension(bundleNames[i], "ab") : bundleNames[i];
            info.project = project;
            info.bEncrypted = bEncrypt;
            info.assetList.AddRange(AssetDatabase.GetAssetPathsFromAssetBundle(bundleNames[i]));
            info.type = GetManifestType(info.assetList[0]);
            foreach (string dependency in AssetDatabase.GetAssetBundleDependencies(bundleNames[i], false))
            {
                info.dependencies.Add(Array.IndexOf(bundleNames, dependency));
            }
            infoList.Add(info);
        }

        RefreshBundleDictionary();

        changedConfigList.Clear();
        foreach (AssetBundleInfo info in infoList)
        {
            foreach (string assetPath in info.assetList)
            {
                HeroConfig heroConfig = AssetDatabase.LoadAssetAtPath<HeroConfig>(assetPath);
                if (heroConfig != null)
                {
                    VerifyAssetIndex(bEncrypt, ref heroConfig.WeaponConfigAssetBundleNameList, ref heroConfig.WeaponConfigAssetBundleIndexList);
                    VerifyAssetIndex(bEncrypt, ref heroConfig.ItemConfigAssetBundleNameList, ref heroConfig.ItemConfigAssetBundleIndexList);
                    VerifyAssetIndex(bEncrypt, ref heroConfig.EffectConfigAssetBundleNameList, ref heroConfig.EffectConfigAssetBundleIndexList);
                    VerifyAssetIndex(bEncrypt, ref heroConfig.AudioSourceAssetBundleNameList, ref heroConfig.AudioSourceAssetBundleIndexList);
                    changedConfigList.Add(heroConfig);
                }

                WeaponConfig weaponConfig = AssetDatabase.LoadAssetAtPath<WeaponConfig>(assetPath);
                if (weaponConfig != null)
                {
                    VerifyAssetIndex(bEncrypt, ref weaponConfig.ProjectileAssetBundleNameList, ref weaponConfig.ProjectileAssetBundleIndexList);
                    VerifyAssetIndex(bEncrypt, ref weaponConfig.EffectConfigAssetBundleNameList, ref weaponConfig.EffectConfigAssetBundleIndexList);
                    changedConfigList.Add(weaponConfig);
                }
            }
        }
#endif
    }

    public void SaveAssetResource()
    {
#if UNITY_EDITOR
        EditorUtility.SetDirty(this);
        foreach (BaseConfig config in changedConfigList)
        {
            EditorUtility.SetDirty(config);
        }
        AssetDatabase.SaveAssets();
#endif
    }

    private ManifestType GetManifestType(string path)
    {
        string[] tPaths = path.Split(new char[]{'\\', '/'});
        // Takes the third path segment, so the path needs at least three segments; the first
        // matching keyword wins, so order matters when a segment holds several.
        string tType = tPaths[2];
        ManifestType eType = ManifestType.none;
        if (tType.Contains("audiosource"))
        {
            eType = ManifestType.audiosource;
        }
        else if (tType.Contains("effect"))
        {
            eType = ManifestType.effect;
        }
        else if (tType.Contains("hero"))
        {
            eType = ManifestType.hero;
        }
        else if (tType.Contains("item"))
        {
            eType = ManifestType.item;
        }
        else if (tType.Contains("scene"))
        {
            eType = ManifestType.scene;
        }
        else if (tType.Contains("ui"))
        {
            eType = ManifestType.ui;
        }
        else if (tType.Contains("weapon"))
        {
            eType = ManifestType.weapon;
        }
        else if (tType.Contains("index"))
        {
            eType = ManifestType.index;
        }

        return eType;
    }

    void Start()
    {

    }

    /// <summary>
    /// A duplicate bundle name maps to its last position in the list.
    /// </summary>
    public void RefreshBundleDictionary()
    {
        bundleDic.Clear();
        for (int i = 0; i < infoList.Count; ++i)
        {
            AssetBundleInfo info = infoList[i];
            bundleDic[info.bundleName] = i;
        }
    }

    public bool TryGetAssetBundleIndex(string bundleName, out int index)
    {
        // The lookup is rebuilt only while empty, so changes to the list after the first lookup
        // are not seen until it is refreshed again.
        if (bundleDic.Count == 0)
        {
            RefreshBundleDictionary();
        }

        return bundleDic.TryGetValue(bundleName, out index);
    }
}
