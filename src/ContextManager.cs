/*
 * The client's run context, read once from the settings file that ships with the game
 * (StreamingAssets/settings.json, a JSON object read with LitJson): the version type (a stable
 * release or a test build), the resource version, the language, and the addresses of the sign-in
 * site and the image-review service. inited is true once that file has been read. The language
 * the player picked in the settings panel is kept in PlayerPrefs by SaveLangeuage and wins over
 * the file's language on the next start. Downloaded asset bundles live under cacheRootPath, whose
 * URL form (for WWW) is cacheRootPathWWW.
 */
using System;
using System.IO;
using UnityEngine;

public class ContextManager
{
    public const string VERSION_STABLE = "stable";

    const string SETTINGS_FILE = "settings.json";
    const string LANGUAGE_PREF = "language";

    // The image-review address the code used before it came from the settings file.
    const string IMAGE_REVIEW_URL = "http://api.upload-review.example/service/upload/check";

    public static bool inited;
    public static string versionType = VERSION_STABLE;
    public static Version curentResVersion;
    public static string language = SystemLanguage.Chinese.ToString();

    /// <summary>
    /// The sign-in site's host (and port) from the settings file, without the scheme: the requests
    /// put "http://" before it. Null without the setting, and HttpLoginData keeps its own sites.
    /// </summary>
    public static string authWebSite;
    public static string imageReviewUrl = IMAGE_REVIEW_URL;

    static ContextManager()
    {
        string path = Application.streamingAssetsPath + "/" + SETTINGS_FILE;
        if (File.Exists(path))
        {
            LitJson.JsonData settings = LitJson.JsonMapper.ToObject(File.ReadAllText(path));
            if (settings.Keys.Contains("versionType"))
            {
                versionType = settings["versionType"].ToString();
            }
            if (settings.Keys.Contains("resVersion"))
            {
                curentResVersion = new Version(settings["resVersion"].ToString());
            }
            if (settings.Keys.Contains("language"))
            {
                language = settings["language"].ToString();
            }
            if (settings.Keys.Contains("authWebSite"))
            {
                authWebSite = settings["authWebSite"].ToString();
            }
            if (settings.Keys.Contains("imageReviewUrl"))
            {
                imageReviewUrl = settings["imageReviewUrl"].ToString();
            }
            inited = true;
        }

        string saved = PlayerPrefs.GetString(LANGUAGE_PREF);
        if (!string.IsNullOrEmpty(saved))
        {
            language = saved;
        }
    }

    public static string cacheRootPath
    {
        get
        {
            return Application.persistentDataPath + "/";
        }
    }

    public static string cacheRootPathWWW
    {
        get
        {
            return "file://" + cacheRootPath;
        }
    }

    /// <summary>
    /// Keeps the current language for the next start; the settings panel restarts the game after
    /// it.
    /// </summary>
    public static void SaveLangeuage()
    {
        PlayerPrefs.SetString(LANGUAGE_PREF, language);
        PlayerPrefs.Save();
    }
}
