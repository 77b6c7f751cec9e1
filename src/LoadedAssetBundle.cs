/*
 * Registry entry for one loaded bundle, with a reference count starting at 1; OnUnload releases
 * the bundle but keeps objects already loaded from it, then raises unload.
 */
using System;
using UnityEngine;

public class LoadedAssetBundle
{
    public AssetBundle m_AssetBundle;
    public int m_ReferencedCount;
    public bool isdone;

    internal event Action unload;

    internal void OnUnload()
    {
        if(m_AssetBundle != null)
        {
            m_AssetBundle.Unload(false);
        }
        if(unload != null)
        {
            unload();
        }
    }
	
	public LoadedAssetBundle(AssetBundle assetBundle)
	{
		m_AssetBundle = assetBundle;
		m_ReferencedCount = 1;
	}
}
