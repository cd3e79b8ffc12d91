/*
 * Gathers the data for one battle: target island, opponent, rewards, seed and ids, unit lists,
 * lottery-box drops and PVE drops. Setters fill it from server message objects. They create the
 * island, reward and opponent holders when absent, so these are non-null after their setter runs,
 * even if the message part was null. Lottery data must be loaded in order: SetDropLotteryBoxes
 * loads boxes and clears old results. Then SetCurrentLotteryBoxResult or SetBuyAllLotteryBoxResult
 * look up prizes in those boxes and append results. PVE drop setup looks up each dropped item in
 * LogicalData to get its display fields.
 */
using System.Collections.Generic;

public class LogicalBattleInfo
{
    public WorldMapObject IslandInfo;
    public LogicalIslandReward VictoryReward;
    public LogicalIslandReward ChangeToGetReward;
    public LogicalBattlePlayerInfo OpponentInfo;
    public int RandSeed;
    public int BattleId;
    public byte[] ResourceIslandKey;
    public int OutputFrameDetailsFlag;
    public List<LogicalDefenderHeroInfo>   defenderHeroes;
	public List<LogicalAttackUnitInfo>     AttackUnits;
    public List<LogicalBattleBuffer>       BattleBuffers;
    public List<LogicalDefenderSoldierInfo>DefenderSoldiers;

	public List<msg.StarRatingDesc> StarQuestList;

    public int RewardVictoryPoint;
    public int ChanceToGetVictoryPoint;

    public bool IsAttackable = true;

	/// <summary>
	/// DropLotteryBoxes is not created here, so the lottery lookup methods need SetDropLotteryBoxes
	/// to run first.
	/// </summary>
	public LogicalBattleInfo()
	{
		defenderHeroes  = new List<LogicalDefenderHeroInfo>();
		AttackUnits     = new List<LogicalAttackUnitInfo>();
        BattleBuffers   = new List<LogicalBattleBuffer>();
        DefenderSoldiers = new List<LogicalDefenderSoldierInfo>();
        lotteryBoxResultList = new List<LotteryBoxResultData>();
        pveBattleDropItems = new List<DropItemInfo>();
	}

	/// <summary>
	/// The island holder comes from the object pool if absent. Parsed data is copied into it with
	/// SetData, so the same object is reused. If parsing returns null, the island keeps its earlier
	/// data.
	/// </summary>
	public void SetIslandInfo(int islandId, msg.BattlePlayerInfo info,int resourceIslandLevel)
	{
        if(IslandInfo == null)
        {
            IslandInfo =CommonObjectPool.SpawnObject<WorldMapObject>(); 
		}

        WorldMapObject islandInfoData = LogicalWorld.Instance.TheWorldMap.ParseWorldMapDataItem(info,islandId,resourceIslandLevel);
		if(islandInfoData != null)
		{            
			IslandInfo.SetData(islandInfoData);
		}
	}

    /// <summary>
    /// Creates the holder even when jsonString is null; a null string leaves LevelJson unchanged.
    /// </summary>
    public void SetIslandBuildingInfoJson(string jsonString)
    {
        if (IslandInfo == null)
        {
            IslandInfo = CommonObjectPool.SpawnObject<WorldMapObject>();
        }
        if (jsonString == null)
        {
            return;
        }

        IslandInfo.LevelJson = jsonString;
    }

    /// <summary>
    /// Creates the holder with new rather than through the object pool used by the two setters
    /// above.
    /// </summary>
    public void SetIslandBuildingData(LogicalMap targetMapData)
    {
        if (IslandInfo == null)
        {
            IslandInfo = new WorldMapObject();
        }
        IslandInfo.TargetMapData = targetMapData;
    }

	/// <summary>
	/// VictoryReward exists after any call; a null list leaves its earlier contents unchanged.
	/// </summary>
	public void  SetVictoryReward(List<msg.Resource> resources)
	{
        if (VictoryReward == null)
        {
            VictoryReward = new LogicalIslandReward();
        }
		if(resources == null)
		{
			return;
		}

        SetReward(resources, VictoryReward);
		
	}

	public void SetChangeToGetReward(List<msg.Resource> resources)
	{
        if (ChangeToGetReward == null)
        {
            ChangeToGetReward = new LogicalIslandReward();
        }
		if(resources == null)
		{
			return;
		}

		SetReward(resources,ChangeToGetReward);
	}

    /// <summary>
    /// Writes into the given holder in place through UpdateData.
    /// </summary>
    protected void SetReward(List<msg.Resource> resources, LogicalIslandReward rewardTarget)
    {
        LogicalIslandReward outVictoryReward = rewardTarget;
        outVictoryReward.UpdateData(resources);
        
    }

	public void SetRandSeed(int randSeed)
	{
		RandSeed = randSeed;
	}

	public void SetBattleId(int battleId)
	{
		BattleId = battleId;
	}
    public void SetResourceIslandKey(byte[] key)
    {
        ResourceIslandKey = key;
    }
    public void SetOutputFrameDetailsFlag(int outputFrameDetailsFlag)
    {
        OutputFrameDetailsFlag = outputFrameDetailsFlag;
    }
	/// <summary>
	/// A null playerInfo clears the opponent fields but keeps the OpponentInfo object.
	/// </summary>
	public void SetOpponentInfo(msg.BattlePlayerInfo playerInfo)
	{
        if(OpponentInfo == null)
        {
            OpponentInfo = new LogicalBattlePlayerInfo();
        }

		if(playerInfo == null)
		{
			OpponentInfo.PlayerOpenId = null;
			OpponentInfo.Nickname = null;
			OpponentInfo.PortraitUrl = null;
			OpponentInfo.VictoryPoint = 0;
			OpponentInfo.Exp =0;
			OpponentInfo.Level = 0;
			return;
		}
        byte[] openIdBytes = playerInfo.player_openid;
        // The open id arrives as UTF-8 bytes and is stored as a string.
        OpponentInfo.PlayerOpenId = WIStringUtility.Utf8BytesToString(ref openIdBytes);
		OpponentInfo.Nickname = playerInfo.nickname;
		OpponentInfo.PortraitUrl = playerInfo.portait_url;
		OpponentInfo.VictoryPoint = playerInfo.victory_point;
		OpponentInfo.Exp  = playerInfo.exp;
		OpponentInfo.Level = OperationUtil.GetPlayerLevelByExperience(playerInfo.exp);
	}

    public void SetIsAttackable(bool attackable)
    {
        IsAttackable = attackable;
    }

    public void SetRewardVictoryPoint(int victoryPoint)
    {
        RewardVictoryPoint = victoryPoint;
    }
    public bool HasChanceToGetExtraVictoryPoint = false;
    /// <summary>
    /// Worked values: -1 gives flag false and 0; 0 gives flag true and 0; 5 gives flag true and 5.
    /// </summary>
    public void SetChanceToGetVictoryPoint(int victoryPoint)
    {
        //-1 means removes the field from protocol, do not display related UI
        HasChanceToGetExtraVictoryPoint = true;
        if (victoryPoint < 0)
        {
            HasChanceToGetExtraVictoryPoint = false;
            victoryPoint = 0;
        }

        ChanceToGetVictoryPoint = victoryPoint;
    }

    //lottery treasure
    private List<LogicalDropLotteryBoxData> DropLotteryBoxes;
    private LotteryBoxResultData curLotteryBoxResult;
    private List<LotteryBoxResultData> lotteryBoxResultList;
    private bool isRecievedLotteryResult;

    /// <summary>
    /// Clears earlier lottery results first and builds a new box list on each call. Null or empty
    /// input leaves an empty list and logs a warning.
    /// </summary>
    public void SetDropLotteryBoxes(List<msg.DropLotteryBox> inDropLotteryBoxes)
    {
        lotteryBoxResultList.Clear();

        DropLotteryBoxes = new List<LogicalDropLotteryBoxData>();
        if (inDropLotteryBoxes != null && inDropLotteryBoxes.Count > 0)
        {
            for (int boxIndex = 0; boxIndex < inDropLotteryBoxes.Count; boxIndex++)
            {
                LogicalDropLotteryBoxData dropLotteryBoxesData = new LogicalDropLotteryBoxData(inDropLotteryBoxes[boxIndex]);
                DropLotteryBoxes.Add(dropLotteryBoxesData);
            }
        }
        else
        {
            WICore.InternalWarning("Rowan:SetDropLotteryBoxes warning , DropLotteryBoxes from server is Null , buy if in scout mode ignore this warning");
        }
    }

    /// <summary>
    /// Returns 0 when boxes were never loaded or the list is empty.
    /// </summary>
    public int GetDropLotteryBoxesCount()
    {
        if (DropLotteryBoxes != null && DropLotteryBoxes.Count > 0)
        {
            return DropLotteryBoxes.Count;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Returns the live list, not a copy. Before SetDropLotteryBoxes it logs an error and returns
    /// null.
    /// </summary>
    public List<LogicalDropLotteryBoxData> GetDropLotteryBoxes()
    {
        if (DropLotteryBoxes != null)
        {
            return DropLotteryBoxes;
        }
        else
        {
            WICore.InternalError("GetDropLotteryBoxes Failed");
            return null;
        }
    }

    /// <summary>
    /// Builds the current result and searches the box whose opportunity id matches for prize
    /// entries whose resID equals the winning id. Each matching entry sets the type and amount and
    /// appends the result. The received flag is set even when nothing matched.
    /// </summary>
    public void SetCurrentLotteryBoxResult(int inLotteryOpportunityID, int inWinTreasureID)
    {
        curLotteryBoxResult = new LotteryBoxResultData(inLotteryOpportunityID,inWinTreasureID);
        for (int boxIndex = 0; boxIndex < DropLotteryBoxes.Count; boxIndex++)
        {
            if (inLotteryOpportunityID == DropLotteryBoxes[boxIndex].GetDropLotteryOpportunityID())
            {
                for (int resourceIDIndex = 0; resourceIDIndex < DropLotteryBoxes[boxIndex].GetResourcePrizePool().Count; resourceIDIndex++)
                {
                    if (DropLotteryBoxes[boxIndex].GetResourcePrizePool()[resourceIDIndex].resID == inWinTreasureID)
                    {
                        EResourceType type = DropLotteryBoxes[boxIndex].GetResourcePrizePool()[resourceIDIndex].resType;
                        long num = DropLotteryBoxes[boxIndex].GetResourcePrizePool()[resourceIDIndex].resNum;
                        curLotteryBoxResult.SetLotteryTreasureResult(type, num);
                        lotteryBoxResultList.Add(curLotteryBoxResult);
                    }
                }
            }
        }
        isRecievedLotteryResult = true;
    }

    /// <summary>
    /// Appends one result per prize in the matching box. It does not change the current result or
    /// the received flag.
    /// </summary>
    public void SetBuyAllLotteryBoxResult(int inLotteryOpportunityID)
    {
        for (int boxIndex = 0; boxIndex < DropLotteryBoxes.Count; boxIndex++)
        {
            if (inLotteryOpportunityID == DropLotteryBoxes[boxIndex].GetDropLotteryOpportunityID())
            {
                for (int resourceIDIndex = 0; resourceIDIndex < DropLotteryBoxes[boxIndex].GetResourcePrizePool().Count; resourceIDIndex++)
                {
                    int resourceId = DropLotteryBoxes[boxIndex].GetResourcePrizePool()[resourceIDIndex].resID;
                    EResourceType type = DropLotteryBoxes[boxIndex].GetResourcePrizePool()[resourceIDIndex].resType;
                    long num = DropLotteryBoxes[boxIndex].GetResourcePrizePool()[resourceIDIndex].resNum;
                    LotteryBoxResultData tempData = new LotteryBoxResultData(inLotteryOpportunityID,resourceId);
                    tempData.SetLotteryTreasureResult(type, num);
                    lotteryBoxResultList.Add(tempData);
                }
            }
        }
    }

    public LotteryBoxResultData GetCurrentLotteryBoxResult()
    {
        return curLotteryBoxResult;
    }

    public bool IsRecievedLotteryResult()
    {
        return isRecievedLotteryResult;
    }

    public void ResetRecievedLotteryResult()
    {
        isRecievedLotteryResult = false;
    }

    public List<LotteryBoxResultData> GetLotteryBoxResultList()
    {
        return lotteryBoxResultList;
    }

    //PVE Battle Drop
    private int pveBattleDropCurrency;
    private List<DropItemInfo> pveBattleDropItems;

    /// <summary>
    /// A null pveDrop leaves earlier currency and items unchanged. Each dropped item's data id is
    /// looked up for picture, name, price and description, and drop_items is read without a null
    /// check.
    /// </summary>
    public void SetPVEBattleDropData(msg.PVEDrop pveDrop)
    {
        if (pveDrop != null)
        {
            pveBattleDropCurrency = pveDrop.drop_currency;
            if (pveBattleDropItems != null && pveBattleDropItems.Count > 0)
            {
                pveBattleDropItems.Clear();
            }
            for (int index = 0; index < pveDrop.drop_items.Count; index++)
            {
                msg.BagItem bagItem = pveDrop.drop_items[index];
                LogicalPropBaseData logicalPropBaseData = LogicalData.GetPropBaseDataByID(bagItem.data);
                DropItemInfo temp = new DropItemInfo(bagItem.data, bagItem.num, 
                    logicalPropBaseData.PicStr, logicalPropBaseData.NameTID, logicalPropBaseData.SalePrice, logicalPropBaseData.Description);
                pveBattleDropItems.Add(temp);
            }
        }
    }

    public int GetPVEBattleDropCurrency()
    {
        return pveBattleDropCurrency;
    }

    public List<DropItemInfo> GetPVEBattleDropItemList()
    {
        return pveBattleDropItems;
    }

    #region activity infos

    /// <summary>
    /// Activity buff factors are stored here only; nothing in this class reads them.
    /// </summary>
    public int ActivityRewardBuffFactor = 0;
    private int activityPVEDropBuffFactor = 0;

    public int ActivityPVEDropBuffFactor
    {
        get { return activityPVEDropBuffFactor; }
        set { activityPVEDropBuffFactor = value; }
    }

    #endregion
}
