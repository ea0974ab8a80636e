using Assets.Plugins.MobaEditor.Scripts.Config;
using Plugins.MobaEditor.Scripts.AssetBundle;
using UnityEngine;
using Xunit;
using W = Assets.Plugins.MobaEditor.Scripts.Config.HeroConfig.WeaponConfigName;

public class ConfigTests
{
    [Fact]
    public void HeroFindsWeaponByFirstListedNameOnlyWhenAllListsReachIt()
    {
        var hero = ScriptableObject.CreateInstance<HeroConfig>();
        hero.WeaponConfigNameList.AddRange(new[] { W.Default, W.Super, W.Default });
        hero.WeaponConfigManifestList.AddRange(new[] { ManifestType.weapon, ManifestType.effect, ManifestType.hero });
        hero.WeaponConfigAssetBundleNameList.AddRange(new[] { "w/gun", "w/super", "w/other" });
        Assert.False(hero.FindWeaponConfig(W.Default, out _, out _, out _)); // index list still empty
        hero.WeaponConfigAssetBundleIndexList.AddRange(new[] { 3, 4, 5 });

        // Default appears at 0 and 2; the first listed one wins, giving the first entry of each
        // list.
        Assert.True(hero.FindWeaponConfig(W.Default, out var manifest, out var name, out var index));
        Assert.Equal((ManifestType.weapon, "w/gun", 3), (manifest, name, index));
        Assert.False(hero.FindWeaponConfig(W.None, out manifest, out name, out index));
        // A miss sets the outputs to none, null and -1.
        Assert.Equal((ManifestType.none, null, -1), (manifest, name, index));

        // Cutting the name-bundle list to length 1 leaves Super's index 1 unreachable.
        hero.WeaponConfigAssetBundleNameList.RemoveRange(1, 2);
        Assert.False(hero.FindWeaponConfig(W.Super, out _, out _, out _));
        // With that list restored, cutting the manifest list instead must also fail.
        hero.WeaponConfigAssetBundleNameList.Add("w/super");
        hero.WeaponConfigManifestList.RemoveRange(1, 2);
        Assert.False(hero.FindWeaponConfig(W.Super, out _, out _, out _));
        // Removing Super from the names leaves nothing to find.
        hero.WeaponConfigNameList.RemoveAt(1);
        Assert.False(hero.FindWeaponConfig(W.Super, out _, out _, out _));
    }

    [Fact]
    public void HeroFindsItemEffectAndSoundInTheirOwnLists()
    {
        var hero = ScriptableObject.CreateInstance<HeroConfig>();
        hero.ItemConfigNameList.Add(HeroConfig.ItemConfigName.Default);
        hero.ItemConfigManifestList.Add(ManifestType.item);
        hero.ItemConfigAssetBundleNameList.Add("i");
        hero.ItemConfigAssetBundleIndexList.Add(1);
        hero.EffectConfigNameList.Add(HeroConfig.EffectConfigName.Default);
        hero.EffectConfigManifestList.Add(ManifestType.effect);
        hero.EffectConfigAssetBundleNameList.Add("e");
        hero.EffectConfigAssetBundleIndexList.Add(2);
        // Audio lookup fails while its own lists are empty, whatever the item and effect lists
        // hold.
        Assert.False(hero.FindAudioSource(HeroConfig.AudioSourceName.Default, out _, out _, out _));
        hero.AudioSourceNameList.Add(HeroConfig.AudioSourceName.Default);
        hero.AudioSourceManifestList.Add(ManifestType.audiosource);
        hero.AudioSourceAssetBundleNameList.Add("a");
        hero.AudioSourceAssetBundleIndexList.Add(3);

        Assert.True(hero.FindItemConfig(HeroConfig.ItemConfigName.Default, out var m, out var n, out var i));
        Assert.Equal((ManifestType.item, "i", 1), (m, n, i));
        Assert.True(hero.FindEffectConfig(HeroConfig.EffectConfigName.Default, out m, out n, out i));
        Assert.Equal((ManifestType.effect, "e", 2), (m, n, i));
        Assert.True(hero.FindAudioSource(HeroConfig.AudioSourceName.Default, out m, out n, out i));
        Assert.Equal((ManifestType.audiosource, "a", 3), (m, n, i));
        Assert.False(hero.FindItemConfig(HeroConfig.ItemConfigName.None, out _, out _, out _));
        Assert.False(hero.FindEffectConfig(HeroConfig.EffectConfigName.None, out _, out _, out _));
        Assert.False(hero.FindAudioSource(HeroConfig.AudioSourceName.None, out _, out _, out _));
    }

    [Fact]
    public void WeaponFindsProjectileEffectAndSoundByName()
    {
        var weapon = ScriptableObject.CreateInstance<WeaponConfig>();
        // On a miss the string index comes back null.
        Assert.False(weapon.FindProjectile(WeaponConfig.ProjectileName.Default, out _, out _, out var none));
        Assert.Null(none);
        weapon.ProjectileNameList.AddRange(new[] { WeaponConfig.ProjectileName.Default_Enemy, WeaponConfig.ProjectileName.Default });
        weapon.ProjectileManifestList.AddRange(new[] { ManifestType.weapon, ManifestType.effect });
        weapon.ProjectileAssetBundleNameList.AddRange(new[] { "p/enemy", "p/own" });
        weapon.ProjectileAssetBundleIndexList.AddRange(new[] { "7", "8" });
        weapon.EffectConfigNameList.Add(WeaponConfig.EffectConfigName.Enemy_Impact);
        weapon.EffectConfigManifestList.Add(ManifestType.effect);
        weapon.EffectConfigAssetBundleNameList.Add("e/impact");
        weapon.EffectConfigAssetBundleIndexList.Add(9);
        weapon.AudioSourceTypeList.AddRange(new[] { WeaponConfig.AudioSourceType.Launch, WeaponConfig.AudioSourceType.Impact });
        weapon.AudioSourceNameList.Add(WeaponConfig.AudioSourceName.franky_attack);

        // Default sits at position 1, so the second entry of each list is returned.
        Assert.True(weapon.FindProjectile(WeaponConfig.ProjectileName.Default, out var m, out var n, out var s));
        Assert.Equal((ManifestType.effect, "p/own", "8"), (m, n, s));
        Assert.False(weapon.FindProjectile(WeaponConfig.ProjectileName.None, out _, out _, out _));
        Assert.True(weapon.FindEffectConfig(WeaponConfig.EffectConfigName.Enemy_Impact, out m, out n, out var i));
        Assert.Equal((ManifestType.effect, "e/impact", 9), (m, n, i));
        Assert.False(weapon.FindEffectConfig(WeaponConfig.EffectConfigName.Impact, out _, out _, out _));

        Assert.True(weapon.FindAudioSource(WeaponConfig.AudioSourceType.Launch, out var sound));
        Assert.Equal(WeaponConfig.AudioSourceName.franky_attack, sound);
        // Impact is at index 1 in the type list, but the name list has only one entry.
        Assert.False(weapon.FindAudioSource(WeaponConfig.AudioSourceType.Impact, out sound)); // no name at its index
        Assert.False(weapon.FindAudioSource(WeaponConfig.AudioSourceType.Build, out sound));
        // A miss resets the output to None.
        Assert.Equal(WeaponConfig.AudioSourceName.None, sound);
    }
}
