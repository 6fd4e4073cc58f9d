using System.Collections.Generic;
using UnityEngine;

namespace AssetBundles
{
    /// <summary>
    /// Keeps the bundle downloads in flight on a GameObject of its own, and unloads bundles.
    /// </summary>
    public class AssetBundleManager : MonoBehaviour
    {
        /// <summary>
        /// Set once the car bundle has been decrypted and loaded.
        /// </summary>
        public static bool isAnalysisFinish = false;

        private static Dictionary<string, WWW> downloads = new Dictionary<string, WWW>();

        public static void AddDownload(string bundleName, WWW download)
        {
            if (GameObject.Find("AssetBundleManager") == null)
            {
                new GameObject("AssetBundleManager").AddComponent<AssetBundleManager>();
            }
            downloads[bundleName] = download;
        }

        void Update()
        {
            foreach (string bundleName in new List<string>(downloads.Keys))
            {
                if (downloads[bundleName].isDone)
                {
                    downloads.Remove(bundleName);
                }
            }
        }

        public static void UnloadAllAssetBundle()
        {
            downloads.Clear();
            foreach (AssetBundle bundle in new List<AssetBundle>(AssetBundle.GetAllLoadedAssetBundles()))
            {
                bundle.Unload(true);
            }
        }

        /// <summary>
        /// Unloads every bundle except the scene bundles, whose scenes stay loaded.
        /// </summary>
        public static void UnloadAllAssetBundleWithoutScene()
        {
            foreach (AssetBundle bundle in new List<AssetBundle>(AssetBundle.GetAllLoadedAssetBundles()))
            {
                if (!bundle.isStreamedSceneAssetBundle)
                {
                    bundle.Unload(false);
                }
            }
        }
    }
}
