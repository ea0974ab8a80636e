/*
 * Builds a small asset set in the editor database: a material, a prefab that uses it, a hero
 * config and a weapon config, each with a bundle name. It then refreshes the AssetBundleIndex,
 * both plain and encrypted. The asserts check the sorted bundle list, each bundle's type, assets
 * and dependency indices, and the index lists written back into the configs.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Plugins.MobaEditor.Scripts.Config;
using Plugins.MobaEditor.Scripts.AssetBundle;
using UnityEditor;
using UnityEngine;
using Xunit;

public class AssetBundleIndexTests
{
    public AssetBundleIndexTests()
    {
        Host.Reset();
    }

    /// <summary>
    /// The importer for the path only exists once the asset is saved. So the prefab or asset is
    /// created first, and its bundle name is set after that.
    /// </summary>
    private static void Add(Object asset, string path, string bundleName)
    {
        if (asset is GameObject)
        {
            PrefabUtility.SaveAsPrefabAsset((GameObject)asset, path);
        }
        else
        {
            AssetDatabase.CreateAsset(asset, path);
        }
        AssetImporter.GetAtPath(path).assetBundleName = bundleName;
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void RefreshAssetBundleListIndexesTheBundlesAndTheirConfigs(bool bEncrypt)
    {
        // GetAssetBundleIndex must hand back the component on this prefab at Index_Asset_Path,
        // which Assert.Same checks below.
        var prefab = PrefabUtility.SaveAsPrefabAsset(new GameObject("index", typeof(AssetBundleIndex)), AssetBundleIndex.Index_Asset_Path);
        var glow = new Material(Shader.Find("Standard"));
        Add(glow, "Assets/Resource/ui/glow.mat", "ui/glow.assetbundle");
        var fire = new GameObject("fire", typeof(MeshRenderer));
        fire.GetComponent<MeshRenderer>().sharedMaterial = glow;
        Add(fire, "Assets/Resource/effect/fire.prefab", "effect/fire.assetbundle");
        var hero = ScriptableObject.CreateInstance<HeroConfig>();
        // The empty name has no bundle and shows up as -1 in WeaponConfigAssetBundleIndexList.
        hero.WeaponConfigAssetBundleNameList.AddRange(new[] { "weapon/gun.assetbundle", "" });
        hero.EffectConfigAssetBundleNameList.Add("effect/fire.assetbundle");
        Add(hero, "Assets/Resource/hero/ann.asset", "hero/ann.assetbundle");
        var gun = ScriptableObject.CreateInstance<WeaponConfig>();
        gun.ProjectileAssetBundleNameList.Add("effect/fire.prefab");
        Add(gun, "Assets/Resource/weapon/gun.asset", "weapon/gun.assetbundle");

        var index = AssetBundleIndex.GetAssetBundleIndex();
        index.RefreshAssetBundleList(bEncrypt);
        index.SaveAssetResource();

        Assert.Same(prefab.GetComponent<AssetBundleIndex>(), index);
        string suffix = bEncrypt ? ".ab" : ".assetbundle";
        // Bundles come out sorted by name, and with encryption the .assetbundle suffix becomes
        // .ab. This gives the positions effect/fire 0, hero/ann 1, ui/glow 2 and weapon/gun 3.
        Assert.Equal(new[] { "effect/fire", "hero/ann", "ui/glow", "weapon/gun" }.Select(n => n + suffix), index.InfoList.Select(i => i.bundleName));
        var info = index.InfoList[0];
        Assert.Equal((0, ManifestType.effect, bEncrypt), (info.index, info.type, info.bEncrypted));
        Assert.Equal(new[] { "Assets/Resource/effect/fire.prefab" }, info.assetList);
        // The fire prefab uses the glow material, so its bundle depends on ui/glow at index 2.
        // hero/ann depends on nothing.
        Assert.Equal(new[] { 2 }, info.dependencies);
        Assert.Empty(index.InfoList[1].dependencies);
        // BundleDic is static and is keyed by the full bundle name, suffix included.
        Assert.Equal(3, AssetBundleIndex.BundleDic["weapon/gun" + suffix]);
        Assert.Equal(new[] { 3, -1 }, hero.WeaponConfigAssetBundleIndexList);
        Assert.Equal(new[] { 0 }, hero.EffectConfigAssetBundleIndexList);
        // Only the encrypted lookup finds a .prefab name, by its .ab form; both store the .assetbundle name.
        Assert.Equal(new[] { "effect/fire.assetbundle" }, gun.ProjectileAssetBundleNameList);
        Assert.Equal(new[] { bEncrypt ? "0" : null }, gun.ProjectileAssetBundleIndexList);
    }
}
