/*
 * Wraps one soldier type with either a ResearchInfo, for a regular troop, or a hero level and
 * recruited flag, for a hero, and answers questions about level, stats, cost and lock state by
 * checking whether researchInfo is null. Hero stats come from DataManager hero info through
 * HeroNumericalUtils; troop stats come from soldierData at the research level.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This class is used only defined in TroopInfoUtil file
/// </summary>
public class TroopInfo
{
	public LogicalSoldierData soldierData;
	public int heroLevel;
	public bool hasBeenRecruited;
	public ResearchInfo researchInfo;

	public TroopInfo(LogicalSoldierData data, int level = 0, bool recruited = false, ResearchInfo info = null)
	{
		soldierData = data;
		heroLevel = level;
		hasBeenRecruited = recruited;
		researchInfo = info;
	}

	/// <summary>
	/// The constructor's defaults leave researchInfo null, so a TroopInfo built with only data
	/// counts as a hero.
	/// </summary>
	public bool IsHeroInfo()
	{
		return (null == researchInfo);
	}

	public EUnitTypeID GetUnitTypeID()
	{
		if (soldierData != null) {
			return (EUnitTypeID)soldierData.TypeID;
		}
		return EUnitTypeID.None;
	}

	public int GetLevel()
	{
		if (researchInfo == null) {
			return heroLevel;
		}
		return researchInfo.CurrentLevel;
	}

	/// <summary>
	/// Both branches need a non-null soldierData, which GetUnitTypeID does not require; a hero is
	/// looked up by the soldier's TypeID.
	/// </summary>
	public int GetHitPoints()
	{
		if (researchInfo == null) {
			HeroInfo heroInfo = DataManager.Instance.GetHeroInfoByID(soldierData.TypeID);
			return HeroNumericalUtils.GetHeroHitPoints(heroInfo);
		}
		return soldierData.GetHitPoints(researchInfo.CurrentLevel);
	}

	public int GetDamage()
	{
		if (researchInfo == null) {
			HeroInfo heroInfo = DataManager.Instance.GetHeroInfoByID(soldierData.TypeID);
			return HeroNumericalUtils.GetHeroDamage(heroInfo);
		}
		return soldierData.GetDamage(researchInfo.CurrentLevel);
	}

	public int GetTrainingCost()
	{
		return OperationUtil.GetTrainGoldForSoldier((EUnitTypeID)(soldierData.TypeID), 1);
	}

	public int GetTrainingTime()
	{
		return OperationUtil.GetTrainTimeForSoldier((EUnitTypeID)(soldierData.TypeID), 1);
	}

	/// <summary>
	/// Heroes depend only on the recruited flag. Troops are always unlocked in Replay mode;
	/// otherwise the town hall level must be at least the unlock level. A troop with no soldierData
	/// counts as unlocked.
	/// </summary>
	public bool IsUnlocked()
	{
		if (researchInfo == null) {
			return hasBeenRecruited;
		}
		if (soldierData != null) {
			if (LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Replay) {
				return true;
			}
			return (DataManager.Instance.GetTownHallLevel() >= soldierData.GetUnlockTownHallLevel());
		}
		return true;
	}
	
	/// <summary>
	/// True when any transporter carries this soldier type; a null or empty list gives false.
	/// </summary>
	public bool IsProduced()
	{
		List<TransporterInfo> list = DataManager.Instance.GetTransporterInfoList();
		if (list != null) {
			for (int i = 0; i < list.Count; ++i) {
				if ((int)list[i].TroopData.SoldierType == soldierData.TypeID) {
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Follows the same branches as IsUnlocked: hero text, then the required town hall level, then
	/// an empty string.
	/// </summary>
	public string GetLockedDescription()
	{
		if (researchInfo == null) {
			return L10NUtil.GetText("TID_HERO_NOT_RECRUITED");
		}
		if (soldierData != null) {
			return L10NUtil.GetRequiredTownMallLevel(soldierData.GetUnlockTownHallLevel());
		}
		return string.Empty;
	}
}
