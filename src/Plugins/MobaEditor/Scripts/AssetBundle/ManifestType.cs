using System;

namespace Plugins.MobaEditor.Scripts.AssetBundle
{
    /// <summary>
    /// Kind of a bundle, named after the asset folder it comes from (see GetManifestType).
    /// </summary>
    public enum ManifestType
    {
        none,
        audiosource,
        effect,
        hero,
        item,
        scene,
        ui,
        weapon,
        index,
    }

    [Flags]
    public enum InfoFlag
    {
    }

    public enum AssetBundleProject
    {
    }
}
