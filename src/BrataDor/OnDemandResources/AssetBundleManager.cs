using System.Collections.Generic;
using System.IO;

using UnityEngine;

namespace BrataDor.OnDemandResources
{
	/// <summary>
	/// Loads named bundles from a folder in the background and hands them out once loaded.
	/// </summary>
	public static class AssetBundleManager
	{
		private static Dictionary<string, LoadedAssetBundle> loadedAssetBundles_ = new Dictionary<string, LoadedAssetBundle>();
		private static Dictionary<string, AssetBundleCreateRequest> loadingAssetBundles_ = new Dictionary<string, AssetBundleCreateRequest>();
		private static Dictionary<string, string> downloadingErrors_ = new Dictionary<string, string>();

		public static AssetBundleManifest AssetBundleManifestObject { get; set; }

		/// <summary>
		/// Starts loading the bundle file of that name in the folder; a bundle already loaded or
		/// loading is counted once more instead.
		/// </summary>
		public static void LoadAssetBundle(string folder, string assetBundleName)
		{
			LoadedAssetBundle bundle;
			if (loadedAssetBundles_.TryGetValue(assetBundleName, out bundle))
			{
				bundle.m_ReferencedCount++;
				return;
			}

			if (loadingAssetBundles_.ContainsKey(assetBundleName))
				return;

			downloadingErrors_.Remove(assetBundleName);
			loadingAssetBundles_.Add(assetBundleName, AssetBundle.LoadFromFileAsync(Path.Combine(folder, assetBundleName)));
		}

		/// <summary>
		/// The bundle once it has loaded; null while it is pending, and null with the error set
		/// when it could not be loaded.
		/// </summary>
		public static LoadedAssetBundle GetLoadedAssetBundle(string assetBundleName, out string error)
		{
			if (downloadingErrors_.TryGetValue(assetBundleName, out error))
				return null;

			AssetBundleCreateRequest request;
			if (loadingAssetBundles_.TryGetValue(assetBundleName, out request))
			{
				if (!request.isDone)
					return null;

				loadingAssetBundles_.Remove(assetBundleName);
				if (request.assetBundle == null)
				{
					error = "Failed loading AssetBundle " + assetBundleName;
					downloadingErrors_.Add(assetBundleName, error);
					return null;
				}

				loadedAssetBundles_.Add(assetBundleName, new LoadedAssetBundle(request.assetBundle));
			}

			LoadedAssetBundle bundle;
			loadedAssetBundles_.TryGetValue(assetBundleName, out bundle);
			return bundle;
		}
	}
}
