/// <summary>
/// Five bundle names as enum members; ToString gives each name as written.
/// </summary>
public enum AssetBundleNames
{
    gamedatas,
    textures,
    prefabs,
    sounds,
    others
}
