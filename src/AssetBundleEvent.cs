/// <summary>
/// Outcome reported to an AssetBundleLoader callback.
/// </summary>
public enum AssetBundleEvent
{
	Loaded,
	Error
}
