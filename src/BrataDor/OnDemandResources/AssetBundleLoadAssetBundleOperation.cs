/*
 * Polls AssetBundleManager.GetLoadedAssetBundle on each Update for one named bundle until it
 * returns a bundle or an error string is set, and reports that through IsDone and Progress.
 */
using UnityEngine;

namespace BrataDor.OnDemandResources
{
	public class AssetBundleLoadAssetBundleOperation : AssetBundleLoadOperation
    {
		protected string					m_AssetBundleName;
    	protected string					m_DownloadingError;
		protected bool						m_DownloadCompleted;

		public AssetBundleLoadAssetBundleOperation (string assetbundleName)
		{
			m_AssetBundleName = assetbundleName;
            m_DownloadCompleted = false;
		}
		
		public override bool Update ()
		{
            if (m_DownloadCompleted)
            {
                return false;
            }

			// Each poll overwrites m_DownloadingError. Returning true means keep polling, and
			// false means the bundle is available.
			LoadedAssetBundle bundle = AssetBundleManager.GetLoadedAssetBundle(m_AssetBundleName, out m_DownloadingError);
			if (bundle != null)
			{
                m_DownloadCompleted = true;
                return false;
			}
			else
			{
				return true;
			}
		}

		public override bool IsDone ()
		{
			// An error also ends the operation, and it is logged again on every IsDone call while
			// it stays set.
			if (m_DownloadingError != null)
			{
	           	Debug.LogError(m_DownloadingError);
				return true;
			}

			return m_DownloadCompleted;
		}

        public override float Progress()
        {
            if (m_DownloadCompleted)
                return 1.0f;
            else
                return 0.0f;
        }
    }
}
