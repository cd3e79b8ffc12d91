/*
 * Drives the labels, icons, stars and markers shown on one world-map building. Awake finds child
 * objects by name and picks one of two sets of components: TextMesh and SpriteRenderer when the
 * BaseIcon child has a SpriteRenderer, otherwise UILabel and UI2DSprite. Each public setter writes
 * to whichever component of the pair was found, so callers need not know which mode is active.
 * Awake also records default text sizes, node positions and scales, which AutoFitFOV later scales
 * from. The level texts feed CheckLevelBgVisible, which shows the level background only while some
 * level text is present.
 */
using UnityEngine;

public class WorldmapBuildingBase : MonoBehaviour
{
	/// <summary>
	/// Selects the base sprite that SetBaseSpriteByType applies in the UI-component mode; Default
	/// leaves the prefab's sprite unchanged.
	/// </summary>
	public enum WorldmapBuildingBaseType
	{
		Default,
		Elite,
		MainPassDefence,
		MainPassNPC,
		NPC
	}
	
	/// <summary>
	/// Names of child objects looked up under this building in Awake; the same name serves both
	/// modes, and only the component type searched for differs.
	/// </summary>
	private const string ObjectName_BaseIcon = "BaseIcon";
	private const string ObjectName_RegionName = "RegionName";
	private const string ObjectName_SocketFlag = "SocketFlag";
	
	private const string ObjectName_PlayerIcon = "PlayerIcon";
	private const string ObjectName_PlayerIconBg = "HeadBg";
	private const string ObjectName_BaseLevel  = "BaseLevel";
    private const string ObjectName_BaseLevelBg = "BaseLevelBg";
    private const string ObjectName_MainPassLevelName = "MainPassLevelName";
    private const string ObjectName_OccupiedPlayerInfo = "OccupiedPlayerInfo";
    private const string ObjectName_RematchIcon = "RematchIcon";
    private const string ObjectName_ResourceIcon = "ResourceIcon";
    private const string ObjectName_EndlessLevelTip = "EndlessLevelTip";
    private const string ObjectName_StarPanel = "star";
    private const string ObjectName_StarParent = "BG1";
    private const string ObjectName_PopMarker = "PopMarker";
    private const string ObjectName_PopMarkerSprite = "Marker";
	
	/// <summary>
	/// Paired fields hold the in-game and UI version of each element; Awake fills at most one of
	/// each pair, and the setters try the in-game field first.
	/// </summary>
	protected SpriteRenderer baseIcon;
	protected UI2DSprite baseSprite;
	protected TextMesh regionNameText;
    protected UILabel regionNameLabel;
	protected GameObject socketFlagObject;
	
	protected UINetworkTexture playerIcon;
	protected SpriteRenderer playerIconSpriteRender;
	protected SpriteRenderer playerIconBg;
	protected GameObject playerIconNode;
    protected TextMesh baseLevelText;
    protected UILabel baseLevelLabel;	
    protected TextMesh mainPassLevelNameText;	
    protected UILabel mainPassLevelNameLabel;	
    protected TextMesh occupiedPlayerInfoText;
    protected UILabel occupiedPlayerInfoLabel;
	protected SpriteRenderer rematchIcon;
    protected UI2DSprite rematchSprite;
    protected SpriteRenderer resourceIcon;
    protected UI2DSprite resourceSprite;
    protected GameObject baseLevelBg;
    protected UILabel endlessLevelTipLabel;
    protected GameObject popupMarkerNode;
    protected UI2DSprite popupMarkerSprite;
    protected SpriteRenderer popupMarkerSpriteRender;
	
    /// <summary>
    /// AutoFitFOV does nothing unless this is set.
    /// </summary>
    public bool enableAutoScale = false;
    /// <summary>
    /// Exponents applied to the ratio currentFOV / minFov in AutoFitFOV; with 1 the size grows
    /// linearly with that ratio.
    /// </summary>
    public float textScaleSpeed = 1.0f;
    /// <summary>
    /// Awake clears this when BaseIcon has no SpriteRenderer, and every later lookup then switches
    /// to the UI component types.
    /// </summary>
    protected bool isIngameGUI = true;
    /// <summary>
    /// Captured in Awake before any scaling, so AutoFitFOV always scales from the prefab's size
    /// instead of compounding earlier results.
    /// </summary>
    private float _nameTextDefaultCharterSize = 0;
    private float _occupiedPlayerInfoDefaultCharterSize = 0;
    /// <summary>
    /// A value of 0 makes AutoFitFOV leave the player icon node untouched; baseLevelScaleSpeed does
    /// the same for the level background.
    /// </summary>
    public float playerIconScaleSpeed = 1.0f;
    /// <summary>
    /// Multiplies the change in the node's y scale to get its y offset from the default height; 0
    /// keeps the node at its default height.
    /// </summary>
    public float playerIconYOffsetStep = 0;
    /// <summary>
    /// Default local y and scale of the player icon node, recorded in Awake only when a player icon
    /// exists.
    /// </summary>
    protected float _playerIconNodeDefaultY = 0;
	protected Vector3 _playerIconNodeDefaultScale;
    public float baseLevelScaleSpeed = 1.0f;
    public float baseLevelYOffsetStep = 0;
    /// <summary>
    /// The same defaults for the level background node, recorded only when BaseLevelBg exists.
    /// </summary>
    protected float _baseLevelNodeDefaultY = 0;
    protected Vector3 _baseLevelNodeDefaultScale;
    
    public WorldmapBuildingBaseType Type = WorldmapBuildingBaseType.Default;
    /// <summary>
    /// Star objects used by SetLevelStar; any of them may be left unassigned, and SetLevelStar
    /// checks each for null before using it.
    /// </summary>
    public GameObject starObj;
    public UISprite star1Sprite;
    public UISprite star2Sprite;
    public UISprite star3Sprite;   
    public GameObject star1Animation;  
    public GameObject star2Animation;    
    public GameObject star3Animation;   

	/// <summary>
	/// Order matters here: the mode is decided from BaseIcon before the text and icon lookups, and
	/// default sizes are captured before the initial setters run.
	/// </summary>
	void Awake ()
	{
		socketFlagObject = GameObjectUtil.GetChildGameObject(this.gameObject, ObjectName_SocketFlag, true);
        playerIcon = GameObjectUtil.GetChildComponent<UINetworkTexture>(this.gameObject, ObjectName_PlayerIcon, true);
        baseLevelBg = GameObjectUtil.GetChildGameObject(this.gameObject, ObjectName_BaseLevelBg, true);
        popupMarkerNode = GameObjectUtil.GetChildGameObject(this.gameObject, ObjectName_PopMarker, true);

        baseIcon = GameObjectUtil.GetChildComponent<SpriteRenderer>(this.gameObject, ObjectName_BaseIcon, true);
        // With no SpriteRenderer on BaseIcon, the building uses the UI components, and the
        // UI2DSprite on the same child becomes the base image.
        if (baseIcon == null)
        {
            isIngameGUI = false;
            baseSprite = GameObjectUtil.GetChildComponent<UI2DSprite>(this.gameObject, ObjectName_BaseIcon, true);
			
			// Replace shader at runtime
			GUISpriteUtil.ReplaceUI2DSpriteShader(baseSprite, false);
        }
        
        if (isIngameGUI)
        {	
            regionNameText = GameObjectUtil.GetChildComponent<TextMesh>(this.gameObject, ObjectName_RegionName, true);
            baseLevelText = GameObjectUtil.GetChildComponent<TextMesh>(this.gameObject, ObjectName_BaseLevel, true);
            mainPassLevelNameText = GameObjectUtil.GetChildComponent<TextMesh>(this.gameObject, ObjectName_MainPassLevelName, true);
            occupiedPlayerInfoText = GameObjectUtil.GetChildComponent<TextMesh>(this.gameObject, ObjectName_OccupiedPlayerInfo, true);
            rematchIcon = GameObjectUtil.GetChildComponent<SpriteRenderer>(this.gameObject, ObjectName_RematchIcon, true);
            resourceIcon = GameObjectUtil.GetChildComponent<SpriteRenderer>(this.gameObject, ObjectName_ResourceIcon, true);
            popupMarkerSpriteRender = GameObjectUtil.GetChildComponent<SpriteRenderer>(this.gameObject, ObjectName_PopMarkerSprite, true);
        }
		else
		{
            regionNameLabel = GameObjectUtil.GetChildComponent<UILabel>(this.gameObject, ObjectName_RegionName, true);
		    baseLevelLabel = GameObjectUtil.GetChildComponent<UILabel>(this.gameObject, ObjectName_BaseLevel, true);
            mainPassLevelNameLabel = GameObjectUtil.GetChildComponent<UILabel>(this.gameObject, ObjectName_MainPassLevelName, true);
            occupiedPlayerInfoLabel = GameObjectUtil.GetChildComponent<UILabel>(this.gameObject, ObjectName_OccupiedPlayerInfo, true);
            rematchSprite = GameObjectUtil.GetChildComponent<UI2DSprite>(this.gameObject, ObjectName_RematchIcon, true);
            resourceSprite = GameObjectUtil.GetChildComponent<UI2DSprite>(this.gameObject, ObjectName_ResourceIcon, true);
            endlessLevelTipLabel = GameObjectUtil.GetChildComponent<UILabel>(this.gameObject, ObjectName_EndlessLevelTip, true);
            // Replace shader at runtime
            UI2DSprite baseLevelSprite = baseLevelBg.GetComponent<UI2DSprite>();
			GUISpriteUtil.ReplaceUI2DSpriteShader(baseLevelSprite, false);
            popupMarkerSprite = GameObjectUtil.GetChildComponent<UI2DSprite>(this.gameObject, ObjectName_PopMarkerSprite, true);
		}

        // Only TextMesh sizes are recorded; UILabel texts are never resized by AutoFitFOV.
        if (regionNameText)
        {
            _nameTextDefaultCharterSize = regionNameText.characterSize;
        }
        
        if (occupiedPlayerInfoText)
        {
            _occupiedPlayerInfoDefaultCharterSize = occupiedPlayerInfoText.characterSize;
        }
        
        if (playerIcon != null)
        {
            // The icon's parent, not the icon itself, is what DisplayPlayerIcon toggles and what
            // AutoFitFOV scales and moves.
            playerIconNode = playerIcon.transform.parent.gameObject;
            playerIconSpriteRender = playerIcon.GetComponent<SpriteRenderer>();
            playerIconBg = GameObjectUtil.GetChildComponent<SpriteRenderer>(this.gameObject, ObjectName_PlayerIconBg, true);
            
            _playerIconNodeDefaultY = playerIconNode.transform.localPosition.y;
	    	_playerIconNodeDefaultScale = playerIconNode.transform.localScale;
        }
        
        if (baseLevelBg != null)
        {
            _baseLevelNodeDefaultY = baseLevelBg.transform.localPosition.y;
            _baseLevelNodeDefaultScale = baseLevelBg.transform.localScale;
        }

        // Starts with empty texts, which also hides the level background through
        // CheckLevelBgVisible, and with the rematch and player icons hidden.
        SetRegionName(string.Empty);
        SetBaseLevel(string.Empty);
        SetMainPassLevel(string.Empty);
        SetRematchIconDisplay(false);
        
        DisplayPlayerIcon(false);

        // Type-based sprites are applied only in the UI mode; in-game buildings keep their prefab
        // sprite until SetBaseIcon is called.
        if (isIngameGUI == false)
        {
            SetBaseSpriteByType();
        }
    }
    
	/// <summary>
	/// Sets the base image in whichever mode is active; in the UI mode the shader is replaced
	/// again, in its non-gray form, after the sprite changes.
	/// </summary>
	public void SetBaseIcon(Sprite sprite)
	{
		if (baseIcon != null)
		{
			baseIcon.sprite = sprite;
		}
		else if (baseSprite != null)
		{
			baseSprite.sprite2D = sprite;
			
			// Replace shader at runtime
			GUISpriteUtil.ReplaceUI2DSpriteShader(baseSprite, false);
		}
	}
	
	/// <summary>
	/// Skipped for Default, or when the sprite reference set is missing; NPC and MainPassNPC share
	/// one sprite. It also gives the level background its sprite from the same set.
	/// </summary>
	private void SetBaseSpriteByType()
	{
	    if (Type != WorldmapBuildingBaseType.Default && AssetStore.Instance.InGameSpriteRef != null)
        {
            switch (Type)
            {
            case WorldmapBuildingBaseType.Elite:
                SetBaseIcon(AssetStore.Instance.InGameSpriteRef.WorldMap_Npcelite_HQ);
                break;
            case WorldmapBuildingBaseType.MainPassDefence:
                SetBaseIcon(AssetStore.Instance.InGameSpriteRef.WorldMap_NPC_Empty);
                break;
            case WorldmapBuildingBaseType.MainPassNPC:
                SetBaseIcon(AssetStore.Instance.InGameSpriteRef.WorldMap_NPC_HQ);
                break;
            case WorldmapBuildingBaseType.NPC:
                SetBaseIcon(AssetStore.Instance.InGameSpriteRef.WorldMap_NPC_HQ);
                break;
            default:
                break;
            }

            var baseLevelSprite = baseLevelBg.GetComponent<UI2DSprite>();
            if (baseLevelSprite != null)
            {
                baseLevelSprite.sprite2D = AssetStore.Instance.InGameSpriteRef.ingame_icon_MainLine_bg;
                GUISpriteUtil.ReplaceUI2DSpriteShader(baseLevelSprite, false);
            }
        }
    }
	
	/// <summary>
	/// Shows up to three stars for starLevel; the star container is visible only when winCount is
	/// above 0, whatever starLevel is. With animation, the static sprites are hidden and the
	/// animation objects are switched on in a stagger: star 1 at once, star 2 after 0.3 s and star
	/// 3 after 0.6 s. For example, starLevel 2 shows the first animation at once, the second 0.3 s
	/// later, and leaves the third off.
	/// </summary>
	public void SetLevelStar(int starLevel, int winCount, bool useAnimation)
	{		 
		if (starObj != null)
        {
            starObj.gameObject.SetActive(winCount > 0);
            if(starLevel >= 1)
            {                
                if(useAnimation)
                {
                    if (star1Sprite != null)
                    {
                        star1Sprite.gameObject.SetActive(false);
                    }

                    if (star2Sprite != null)
                    {
                        star2Sprite.gameObject.SetActive(false);
                    }

                    if (star3Sprite != null)
                    {
                        star3Sprite.gameObject.SetActive(false);
                    }
                    // Show star animation 
                    if (star1Animation != null && starLevel >= 1)
                    {
                        ShowStar1Animation();
                    }
                    
                    if (star2Animation != null && starLevel >= 2)
                    {
                        Invoke("ShowStar2Animation", 0.3f);
                    }
                    
                    if (star3Animation != null && starLevel >= 3)
                    {
                        Invoke("ShowStar3Animation", 0.6f);
                    }
                }
                // No animation, change star sprite immediately
                else
                {
                    // Without animation, each static star is shown once starLevel reaches its
                    // index and every animation object is turned off; for example, starLevel 2
                    // shows stars 1 and 2 and hides star 3.
                    if (star1Sprite != null)
                    {
                        star1Sprite.gameObject.SetActive(starLevel >= 1);
                    }

                    if (star2Sprite != null)
                    {
                        star2Sprite.gameObject.SetActive(starLevel >= 2);
                    }

                    if (star3Sprite != null)
                    {
                        star3Sprite.gameObject.SetActive(starLevel >= 3);
                    }
                        
                    if (star1Animation != null)
                    {
                        star1Animation.gameObject.SetActive(false);
                    }

                    if (star2Animation != null)
                    {
                        star2Animation.gameObject.SetActive(false);
                    }

                    if (star3Animation != null)
                    {
                        star3Animation.gameObject.SetActive(false);
                    }
                }			
            }
            else
            {
                // A starLevel below 1 hides the static stars only; the animation objects keep
                // their current state.
                if (star1Sprite != null)
                {
                   star1Sprite.gameObject.SetActive(false);
                }		   
		   
                if (star2Sprite != null)
                {
                    star2Sprite.gameObject.SetActive(false);
                }		   
		   
                if (star3Sprite != null)
                {
                    star3Sprite.gameObject.SetActive(false);
                }
            }	
        }
	}
    
    /// <summary>
    /// Called directly by SetLevelStar after its null check; the other two methods are scheduled by
    /// name through Invoke, so renaming them stops the delayed calls without any error.
    /// </summary>
    private void ShowStar1Animation()
    {            
       star1Animation.gameObject.SetActive(true);       
    }
    
    private void ShowStar2Animation()
    {           
        star2Animation.gameObject.SetActive(true);
        
        // CancelInvoke by name also drops any other pending call to this method queued by repeated
        // SetLevelStar calls.
        CancelInvoke("ShowStar2Animation");
    }

    private void ShowStar3Animation()
    {          
        star3Animation.gameObject.SetActive(true);
        CancelInvoke("ShowStar3Animation");
    } 
	
	/// <summary>
	/// Writes only when the text differs; the in-game branch also sets transform.hasChanged, as
	/// AutoFitFOV does after resizing text.
	/// </summary>
	public void SetRegionName(string text)
	{
		if (regionNameText != null)
		{
            if(!string.Equals(regionNameText.text, text))
            {
                regionNameText.text = text;
                regionNameText.gameObject.transform.hasChanged = true;                
            }			
		}
		else if (regionNameLabel != null && !string.Equals(regionNameLabel.text, text))
		{
            regionNameLabel.text = text;
		}
	}
	
	/// <summary>
	/// Applies the same factor on all three axes; for example, 0.5 halves the base image.
	/// </summary>
	public void SetBaseIconScale(float scale)
	{
		if (baseIcon != null)
		{
			baseIcon.transform.localScale = Vector3.one * scale;
		}
		else if (baseSprite != null)
		{
			baseSprite.cachedTransform.localScale = Vector3.one * scale;
		}
	}
	
	////////////////////////////////////////////////////////////
	// Getter & Setters
	////////////////////////////////////////////////////////////
	
	public GameObject GetSocketFlag()
	{
		return socketFlagObject;
	}

    /// <summary>
    /// Every change to a level text re-evaluates the background through CheckLevelBgVisible, so
    /// setting the texts back to empty hides it again.
    /// </summary>
    public void SetBaseLevel(string text)
    {
        if (baseLevelText != null)
        {
            baseLevelText.text = text;
        }
        else if (baseLevelLabel != null)
        {
            baseLevelLabel.text = text;
        }
        CheckLevelBgVisible();
    }

    public void SetMainPassLevel(string text)
    {
        if (mainPassLevelNameText != null)
        {
            mainPassLevelNameText.text = text;
        }
        else if (mainPassLevelNameLabel != null)
        {
            mainPassLevelNameLabel.text = text;
        }
        CheckLevelBgVisible();
    }

    /// <summary>
    /// First works out whether all level text components found are empty, then inverts that, so the
    /// background shows when any of them has text. For example, an empty base level with main pass
    /// level "3" gives all-empty false, so the background is shown; with no level text components
    /// at all it is hidden. The object is only touched when its state actually changes.
    /// </summary>
    protected void CheckLevelBgVisible()
    {
        if(baseLevelBg == null)
        {
            return;
        }

        bool ifVisible = true;
        if (baseLevelText != null)
        {
            ifVisible = ifVisible && string.IsNullOrEmpty(baseLevelText.text);
        }
        if (baseLevelLabel != null)
        {
            ifVisible = ifVisible && string.IsNullOrEmpty(baseLevelLabel.text);
        }
        if (mainPassLevelNameText != null)
        {
            ifVisible = ifVisible && string.IsNullOrEmpty(mainPassLevelNameText.text);
        }
        if (mainPassLevelNameLabel != null)
        {
            ifVisible = ifVisible && string.IsNullOrEmpty(mainPassLevelNameLabel.text);
        }
        
        ifVisible = !ifVisible;

        if (baseLevelBg.activeSelf != ifVisible)
        {
            baseLevelBg.SetActive(ifVisible);
        }
    }

    public void SetOccupiedPlayerInfo(string text)
    {
        if (occupiedPlayerInfoText != null)
        {
            occupiedPlayerInfoText.text = text;
        }
        else if (occupiedPlayerInfoLabel != null)
        {
            occupiedPlayerInfoLabel.text = text;
        }
    }

    /// <summary>
    /// Resizes texts and moves icon nodes from their Awake defaults by the factor (currentFOV /
    /// minFov) raised to each speed, so repeated calls don't compound. Nothing happens when the two
    /// FOVs are equal, when auto scaling is off or when this object is inactive. For example,
    /// currentFOV 60, minFov 30 and textScaleSpeed 1 give a factor of 2, doubling the region name's
    /// character size.
    /// </summary>
    public void AutoFitFOV(float lastFOV, float currentFOV, float minFov, float maxFov)
    {
        if (!this.enableAutoScale || !gameObject.activeSelf)
        {
            return;
        }

        if (lastFOV != currentFOV)
        {
            lastFOV = currentFOV;
            if (regionNameText != null && regionNameText.gameObject.activeSelf)
            {
                // Within 1 of maxFov the region name shrinks to size 0; for example, maxFov 60
                // with currentFOV 59.5 gives 0, while 58 scales normally.
                float size = maxFov - lastFOV < 1.0f ? 0 : _nameTextDefaultCharterSize*Mathf.Pow(currentFOV/minFov, textScaleSpeed);
                regionNameText.characterSize = size;
                regionNameText.gameObject.transform.hasChanged = true;

                // The occupant info is only rescaled while the region name text exists and is
                // active.
                if (occupiedPlayerInfoText)
                {
                    size = _occupiedPlayerInfoDefaultCharterSize*Mathf.Pow(currentFOV/minFov, textScaleSpeed);
                    occupiedPlayerInfoText.characterSize = size;
                    occupiedPlayerInfoText.gameObject.transform.hasChanged = true;
                }                
            }

            if (playerIconNode != null && playerIconScaleSpeed != 0.0f)
            {
                Vector3 localScale = _playerIconNodeDefaultScale * Mathf.Pow(currentFOV/minFov, playerIconScaleSpeed);
                Vector3 localPosition = playerIconNode.transform.localPosition;
                
                // The node shifts by the growth of its y scale times the step: a default y scale
                // of 1, a factor of 2 and a step of 0.5 move it +0.5 from its default y.
                localPosition.y = _playerIconNodeDefaultY + 
                    (localScale.y - _playerIconNodeDefaultScale.y) * playerIconYOffsetStep;
                playerIconNode.transform.localScale = localScale;
                playerIconNode.transform.localPosition = localPosition;
            }
            
            if (baseLevelBg != null && baseLevelScaleSpeed != 0.0f)
            {
                Vector3 localScale = _baseLevelNodeDefaultScale *
                    Mathf.Pow(currentFOV/minFov, baseLevelScaleSpeed);
                Vector3 localPosition = baseLevelBg.transform.localPosition;
                localPosition.y = _baseLevelNodeDefaultY + 
                    (localScale.y - _baseLevelNodeDefaultScale.y) * baseLevelYOffsetStep;
                baseLevelBg.transform.localScale = localScale;
                baseLevelBg.transform.localPosition = localPosition;
            }
        }
    }

    /// <summary>
    /// In-game mode sets the shader's _ColorMode property to 3 for gray or 0 otherwise;
    /// Renderer.material gives this renderer its own material instance, so only this building
    /// changes. UI mode swaps the shader instead, and only once a sprite is set.
    /// </summary>
    public void SetBaseGray(bool isGray)
    {
        if (baseIcon != null)
        {
            baseIcon.material.SetInt("_ColorMode", isGray ? 3 : 0);
        }
        else if (baseSprite != null && baseSprite.sprite2D != null)
        {
            GUISpriteUtil.ReplaceUI2DSpriteShader(baseSprite, isGray);
        }
    }

    /// <summary>
    /// Toggles the icon only when its state differs, in whichever mode is active.
    /// </summary>
    public void SetRematchIconDisplay(bool ifDisplay)
    {
        if (rematchIcon != null)
        {
            if (rematchIcon.gameObject.activeSelf != ifDisplay)
            {
                rematchIcon.gameObject.SetActive(ifDisplay);
            }
        }
        else if (rematchSprite != null)
        {
            if (rematchSprite.cachedGameObject.activeSelf != ifDisplay)
            {
                rematchSprite.cachedGameObject.SetActive(ifDisplay);
            }
        }
    }
    
    /// <summary>
    /// A null icon hides the resource icon but leaves its last sprite assigned; a non-null icon is
    /// assigned and shown.
    /// </summary>
    public void SetResourceIcon(Sprite icon)
    {
        bool visible = icon != null;
        if (resourceIcon != null)
        {
            if (visible)
            {
                resourceIcon.sprite = icon;
            }
            
            if (resourceIcon.gameObject.activeSelf != visible)
            {
                resourceIcon.gameObject.SetActive(visible);
            }
        }
        else if (resourceSprite != null)
        {
            if (visible)
            {
                resourceSprite.sprite2D = icon;
            }
            
            if (resourceSprite.gameObject.activeSelf != visible)
            {
                resourceSprite.gameObject.SetActive(visible);
            }
        }
    }

    /// <summary>
    /// A non-empty url loads the player's texture and uses the player background; an empty url puts
    /// the NPC portrait on the sprite renderer and uses the NPC background. If the url is empty and
    /// there is no sprite renderer, the node is hidden but the background still gets the NPC
    /// sprite.
    /// </summary>
    public void SetPlayerIcon(string url)
    {
        if (playerIcon == null)
        {
            return;
        }
        
        bool displayIcon = false;
        bool isPlayer = false;
        
        if (!string.IsNullOrEmpty(url))
        {
            playerIcon.SetTextureUrl(url);
            
            displayIcon = true;
            isPlayer = true;
        }
        else if (playerIconSpriteRender != null)
        {
            playerIconSpriteRender.sprite = AssetStore.Instance.InGameSpriteRef.WorldMap_PlayerIcon_NPC;
            
            displayIcon = true;
            isPlayer = false;
        }
        
        if (playerIconBg != null)
        {
            Sprite bgSprite = isPlayer ? 
                AssetStore.Instance.InGameSpriteRef.WorldMap_PlayerIcon_PlayerBg :
                AssetStore.Instance.InGameSpriteRef.WorldMap_PlayerIcon_NPCBg;
                
            if (playerIconBg.sprite != bgSprite)
            {
                playerIconBg.sprite = bgSprite;
            }
        }

        DisplayPlayerIcon(displayIcon);
    }
    
    /// <summary>
    /// Guarded on playerIcon because Awake only sets playerIconNode when the icon was found.
    /// </summary>
    public void DisplayPlayerIcon(bool visible)
    {
        if (playerIcon == null)
        {
            return;
        }
        if (visible != playerIconNode.activeSelf)
        {
            playerIconNode.SetActive(visible);
        }
    }

    /// <summary>
    /// Only the UI mode looks up this label, so both tip methods do nothing for in-game buildings.
    /// </summary>
    public void SetEndlessLevelTip(string tip)
    {
        if (endlessLevelTipLabel != null)
        {
            endlessLevelTipLabel.text = tip;
        }
    }
    
    public void SetEndlessLevelTipVisable(bool visable)
    {
        if (endlessLevelTipLabel != null)
        {
            endlessLevelTipLabel.gameObject.SetActive(visable);
        }
    }
    
    /// <summary>
    /// Sets the level text and background directly, without CheckLevelBgVisible; a later
    /// SetBaseLevel or SetMainPassLevel recomputes the background from the texts.
    /// </summary>
    public void SetBaseLevelVisable(bool visable)
    {
        if (baseLevelText != null)
        {
            baseLevelText.gameObject.SetActive(visable);
        }
        if (baseLevelLabel != null)
        {
            baseLevelLabel.gameObject.SetActive(visable);
        }
        if (baseLevelBg != null)
        {
            baseLevelBg.gameObject.SetActive(visable);
        }
    }
    
    /// <summary>
    /// A marker type with no mapped sprite hides the marker node. The sprite goes to whichever
    /// marker component Awake found, and the UI one also gets the shader replacement.
    /// </summary>
    public void SetPopupMarkerIcon(WorldmapBuildingPopMarkerType popType)
    {
        Sprite sprite = GetPopupMarkerSprite(popType);
        bool visible = sprite != null;

        if (popupMarkerNode == null)
        {
            return;
        }
        
        if (popupMarkerNode.activeSelf != visible)
        {
            popupMarkerNode.SetActive(visible);
        }
        
        if (visible)
        {
            if (popupMarkerSprite != null)
            {
                popupMarkerSprite.sprite2D = sprite;
                GUISpriteUtil.ReplaceUI2DSpriteShader(popupMarkerSprite, false);
            }
            else if (popupMarkerSpriteRender != null)
            {
                popupMarkerSpriteRender.sprite = sprite;
            }
        }
    }
    
    /// <summary>
    /// Only Recommend, New and Lost map to sprites; any other value returns null, which
    /// SetPopupMarkerIcon treats as hidden.
    /// </summary>
    protected Sprite GetPopupMarkerSprite(WorldmapBuildingPopMarkerType popType)
    {
        Sprite sprite = null;
        switch (popType)
        {
            case WorldmapBuildingPopMarkerType.Recommend:
                sprite = AssetStore.Instance.InGameSpriteRef.WorldMap_PopupMarker_Recommend;
                break;
            case WorldmapBuildingPopMarkerType.New:
                sprite = AssetStore.Instance.InGameSpriteRef.WorldMap_PopupMarker_New;
                break;
            case WorldmapBuildingPopMarkerType.Lost:
                sprite = AssetStore.Instance.InGameSpriteRef.WorldMap_PopupMarker_Lost;
                break;
        }

        return sprite;
    }
}
