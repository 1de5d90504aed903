/// <summary>
/// What a bundle holds: one asset to instantiate, or a scene to load.
/// </summary>
public enum AssetBundleType
{
	Asset,
	Scene
}
