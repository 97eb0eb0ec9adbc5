/// <summary>
/// Bundle identifiers passed to AssetBundleManager.LoadAsset, such as textures in the window code.
/// </summary>
public enum AssetBundleNames
{
    gamedatas,
    textures,
    prefabs,
    sounds,
    others,
}
