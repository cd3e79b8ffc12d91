/*
 * Loads game assets from Unity asset bundles, or from project paths in the editor, and serves them
 * by integer ID. A JSON catalog read from Maps/AssetStore lists packages, each with a tag and a
 * bundle path, and groups of asset entries under a tag. ParseAssetStoreData reads the catalog
 * lazily and derives each entry's bundle key. Callers build package URLs with
 * GetAssetPackageInfoList, download each bundle as WWW and pass it to LoadPackage with its tag,
 * flagging the last one so loading completes and the event fires. FindAsset then reads the filled
 * dictionaries, and ClearResources resets everything except the catalog.
 */
using System;
using System.Collections.Generic;
using System.IO;
using JsonFx.Json;
using UnityEngine;


public class AssetStore : WISubsystem
{
    /// <summary>
    /// Raised with no arguments when the last package has loaded, or whenever NotifyAssetLoaded is
    /// called.
    /// </summary>
    public delegate void AssetLoadedEvent();
    public event AssetLoadedEvent EventAssetLoaded;

	/// <summary>
	/// Multiplier applied to a building's sprite index in FindAsset(typeID, level), so each level's
	/// model gets its own ID.
	/// </summary>
	private const int IndexOffsetBetweenLevels = 100;

    /// <summary>
    /// Catalog deserialized from JSON; null until ParseAssetStoreData succeeds, and LoadPackage
    /// refuses to run without it.
    /// </summary>
    protected AssetStoreData assetStoreData;
    protected bool assetsLoaded = false;
    /// <summary>
    /// Full-detail assets keyed by catalog ID; created on the first LoadPackage and dropped by
    /// ClearResources.
    /// </summary>
    protected Dictionary<int, UnityEngine.Object> assetList = null;
    /// <summary>
    /// Low-detail variants keyed by the same IDs, holding only entries whose catalog row names a
    /// simplified model that loaded.
    /// </summary>
    protected Dictionary<int, UnityEngine.Object> simplifiedAssetList = null;
    protected AtlasRef atlasRef = null;
	public InGameSpriteReference InGameSpriteRef;

    protected bool enableAssetBundle = true;
    public bool EnableAssetBundle { get { return enableAssetBundle; } }

    /// <summary>
    /// Single shared instance, created eagerly; the protected constructor keeps other code from
    /// making more.
    /// </summary>
    public static AssetStore Instance = new AssetStore();

    /// <summary>
    /// Tags of packages already loaded; LoadPackage checks it to skip repeats, and
    /// GetUnloadAssetPackageInfoList uses it as a filter.
    /// </summary>
    private List<string> loadedPackageTagList = new List<string>();

    public bool AssetsLoaded { get { return assetsLoaded; } }

    public List<UIAtlas> AtlasList
    {
        get
        {
            // Null until the UI package has loaded and its atlas reference object was found.
            return atlasRef != null ? atlasRef.altas : null;
        }
    }

    protected AssetStore()
    {
    }

    public override void Init()
    {
        // Parses only once; later calls keep the existing catalog.
        if (EnableAssetBundle && assetStoreData == null)
        {
            ParseAssetStoreData();
        }
    }

    public override void Reset()
    {
    }

    /// <summary>
    /// Destroys loaded GameObjects immediately and forgets both dictionaries, the atlas list and
    /// the loaded tags, then asks Unity to unload unreferenced assets. The catalog is kept, so
    /// IsPackageLoaded reports false for every tag and LoadPackage can load them all again.
    /// </summary>
    public void ClearResources()
    {
        if (assetList != null)
        {
            // Only GameObject entries are destroyed; other types, such as sound assets, are just
            // dropped from the dictionary and left to UnloadUnusedAssets.
            foreach (UnityEngine.Object obj in assetList.Values)
            {
                if (obj is GameObject)
                {
                    GameObject.DestroyImmediate(obj);
                }
            }
            assetList.Clear();
            assetList = null;
        }

        if (simplifiedAssetList != null)
        {
            foreach (UnityEngine.Object obj in simplifiedAssetList.Values)
            {
                if (obj is GameObject)
                {
                    GameObject.DestroyImmediate(obj);
                }
            }
            simplifiedAssetList.Clear();
            simplifiedAssetList = null;
        }

        if (atlasRef != null)
        {
            atlasRef.altas.Clear();
            atlasRef = null;
        }

        // Runs after the dictionaries are released, so those assets no longer count as referenced.
        Resources.UnloadUnusedAssets();
        loadedPackageTagList.Clear();

		InGameSpriteRef = null;

		assetsLoaded = false;
    }

    public override void Shutdown()
    {
        ClearResources();
        // Drops all subscribers, so handlers from the ended session are not called by a later
        // load.
        EventAssetLoaded = null;
        WICore.GeneralLog(string.Format("AssetStore Shutdown..."));
    }

	public static bool IsSplashTag(string tag)
	{
		return (tag == "SplashUI");
	}

	public static bool IsBaseTag(string tag)
	{
		return (tag == "Base");
	}
    
    /// <summary>
    /// Packages needed before the splash screen: those tagged SplashUI or Base, with full URLs
    /// taken from GetAssetPackageInfoList.
    /// </summary>
    public List<AssetPackage> GetSplashAssetPackages()
    {
        List<AssetPackage> packageList = GetAssetPackageInfoList();
        List<AssetPackage> targetList = new List<AssetPackage>();
        for (int i = 0; i < packageList.Count; ++i)
        {
            if (IsSplashTag(packageList[i].TAG) || IsBaseTag(packageList[i].TAG))
            {
                targetList.Add(packageList[i]);
            }
        }
        
        return targetList;
    }
    
    /// <summary>
    /// Packages whose tag is not yet in the loaded list, i.e. those still to load after earlier
    /// LoadPackage calls.
    /// </summary>
    public List<AssetPackage> GetUnloadAssetPackageInfoList()
    {
        List<AssetPackage> packageList = GetAssetPackageInfoList();
        List<AssetPackage> targetList = new List<AssetPackage>();
        for (int i = 0; i < packageList.Count; ++i)
        {
            if (!IsPackageLoaded(packageList[i].TAG))
            {
                targetList.Add(packageList[i]);
            }
        }
        
        return targetList;
    }

    public List<AssetPackage> GetAssetPackageInfoList()
    {
        List<AssetPackage> packageList = new List<AssetPackage>();

        if (assetStoreData == null)
        {
            ParseAssetStoreData();
        }

        if (assetStoreData != null)
        {
            string assetbundlePath = GetAssetbundleFolderPath();
            foreach (AssetPackage package in assetStoreData.Packages)
            {
                if (package.PATH.Length > 0)
                {
                    AssetPackage newPackage = new AssetPackage();
                    newPackage.TAG = package.TAG;
                    // replace path prefix with full path!
                    string assetbundleFile = package.PATH.Substring(package.PATH.LastIndexOf("/") + 1);
                    if (!SystemSettings.Instance.Allow4096Texture)
                    {
                        assetbundleFile = assetbundleFile.Replace(".unity3d", "_LowLevel.unity3d");
                    }
                    newPackage.PATH = assetbundlePath + assetbundleFile;
                    packageList.Add(newPackage);
                }
            }            
        }

        return packageList;
    }

    /// <summary>
    /// Returns a URL-style folder prefix ending in a slash for the bundled streaming assets: inside
    /// the APK via jar:file on Android, the Raw folder on iOS, and StreamingAssets elsewhere,
    /// including the editor.
    /// </summary>
    public string GetAssetbundleFolderPath()
    {
        string folderPath;

        if (LogicalWorld.Instance.CurPlatformType == LogicalWorld.EPlatformType.EP_Android)
        {
            folderPath = "jar:file://" + Application.dataPath + "!/assets/";
        }
        else if (LogicalWorld.Instance.CurPlatformType == LogicalWorld.EPlatformType.EP_iOS)
        {
            folderPath = "file://" + Application.dataPath + "/Raw/";
        }
        else
        {
            folderPath = "file://" + Application.dataPath + "/StreamingAssets/";            
        }

        return folderPath;
    }

    /// <summary>
    /// Registers the assets of every catalog group whose tag matches, reading them from the given
    /// bundle. Checks run in order: a missing bundle fails outside the editor (the editor loads
    /// from project paths and needs none), then a download error fails, then a missing catalog
    /// fails. An already-loaded tag returns true without reloading. Also returns true when
    /// individual assets failed, since those are only logged.
    /// </summary>
    public bool LoadPackage(WWW resBundle, string tag, bool isLastPackage = false)
    {
        if (resBundle == null && LogicalWorld.Instance.CurPlatformType != LogicalWorld.EPlatformType.EP_Editor)
        {
            WICore.InternalError("LoadAssets, resBundle is null");
            return false;
        }
        if (resBundle != null && resBundle.error != null)
        {
            WICore.GeneralWarning(string.Format("[AssetStore Load] bundle.error is {0}", resBundle.error));
            if (resBundle.assetBundle == null)
            {
                WICore.GeneralError(string.Format("[AssetStore Load] bundle.assetBundle is null"));
            }
            return false;
        }

        if (assetStoreData == null)
        {
            WICore.InternalError("LoadAssets, assetStoreData is null");
            return false;
        }

        if (loadedPackageTagList.Contains(tag))
        {
            WICore.GeneralWarning(string.Format("[AssetStore Load] bundle has been loaded. Tag is {0}", tag));
            return true;
        }

        // Created lazily here, so loading works again after ClearResources has set them to null.
        if (assetList == null)
        {
            assetList = new Dictionary<int, UnityEngine.Object>();
        }

        if (simplifiedAssetList == null)
        {
            simplifiedAssetList = new Dictionary<int, UnityEngine.Object>();
        }

        foreach (AssetGroup group in assetStoreData.Groups)
        {
            if (group.TAG == tag)
            {
                // Sound groups load as FMODAsset so FindSoundAsset can cast them; every other
                // group loads as GameObject.
                if (group.NAME == "Sound")
                {
                    LoadAssetList(resBundle, group.AssetInfo, typeof(FMODAsset));
                }
                else
                {
                    LoadAssetList(resBundle, group.AssetInfo, typeof(GameObject));
                }
            }
        }

        if (!loadedPackageTagList.Contains(tag))  loadedPackageTagList.Add(tag);

        // The atlas reference lives in the UI package under a fixed ID, so it is looked up once
        // that package is in.
        if (tag == "UI")
        {
            GameObject objAtlasRef = Instance.FindAsset(111000001);
            if (objAtlasRef != null)
            {
                atlasRef = objAtlasRef.GetComponent<AtlasRef>();
            }
        }
		// Only the caller knows which package is last. The event fires before InGameSpriteRef is
		// looked up.
		if (isLastPackage)
		{
			assetsLoaded = true;

			if (EventAssetLoaded != null)
			{
				EventAssetLoaded();
			}

			// Init In Game Sprite Reference
			InitInGameSpriteReference();
		}

        WICore.GeneralLog(string.Format("End LoadAssets"));
        
        return true;
    }

    /// <summary>
    /// Adds each entry of one group to the dictionaries, loaded as the given type. An entry is
    /// skipped when its ID is outside 1 to 129,999,999, when the tutorial says it is not needed, or
    /// when the main asset fails to load; in that last case its low variant is discarded too. A
    /// duplicate ID logs an error and keeps the first asset.
    /// </summary>
    protected void LoadAssetList(WWW resBundle, AssetMetaData[] inList, Type targetObjType)
    {
        for (int i = 0; i < inList.Length; ++i)
        {
            if (inList[i].ID <= 0 || inList[i].ID >= 130000000)
            {
                WICore.InternalWarning(string.Format("LoadAssets {0} has invalid ID {1}", inList[i].Path, inList[i].ID));
                continue;
            }
            if (!MonoBehaviourSingleton<TutorialManager>.Instance.ShouldLoadAssetForTutorial((EAssetTypeID)inList[i].ID))
            {
                continue;
            }
            UnityEngine.Object asset = null, assetLow = null;
            // In the editor assets come from their project paths and the bundle is unused.
            // Elsewhere they come from the bundle by the key ParseAssetKey derived, and the low
            // variant by that key plus "_low".
            if (LogicalWorld.Instance.CurPlatformType == LogicalWorld.EPlatformType.EP_Editor)
            {
                asset = Resources.LoadAssetAtPath(inList[i].Path, targetObjType);
                if (inList[i].SimplifiedModelPath != null && inList[i].SimplifiedModelPath != string.Empty)
                {
                    assetLow = Resources.LoadAssetAtPath(inList[i].SimplifiedModelPath, targetObjType);
                }
            }
            else
            {
                asset = resBundle.assetBundle.Load(inList[i].Key, targetObjType);

                if (inList[i].SimplifiedModelPath != null && inList[i].SimplifiedModelPath != string.Empty)
                {
                    assetLow = resBundle.assetBundle.Load(inList[i].Key + "_low", targetObjType);
                }
            }
            if (asset == null)
            {
                WICore.InternalWarning(string.Format("LoadAssets {0} , key:{1} failed", inList[i].Path, inList[i].Key));
                continue;
            }

            if (assetLow != null)
            {
                if (!simplifiedAssetList.ContainsKey(inList[i].ID))
                {
                    simplifiedAssetList.Add(inList[i].ID, assetLow);
                }
            }
            if (!assetList.ContainsKey(inList[i].ID))
            {
                assetList.Add(inList[i].ID, asset);
            }
            else
            {
                WICore.GeneralError(string.Format("LoadAssets confict id {0} !", inList[i].ID));
            }
        }
    }

    /// <summary>
    /// Maps a building type and level to an asset ID. Example: typeID 5000 with sprite index 3 at
    /// that level gives 5000 + 3 * 100 = 5300. Types with no building data use offset 0, so the
    /// plain typeID is looked up.
    /// </summary>
    public GameObject FindAsset(int typeID, int level)
    {
        LogicalBuildingData logicalBuildingData = LogicalData.GetBuildingData(typeID);
        int deltaOffset = 0;
        if (logicalBuildingData != null)
        {
            deltaOffset = logicalBuildingData.GetBuildSprite(level);
        }
        
        int targetID = typeID + (deltaOffset * IndexOffsetBetweenLevels);

        return FindAsset(targetID);
    }

    /// <summary>
    /// Returns null before any package has loaded. When an attack scene is loading or simplified
    /// models are on, a low variant is preferred, falling back to the full asset when the ID has
    /// none. An asset that is not a GameObject also comes back as null.
    /// </summary>
    public GameObject FindAsset(int targetID)
    {
        if (assetList == null)
            return null;
        if (SystemSettings.Instance.IsLoadingSceneForAttacking || SystemSettings.Instance.UseSimplifiedModel)
        {
            if (simplifiedAssetList != null)
            {
                UnityEngine.Object outObject = null;
                if (simplifiedAssetList.TryGetValue(targetID, out outObject))
                {
                    return outObject as GameObject;
                }
            }
        }

        if (assetList.ContainsKey(targetID))
            return assetList[targetID] as GameObject;
        else
            return null;
    }

    /// <summary>
    /// Only the full dictionary is searched; sounds have no simplified variant.
    /// </summary>
    public FMODAsset FindSoundAsset(int targetID)
    {
        if (assetList == null)
            return null;
        if (assetList.ContainsKey(targetID))
            return assetList[targetID] as FMODAsset;
        else
            return null;
    }

    /// <summary>
    /// Reads Maps/AssetStore through WICore and deserializes it with JsonFx. A missing file, a
    /// parse exception or a null result only logs, leaving assetStoreData as it was. On success
    /// each entry's bundle key is derived from its path.
    /// </summary>
    protected void ParseAssetStoreData()
    {
        string fileName = "Maps/AssetStore";
        TextReader textFile = null;
        WICore.GetTextReaderFromAppData(out textFile, null, fileName);
        if (textFile == null)
        {
            WICore.InternalWarning(string.Format("ParseAssetStoreData failed, can't find file {0}", fileName));
            return;
        }        

        string fileText = textFile.ReadToEnd();
        textFile.Close();

        try
        {
            assetStoreData = JsonReader.Deserialize<AssetStoreData>(fileText);    
        }
        catch (Exception e)
        {
            WICore.GeneralLog(e.ToString());
            return;
        }
        
        if (assetStoreData == null)
        {
            WICore.InternalWarning(string.Format("ParseAssetStoreData failed, assetStoreData == null"));
            return;
        }

        foreach (AssetGroup group in assetStoreData.Groups)
        {
            ParseAssetKey(group.AssetInfo);
        } // After this, Assets will be loaded via AssetBundle.
    }

    /// <summary>
    /// Bubble sort of the entries by ascending ID, swapping the four fields between neighbouring
    /// slots rather than the slots themselves. Example: IDs 30, 10, 20 pass through 10, 30, 20 and
    /// reach 10, 20, 30 within the first pass.
    /// </summary>
    protected void SortArray(AssetMetaData[] array)
    {
        for (int i = 0; i < array.Length; ++i)
        {
            for (int j = 0; j < array.Length - i - 1; ++j)
            {
                if (array[j].ID > array[j + 1].ID)
                {
                    AssetMetaData temp = new AssetMetaData();
                    {
                        temp.ID = array[j].ID;
                        temp.Key = array[j].Key;
                        temp.Path = array[j].Path;
                        temp.SimplifiedModelPath = array[j].SimplifiedModelPath;
                    }
                    {
                        array[j].ID = array[j + 1].ID;
                        array[j].Key = array[j + 1].Key;
                        array[j].Path = array[j + 1].Path;
                        array[j].SimplifiedModelPath = array[j + 1].SimplifiedModelPath;
                    }
                    {
                        array[j + 1].ID = temp.ID;
                        array[j + 1].Key = temp.Key;
                        array[j + 1].Path = temp.Path;
                        array[j + 1].SimplifiedModelPath = temp.SimplifiedModelPath;
                    }
                }
            }
        }
    }

    protected void SortAeesetDataByID()
    {
        if (assetStoreData != null)
        {
            foreach (AssetGroup group in assetStoreData.Groups)
            {
                SortArray(group.AssetInfo);
            }
        }

        // Writes the sorted catalog back as JSON under Assets/Resources/Maps, a path relative to
        // the process working directory.
        string fileText = JsonWriter.Serialize(assetStoreData);
        File.WriteAllText("Assets/Resources/Maps/AssetStore" + ".json", fileText);
    }

    /// <summary>
    /// Sets each entry's Key to the file name in its Path without folder or extension; for example,
    /// "Prefabs/Units/Tank.prefab" gives "Tank". Paths with no slash or no dot beyond index 0 keep
    /// their existing Key.
    /// </summary>
    protected void ParseAssetKey(AssetMetaData[] inList)
    {
        for (int i = 0; i < inList.Length; ++i)
        {
            string assetPath = inList[i].Path;
            int lastSplitIndex = assetPath.LastIndexOf("/");
            int lastPointIndex = assetPath.LastIndexOf(".");
            if (lastSplitIndex > 0 && lastPointIndex > 0)
            {
                inList[i].Key = assetPath.Substring(lastSplitIndex + 1, lastPointIndex - lastSplitIndex - 1);
            }
        }
    }

    /// <summary>
    /// Raises the loaded event on demand, apart from LoadPackage and without changing AssetsLoaded.
    /// </summary>
    public void NotifyAssetLoaded()
    {
        if (EventAssetLoaded != null)
        {
            EventAssetLoaded();
        }
    }

    /// <summary>
    /// With asset bundles disabled, the splash assets count as always available.
    /// </summary>
    public bool SplashAssetsReady()
    {
        if (enableAssetBundle)
        {
            return IsPackageLoaded("SplashUI");
        }
        else
            return true;
    }

    public bool IsPackageLoaded(string tag)
    {
        return loadedPackageTagList.Contains(tag);
    }

    /// <summary>
    /// Looks up asset ID 3 and keeps its InGameSpriteReference component; InGameSpriteRef stays
    /// unchanged if that asset is missing.
    /// </summary>
    private void InitInGameSpriteReference()
    {
        GameObject gameObj = FindAsset(3);
        if (gameObj != null)
        {
			InGameSpriteRef = gameObj.GetComponent<InGameSpriteReference>();
        }
    }
}
