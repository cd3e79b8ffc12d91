/*
 * Swaps sprite, particle and UI shaders for variants that read a separate alpha texture, and
 * supplies per-sprite alpha textures and pivots from a prefab instance that Init loads and keeps
 * across scene loads. Init fills the shader name mapping and, unless a packing run is flagged,
 * instantiates that prefab and caches its two lookup components; the lookup methods call Init
 * themselves when it has not succeeded. ReplaceSpriteShaderForAndroid walks a GameObject tree
 * using the mapping and the alpha lookup, while GetAndroidSpecificMaterialByShader builds and
 * caches shared materials. OnApplicationShutdown destroys the cached materials and the prefab
 * instance and clears the init flag so a later Init starts over.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RalteRiaPlatform:MonoBehaviour
{
	public static string SpriteToAlphaTexturePrefabPath = "Assets/Resources/SpriteSheets/SpriteToAlphaTexture.prefab";
	/// <summary>
	/// When true, Init marks itself done without loading the prefab, so the alpha and pivot lookups
	/// stay null and only the shader mapping is available.
	/// </summary>
	public static bool inInPackingProcess = false;
	

    /// <summary>
    /// Set by the first CheckStatus call so its diagnostic log runs once per process.
    /// </summary>
    private static  bool ckd = false;
    /// <summary>
    /// True only after the prefab loaded or a packing run was flagged; a failed asset lookup leaves
    /// it false so the next lookup retries Init.
    /// </summary>
    private static bool _inited = false;
    /// <summary>
    /// Keys are original shader names and values their separate-alpha variants; filled only by
    /// Init, so IsKnawnAndroidShader sees no entries before Init has run.
    /// </summary>
    private static Dictionary<string, string> _shaderMapping = new Dictionary<string, string>();

    private static GameObject spriteToAlphaTextureGO;
    public static SpriteToAlphaTexture spriteToAlphaTexture;//if in debug,you can see that tool through unity editor
    public static SpritePivotInfo spritePivotInfo;//if in debug,you can see that tool through unity editor

    /// <summary>
    /// Material cache keyed by shader name followed directly by alpha texture name, e.g.
    /// "Sprites/Custom" and "hero_a" give "Sprites/Customhero_a"; its materials are destroyed in
    /// OnApplicationShutdown.
    /// </summary>
    private static Dictionary<string, Material> shader2Mat = new Dictionary<string, Material>();
    private const string MAT_DIR = "Assets/Materials/";

    /// <summary>
    /// 如果此方法返回true，表示当前设备只可用android的shader。
    /// </summary>
    /// <returns></returns>
    public static bool ShouldReplaceSpriteShaderForAndroid()
    {
        return true;
    }
    /**
     * Check if the old firmware need to call RalteRiaPlatform.GetSpritePivot to get compatible sprite pivot.
     */
    public static bool ShouldReplaceSpritePivot()
    {
        return true;
    }

    public static bool IsUsing2048AtlasForBuildings()
    {
        // Ties the building atlas choice to graphics quality: true only at the Low rendering
        // level.
        return SystemSettings.Instance.GetCurrentRenderingLevel() == SystemSettings.GraphicsRenderingLevel.Low;
    }

    public static void Init()
    {

        WICore.GeneralLog("Calling RalteRiaPlatform.Init().");
        if (_inited)
        {
            return;
        }

        // Writing by key makes refilling the mapping on a retried Init harmless.
        _shaderMapping["Sprites/Custom"] = "Sprites/AndroidCustom";
        _shaderMapping["Sprites/Default"] = "RalteRia/Sprites/SeperateAlpha";
        _shaderMapping["Sprites/Default-NoZTest"] = "Sprites/Default-NoZTest-Android";
        _shaderMapping["RalteRia/Particles/Additive"] = "RalteRia_Android/Particles-Additive";
        _shaderMapping["RalteRia/Particles/AlphaBlend"] = "RalteRia_Android/Particles-Alpha";
        
        //UI shader mappings
        _shaderMapping["Unlit/Transparent Colored"] = "Unlit/Transparent SeperateAlpha";
        _shaderMapping["Unlit/Transparent GrayScale"] = "Unlit/Transparent GrayScale SeperateAlpha";
        
        if (!inInPackingProcess)
        {
            // Both checks return true, so outside a packing run the prefab is always looked up.
            if (ShouldReplaceSpriteShaderForAndroid() || ShouldReplaceSpritePivot())
            {
                GameObject tempPrefab = AssetStore.Instance.FindAsset(100000077);
                if(tempPrefab!=null)
                {
                    spriteToAlphaTextureGO= UnityEngine.Object.Instantiate(tempPrefab) as GameObject;
                    // Kept across scene loads so the cached lookups stay valid;
                    // OnApplicationShutdown destroys it.
                    UnityEngine.Object.DontDestroyOnLoad(spriteToAlphaTextureGO);
                    spriteToAlphaTexture = spriteToAlphaTextureGO.GetComponent<SpriteToAlphaTexture>();
                    spritePivotInfo = spriteToAlphaTextureGO.GetComponent<SpritePivotInfo>();
                    
                    // Set only when the asset was found; otherwise the failure message below is
                    // logged and later lookups retry Init.
                    _inited = true;
					WICore.GeneralLog("RalteRiaPlatform Init done.");
                }
            }
        }
        if (inInPackingProcess)
        {
            _inited = true;
        }

        if (!_inited)
        {
			WICore.GeneralLog("Failed to Init RalteRiaPlatform.");
        }
    }
    /// <summary>
    /// Logs, once per process, each record whose sprite name contains "Player_Home" and whether it
    /// is the same instance as inSprite; sprites and alphaTextures are read as parallel lists,
    /// index i of one pairing with index i of the other.
    /// </summary>
    public static void CheckStatus(Sprite inSprite)
    {
        if (ckd)
        {
            return;
        }
        
        WICore.GeneralLog(string.Format("in sprite {0}/name:{1}", inSprite, inSprite.name));
        ckd = true;
        if (!_inited)
        {
            WICore.GeneralLog("RalteRiaPlatform not initialized.");
        }
        else if (spriteToAlphaTexture != null)
        {
            WICore.GeneralLog(string.Format("RalteRiaPlatform.spriteToAlphaTexture has {0} records for sprites and {1} records for alphatextures.", spriteToAlphaTexture.sprites.Count, spriteToAlphaTexture.alphaTextures.Count));
            for (int i = 0; i < spriteToAlphaTexture.sprites.Count; i++)
            {
                Sprite sp = spriteToAlphaTexture.sprites[i];
                Texture alphaTex = spriteToAlphaTexture.alphaTextures[i];
				if(sp!=null 
				   && alphaTex != null 
				   && StringUtil.ContainsIgnoreCase(sp.name,"Player_Home"))
				{
					WICore.GeneralLog(string.Format("{0},{1}", sp.name,alphaTex.name));
					
					if (sp != inSprite)
					{
						WICore.GeneralLog(string.Format("The sprite on the UI has the same name with the sprite in the spriteToAlphaTexture prefab, but they are different instances."));
					}
				}
            }
        }
    }
    public static void OnApplicationShutdown()
    {
        // Clearing the flag first lets a later Init load the prefab again.
        _inited = false;
        if (spriteToAlphaTextureGO != null)
        {
            foreach (Material mat in shader2Mat.Values)
            {
                UnityEngine.Object.DestroyImmediate(mat);
            }
            shader2Mat.Clear();
            spriteToAlphaTexture = null;
            spritePivotInfo = null;
            UnityEngine.Object.DestroyImmediate(spriteToAlphaTextureGO);

            // Runs after the materials and the instance are destroyed so the textures they held
            // can be freed.
            Resources.UnloadUnusedAssets();

            spriteToAlphaTextureGO = null;
        }
    }

    /// <summary>
    /// this method simply maps shader to it's android specific version, without considering if it's zorder confilict.
    /// </summary>
    /// <param name="originShader">origin shader name.</param>
    /// <returns>android specific shader name, null if no corresponding shader found.</returns>
    public static string GetSpriteShaderForAndroid(string originShader)
    {
        // Also re-runs Init when the prefab instance is missing although the flag is set, as after
        // a packing-run Init; Init then returns at once.
        if (!_inited || spriteToAlphaTextureGO == null)
        {
            Init();
        }
        if (_shaderMapping.ContainsKey(originShader))
        {
            return _shaderMapping[originShader];
        }
        return null;
    }

    public static  Vector2 GetSpritePivot(string spriteName)
    {
        if (!_inited)
        {
            Init();
        }
        // Without pivot info, e.g. in a packing run or when the prefab failed to load, every
        // sprite gets pivot (0, 0).
        if (spritePivotInfo != null)
        {
            return spritePivotInfo.GetSpritePivot(spriteName);
        }
        return new Vector2(0, 0);
    }

    /// <summary>
    /// Matches against mapping values, so a shader that is already a separate-alpha variant counts
    /// as known and is not mapped again.
    /// </summary>
    public static bool IsKnawnAndroidShader(string shaderName)
    {
        if (shaderName == null || shaderName == string.Empty)
        {
            return false;
        }
        else
        {
            return _shaderMapping.ContainsValue(shaderName);
        }
    }
    
    /// <summary>
    /// Works depth-first: the root's SpriteRenderer first, then each child recursively. A renderer
    /// whose shader is already known keeps that shader name; one with no mapping is left unchanged.
    /// </summary>
    public static void ReplaceSpriteShaderForAndroid(GameObject go)
    {
        UnityEngine.SpriteRenderer sr = go.GetComponent<UnityEngine.SpriteRenderer>();
        if (sr != null && sr.sharedMaterial != null)
        {
            string currentShaderToRepalce = sr.sharedMaterial.shader.name;
            string androidShader = currentShaderToRepalce;

            if (!IsKnawnAndroidShader(currentShaderToRepalce))
            {
                androidShader = GetSpriteShaderForAndroid(currentShaderToRepalce);
            }
            
            if (androidShader != null)
            {
                // Uses material rather than sharedMaterial, so Unity gives this renderer its own
                // material copy and other renderers sharing the original are untouched.
                sr.material.shader = UnityEngine.Shader.Find(androidShader);
                if (sr.sprite != null)
                {
                    // The alpha texture is set only when the lookup finds one for this sprite; the
                    // shader swap happens either way.
                    Texture2D alphaTex = spriteToAlphaTexture.GetAlphaTexture(sr.sprite);
                    if (alphaTex != null)
                    {
                        sr.material.SetTexture("_AlphaTex", alphaTex);
                    }
                }
            }
        }

        //Loop through childrens
        foreach (Transform t in go.transform)
        {
            GameObject goItr = t.gameObject;
            ReplaceSpriteShaderForAndroid(goItr);
        }
    }

    /// <summary>
    /// Returns null for a null alpha texture, a shader Shader.Find cannot resolve, or one that
    /// throws; otherwise one material per shader and alpha texture name pair, created on first
    /// request and shared by later callers.
    /// </summary>
    public static Material GetAndroidSpecificMaterialByShader(string s , Texture2D alphaTex)
    {
       
        if (alphaTex == null)
        {
            return null;
        }
        string mapKey = s + alphaTex.name;

        //如果已经生成一个了就直接使用
        if (shader2Mat.ContainsKey(mapKey))
        {
            return shader2Mat[mapKey];
        }
        
        //生成新的材质数据
        Shader sh = null;
        try
        {
            sh = Shader.Find(s);
        }
        catch(UnityException ee)
        {
            WICore.GeneralWarning(ee.ToString());
            return null;
        }
        
        if (sh == null)
        {
            WICore.GeneralWarning(string.Format("Cann't find shader ({0}).", s));
            return null;
        }
        Material m = new Material(sh);
        m.SetTexture("_AlphaTex",alphaTex);
        shader2Mat[mapKey] = m;

        return m;
    }
}
