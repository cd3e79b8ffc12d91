/*
 * Fills one row of a battle log list from a BattleLogData. The row gets an icon sprite picked by
 * log type and resource type, a lost marker, a diamond reward marker, a localized title, and a
 * formatted time with a "new" label. SetListBetterData is the list's entry point. It calls
 * SetLogInfo with a light or dark background chosen by row parity, then shows bgDark only on the
 * row whose index matches the currently clicked battle log item. islandID, logType and newLog keep
 * the last data applied, so other code can read them back.
 */
using UnityEngine;


public class BattleLogItem : MonoBehaviour , IListBetterView
{
    public UI2DSprite 	    iconMain;
    public UISprite 		iconSub;
    public UISprite 		iconDiamond;
    public UISprite 		bgLight;
	public UISprite			bgDark;
	public UISprite			spriteArrow;
    public UILabel 		    lableName;
    public UILabel			lableTime;
	public UILabel			labelNew;
	public UIButton			button;
	
	/// <summary>
	/// Overwritten from the log data on each SetLogInfo call that has data.
	/// </summary>
	public int			islandID;
	
	private EBattleLogType	logType;
	private bool			battleLost;
	private bool			newLog;

	public bool NewLog
	{
		get
		{
			return newLog;
		}
	}

	public EBattleLogType LogType
	{
		get
		{
			return logType;
		}
	}

	/// <summary>
	/// Null data returns at once, so the row keeps whatever it showed before. bgLight is toggled
	/// only when both backgrounds are assigned; bgDark itself is left to SetListBetterData.
	/// </summary>
	public void SetLogInfo(BattleLogData itemData, bool darkBackground)
    {
        if(itemData == null) return;
		
		islandID = itemData.islandID;
		logType = itemData.logType;
		
		// A battle time later than the current server time only logs a warning; the row is still
		// filled.
		if (OnlineClient.Instance.GetServerTime() < itemData.battleServerTime)
		{
			WICore.GeneralWarning(string.Format("[dev1]Battle log time error: current time {0}, battle time {1}", OnlineClient.Instance.GetServerTime(), itemData.battleServerTime));
		}
		
		battleLost = itemData.battleResult == EBattleResult.BattleResult_Lost;
        newLog = itemData.newLog;

        if(bgLight != null && bgDark != null)
        {
			bgLight.gameObject.SetActive(!darkBackground);
		}

		if(iconMain != null)
		{
			iconMain.sprite2D = GetBattleLogIconName(logType, itemData.resourceType);
            // When the platform asks for shader replacement, the icon gets a material built with
            // the sprite's separate alpha texture. If no alpha texture is found, it only logs and
            // keeps the existing material.
            if (RalteRiaPlatform.ShouldReplaceSpriteShaderForAndroid())
            {
                Texture2D alphaTexture = RalteRiaPlatform.spriteToAlphaTexture.GetAlphaTexture(iconMain.sprite2D);
                if (alphaTexture != null)
                {
                    iconMain.material = RalteRiaPlatform.GetAndroidSpecificMaterialByShader("RalteRia/Sprites/SeperateAlpha", alphaTexture);
                }
                else
                {
                    WICore.GeneralLog("BattleLogItem Alpha texture not found.");
                }
            }
		}
		
		
		if(iconSub != null)
		{
			// Whether the marker shows depends only on battleLost. Endless level logs always get
			// the exclamation sprite name, but it stays hidden unless the battle was lost.
			bool iconFlag = battleLost;
			string cellName = battleLost ? "icon_res_fork" : "icon_res_Exclamation";
			
			if (logType == EBattleLogType.BattleLog_EndlessLevel ) {
				cellName = "icon_res_Exclamation";
			}
			
			
			iconSub.spriteName = cellName;
			iconSub.gameObject.SetActive(iconFlag);
		}
		
		if(iconDiamond != null)
		{
			// The marker shows only while rewards are unclaimed and rewardDiamondCount is above
			// zero, so an unclaimed count of 0 still hides it.
			iconDiamond.spriteName = "icon_res_diamond";
			
			//If player had got rewards then icon diamond invisible
			iconDiamond.gameObject.SetActive(itemData.hasGotRewards ? false : itemData.rewardDiamondCount > 0 ? true : false);
		}
		
		// Log types not matched below leave the title empty.
		string name = string.Empty;
		
		if (logType == EBattleLogType.BattleLog_Home)
		{
			name = battleLost ? L10NUtil.YouLostBase : L10NUtil.BaseWasAttacked;
		} 
		else if (logType == EBattleLogType.BattleLog_Outpost)
		{
			name = battleLost ? L10NUtil.YouLostOutpost : L10NUtil.OutpostWasAttacked;		
		} 
		else if (logType == EBattleLogType.BattleLog_EndlessLevel)
		{
			name = L10NUtil.EndlessLevel;
		}
		else if (logType == EBattleLogType.BattleLog_NPCBase || logType == EBattleLogType.BattleLog_PlayerBase)
		{
			name = L10NUtil.EmpireAttackedYou;
		}
		
		if(lableName != null)
		{
			lableName.text = name;            
			if (battleLost)
			{
                // Bug#25494 - lost battles show the title in black
				lableName.effectStyle = UILabel.Effect.None;
                lableName.color = Color.black;
			}
		}
		
		if(lableTime != null)
		{
			lableTime.text = DateTimeUtil.ConvertDateTimeFormat(itemData.battleServerTime, true);		
			// labelNew gets text only for new logs, but its enabled state follows newLog either
			// way, so an old log hides it.
			if (itemData.newLog)	
			{
				labelNew.text = L10NUtil.New;
			}
			
			labelNew.enabled = itemData.newLog;
		}
    }

	/// <summary>
	/// Returns the sprite itself rather than a name. It gives null when the in-game sprite
	/// references are not loaded, when an outpost's resource is not wood, stone or metal, or when
	/// the type is unmatched.
	/// </summary>
	public Sprite GetBattleLogIconName( EBattleLogType type, EResourceType resType)
	{
		if (AssetStore.Instance.InGameSpriteRef == null)
		{
			return null;
		}

		if (type == EBattleLogType.BattleLog_Home)
		{
			return AssetStore.Instance.InGameSpriteRef.WorldMap_Player_HOME;
		}
		else if (type == EBattleLogType.BattleLog_Outpost)
		{
			if( resType == EResourceType.Wood )
				return AssetStore.Instance.InGameSpriteRef.WorldMap_Wood_HQ;
			else if(resType ==  EResourceType.Stone)
				return AssetStore.Instance.InGameSpriteRef.WorldMap_Stone_HQ;
			else if(resType ==  EResourceType.Metal)
				return AssetStore.Instance.InGameSpriteRef.WorldMap_Metal_HQ;
		}
		else if (type == EBattleLogType.BattleLog_EndlessLevel)
		{
			return AssetStore.Instance.InGameSpriteRef.WorldMap_Npcinf_HQ;
		}
		else if (type == EBattleLogType.BattleLog_NPCBase)
		{
			return AssetStore.Instance.InGameSpriteRef.WorldMap_NPC_HQ;
		}
		else if (type == EBattleLogType.BattleLog_PlayerBase)
		{
			return AssetStore.Instance.InGameSpriteRef.WorldMap_Player_HQ;
		}

		return null;
	}
	
	
	#region IListBetterView
    public bool SetListBetterData(IListBetterData data, int index)
    {
		// Even indices pass darkBackground as true and so hide bgLight. For example, rows 0, 2 and
		// 4 hide it and row 3 shows it.
		SetLogInfo((BattleLogData)data, index % 2 == 0);
        
        if( GUIManager.Instance.GUIModulesController != null && bgDark != null)
        {

        	// bgDark is active only for the clicked index, whatever the row parity. The method
        	// returns true in every case.
        	if( index == GUIManager.Instance.GUIModulesController.GetCurrentClickedBattleLogItemIndex())
        	{
        		bgDark.gameObject.SetActive(true);
        	}
         	else
         		 bgDark.gameObject.SetActive(false);
        }
        
        return true;
    }
	
	/// <summary>
	/// Filled on the first GetCacheTransform call and reused after that.
	/// </summary>
	private Transform cachedTransform;


	public Transform GetCacheTransform()
	{
		if(cachedTransform == null)
		{
			cachedTransform = gameObject.transform;	
		}
		
		return cachedTransform;
	}

	#endregion
}
