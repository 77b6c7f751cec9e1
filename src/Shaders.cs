/*
 * Caches shaders from the shader asset bundle by name and hands out materials from per-shader
 * pools. In a player build Init must run before Find, since outside the editor Find only looks in
 * the cache that Init fills; in the editor Find goes to Shader.Find. GetMaterial reuses a material
 * returned through DisposeMaterial before creating a new one. Named materials registered with
 * SetRawMaterial are kept in a separate table.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Shaders {

    public static string GRAY_SHADER = "Custom/UI/DisabledUI";

    static Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
    static Dictionary<string, Material> materials = new Dictionary<string, Material>();
    static Dictionary<string, List<Material>> mPoolMaterilas = new Dictionary<string, List<Material>>();


    public static void Init(){

        string assetBundleName;
        LoadedAssetBundle bundle = AssetBundleManager.GetLoadedAssetBundle(AssetBundleURL.SHADER_PATH, out assetBundleName);
        if (bundle != null)
        {
            // Takes a reference on the bundle before its assets are read.
            AssetBundleManager.ReferenceAssetBundle(AssetBundleURL.SHADER_PATH);

            UnityEngine.Object[] objects = bundle.m_AssetBundle.LoadAllAssets();
            foreach(UnityEngine.Object o in objects)
            {
                Shader s = o as Shader;
                if(s!=null)
                {
                    // Indexer assignment, so a later shader with the same name replaces the
                    // earlier one instead of throwing.
                    shaders[s.name] = s;
                }
            }
        }
		// Compiles all loaded shaders up front, but only when the setting asks for it.
		if (GameSettings.warmupAllShaders)
        	Shader.WarmupAllShaders ();
    }

    public static Material GetMaterial(string shaderName)
    {
        List<Material> mList=null;
        mPoolMaterilas.TryGetValue(shaderName, out mList);
        Material m = null;
        if(mList!=null && mList.Count>0)
        {
            // Takes the oldest pooled material. Its properties are whatever the last user left,
            // since DisposeMaterial resets nothing.
            m = mList[0];
            mList.RemoveAt(0);
        }
        else
        {
            // With an empty or missing pool, a new material is built on the shader returned by
            // Find.
            m = new Material(Find(shaderName));
        }
        return m;
    }

    public static void DisposeMaterial(Material mat)
    {
        if(mat!=null)
        {
            List<Material> mList=null;
            // Pools by the material's own shader name, the key GetMaterial looks up, so a material
            // is reused only for the same shader name.
            mPoolMaterilas.TryGetValue(mat.shader.name, out mList);
            if(mList==null)
            {
                mList = new List<Material>();
                mPoolMaterilas.Add(mat.shader.name, mList);
            }
            mList.Add(mat);
        }
    }

    public static void SetRawMaterial(Material mat)
    {
        // Dictionary.Add throws ArgumentException if a material with this name is already
        // registered.
        materials.Add(mat.name, mat);
    }

    public static Material GetRawMaterial(string name)
    {
        Material m=null;
        materials.TryGetValue(name, out m);
        return m;
    }

    public static Shader Find(string shaderName)
    {
        if (Application.isEditor)
        {
            return Shader.Find(shaderName);
        }
        Shader s;
        // Returns null when Init loaded no shader of this name.
        shaders.TryGetValue(shaderName, out s);
        return s;
    }

    public static void RefreshShader(GameObject kRootGO)
    {
    }
    public static void RefreshShader(Material mat)
    {
    }
}
