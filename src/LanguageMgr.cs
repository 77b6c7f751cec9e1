/*
 * Translates the game's texts. The code names every text by its Chinese source text; Get gives
 * that text in the current language, or the source text itself when the current pack has none
 * (so Chinese needs no language file). LoadLanguage reads a language file into a pack: one text
 * per line, the source text, a TAB, then the translation; lines without a TAB are skipped.
 * loadLanImage is the function that swaps an image for the current language's version.
 */
using System;

public class LanguageMgr
{
    public static LanguagePack current;
    public static Action<UnityEngine.UI.Image> loadLanImage;

    public static string Get(string key)
    {
        LanguagePack pack = current;
        string text = pack == null ? null : pack.GetText(key);
        return text == null ? key : text;
    }

    /// <summary>
    /// A null text (no file for the language) leaves the pack empty.
    /// </summary>
    public static void LoadLanguage(string text, LanguagePack pack)
    {
        if (text == null)
        {
            return;
        }
        foreach (string line in text.Split('\n'))
        {
            int tab = line.IndexOf('\t');
            if (tab < 0)
            {
                continue;
            }
            pack.SetText(line.Substring(0, tab), line.Substring(tab + 1).TrimEnd('\r'));
        }
    }
}
