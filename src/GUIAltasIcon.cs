/*
 * Shows a sprite from the asset bundle named by assetbundleUrl, loading the bundle on first use
 * and caching it in a static map shared by all instances. SetIcon either takes the sprite at once
 * from the cached bundle or starts the download. The completion callback then stores the bundle
 * and shows whichever sprite name was set last.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GUIAltasIcon : UnityEngine.MonoBehaviour
{
		public string assetbundleUrl;
		string _spName;
		private static Dictionary<string, LoadedAssetBundle> bundles = new Dictionary<string, LoadedAssetBundle> ();
		Image mIcon;

		void Awake ()
		{
				mIcon = GetComponent<Image> ();
				// Hidden until a sprite is assigned, so no blank image shows while loading.
				mIcon.enabled = false;
		}

		public void SetIcon (string spName)
		{
				if (string.IsNullOrEmpty (spName)) {
						GameUtility.SetActiveSelf (mIcon.gameObject, false);
						return;
				}
				GameUtility.SetActiveSelf (mIcon.gameObject, true);
				// Repeating the same name does nothing. The name is stored before loading so the
				// callback picks it up.
				if (_spName != spName) {
						_spName = spName;
						if (bundles.ContainsKey (assetbundleUrl)) {
								Sprite sp = bundles [assetbundleUrl].m_AssetBundle.LoadAsset<Sprite> (spName);
								mIcon.sprite = sp;
								mIcon.enabled = true;
						} else {
								LoadAssest ();
						}
				}
		}

		void LoadAssest ()
		{
				if (!bundles.ContainsKey (assetbundleUrl)) {
						AssetLoaderMgr.Instance.LoadAssetBundle (assetbundleUrl, DownLoadComplete, null);
				}
		}

		private void DownLoadComplete (bool succ, object userData, AssetBundleLoadOperation op)
		{
				LoadedAssetBundle bundle = AssetBundleManager.GetLoadedAssetBundle (assetbundleUrl);
				AssetBundleManager.ReferenceAssetBundle (assetbundleUrl);
				if (bundle != null) {
						bundles [assetbundleUrl] = bundle;
						Sprite sp = bundle.m_AssetBundle.LoadAsset<Sprite> (_spName);
						mIcon.sprite = sp;
						mIcon.enabled = true;
				}

		}
}
