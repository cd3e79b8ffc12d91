/// <summary>
/// Plain data classes with public fields that describe asset packages, groups of asset metadata
/// entries, and the store that holds both.
/// </summary>
public class AssetMetaData
{
	public int ID;
	public string Path;
	public string Key;
	public string SimplifiedModelPath;
}

public class AssetPackage
{
	public string TAG;
	public string PATH;
	public bool IsSharedPackage;
	public bool ShouldPackLowLevelPackage;
}

public class AssetGroup
{
	public string NAME;
	public string TAG;
	public AssetMetaData[] AssetInfo;
}

public class AssetStoreData
{
	public AssetPackage[] Packages;
	public AssetGroup[] Groups;
}
