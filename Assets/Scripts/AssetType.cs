/// <summary>
/// Where a scene comes from; AssetManager.GetAsset marks its assets Remote.
/// </summary>
public enum AssetType
{
	Local,
	Remote
}
