/*
 * Shared constants: the bundle file suffix used by FileExtension and four LAYER_ strings.
 */
namespace Plugins.MobaEditor.Scripts.BasicExtension
{
    public static class UnityExtensionSpec
    {
        public static readonly string BUNDLESUFFIX = ".assetbundle";

        public const string LAYER_GROUND = "ground";
        public const string LAYER_ROLE = "role";
        public const string LAYER_EFFECT = "effect";
        public const string LAYER_UI = "UI";
    }
}
