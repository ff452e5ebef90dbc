/*
 * Loads the bundle manifest through the full asset-loading operation. Once that finishes, it
 * publishes the manifest as AssetBundleManager.AssetBundleManifestObject.
 */
using System;

using UnityEngine;

namespace BrataDor.OnDemandResources {
    public class AssetBundleLoadManifestOperation : AssetBundleLoadAssetOperationFull {
        public AssetBundleLoadManifestOperation (string bundleName, string assetName, Type type) 
            : base (bundleName, assetName, type)
        {
        }

		public override bool Update ()
        {
			base.Update ();
            if (IsDone())
            {
                // The manifest is stored only when a request exists and has finished, so ending
                // through an error leaves it unset.
                if (m_Request != null && m_Request.isDone)
                    AssetBundleManager.AssetBundleManifestObject = GetAsset<AssetBundleManifest>();
                return false;
            }

            return true;
        }
    }
}
