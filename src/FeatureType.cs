/*
 * Feature (privilege) kinds, the server's k_feature.KFEATURE_* numbers, as the int that
 * FeatureDataMgr.GetFeatureList and IsCurrentUseFeature take: head borders and the personal
 * background (the exclusive main UI).
 */
public class FeatureType
{
    public const int Border = Game.k_feature.KFEATURE_BORDER;
    public const int PersonalBG = Game.k_feature.KFEATURE_UI;
}
