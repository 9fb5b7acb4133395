/*
 * Loads assets from Unity's Resources folders after turning each file name into a local path
 * through FileUtils.
 */
using BubbleGo.Common;
using UnityEngine;

namespace BubbleGo
{
    public class ResourcesLoader : IResourceLoader
    {
        public void Initialize(string fileList, System.Action initOK)
        {
        }

        public override T LoadAsset<T>(string fileName)
        {
            var path = FileUtils.getLocalPath(fileName);
            var asset = Resources.Load<T>(path);
            return asset;
        }

        public override T LoadAssetAsync<T>(string fileName)
        {
            var path = FileUtils.getLocalPath(fileName);
            var request =  Resources.LoadAsync<T>(path);
            // Reading the asset of a request not yet finished completes the load first.
            return request.asset as T;
        }
    }
}
