/*
 * Builds display text by fetching a localized template for a text-id key from
 * WILocalizationResources.Wording and filling placeholder tokens such as <number>, <item> or
 * <name> with caller values. Most members take one step: a property or method fetches one template
 * and runs string.Replace on it. Some methods first map a numeric resource type, an enum value or
 * an error code to a key, and others build multi-line tips or duration text from several lookups.
 * GetTimeString is the shared duration formatter behind the time-ago, login and free-time
 * messages. The only stored state is a lazily cached multiply-format template, so every other
 * member looks its text up again on each call, and the switch-based mapping methods return an
 * empty string for values they don't list.
 */
using System;
using System.Collections.Generic;
using msg;

public static class L10NUtil
{
	/// <summary>
	/// Holds the TID_NUMBER_MULTIPLY template once GetNumberMultiplyFormat(string) has fetched it;
	/// it stays null until then, and nothing in this class clears it afterwards.
	/// </summary>
	private static string NumberMultiplyFormat = null;

	/// <summary>
	/// The base lookup that almost every other member goes through; it passes the key straight to
	/// the wording source with no prefix or fallback.
	/// </summary>
	public static string GetText(string tid)
	{
		return WILocalizationResources.Wording.GetText(tid);
	}

	/// <summary>
	/// The default of -1 means "leave this placeholder alone", so a caller can't substitute the
	/// real value -1; for example, (key, 5) fills &lt;firstNumber&gt; with "5" and leaves any
	/// &lt;secondNumber&gt; token in the text.
	/// </summary>
	public static string GetHeroSkillDescriptionStr(string descriptionStr, int firstNum = -1, int secondNum = -1)
	{
		string result = WILocalizationResources.Wording.GetText(descriptionStr);
		// Each token is replaced only when its argument differs from the sentinel, so the two
		// numbers can be supplied independently of each other.
		if (firstNum != -1)
		{
			result = result.Replace("<firstNumber>", firstNum.ToString());
		}
		if (secondNum != -1)
		{
			result = result.Replace("<secondNumber>", secondNum.ToString());
		}
		return result;
	}

	/// <summary>
	/// Builds the key by prefixing the argument, so the tid "X" is looked up as "TID_BAG_PROP_X";
	/// the caller passes only the suffix.
	/// </summary>
	public static string GetPropText(string tid)
	{
		return WILocalizationResources.Wording.GetText("TID_BAG_PROP_" + tid);
	}

	/// <summary>
	/// Picks the unit by magnitude: below 1000 the plain integer, below 10000 thousands, and
	/// anything else in ten-thousands; for example, 2500 gives "2.5" followed by the TID_Thousand
	/// text, and 35000 gives "3.5" followed by TID_TenThousand.
	/// </summary>
	public static string GetNumChineseStr(int num)
	{
		if (num < 1000)
		{
			return num.ToString();
		}
		// Because float division keeps the fraction, the amount is not rounded: 1234 gives "1.234"
		// plus the unit text. Negative numbers fall into the first branch.
		if (num >= 1000 && num < 10000)
		{
			return (float)num / 1000f + GetText("TID_Thousand");
		}
		return (float)num / 10000f + GetText("TID_TenThousand");
	}

	/// <summary>
	/// Appends a number drawn from WICore.RandomNumberGenerator with bounds 1 and maxRandomIndex to
	/// the prefix, so the lookup key looks like prefix + "2"; the prefix must match the numbered
	/// keys exactly.
	/// </summary>
	public static string GetRandomText(string tidPrex, int maxRandomIndex)
	{
		return WILocalizationResources.Wording.GetText(tidPrex + WICore.RandomNumberGenerator.Next(1, maxRandomIndex).ToString());
	}

	/// <summary>
	/// Only the &lt;number&gt; token is filled, and the replacement string is inserted as given,
	/// with no number formatting.
	/// </summary>
	public static string GetReplacedText(string tid, string replaceStr)
	{
		string text = WILocalizationResources.Wording.GetText(tid);
		return text.Replace("<number>", replaceStr);
	}

	public static string GetLevelNum(int lvl)
	{
		string text = GetText("TID_LEVEL_NUM");
		return text.Replace("<number>", lvl.ToString());
	}

	public static string GetChapter(int num)
	{
		string text = GetText("TID_CHAPTER");
		return text.Replace("<number>", num.ToString());
	}

	/// <summary>
	/// These read-only properties call GetText on every access and never cache, so each read
	/// returns whatever the wording source holds at that moment.
	/// </summary>
	public static string Level => GetText("TID_LVL");

	public static string HitPoints => GetText("TID_HITPOINTS");

	public static string TrainCost => GetText("TID_TRAIN_COST");

	public static string TrainTime => GetText("TID_INFO_TRAINING_TIME");

	public static string SpellDuration => GetText("TID_SPELL_DURATION");

	public static string SpellDamage => GetText("TID_SPELL_DAMAGE");

	public static string ProductionCapacity => GetText("TID_PRODUCTION_CAPACITY");

	public static string ResourceStorageCapacity => GetText("TID_RESOURCE_STORAGE_CAPACITY");

	/// <summary>
	/// Maps the resource types 0 to 3 to their "capacity full" keys; any other value leaves tid
	/// empty, so the method skips the lookup and returns an empty string.
	/// </summary>
	public static string GetResourceCapacityFull(int resType)
	{
		string tid = string.Empty;
		string result = string.Empty;
		switch (resType)
		{
		case 0:
			tid = "TID_RESOURCE_CAP_FULL_GOLD";
			break;
		case 1:
			tid = "TID_RESOURCE_CAP_FULL_WOOD";
			break;
		case 2:
			tid = "TID_RESOURCE_CAP_FULL_STONE";
			break;
		case 3:
			tid = "TID_RESOURCE_CAP_FULL_METAL";
			break;
		}
		// This guard is what turns an unknown resource type into an empty result instead of a
		// lookup with an empty key.
		if (!string.IsNullOrEmpty(tid))
		{
			result = GetText(tid);
		}
		return result;
	}

	/// <summary>
	/// Follows the same 0 to 3 mapping as GetResourceCapacityFull but with the "storage uncreated"
	/// keys, and returns an empty string for any other type.
	/// </summary>
	public static string GetNeedToCreateResourceStorageTips(int resType)
	{
		string tid = string.Empty;
		string result = string.Empty;
		switch (resType)
		{
		case 0:
			tid = "TID_RESOURCE_STORAGE_UNCREATED_GOLD";
			break;
		case 1:
			tid = "TID_RESOURCE_STORAGE_UNCREATED_WOOD";
			break;
		case 2:
			tid = "TID_RESOURCE_STORAGE_UNCREATED_STONE";
			break;
		case 3:
			tid = "TID_RESOURCE_STORAGE_UNCREATED_METAL";
			break;
		}
		if (!string.IsNullOrEmpty(tid))
		{
			result = GetText(tid);
		}
		return result;
	}

	/// <summary>
	/// Returns a key, not localized text; callers such as GetProductionRate and GetResourceTip pass
	/// the result through GetText. Besides 0 to 4 it knows 18 and 19, and every other type gives an
	/// empty string.
	/// </summary>
	public static string GetResourceTID(int resType)
	{
		string result = string.Empty;
		switch (resType)
		{
		case 0:
			result = "TID_GOLD";
			break;
		case 1:
			result = "TID_WOOD";
			break;
		case 2:
			result = "TID_STONE";
			break;
		case 3:
			result = "TID_METAL";
			break;
		case 4:
			result = "TID_DIAMONDS";
			break;
		case 19:
			result = "TID_VICTORY_POINT";
			break;
		case 18:
			result = "TID_CURRENCY";
			break;
		}
		return result;
	}

	/// <summary>
	/// Uses the same type numbers as GetResourceTID but returns the matching description keys; the
	/// key for 18 is spelled "DESCRIBTION", so it must match that spelling in the wording data.
	/// </summary>
	public static string GetResourceDescriptionTID(int resType)
	{
		string result = string.Empty;
		switch (resType)
		{
		case 0:
			result = "TID_GOLD_DESCRIPTION";
			break;
		case 1:
			result = "TID_WOOD_DESCRIPTION";
			break;
		case 2:
			result = "TID_STONE_DESCRIPTION";
			break;
		case 3:
			result = "TID_METAL_DESCRIPTION";
			break;
		case 4:
			result = "TID_DIAMONDS_DESCRIPTION";
			break;
		case 19:
			result = "TID_VICTORY_POINT_DESCRIPTION";
			break;
		case 18:
			result = "TID_CURRENCY_DESCRIBTION";
			break;
		}
		return result;
	}

	/// <summary>
	/// Makes two lookups, one for the resource name through GetResourceTID and one for the rate
	/// template, and puts the localized name into &lt;resource&gt;.
	/// </summary>
	public static string GetProductionRate(int resType)
	{
		string resourceTID = GetResourceTID(resType);
		string text = GetText("TID_PRODUCTION_RATE");
		return text.Replace("<resource>", GetText(resourceTID));
	}

	public static string GetProtectionRate(int percent)
	{
		return GetText("TID_PROTECTION_RATE").Replace("<number>", percent.ToString());
	}

	public static string ProtectionPercentage => GetText("TID_PROTECTION_PERCENTAGE");

	public static string UnitStorageCapacity => GetText("TID_UNIT_STORAGE_CAPACITY");

	public static string DamagePerSecond => GetText("TID_DAMAGE_PER_SECOND");

	public static string Exp => GetText("TID_XP");

	public static string DamagePerShot => GetText("TID_DAMAGE_PER_SHOT");

	public static string GetDPS(int dps)
	{
		return GetText("TID_DPS").Replace("<number>", dps.ToString());
	}

	public static string HealingPerSecond => GetText("TID_HEALING_PER_SECOND");

	public static string GetHeal(int heal)
	{
		return GetText("TID_HEAL").Replace("<number>", heal.ToString());
	}

	/// <summary>
	/// The item name is inserted as given; callers pass text that is already localized, not a key.
	/// </summary>
	public static string GetClearObstacleTitle(string itemName)
	{
		return GetText("TID_POPUP_CLEAR_OBSTACLE_TITLE").Replace("<item>", itemName);
	}

	public static string GetClearObstacleSubTitle(string itemName)
	{
		return GetText("TID_POPUP_CLEAR_OBSTACLE").Replace("<item>", itemName);
	}

	public static string GetCanNotClearObstacle(int requiredHQLevel)
	{
		return GetText("TID_CAN_NOT_CLEAR_OBSTACLE").Replace("<number>", requiredHQLevel.ToString());
	}

	public static string GetNewBuildingOnOutpost(string buildingName)
	{
		return GetText("TID_NEW_BUILDING_ON_OUTPOST").Replace("<name>", buildingName);
	}

	/// <summary>
	/// The replacements are chained, &lt;name&gt; first and then &lt;level&gt;, on the same
	/// template.
	/// </summary>
	public static string GetBuildingUpgradedOnOutpost(string buildingName, int buildingLevel)
	{
		return GetText("TID_BUILDING_UPGRADED_ON_OUTPOST").Replace("<name>", buildingName).Replace("<level>", buildingLevel.ToString());
	}

	public static string ClickBuildingButton => GetText("TID_TUTORIAL_TIP_BUTTON_BUILD");

	public static string ClickWorldButton => GetText("TID_TUTORIAL_TIP_BUTTON_WORLD");

	public static string ClickHomeButton => GetText("TID_TUTORIAL_TIP_BUTTON_HOME");

	public static string ClickPVEButton => GetText("TID_TUTORIAL_TIP_BUTTON_PVE");

	public static string ClickPVIButton => GetText("TID_TUTORIAL_TIP_BUTTON_PVI");

	public static string StartUpgradeTip => GetText("TID_TUTORIAL_TIP_START_UPGRADE");

	public static string StartBuildTip => GetText("TID_TUTORIAL_TIP_START_BUILD");

	public static string InstantFinishTip => GetText("TID_TUTORIAL_TIP_INSTANT");

	public static string TrainTroopTip => GetText("TID_TUTORIAL_TIP_TRAIN_TROOP");

	public static string TrainHeroTip => GetText("TID_TUTORIAL_TIP_TRAIN_HERO");

	public static string RecoveryHeroTip => GetText("TID_TUTORIAL_TIP_RECOVERY_HERO");

	public static string SelectTroopTip => GetText("TID_TUTORIAL_TIP_SELECT_TROOP");

	public static string SelectHeroTip => GetText("TID_TUTORIAL_TIP_SELECT_HERO");

	public static string PlacementTip => GetText("TID_TUTORIAL_TIP_PLACEMENT");

	public static string ClickViewTip => GetText("TID_TUTORIAL_TIP_CLICK_VIEW");

	public static string CollectResourceTip => GetText("TID_TUTORIAL_TIP_COLLECT_RESOURCE");

	public static string DefenceSelectBuildingTip => GetText("TID_TUTORIAL_TIP_DEFENCE_SELECT_BUILDING");

	public static string DefencePlacementTip => GetText("TID_TUTORIAL_TIP_DEFENCE_PLACEMENT");

	public static string DefenceStartTip => GetText("TID_TUTORIAL_TIP_DEFENCE_START");

	public static string DefenceAccelTip => GetText("TID_TUTORIAL_TIP_DEFENCE_ACCEL");

	/// <summary>
	/// Tutorial tip that inserts a building name, already resolved by the caller, into
	/// &lt;name&gt;.
	/// </summary>
	public static string GetCreateBuildingTip(string buildingName)
	{
		return GetText("TID_TUTORIAL_TIP_CREATE_BUILDING").Replace("<name>", buildingName);
	}

	public static string GetSelectBuildingTip(string buildingName)
	{
		return GetText("TID_TUTORIAL_TIP_SELECT_BUILDING").Replace("<name>", buildingName);
	}

	public static string YourWoodOutpost => GetText("TID_YOUR_WOOD_OUTPOST");

	public static string YourStoneOutpost => GetText("TID_YOUR_STONE_OUTPOST");

	public static string YourMetalOutpost => GetText("TID_YOUR_METAL_OUTPOST");

	public static string PlayersWoodOutpost => GetText("TID_PLAYERS_WOOD_OUTPOST");

	public static string PlayersStoneOutpost => GetText("TID_PLAYERS_STONE_OUTPOST");

	public static string PlayersMetalOutpost => GetText("TID_PLAYERS_METAL_OUTPOST");

	public static string RadarExploreArea => GetText("TID_MAP_RADIUS");

	public static string ButtonRemove => GetText("TID_BUTTON_REMOVE");

	public static string ButtonSpeedUp => GetText("TID_BUTTON_SPEEDUP");

	public static string ButtonUpgrade => GetText("TID_BUTTON_UPGRADE");

	public static string ButtonAttack => GetText("TID_BUTTON_ATTACK");

	public static string ButtonCancel => GetText("TID_BUTTON_CANCEL");

	public static string ButtonHome => GetText("TID_BUTTON_HOME");

	public static string ButtonBuild => GetText("TID_BUTTON_BUILD");

	public static string ButtonAccept => GetText("TID_BUTTON_ACCEPT");

	public static string ButtonReject => GetText("TID_BUTTON_REJECT");

	public static string ButtonSend => GetText("TID_BUTTON_SEND");

	public static string ButtonGotoOutpost => GetText("TID_BUTTON_GO_TO_OUTPOST");

	public static string ButtonOkay => GetText("TID_BUTTON_OKAY");

	public static string BuyMissingResourcesHeader => GetText("TID_BUY_MISSING_RESOURCES_HEADER");

	public static string BuyStaminaWithDiamondHeader => GetText("TID_BUYSTAMINAWITHDIAMOND_HEADER");

	public static string BuyMissingResourcesText => GetText("TID_BUY_MISSING_RESOURCES_TEXT");

	public static string BuyInsufficientFriendsHelpCost => GetText("TID_BUT_INSUFFICIENT_FRIENDS_HELP_COST");

	public static string BuyInsufficientResourceAndFriendsHelpCost => GetText("TID_BUT_INSUFFICIENT_RESOURCE_AND_FRIENDS_HELP_COST");

	public static string BuyRevengeTicketText => GetText("TID_BUY_REVENGE_TICKET_TEXT");

	public static string SpeedUpAndBuyMissingResourceHeader => GetText("TID_SPEED_UP_AND_BUY_MISSING_RESOURCES_HEADER");

	/// <summary>
	/// Unlike the item-name methods, this takes a key and localizes it before inserting it into
	/// &lt;item&gt;.
	/// </summary>
	public static string GetSpeedUpAndBuyMissingResourceText(string tid)
	{
		return GetText("TID_SPEED_UP_AND_BUY_MISSING_RESOURCES_TEXT").Replace("<item>", GetText(tid));
	}

	public static string NotEnoughDiamondsTitle => GetText("TID_POPUP_NOT_ENOUGH_DIAMONDS_TITLE");

	public static string NotEnoughDiamondsSubtle => GetText("TID_POPUP_NOT_ENOUGH_DIAMONDS");

	public static string NotEnoughDiamondsButtonName => GetText("TID_POPUP_NOT_ENOUGH_DIAMONDS_BUTTON");

	public static string NotEnoughWorkersText => GetText("TID_NOT_ENOUGH_WORKERS_TEXT");

	public static string NotEnoughWorkersHeader => GetText("TID_NOT_ENOUGH_WORKERS_HEADER");

	public static string TabButtonTextEcconomy => GetText("TID_SHOP_CATEGORY_RESOURCE_BUILDINGS");

	public static string TabButtonTextDefense => GetText("TID_SHOP_CATEGORY_DEFENSE_BUILDINGS");

	public static string TabButtonTextSupport => GetText("TID_SHOP_CATEGORY_ARMY_BUILDINGS");

	public static string LotteryBoxConfirmTitle => GetText("TID_LOTTERYBOX_CONFIRMTITLE");

	public static string LotteryBoxConfirmContent => GetText("TID_LOTTERYBOX_CONFIRMCONTENT");

	public static string LotteryBoxBuyAllConfirmTitle => GetText("TID_LOTTERYBOX_BUYALL_CONFIRMTITLE");

	public static string LotteryBoxBuyAllConfirmContent => GetText("TID_LOTTERYBOX_BUYALL_CONFIRMCONTENT");

	public static string HighRenderingLevel => GetText("TID_RENDERINGLEVEL_HIGH");

	public static string MediumRenderingLevel => GetText("TID_RENDERINGLEVEL_MEDIUM");

	public static string LowRenderingLevel => GetText("TID_RENDERINGLEVEL_LOW");

	public static string ResetPVEEliteSweepTimes => GetText("TID_PVE_RESET_ELITE");

	public static string IslandStarRatingNotEnough => GetText("TID_PVE_STARRATING_NOT_ENOUGH");

	public static string EliteAttackTimesHasUsedOut => GetText("TID_PVE_ELITE_TIMES_USED_OUT");

	public static string New => GetText("TID_NEW");

	public static string BattleLog => GetText("TID_BATTLE_LOG");

	public static string YouLostBase => GetText("TID_YOU_LOST_BASE");

	public static string YouLostBaseTitle => GetText("TID_YOU_LOST_BASE_TITLE");

	public static string BaseWasAttacked => GetText("TID_BASE_WAS_ATTACKED");

	public static string BaseWasAttackedTitle => GetText("TID_BASE_WAS_ATTACKED_TITLE");

	public static string YouLostOutpost => GetText("TID_YOU_LOST_OUTPOST");

	public static string YouLostOutpostTitle => GetText("TID_YOU_LOST_OUTPOST_TITLE");

	public static string OutpostWasAttacked => GetText("TID_OUTPOST_WAS_ATTACKED");

	public static string OutpostWasAttackedTitle => GetText("TID_OUTPOST_WAS_ATTACKED_TITLE");

	public static string EndlessLevel => GetText("TID_ENDLESSLEVEL_BATTLE_LOG");

	public static string EmpireAttackedYou => GetText("TID_EMPIRE_ATTACKED_YOU");

	public static string VillageLost => GetText("TID_VILLAGE_LOST");

	public static string VillageLostHint => GetText("TID_VILLAGE_LOST_HINT");

	public static string VillageLostPlayer => GetText("TID_VILLAGE_LOST_PLAYER");

	public static string VillageLostHintPlayer => GetText("TID_VILLAGE_LOST_HINT_PLAYER");

	public static string OutpostConquered => GetText("TID_OUTPOST_CONQUERED");

	public static string ResourceLost => GetText("TID_RESOURCES_LOST");

	public static string TroopsDeployed => GetText("TID_TROOPS_DEPLOYED");

	public static string TroopsDestoryed => GetText("TID_TROOPS_DESTROYED");

	public static string RewardLimitNotReached => GetText("TID_REWARD_LIMIT_NOT_REACHED");

	public static string ButtonReplay => GetText("TID_BUTTON_REPLAY");

	public static string ButtonClaimReward => GetText("TID_BUTTON_CLAIM_REWARD");

	public static string ReplayNotAvailable => GetText("TID_REPLAY_NOT_AVAILABLE");

	public static string RewardAlreadyClaimed => GetText("TID_REWARD_ALREADY_CLAIMED");

	public static string RevengeDailyLimitReached => GetText("TID_REVENGE_DAILY_LIMIT_REACHED");

	public static string ButtonSweepingAttack => GetText("TID_BUTTON_SWEEPING_ATTACK");

	/// <summary>
	/// Builds a multi-line tooltip: the level line, a blank line, the "XP needed" header, progress
	/// as "delta/points" (for example "40/100"), another blank line, and the hint. The numbers are
	/// concatenated directly, so they use the default int formatting.
	/// </summary>
	public static string GetLevelTip(int level, int expDelta, int expPoints)
	{
		string text = GetText("TID_XP_LEVEL").Replace("<number>", level.ToString());
		text += "\n";
		text += "\n";
		text += GetText("TID_XP_NEEDED");
		text += "\n";
		// Concatenating an int to a string calls ToString on it, so this adds, for example,
		// "40/100" without a separator before or after it.
		text = text + expDelta + "/" + expPoints;
		text += "\n";
		text += "\n";
		return text + GetText("TID_XP_HINT");
	}

	/// <summary>
	/// Title and subtitle separated by one blank line, the same two-newline layout the other tip
	/// builders use.
	/// </summary>
	public static string GetVictoryPointTip()
	{
		string text = GetText("TID_VICTORY_POINT");
		text += "\n";
		text += "\n";
		return text + GetText("TID_VICTORY_POINT_SUBTITLE_GAME");
	}

	/// <summary>
	/// Composes the resource tooltip in sections separated by blank lines: the resource name, the
	/// total hourly income, an optional breakdown, the storage capacity and the protected amount.
	/// The caller supplies all the numbers already computed; nothing is read from game state here.
	/// </summary>
	public static string GetResourceTip(int resType, int villageNum, int prodPerHour, int prodFromFreedVillages, int prodFromOutpost, int storageCapacity, int protectedCount)
	{
		string text = GetText(GetResourceTID(resType));
		text += "\n";
		text += "\n";
		text += GetText("RESOURCE_HUD_INCOME_PER_HOUR_TOTAL");
		text += "\n";
		text += prodPerHour;
		text += "\n";
		text += "\n";
		// The breakdown appears only when freed villages or outposts contribute; with both at zero
		// the tooltip goes straight from the total to the storage section.
		if (prodFromFreedVillages > 0 || prodFromOutpost > 0)
		{
			text = text + "    " + GetText("RESOURCE_HUD_INCOME_PER_HOUR_HOME");
			text += "\n";
			// The home share is derived as the total minus the other two sources, for example 300
			// - 50 - 100 = 150; it can go negative if the caller's parts exceed the total, since
			// nothing clamps it.
			text = text + "    " + (prodPerHour - prodFromFreedVillages - prodFromOutpost);
			text += "\n";
			text += "\n";
			// Each sub-source block is indented by four spaces and appears only when that source
			// is positive, so the breakdown can show one or both of them.
			if (prodFromFreedVillages > 0)
			{
				text = text + "    " + GetText("RESOURCE_HUD_INCOME_PER_HOUR_FREED_VILLAGES").Replace("<number>", villageNum.ToString());
				text += "\n";
				text = text + "    " + prodFromFreedVillages;
				text += "\n";
				text += "\n";
			}
			if (prodFromOutpost > 0)
			{
				// The outpost line also fills its <number> from villageNum, the same value the
				// freed-villages line uses.
				text = text + "    " + GetText("RESOURCE_HUD_INCOME_PER_HOUR_OUTPOSTS").Replace("<number>", villageNum.ToString());
				text += "\n";
				text = text + "    " + prodFromOutpost;
				text += "\n";
				text += "\n";
			}
		}
		// The storage and protected sections are always added, whether or not the breakdown
		// appeared above.
		text += GetText("RESOURCE_HUD_STORAGE");
		text += "\n";
		text += storageCapacity;
		text += "\n";
		text += "\n";
		text += GetText("RESOURCE_HUD_PROTECTED");
		text += "\n";
		return text + protectedCount;
	}

	public static string GetRequiredResearchCenterLevel(int level)
	{
		return GetText("TID_REQUIRED_ACADEMY_LEVEL").Replace("<number>", level.ToString());
	}

	public static string GetRequiredTownMallLevel(int level)
	{
		return GetText("TID_REQUIRED_TOWN_HALL_LEVEL").Replace("<number>", level.ToString());
	}

	public static string GetRequiredExpLevel(int level)
	{
		return GetText("TID_REQUIRED_EXP_LEVEL").Replace("<number>", level.ToString());
	}

	/// <summary>
	/// Uses the same template and replacement order as GetPopupInstantUpgrade, so both methods give
	/// identical text for the same arguments.
	/// </summary>
	public static string GetDiamondCostForInstantUpgrade(string itemName, int diamondNum)
	{
		string text = GetText("TID_POPUP_INSTANT_UPGRADE");
		text = text.Replace("<item>", itemName);
		return text.Replace("<number>", diamondNum.ToString());
	}

	public static string PopupHeaderAboutToInstantUpgrade => GetText("TID_POPUP_HEADER_ABOUT_TO_INSTANT_UPGRADE");

	public static string GetPopupInstantUpgrade(string item, int diamondNum)
	{
		string text = GetText("TID_POPUP_INSTANT_UPGRADE");
		text = text.Replace("<item>", item);
		return text.Replace("<number>", diamondNum.ToString());
	}

	public static string GetCancelUpgradeContent(string itemName, int returnPercent)
	{
		string text = GetText("TID_POPUP_CANCEL_UPGRADE");
		text = text.Replace("<item>", itemName);
		return text.Replace("<number>", returnPercent.ToString());
	}

	public static string GetSpeedUpUpgradePanelContent(string itemName, int diamondNum)
	{
		string text = GetText("TID_POPUP_SPEED_UP_UPGRADE");
		text = text.Replace("<item>", itemName);
		return text.Replace("<number>", diamondNum.ToString());
	}

	public static string GetSpeedUpConstructionPanelContent(string itemName, int diamondNum)
	{
		string text = GetText("TID_POPUP_SPEED_UP_CONSTRUCTION");
		text = text.Replace("<item>", itemName);
		return text.Replace("<number>", diamondNum.ToString());
	}

	public static string GetCancelSupplyTroopPanelContent(string itemName)
	{
		string text = GetText("TID_POPUP_CANCEL_TROOP_TRAINING");
		return text.Replace("<item>", itemName);
	}

	public static string GetCancelSupplyHeroPanelContent(string itemName)
	{
		string text = GetText("TID_POPUP_CANCEL_HERO_REPAIRING");
		return text.Replace("<item>", itemName);
	}

	public static string GetSpeedUpSupplyTroopPanelContent(string itemName, int diamondNum)
	{
		string text = GetText("TID_POPUP_SPEED_UP_TROOP_TRAINING");
		text = text.Replace("<item>", itemName);
		return text.Replace("<number>", diamondNum.ToString());
	}

	public static string GetSpeedUpSupplyHeroPanelContent(int diamondNum)
	{
		string text = GetText("TID_POPUP_SPEED_UP_REPAIR_HERO");
		return text.Replace("<number>", diamondNum.ToString());
	}

	public static string GetSpeedUpCreateHeroContent(int diamondNum)
	{
		string text = GetText("TID_CREAT_HERO_INFO");
		return text.Replace("<number>", diamondNum.ToString());
	}

	public static string GetSpeedUpSupplyAllTroopPanelContent(int diamondNum)
	{
		string text = GetText("TID_POPUP_SPEED_UP_ALL_TROOP_TRAINING");
		return text.Replace("<number>", diamondNum.ToString());
	}

	public static string GetItemUpgradeTitle(string itemName, int level)
	{
		string text = GetText("TID_UPGRADE_TITLE");
		text = text.Replace("<item>", itemName);
		return text.Replace("<number>", level.ToString());
	}

	public static string CancelConstructionTitle => GetText("TID_POPUP_CANCEL_CONSTRUCTION_TITLE");

	public static string CancelUpgradeTitle => GetText("TID_POPUP_CANCEL_UPGRADE_TITLE");

	public static string GetCancelConstructionPrompt(string itemName, int number)
	{
		string text = GetText("TID_POPUP_CANCEL_CONSTRUCTION");
		text = text.Replace("<item>", itemName);
		return text.Replace("<number>", number.ToString());
	}

	/// <summary>
	/// Unlike the other &lt;item&gt; methods, this takes the item as an int and inserts its decimal
	/// text, not a name.
	/// </summary>
	public static string GetGeneralText(string tid, int item, int number)
	{
		string text = GetText(tid);
		text = text.Replace("<item>", item.ToString());
		return text.Replace("<number>", number.ToString());
	}

	public static string GetCancelUpgradePrompt(string itemName, int number)
	{
		string text = GetText("TID_POPUP_CANCEL_UPGRADE");
		text = text.Replace("<item>", itemName);
		return text.Replace("<number>", number.ToString());
	}

	/// <summary>
	/// Inserts a time string the caller has already formatted; GetTimeAgo does the same with a
	/// formatted number of seconds.
	/// </summary>
	public static string GetPassTimeString(string time)
	{
		string text = GetText("TID_STREAM_ENTRY_AGE");
		return text.Replace("<time>", time);
	}

	/// <summary>
	/// Chooses the largest unit that is at least 1 (days, then hours, then minutes and seconds) and
	/// shows at most two units, leaving the second out when it is under 1. For example, 90061
	/// seconds gives days ≈ 1.042, so it shows "1" plus TID_TIME_DAYS, then " 1" plus
	/// TID_TIME_HOURS; the fractional remainder is truncated at each level.
	/// </summary>
	public static string GetTimeString(float timeInSeconds)
	{
		float seconds = timeInSeconds;
		float minutes = seconds / 60f;
		float hours = minutes / 60f;
		float days = hours / 24f;
		string result = string.Empty;
		if (days >= 1f)
		{
			int wholeDays = (int)days;
			// The remainder comes from the fractional part of the float value, so float rounding
			// can make it one less than exact arithmetic would; the cast to int truncates rather
			// than rounds.
			int restHours = (int)((days - (float)wholeDays) * 24f);
			if (wholeDays >= 1)
			{
				result = ((restHours < 1) ? (wholeDays + GetText("TID_TIME_DAYS")) : (wholeDays + GetText("TID_TIME_DAYS") + " " + restHours + GetText("TID_TIME_HOURS")));
			}
			else
			{
				result = restHours + GetText("TID_TIME_HOURS");
			}
		}
		else if (hours >= 1f)
		{
			int wholeHours = (int)hours;
			int restMinutes = (int)((hours - (float)wholeHours) * 60f);
			if (wholeHours >= 1)
			{
				// Exactly whole hours leave restMinutes at 0, so 7200 seconds prints only "2" plus
				// TID_TIME_HOURS.
				result = ((restMinutes < 1) ? (wholeHours + GetText("TID_TIME_HOURS")) : (wholeHours + GetText("TID_TIME_HOURS") + " " + restMinutes + GetText("TID_TIME_MINS")));
			}
			else
			{
				result = restMinutes + GetText("TID_TIME_MINS");
			}
		}
		else
		{
			int wholeMinutes = (int)minutes;
			// Only the seconds remainder is rounded, not truncated: 125 seconds gives 2.0833
			// minutes, so wholeMinutes is 2 and restSeconds is round(5.0) = 5, giving "2 min 5
			// sec" in the localized units.
			int restSeconds = (int)Math.Round((minutes - (float)wholeMinutes) * 60f);
			if (wholeMinutes >= 1)
			{
				result = ((restSeconds < 1) ? (wholeMinutes + GetText("TID_TIME_MINS")) : (wholeMinutes + GetText("TID_TIME_MINS") + " " + restSeconds + GetText("TID_TIME_SECS")));
			}
			else
			{
				// Below one minute only seconds are shown; 0 or any negative input ends up here,
				// for example 0 gives "0" followed by TID_TIME_SECS.
				result = restSeconds + GetText("TID_TIME_SECS");
			}
		}
		return result;
	}

	/// <summary>
	/// The int seconds value widens to float for GetTimeString, and the formatted duration goes
	/// into the &lt;time&gt; token of the "ago" template.
	/// </summary>
	public static string GetTimeAgo(int timeInSeconds)
	{
		return GetText("TID_STREAM_ENTRY_AGE").Replace("<time>", GetTimeString(timeInSeconds));
	}

	public static string GetBuildTimePrompt()
	{
		return GetText("TID_BUILD_TIME");
	}

	public static string GetShopAvailablePrompt()
	{
		return GetText("TID_SHOP_AVAILABLE");
	}

	public static string GetBuildingCapReachedPrompt()
	{
		return GetText("TID_BUILDING_CAP_REACHED");
	}

	/// <summary>
	/// Pads the number with a space on each side before inserting it, so 5 becomes " 5 " inside the
	/// template.
	/// </summary>
	public static string GetUpgradeHQToBuildMore(int number)
	{
		string text = string.Format(" {0} ", number.ToString());
		return GetText("TID_UPGRADE_TH_TO_UNLOCK_MORE").Replace("<number>", text);
	}

	public static string GetUpgradeHQToUnlock(int number)
	{
		string text = string.Format(" {0} ", number.ToString());
		return GetText("TID_UPGRADE_TH_TO_UNLOCK").Replace("<number>", text);
	}

	public static string GetUpgradeCompleteMessage(string itemName, int level)
	{
		string text = GetText("TID_TROOP_UPGRADE_COMPLETED");
		text = text.Replace("<item>", itemName);
		return text.Replace("<number>", level.ToString());
	}

	public static string GetRequiredRadarLevel(int level)
	{
		string text = GetText("TID_MAP_ROOM_LEVEL_REQUIRED");
		return text.Replace("<number>", level.ToString());
	}

	public static string GetRequiredOccupyIslandTips(string islandName)
	{
		string text = GetText("TID_NEED_LEVEL");
		return text.Replace("<item>", islandName);
	}

	public static string GetNotEnoughResourceTips(string resourceName)
	{
		string text = GetText("TID_NOT_ENOUGH_RESOURCE");
		return text.Replace("<resource>", resourceName);
	}

	public static string GetBuildingUpgradeCompletedMessage(string buildingName, int level)
	{
		string text = GetText("TID_BUILDING_UPGRADE_COMPLETED");
		text = text.Replace("<item>", buildingName);
		return text.Replace("<number>", level.ToString());
	}

	public static string GetBuildingConstructionCompletedMessage(string buildingName)
	{
		string text = GetText("TID_BUILDING_CONSTRUCTION_COMPLETED");
		return text.Replace("<item>", buildingName);
	}

	/// <summary>
	/// Uses StringUtil.ReplaceString with an int argument rather than string.Replace, unlike most
	/// methods here.
	/// </summary>
	public static string GetEliteNPCBasename(int npcOrder)
	{
		string text = GetText("TID_PLAYERBASE_45");
		return StringUtil.ReplaceString(text, "<number>", npcOrder);
	}

	public static string GetEndlessLevelLevel(int level)
	{
		string text = GetText("TID_ENDLESSLEVEL_LEVEL");
		return text.Replace("<level>", level.ToString());
	}

	public static string GetEndlessLevelTime(int hour, int minute, int second)
	{
		string text = GetText("TID_ENDLESSLEVEL_TIME");
		text = text.Replace("<hour>", hour.ToString());
		text = text.Replace("<minute>", minute.ToString());
		return text.Replace("<second>", second.ToString());
	}

	public static string GetWorldRankRewardInfo(string time, int diamondNumber)
	{
		string text = GetText("TID_RANKINGLIST_REWARD");
		text = StringUtil.ReplaceString(text, "<time>", time);
		return StringUtil.ReplaceString(text, "<number>", diamondNumber);
	}

	public static string GetLeagueRankDailyRewardTime(string time)
	{
		string text = GetText("TID_LEAGUE_DAILYREWARD_TIME");
		return StringUtil.ReplaceString(text, "<time>", time);
	}

	public static string GetLeagueRankDailyRewardDiamond(int diamondNumber)
	{
		string text = GetText("TID_LEAGUE_DAILYREWARD_DIAMOND");
		return StringUtil.ReplaceString(text, "<number>", diamondNumber);
	}

	public static string GetLeagueEndtime(string time)
	{
		string text = GetText("TID_LEAGUE_ENDTIME");
		return StringUtil.ReplaceString(text, "<time>", time);
	}

	public static string GetWorldRankingName(int rank)
	{
		string text = GetText("TID_WORLDRANKING_REWARD_SINGLEITEM");
		return StringUtil.ReplaceString(text, "<number>", rank);
	}

	/// <summary>
	/// Replacing "&lt;number&gt;" first does not touch "&lt;number2&gt;", because the search text
	/// includes the closing bracket, so both tokens are filled independently.
	/// </summary>
	public static string GetWorldRankingName(int rankStart, int rankEnd)
	{
		string text = GetText("TID_WORLDRANKING_REWARD_SINGLEITEMS");
		text = StringUtil.ReplaceString(text, "<number>", rankStart);
		return StringUtil.ReplaceString(text, "<number2>", rankEnd);
	}

	/// <summary>
	/// The boost methods delete the literal " +&lt;number&gt;%" suffix from the template and keep
	/// only the label; a template whose suffix differs even by the leading space keeps it
	/// unchanged.
	/// </summary>
	public static string GetTroopDamageBoost()
	{
		return GetText("TID_BOOST_TROOP_DAMAGE").Replace(" +<number>%", string.Empty);
	}

	public static string GetTroopHitpointsBoost()
	{
		return GetText("TID_BOOST_TROOP_HP").Replace(" +<number>%", string.Empty);
	}

	public static string GetBuildingDamageBoost()
	{
		return GetText("TID_BOOST_BUILDING_DAMAGE").Replace(" +<number>%", string.Empty);
	}

	public static string GetBuildingHitpointsBoost()
	{
		return GetText("TID_BOOST_BUILDING_HP").Replace(" +<number>%", string.Empty);
	}

	public static string GetEnergyPointsBoost()
	{
		return GetText("TID_BOOST_GUNSHIP_ENERGY").Replace(" +<number>%", string.Empty);
	}

	public static string GetLootBoost()
	{
		return GetText("TID_BOOST_LOOT").Replace(" +<number>%", string.Empty);
	}

	public static string GetGoldBoost()
	{
		return GetText("TID_BOOST_GOLD").Replace(" +<number>%", string.Empty);
	}

	public static string GetWoodBoost()
	{
		return GetText("TID_BOOST_WOOD").Replace(" +<number>%", string.Empty);
	}

	public static string GetStoneBoost()
	{
		return GetText("TID_BOOST_STONE").Replace(" +<number>%", string.Empty);
	}

	public static string GetMetalBoost()
	{
		return GetText("TID_BOOST_METAL").Replace(" +<number>%", string.Empty);
	}

	/// <summary>
	/// The currency boost text is returned whole, with no suffix removed.
	/// </summary>
	public static string GetCurrencyBoost()
	{
		return GetText("TID_BOOST_CURRENCY");
	}

	public static string GetResearchCenterUpgradingText()
	{
		return GetText("TID_ACADEMY_UNDER_CONSTRUCTION");
	}

	public static string GetOccupiedInfo(string nick)
	{
		return GetText("TID_PLAYER_OCCUPIED").Replace("<nick>", nick);
	}

	/// <summary>
	/// Reads the per-village gold income from OperationUtil for the given village type and fills
	/// the "number" parameter through StringUtil.FormatParams; the interpolated string only wraps
	/// that single result.
	/// </summary>
	public static string GetFreeVillegeOutput(int villageType)
	{
		uint goldIncomeFromEachLiberatedVillages = OperationUtil.GetGoldIncomeFromEachLiberatedVillages(villageType);
		return $"{StringUtil.FormatParams(WILocalizationResources.Wording.GetText("TID_NUM_LIBERATED"), "number", goldIncomeFromEachLiberatedVillages.ToString())}";
	}

	public static string GetOccupiedInfoRegion(string regionname)
	{
		return GetText("TID_PLAYER_OCCUPIED_REGION").Replace("<regionname>", regionname);
	}

	/// <summary>
	/// The NPC timer type picks the NPC template and every other type picks the player one; then
	/// the "number", "maxnumber" and "time" parameters are filled in turn through
	/// StringUtil.FormatParams.
	/// </summary>
	public static string GetOccupiedMatchDetailInfo(WorldOccupiedTimerType type, uint currentNumber, uint maxNumber, string nexttime)
	{
		string tid = ((type == WorldOccupiedTimerType.NPC) ? "TID_MATCHING_NPC_TIME" : "TID_MATCHING_PLAYER_TIME");
		string text = GetText(tid);
		text = StringUtil.FormatParams(text, "number", currentNumber.ToString());
		text = StringUtil.FormatParams(text, "maxnumber", maxNumber.ToString());
		return StringUtil.FormatParams(text, "time", nexttime);
	}

	public static string GetNeedToWaitForPreviousExplorationMessage()
	{
		return GetText("TID_NEED_TO_WAIT_FOR_PREVIOUS_EXPLORATION");
	}

	/// <summary>
	/// The int overload only converts the number to text and delegates to the string overload.
	/// </summary>
	public static string GetNumberMultiplyFormat(int number)
	{
		return GetNumberMultiplyFormat(number.ToString());
	}

	/// <summary>
	/// Fetches the template on the first call only and reuses it after that; string.Format expects
	/// the template to use {0} for the number, and any other brace text in it would make Format
	/// throw.
	/// </summary>
	public static string GetNumberMultiplyFormat(string number)
	{
		if (NumberMultiplyFormat == null)
		{
			NumberMultiplyFormat = GetText("TID_NUMBER_MULTIPLY");
		}
		return string.Format(NumberMultiplyFormat, number);
	}

	/// <summary>
	/// Returns an empty string when no building data exists for the id; otherwise it picks the
	/// creating or the upgrading template by the create flag and fills in the building's localized
	/// name and the time in minutes.
	/// </summary>
	public static string GetFreeSpeedUpTimeForBuildingMessage(int id, bool create, int seconds)
	{
		string text = string.Empty;
		LogicalBuildingData buildingData = LogicalData.GetBuildingData(id);
		if (buildingData != null)
		{
			text = ((!create) ? GetText("TID_USE_FREE_SPEED_UP_TIME_FOR_UPGRADING") : GetText("TID_USE_FREE_SPEED_UP_TIME_FOR_CREATING"));
			text = text.Replace("<item>", GetText(buildingData.GetNameL10nKey(1)));
			// Rounds up to whole minutes, so 61 seconds shows as 2 and 60 seconds as 1; 0 seconds
			// shows as 0.
			int minutes = (int)Math.Ceiling(seconds / 60f);
			text = text.Replace("<number>", minutes.ToString());
		}
		return text;
	}

	/// <summary>
	/// Same minute rounding as the building version, but the name comes from research upgrade info
	/// looked up by casting the id to EUnitTypeID; it always uses the upgrading template and
	/// returns an empty string when no info is found.
	/// </summary>
	public static string GetFreeSpeedUpTimeForResearchingMessage(int id, int seconds)
	{
		string text = string.Empty;
		ResearchUpgradeInfo researchUpgradeInfoByID = DataManager.Instance.GetResearchUpgradeInfoByID((EUnitTypeID)id);
		if (researchUpgradeInfoByID != null)
		{
			text = GetText("TID_USE_FREE_SPEED_UP_TIME_FOR_UPGRADING");
			text = text.Replace("<item>", GetText(researchUpgradeInfoByID.GetItemNameTIDKey()));
			int minutes = (int)Math.Ceiling(seconds / 60f);
			text = text.Replace("<number>", minutes.ToString());
		}
		return text;
	}

	/// <summary>
	/// Picks the data table by the id's unit group from LogicalTypes; buildings use
	/// GetNameL10nKey(1), characters and skills use the parameterless overload, and any other group
	/// gives an empty string.
	/// </summary>
	public static string GetObjectString(int objectID)
	{
		EUnitTypeIDGroup unitType = LogicalTypes.GetUnitType(objectID);
		switch (unitType)
		{
		case EUnitTypeIDGroup.Building:
			return GetText(LogicalData.GetBuildingData(objectID).GetNameL10nKey(1));
		case EUnitTypeIDGroup.Character:
			return GetText(LogicalData.GetSoldierData(objectID).GetNameL10nKey());
		case EUnitTypeIDGroup.Skill:
			return GetText(LogicalData.GetSkillData(objectID).GetNameL10nKey());
		default:
			return string.Empty;
		}
	}

	/// <summary>
	/// Fills numbered placeholders starting at 1: objectIDs[0] becomes the localized name for
	/// &lt;CompareObjectId1&gt;, objectLevel[0] fills &lt;CompareObjectLvl1&gt;, and
	/// compareValue[0] fills &lt;CompareValue1&gt;.
	/// </summary>
	public static string GetStarQuestContent(string tid, List<int> objectIDs, List<int> objectLevel, List<int> compareValue)
	{
		string objectName = string.Empty;
		string content = GetText(tid);
		for (int i = 0; i < objectIDs.Count; i++)
		{
			objectName = GetObjectString(objectIDs[i]);
			// Because the closing bracket is part of the token, replacing <CompareObjectId1>
			// leaves <CompareObjectId10> intact, so lists of ten or more entries don't overwrite
			// each other.
			content = content.Replace("<CompareObjectId" + (i + 1) + ">", objectName);
		}
		// The three lists are walked separately, so they may differ in length; tokens with no
		// matching entry stay in the text.
		for (int j = 0; j < objectLevel.Count; j++)
		{
			content = content.Replace("<CompareObjectLvl" + (j + 1) + ">", objectLevel[j].ToString());
		}
		for (int k = 0; k < compareValue.Count; k++)
		{
			content = content.Replace("<CompareValue" + (k + 1) + ">", compareValue[k].ToString());
		}
		return content;
	}

	/// <summary>
	/// Same pattern as the building version, with the soldier name from LogicalData and the
	/// supplying template; it returns an empty string for an unknown soldier id.
	/// </summary>
	public static string GetFreeSpeedUpTimeForSupplyingMessage(int id, int seconds)
	{
		string text = string.Empty;
		LogicalSoldierData soldierData = LogicalData.GetSoldierData(id);
		if (soldierData != null)
		{
			text = GetText("TID_USE_FREE_SPEED_UP_TIME_FOR_SUPPLYING");
			text = text.Replace("<item>", GetText(soldierData.GetNameL10nKey()));
			int minutes = (int)Math.Ceiling(seconds / 60f);
			text = text.Replace("<number>", minutes.ToString());
		}
		return text;
	}

	/// <summary>
	/// The four free-time variants all localize the key passed in for &lt;item&gt;. In variant 2,
	/// &lt;number1&gt; is the diamond count and &lt;number2&gt; the minutes, while variant 4 uses
	/// the reverse order.
	/// </summary>
	public static string UseFreeSpeedUpTimeForBuilding(string tid, int minute)
	{
		string text = GetText("TID_NOT_ENOUGH_WORKERS_FREETIME_1");
		text = text.Replace("<item>", GetText(tid));
		return text.Replace("<number>", minute.ToString());
	}

	public static string UseFreeSpeedUpTimeNotEnoughForBuilding(string tid, int minute, int diamond)
	{
		string text = GetText("TID_NOT_ENOUGH_WORKERS_FREETIME_2");
		text = text.Replace("<item>", GetText(tid));
		text = text.Replace("<number1>", diamond.ToString());
		return text.Replace("<number2>", minute.ToString());
	}

	public static string UseFreeSpeedUpTimeAndBuyMissingResourceForBuilding(string tid, int minute)
	{
		string text = GetText("TID_NOT_ENOUGH_WORKERS_FREETIME_3");
		text = text.Replace("<item>", GetText(tid));
		return text.Replace("<number>", minute.ToString());
	}

	public static string UseFreeSpeedUpTimeNotEnoughAndBuyMissingResourceForBuilding(string tid, int minute, int diamond)
	{
		string text = GetText("TID_NOT_ENOUGH_WORKERS_FREETIME_4");
		text = text.Replace("<item>", GetText(tid));
		text = text.Replace("<number1>", minute.ToString());
		return text.Replace("<number2>", diamond.ToString());
	}

	public static string GetTownHallLevelUpFinishTips(int level)
	{
		string text = GetText("TID_TOWNHAWL_LEVEL_UP");
		return text.Replace("<number>", level.ToString());
	}

	public static string GetTownHallLevelUpUnlockTips(int number)
	{
		string text = GetText("TID_TOWNHAWL_LEVEL_UP_UNLOCK_TIPS");
		return text.Replace("<number>", number.ToString());
	}

	public static string GetFriendRequestInfo(string nickname)
	{
		string text = GetText("TID_FRIEND_REQUEST_INFO");
		return text.Replace("<name>", nickname);
	}

	public static string GetFriendRequestContent()
	{
		return GetText("TID_FRIEND_REQUEST_CONTENT");
	}

	/// <summary>
	/// Each listed source type maps to its own key; any other value falls to the default and
	/// returns an empty string without a lookup.
	/// </summary>
	public static string GetFriendRequestSourceType(AddFriendMessageSourceType sourceType)
	{
		string result = string.Empty;
		switch (sourceType)
		{
		case AddFriendMessageSourceType.FROM_MATCHING:
			result = GetText("TID_FRIEND_REQUEST_SOURCE_FROM_MATCHING");
			break;
		case AddFriendMessageSourceType.FROM_LOG:
			result = GetText("TID_FRIEND_REQUEST_SOURCE_FROM_LOG");
			break;
		case AddFriendMessageSourceType.FROM_BATTLE:
			result = GetText("TID_FRIEND_REQUEST_SOURCE_FROM_BATTLE");
			break;
		case AddFriendMessageSourceType.FROM_RECOMMEND:
			result = GetText("TID_FRIEND_REQUEST_SOURCE_FROM_RECOMMEND");
			break;
		default:
			result = string.Empty;
			break;
		}
		return result;
	}

	/// <summary>
	/// Only the accepted and ignored answers have text; other answer types return an empty string.
	/// </summary>
	public static string GetFriendRequestResult(FriendAnswerMessageType type)
	{
		string result = string.Empty;
		switch (type)
		{
		case FriendAnswerMessageType.ACCEPTED:
			result = GetText("TID_FRIEND_REQUEST_ACCEPTED");
			break;
		case FriendAnswerMessageType.IGNORED:
			result = GetText("TID_FRIEND_REQUEST_IGNORED");
			break;
		default:
			result = string.Empty;
			break;
		}
		return result;
	}

	/// <summary>
	/// Builds the key from the level number, so level 3 looks up "TID_CHAPTERNAME_3".
	/// </summary>
	public static string GetChapterNameByRadarLevel(int radarLevel)
	{
		string text = "TID_CHAPTERNAME_";
		return GetText(text + radarLevel.ToString());
	}

	/// <summary>
	/// Only the two island ids checked below get text; any other id, or a missing or empty schedule
	/// list, returns an empty string.
	/// </summary>
	public static string GetEndlessLevelOpenTime(int islandId)
	{
		string result = string.Empty;
		if (islandId == 3001 || islandId == 3002)
		{
			List<InfiniteBaseOccupiedTimer> endlessLevelInfo = LogicalWorld.Instance.TheWorldMap.GetEndlessLevelInfo(islandId);
			if (endlessLevelInfo != null && endlessLevelInfo.Count > 0)
			{
				result = GetText("TID_ENDLESSLEVEL_OPEN_TIME");
				// Both hours come from the first schedule entry only, padded to two digits; the
				// end hour adds whole hours from duration_minutes, so a start of 20 with 90
				// minutes gives "20" and "21".
				result = result.Replace("<hour1>", string.Format("{0:D2}", endlessLevelInfo[0].start_hour));
				result = result.Replace("<hour2>", string.Format("{0:D2}", endlessLevelInfo[0].start_hour + endlessLevelInfo[0].duration_minutes / 60));
				string days = string.Empty;
				// Joins the localized day name of each entry, found by the key "TID_DAY_" plus
				// start_day_of_week, and puts the stop-symbol text between entries but not after
				// the last one.
				for (int i = 0; i < endlessLevelInfo.Count; i++)
				{
					days += GetText("TID_DAY_" + endlessLevelInfo[i].start_day_of_week);
					if (i + 1 != endlessLevelInfo.Count)
					{
						days += GetText("TID_STOP_SYMBOL");
					}
				}
				result = result.Replace("<day>", days);
			}
		}
		return result;
	}

	public static string GetLoginTooFrequentlyTips(float timeLeft)
	{
		string timeString = GetTimeString(timeLeft);
		string text = GetText("TID_LOGIN_FREQUENTLY_TEXT");
		return text.Replace("<time>", timeString);
	}

	/// <summary>
	/// Both durations go through GetTimeString and then have all spaces removed, including any
	/// spaces inside the localized unit texts, so "1h 30m" becomes "1h30m".
	/// </summary>
	public static string GetUseFreeTimeForSupplyTroopTips(float timeUsed, float timeLeft)
	{
		string usedText = GetTimeString(timeUsed).Replace(" ", string.Empty);
		string leftText = GetTimeString(timeLeft).Replace(" ", string.Empty);
		string text = GetText("TID_POPUP_FREE_SPEED_UP_TIME_FOR_ALL_TROOP_TRAINING");
		text = text.Replace("<time>", usedText);
		return text.Replace("<timeleft>", leftText);
	}

	/// <summary>
	/// The argument order is reversed against the tokens: times fills &lt;number1&gt; and
	/// totalTimes fills &lt;number2&gt;.
	/// </summary>
	public static string GetCallFriendsRewardInfo(int totalTimes, int times)
	{
		string text = GetText("TID_AWAKE_FRIEND_REWARD_INFO");
		text = text.Replace("<number1>", times.ToString());
		return text.Replace("<number2>", totalTimes.ToString());
	}

	/// <summary>
	/// Returns a raw key name, not localized text, for codes 1 to 8 and 100; any other code returns
	/// an empty string.
	/// </summary>
	public static string GetStaminaErrorString(int errorCode)
	{
		string result = string.Empty;
		switch (errorCode)
		{
		case 1:
			result = "STAMINA_FROM_DB_FAIL";
			break;
		case 2:
			result = "STAMINA_TO_DB_FAIL";
			break;
		case 3:
			result = "STAMINA_NOT_ENOUGH";
			break;
		case 4:
			result = "DIAMOND_NOT_ENOUGH";
			break;
		case 5:
			result = "OPENTOKEN_INVALID";
			break;
		case 6:
			result = "PAY_DIAMOND_FAIL";
			break;
		case 7:
			result = "STAMINA_FULL";
			break;
		case 8:
			result = "ADD_REASON_INVALID";
			break;
		case 100:
			result = "OTHER";
			break;
		}
		return result;
	}

	public static string GetSurveyPanelTitle(int diamondNum)
	{
		string text = GetText("TID_SURVEY_TITLE");
		return text.Replace("<number>", diamondNum.ToString());
	}

	/// <summary>
	/// In debug configuration the ids are appended in parentheses after the localized text;
	/// otherwise the text is returned unchanged.
	/// </summary>
	public static string GetActivityClaimingTips(int lastActivityId, int lastLevel)
	{
		string text = GetText("TID_ACTIVITY_TIPS_CLAIMING");
		if (WIConfig.GetConfig().IsDebug())
		{
			text = $"{text}(lastActivityId:{lastActivityId}, lastLevel:{lastLevel})";
		}
		return text;
	}

	/// <summary>
	/// The numeric code is inserted into the localized template as its decimal text.
	/// </summary>
	public static string GetQueryDiamondFailTips(int errorCode)
	{
		string text = GetText("TID_QUERY_DIAMOND_FAIL_TIPS");
		return text.Replace("<number>", errorCode.ToString());
	}

	public static string GetWaitingForBattleResultTips()
	{
		return GetText("TID_WAITING_FOR_BATTLE_RESULT");
	}
}
