/// <summary>
/// Picks where an asset bundle loads from: StreamingAssets is 0 and therefore the default,
/// Resources is 1.
/// </summary>
public enum AssetBundleFromType
{
    StreamingAssets,
    Resources,
}
