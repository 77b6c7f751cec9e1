/// <summary>
/// Layer name strings gathered as constants on a struct that holds no instance data.
/// </summary>
public struct LAYER_NAME
{
    /// <summary>
    /// As const values these are copied into calling code at compile time, so changing one requires
    /// recompiling its callers.
    /// </summary>
    public const string DEFAULT = "Default";
    public const string UI = "UI";
    public const string VOLUME_SHAFT = "Volume_Shaft";
    public const string GLASS = "Glass";
    public const string UIUNIT_VIEWER = "UnitViewer";
    public const string WALKABLE = "Walkable";
    public const string NOTWALKABLE = "NotWalkable";
    public const string EFFECT = "Effect";
    public const string Actor = "Actor";
    public const string MAIN_ROLE = "MainRole";
    public const string Invisible = "Invisible";
}
