/*
 * Holds a manifest's name, folder and loaded AssetBundleManifest, and maps a string to the
 * ManifestType whose name matches it exactly, falling back to none when nothing matches.
 */
using UnityEngine;
using System;

namespace Plugins.MobaEditor.Scripts.AssetBundle
{
    public class Manifest
    {
        public string            ManifestName;
        public string            ManifestFolder;

        public AssetBundleManifest ManifestBundle; 

        public static ManifestType String2ManifestType(string str)
        {
            foreach (ManifestType value in Enum.GetValues(typeof(ManifestType)))
            {
                if (value.ToString() == str)
                {
                    return value;
                }
            }

            return ManifestType.none;
        }
    }
}
