using UnityEngine;

namespace BubbleGo.Common
{
    /// <summary>
    /// Loads assets by file name.
    /// </summary>
    public abstract class IResourceLoader
    {
        public abstract T LoadAsset<T>(string fileName) where T : Object;

        public abstract T LoadAssetAsync<T>(string fileName) where T : Object;
    }

    public static class FileUtils
    {
        /// <summary>
        /// The Resources path of a file name: the name without its extension.
        /// </summary>
        public static string getLocalPath(string fileName)
        {
            int dot = fileName.LastIndexOf('.');
            return dot > fileName.LastIndexOf('/') ? fileName.Substring(0, dot) : fileName;
        }
    }
}
