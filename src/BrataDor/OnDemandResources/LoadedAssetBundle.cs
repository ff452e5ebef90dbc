/*
 * Wraps a loaded AssetBundle with a reference count that starts at 1. OnUnload frees the bundle
 * but keeps objects already loaded from it, then raises unload.
 */
using System;

using UnityEngine;

namespace BrataDor.OnDemandResources {
	public class LoadedAssetBundle
	{
		public AssetBundle m_AssetBundle;
		public int m_ReferencedCount;

		public LoadedAssetBundle(AssetBundle assetBundle)
		{
			m_AssetBundle = assetBundle;
			m_ReferencedCount = 1;
		}

		internal event Action unload;
		internal void OnUnload() {
			m_AssetBundle.Unload(false);
			if (unload != null)
				unload();
		}
	}
}
