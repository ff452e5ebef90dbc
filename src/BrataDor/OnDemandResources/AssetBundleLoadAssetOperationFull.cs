using System;

using UnityEngine;

namespace BrataDor.OnDemandResources
{
	/// <summary>
	/// Loads a named asset of a bundle: waits for the bundle, then asks it for the asset.
	/// </summary>
	public class AssetBundleLoadAssetOperationFull : AssetBundleLoadOperation
	{
		protected string m_AssetBundleName;
		protected string m_AssetName;
		protected string m_DownloadingError;
		protected Type m_Type;
		protected AssetBundleRequest m_Request = null;

		public AssetBundleLoadAssetOperationFull (string bundleName, string assetName, Type type)
		{
			m_AssetBundleName = bundleName;
			m_AssetName = assetName;
			m_Type = type;
		}

		public T GetAsset<T>() where T : UnityEngine.Object
		{
			if (m_Request != null && m_Request.isDone)
				return m_Request.asset as T;
			return null;
		}

		/// <summary>
		/// Returns true while the bundle is still pending; once it is loaded the asset request is
		/// made and every later call returns false.
		/// </summary>
		public override bool Update ()
		{
			if (m_Request != null)
				return false;

			LoadedAssetBundle bundle = AssetBundleManager.GetLoadedAssetBundle (m_AssetBundleName, out m_DownloadingError);
			if (bundle != null)
			{
				m_Request = bundle.m_AssetBundle.LoadAssetAsync (m_AssetName, m_Type);
				return false;
			}

			return true;
		}

		public override bool IsDone ()
		{
			if (m_Request == null && m_DownloadingError != null)
			{
				Debug.LogError(m_DownloadingError);
				return true;
			}

			return m_Request != null && m_Request.isDone;
		}

		public override float Progress()
		{
			if (m_Request != null && m_Request.isDone)
				return 1.0f;
			else
				return 0.0f;
		}
	}
}
