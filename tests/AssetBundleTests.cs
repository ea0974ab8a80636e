/*
 * Unit checks on three pieces: exact-name parsing of ManifestType, AssetBundleInfo's asset lookup
 * set and bit flags, and AssetBundleIndex's name-to-position lookup.
 */
using Plugins.MobaEditor.Scripts.AssetBundle;
using UnityEngine;
using Xunit;

public class AssetBundleTests
{
    public AssetBundleTests() => Host.Reset();

    [Fact]
    public void ManifestTypeParsesExactMemberNames()
    {
        Assert.Equal(ManifestType.hero, Manifest.String2ManifestType("hero"));
        Assert.Equal(ManifestType.none, Manifest.String2ManifestType("Hero"));
        Assert.Equal(ManifestType.none, Manifest.String2ManifestType("sword"));
    }

    [Fact]
    public void InfoFindsAssetsByPathOrBareNameAndKeepsFlagBits()
    {
        var info = new AssetBundleInfo();
        info.assetList.Add("Assets/Hero/Ann.prefab");
        // AssetHash matches both the full path and the bare file name, ignoring case. The second
        // AssetShortcut call leaves the set as the first call built it, so Bob is not found.
        info.AssetShortcut();
        info.assetList.Add("Assets/Hero/Bob.prefab");
        info.AssetShortcut();
        Assert.Contains("assets/hero/ann.PREFAB", info.AssetHash);
        Assert.Contains("ANN", info.AssetHash);
        Assert.DoesNotContain("Bob", info.AssetHash);

        info.AddFlag((InfoFlag)1);
        info.AddFlag((InfoFlag)4);
        // Flags combine as bits: 1 and 4 make 5, so HasFlag(5) is true, while 3 needs bit 2, which
        // was never added.
        Assert.True(info.HasFlag((InfoFlag)5));
        Assert.False(info.HasFlag((InfoFlag)3));
    }

    [Fact]
    public void IndexLooksUpBundlesByNameAtTheirLastPosition()
    {
        var index = new GameObject("index").AddComponent<AssetBundleIndex>();
        // The dictionary is set up before the infos are added. With a.assetbundle listed twice,
        // the lookup gives its later position, 2.
        index.RefreshBundleDictionary();
        foreach (var name in new[] { "a.assetbundle", "b.assetbundle", "a.assetbundle" })
        {
            index.InfoList.Add(new AssetBundleInfo { bundleName = name });
        }

        Assert.True(index.TryGetAssetBundleIndex("a.assetbundle", out int at));
        Assert.Equal(2, at);
        Assert.True(index.TryGetAssetBundleIndex("b.assetbundle", out at));
        Assert.Equal(1, at);
        Assert.False(index.TryGetAssetBundleIndex("c.assetbundle", out _));
    }
}
