/*
 * The texts of one language: for each source text (the Chinese text the code passes to
 * LanguageMgr.Get) its translation. LanguageMgr.LoadLanguage fills it from a language file.
 */
using System.Collections.Generic;

public class LanguagePack
{
    protected Dictionary<string, string> mTexts;

    public LanguagePack()
    {
        mTexts = new Dictionary<string, string>();
    }

    /// <summary>
    /// A pack that shares the texts of another one.
    /// </summary>
    protected LanguagePack(LanguagePack pack)
    {
        mTexts = pack.mTexts;
    }

    public void SetText(string key, string text)
    {
        mTexts[key] = text;
    }

    /// <summary>
    /// Null when the pack has no text for the key.
    /// </summary>
    public string GetText(string key)
    {
        string text;
        return mTexts.TryGetValue(key, out text) ? text : null;
    }
}
