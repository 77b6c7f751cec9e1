/*
 * The game's config files, taken from the config bundle (AssetBundleURL.CONFIG_PATH). Init runs
 * on the main thread once the bundle is loaded and keeps every text asset of it in memory, named
 * by file name without extension (case does not matter, as in an asset bundle), so the configs
 * can then be read from any thread: GetText gives a file as text (the caller that keeps what it
 * parsed passes release to drop the file afterwards), GetBytes gives it as bytes. The city and
 * province names come from the files "City" and "Province", one "code<TAB>name" line each.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ConfigManager : Singleton<ConfigManager>
{
    Dictionary<string, TextAsset> mFiles = new Dictionary<string, TextAsset>(StringComparer.OrdinalIgnoreCase);
    Dictionary<string, string> mCityNames;
    Dictionary<string, string> mCityCodes;
    Dictionary<string, int> mProvinceCodes;

    public void Init()
    {
        LoadedAssetBundle bundle = AssetBundleManager.GetLoadedAssetBundle(AssetBundleURL.CONFIG_PATH);
        TextAsset[] assets = bundle.m_AssetBundle.LoadAllAssets<TextAsset>();
        lock (mFiles)
        {
            mFiles.Clear();
            for (int i = 0; i < assets.Length; i++)
            {
                if (assets[i] != null)
                {
                    mFiles[assets[i].name] = assets[i];
                }
            }
        }
    }

    TextAsset GetFile(string name, bool release)
    {
        TextAsset asset = null;
        lock (mFiles)
        {
            mFiles.TryGetValue(name, out asset);
            if (release)
            {
                mFiles.Remove(name);
            }
        }
        return asset;
    }

    /// <summary>
    /// Null when there is no such file.
    /// </summary>
    public string GetText(string name, bool release = false)
    {
        TextAsset asset = GetFile(name, release);
        return asset == null ? null : asset.text;
    }

    /// <summary>
    /// Null when there is no such file.
    /// </summary>
    public byte[] GetBytes(string name)
    {
        TextAsset asset = GetFile(name, false);
        return asset == null ? null : asset.bytes;
    }

    /// <summary>
    /// The name of the city with this code, "" when unknown.
    /// </summary>
    public string GetCity(string cityCode)
    {
        LoadCities();
        string name;
        return mCityNames.TryGetValue(cityCode, out name) ? name : string.Empty;
    }

    /// <summary>
    /// The code of the city with this name, "" when unknown.
    /// </summary>
    public string GetCityCode(string cityName)
    {
        LoadCities();
        string code;
        return mCityCodes.TryGetValue(cityName, out code) ? code : string.Empty;
    }

    /// <summary>
    /// The code of the province with this name, 0 when unknown.
    /// </summary>
    public int GetProvince(string provinceName)
    {
        if (mProvinceCodes == null)
        {
            Dictionary<string, int> provinces = new Dictionary<string, int>();
            foreach (string[] line in ReadTable("Province"))
            {
                provinces[line[1]] = int.Parse(line[0]);
            }
            mProvinceCodes = provinces;
        }
        int code;
        return mProvinceCodes.TryGetValue(provinceName, out code) ? code : 0;
    }

    void LoadCities()
    {
        if (mCityNames != null)
        {
            return;
        }
        Dictionary<string, string> names = new Dictionary<string, string>();
        Dictionary<string, string> codes = new Dictionary<string, string>();
        foreach (string[] line in ReadTable("City"))
        {
            names[line[0]] = line[1];
            codes[line[1]] = line[0];
        }
        mCityCodes = codes;
        mCityNames = names;
    }

    /// <summary>
    /// The "code<TAB>name" lines of a file; lines without a tab are skipped.
    /// </summary>
    List<string[]> ReadTable(string name)
    {
        List<string[]> lines = new List<string[]>();
        string text = GetText(name);
        if (text == null)
        {
            return lines;
        }
        foreach (string line in text.Split('\n'))
        {
            string[] parts = line.TrimEnd('\r').Split('\t');
            if (parts.Length >= 2)
            {
                lines.Add(parts);
            }
        }
        return lines;
    }
}
