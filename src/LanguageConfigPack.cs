/*
 * The language pack the game starts with: the texts of the configured language
 * (ContextManager.language), taken over from the pack they were loaded into.
 */
public class LanguageConfigPack : LanguagePack
{
    public LanguageConfigPack(LanguagePack pack) : base(pack)
    {
    }
}
