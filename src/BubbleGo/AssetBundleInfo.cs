/*
 * Describes one asset bundle: its name, the name of one asset inside it, and the names of the
 * bundles it depends on.
 */
using System.Collections.Generic;

namespace BubbleGo
{
    /// <summary>
    /// bundle信息
    /// </summary>
    internal class AssetBundleInfo
    {
        /// <summary>
        /// 依赖信息
        /// </summary>
        public List<string> dependencies;
        /// <summary>
        /// bundle下的某个Asset名称
        /// </summary>
        public string assetName;
        /// <summary>
        /// bundle名称
        /// </summary>
        public string bundleName;
        public void AddDependence(string dep)
        {
            // The list is created on the first call, so dependencies remains null for a bundle
            // with no dependencies.
            if (dependencies == null)
            {
                dependencies = new List<string>();
            }

            // No check for duplicates is made, so adding the same name twice stores it twice.
            dependencies.Add(dep);
        }
    }
}
