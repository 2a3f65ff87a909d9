// Stand-in for the AssetBundleManager sample's helper (AssetBundles.Utility): the name of the platform folder
// that holds the asset bundles under StreamingAssets.
namespace AssetBundles
{
    public class Utility
    {
        /// <summary>"Linux": the player here is a Linux player (Application.platform).</summary>
        public static string GetPlatformName() { return "Linux"; }
    }
}
