using System;
using System.Collections.Generic;

/// <summary>
/// Logical Drop Lottery Opportunity Data
/// Client database
/// </summary>
public class LogicalDropLotteryBoxData
{
	private int lotteryOpportunityID;
	private List<LotteryBoxResourceItem> resourcePrizePool = new List<LotteryBoxResourceItem>();
	
	/// <summary>
	/// Reads box_id and resource_list straight away, so a null message throws here.
	/// </summary>
	public LogicalDropLotteryBoxData(msg.DropLotteryBox inLotteryOpportunity)
	{
		lotteryOpportunityID = inLotteryOpportunity.box_id;
		InitDropLotteryOpportunityPrizePool(inLotteryOpportunity.resource_list);
	}
	
	public void InitDropLotteryOpportunityPrizePool(List<msg.DropLotteryResource> inResourceList)
	{
		// A null list is logged and leaves the pool empty, so the object still exists with a valid
		// ID.
		if(inResourceList == null)
		{
			WICore.InternalError("Drop Lottery Box Resources is Null");
			return;
		}
		
		for(int i = 0; i < inResourceList.Count; ++i)
		{
			int resID = inResourceList[i].id;
			long resNum = inResourceList[i].resource.res_num;
			int resType = inResourceList[i].resource.res_type;
			
			EResourceType resTypeEnum = EResourceType.None;
			// When the parse fails, the error is logged but the item is still added, using
			// whatever value the parse put in resTypeEnum.
			if(!LogicalTypes.TryParseIntToResourceEnum(resType, out resTypeEnum))
			{
				WICore.InternalError("Lottery Box Res Type Parse Error");
			}
			
			// Items are kept in message order, and duplicate IDs are not merged.
			LotteryBoxResourceItem aLotteryBoxaLottery = new LotteryBoxResourceItem(resID, resTypeEnum, resNum);
			resourcePrizePool.Add(aLotteryBoxaLottery);
		}
	}

	// Get Drop Lottery Opportunity ID for Server Log
	public int GetDropLotteryOpportunityID()
	{
		return lotteryOpportunityID;
	}

	// Get Prize Pool List For XML Logical Data
	public List<LotteryBoxResourceItem> GetResourcePrizePool()
	{
		// Returns the live list, so changes made by callers change this pool.
		return resourcePrizePool;
	}

	// Get Prize Pool Resource Count for Database Process
	public int GetPrizePoolResourceCount()
	{
		return resourcePrizePool.Count;
	}
}

/// <summary>
/// Holds one prize in the pool: its ID, resource type and amount. The amount stays a long, unlike
/// the int fields in island rewards.
/// </summary>
public class LotteryBoxResourceItem
{
	// Lottery Padge ID
	public int resID;
	// Lottery Resource Type
	public EResourceType resType;
	// Lottery Resource Quantity
	public long resNum;
	
	public LotteryBoxResourceItem(int inResID, EResourceType inType, long inResNum)
	{
		resID = inResID;
		resType = inType;
		resNum = inResNum;
	}
}

/// <summary>
/// Logical Lottery Box Result Data
/// Client database
/// </summary>
public class LotteryBoxResultData
{
	private int lotteryOpportunityID;
	private int winTreasureID;

	private EResourceType winTreasureType;
	private long winTreasureQuantity;

	/// <summary>
	/// Type and quantity stay at their defaults, the first enum value and 0, until
	/// SetLotteryTreasureResult is called.
	/// </summary>
	public LotteryBoxResultData(int inLotteryOpportunityID, int inWinTreasureID)
	{
		lotteryOpportunityID = inLotteryOpportunityID;
		winTreasureID = inWinTreasureID;
	}

	// Get Lottery Opportunity ID for Server Log
	public int GetLotteryOpportunityID()
	{
		return lotteryOpportunityID;
	}

	// Get Win Treasure ID for Lottery Result Badge Win Process
	public int GetWinTreasureID()
	{
		return winTreasureID;
	}

	// Set Lottery Treasure Result for Treasure Win Show
	public void SetLotteryTreasureResult(EResourceType treasureType, long treasureQuantity)
	{
		winTreasureType = treasureType;
		winTreasureQuantity = treasureQuantity;
	}

	// Get Win Treasure Type for Lottery Result Show
	public EResourceType GetWinTreasureType()
	{
		return winTreasureType;
	}

	// Get Win Treasure Quantity for Lottery Result Show
	public long GetWinTreasureQuantity()
	{
		return winTreasureQuantity;
	}
}
