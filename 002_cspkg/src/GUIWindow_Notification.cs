/*
 * Shows completion notices (building built or upgraded, player level-up, research upgraded) one at
 * a time, each for about three seconds. The three ShowBy methods either render a notice at once,
 * when nothing is showing and nothing waits, or append it to typeInfoList. Update drives the
 * rotation: a notice up longer than three seconds is cleared, and on the next frame the oldest
 * queued notice is taken and rendered, or the window closes when none waits. Rendering clears the
 * numerical info grid, picks which of building icon, avatar and research sprite is visible, sets
 * the label and adds one row per stat that rose. OnWindowClosed resets the queue state.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUIWindow_Notification : GUIWindow
{
	/// <summary>
	/// Kind of notice, which decides the renderer Update dispatches to; SHOW_BY_UNKNOWN matches no
	/// branch there, so it would render nothing.
	/// </summary>
	private enum NotificationType
	{
		SHOW_BY_UNKNOWN = 0,
		SHOW_BY_BUILDING,
		SHOW_BY_PLAYER,
		SHOW_BY_RESEARCH,
	}
	
	/// <summary>
	/// One notice: only the field matching type is filled (logicalUnit for buildings, upgradeInfo
	/// for research, neither for player level-ups).
	/// </summary>
	private class NotificationTypeInfo
	{
		public NotificationType type;
		public LogicalUnit logicalUnit;
		public ResearchUpgradeInfo upgradeInfo;
	}
	
	public BuildingIcon buildingIconRoot;
	public UINetworkTexture avatar;
	public UISprite researchItemSprite;
	public UILabel infoLabel;
	
	/// <summary>
	/// Time.time when currentTypeInfo started showing; Update compares it against three seconds.
	/// </summary>
	private float showTime = 0;
	/// <summary>
	/// Notice on screen; null means the slot is free, so the next Update takes a queued notice or
	/// closes the window.
	/// </summary>
	private NotificationTypeInfo currentTypeInfo;
	/// <summary>
	/// Notices waiting their turn, appended at the end and taken from index 0, so they show in
	/// arrival order.
	/// </summary>
	private List<NotificationTypeInfo> typeInfoList = new List<NotificationTypeInfo>();
	
	/// <summary>
	/// A null unit is ignored. The notice is queued whenever anything is showing or waiting, which
	/// keeps arrival order; base.Show runs in both branches so the window is open either way.
	/// </summary>
	public void ShowByBuilding(LogicalUnit logicalUnit)
	{
		if (logicalUnit != null)
		{
			if (typeInfoList.Count > 0 || currentTypeInfo != null)
			{
				NotificationTypeInfo typeInfo = new NotificationTypeInfo();
				typeInfo.type = NotificationType.SHOW_BY_BUILDING;
				typeInfo.logicalUnit = logicalUnit;
				typeInfoList.Add(typeInfo);
				base.Show(null, EGUIWindowPriority.Normal, EGUIWindowShowMode.Exclusive);
			}
			else
			{
				currentTypeInfo = new NotificationTypeInfo();
				currentTypeInfo.type = NotificationType.SHOW_BY_BUILDING;
				currentTypeInfo.logicalUnit = logicalUnit;
				base.Show(null, EGUIWindowPriority.Normal, EGUIWindowShowMode.Exclusive);
				// showTime is set only for a notice shown at once; queued notices get their start
				// time when Update takes them.
				showTime = Time.time;
				
				// Removes the previous notice's stat rows before the renderer adds new ones.
				if (numericalInfoGrid != null)
				{
					GameObjectUtil.DestroyChildren(numericalInfoGrid.gameObject);
				}
				
				ShowBuildingInfo(currentTypeInfo.logicalUnit);
			}
		}
	}
	
	/// <summary>
	/// Same queue-or-show rule as ShowByBuilding. Nothing is stored, because ShowPlayerInfo reads
	/// level and portrait from the player profile when it renders, so a queued level-up shows the
	/// level at display time.
	/// </summary>
	public void ShowByPlayer()
	{
		if (typeInfoList.Count > 0 || currentTypeInfo != null)
		{
			NotificationTypeInfo typeInfo = new NotificationTypeInfo();
			typeInfo.type = NotificationType.SHOW_BY_PLAYER;
			typeInfoList.Add(typeInfo);
			base.Show(null, EGUIWindowPriority.Normal, EGUIWindowShowMode.Exclusive);
		}
		else
		{
			currentTypeInfo = new NotificationTypeInfo();
			currentTypeInfo.type = NotificationType.SHOW_BY_PLAYER;
			base.Show(null, EGUIWindowPriority.Normal, EGUIWindowShowMode.Exclusive);
			showTime = Time.time;
			
			if (numericalInfoGrid != null)
			{
				GameObjectUtil.DestroyChildren(numericalInfoGrid.gameObject);
			}
			
			ShowPlayerInfo();
		}
	}
	
	/// <summary>
	/// Same queue-or-show rule for research notices; a null upgradeInfo is ignored.
	/// </summary>
	public void ShowByResearch(ResearchUpgradeInfo upgradeInfo)
	{
		if (upgradeInfo != null)
		{
			if (typeInfoList.Count > 0 || currentTypeInfo != null)
			{
				NotificationTypeInfo typeInfo = new NotificationTypeInfo();
				typeInfo.type = NotificationType.SHOW_BY_RESEARCH;
				typeInfo.upgradeInfo = upgradeInfo;
				typeInfoList.Add(typeInfo);
				base.Show(null, EGUIWindowPriority.Normal, EGUIWindowShowMode.Exclusive);
			}
			else
			{
				currentTypeInfo = new NotificationTypeInfo();
				currentTypeInfo.type = NotificationType.SHOW_BY_RESEARCH;
				currentTypeInfo.upgradeInfo = upgradeInfo;
				base.Show(null, EGUIWindowPriority.Normal, EGUIWindowShowMode.Exclusive);
				showTime = Time.time;
				
				if (numericalInfoGrid != null)
				{
					GameObjectUtil.DestroyChildren(numericalInfoGrid.gameObject);
				}
				
				ShowResearchInfo(currentTypeInfo.upgradeInfo);
			}
		}
	}
	
	/// <summary>
	/// Hand-off takes two frames: e.g. a notice shown at 10.0 is cleared on the first frame with
	/// Time.time above 13.0, and the following frame shows the next queued notice with a fresh
	/// showTime, or closes the window if the queue is empty.
	/// </summary>
	protected override void Update()
	{
		if (currentTypeInfo == null)
		{
			if (typeInfoList.Count > 0)
			{
				currentTypeInfo = typeInfoList[0];
				// Taking from the front keeps first-in, first-out order.
				typeInfoList.RemoveAt(0);
				showTime = Time.time;
				
				if (numericalInfoGrid != null)
				{
					GameObjectUtil.DestroyChildren(numericalInfoGrid.gameObject);
				}
				
				if (currentTypeInfo.type == NotificationType.SHOW_BY_BUILDING)
				{
					ShowBuildingInfo(currentTypeInfo.logicalUnit);
				}
				else if (currentTypeInfo.type == NotificationType.SHOW_BY_PLAYER)
				{
					ShowPlayerInfo();
				}
				else if (currentTypeInfo.type == NotificationType.SHOW_BY_RESEARCH)
				{
					ShowResearchInfo(currentTypeInfo.upgradeInfo);
				}
			}
			else
			{
				// Nothing showing and nothing waiting closes the window; OnWindowClosed then
				// resets state.
				CloseWindow(EWindowCloseType.Close);
			}
		}
		else if (Time.time - showTime > 3f)
		{
			currentTypeInfo = null;
		}
	}
	
	/// <summary>
	/// Clearing the queue here means notices still waiting when the window closes are dropped, not
	/// shown later.
	/// </summary>
	protected override void OnWindowClosed (EWindowCloseType closeType)
	{
		base.OnWindowClosed (closeType);
		
		showTime = 0;
		typeInfoList.Clear();
		currentTypeInfo = null;
	}
	
	/// <summary>
	/// A level above 1 counts as an upgrade and gets stat rows comparing lvl with lvl - 1; level 1
	/// gets only the construction message. Gun boats show only starting energy; other units run
	/// every stat helper, each adding a row only when its own value rose. Rows are added only when
	/// infoLabel is assigned, since they sit inside that check.
	/// </summary>
	private void ShowBuildingInfo(LogicalUnit logicalUnit)
	{
		if (buildingIconRoot != null)
		{
			buildingIconRoot.gameObject.SetActive(true);
			buildingIconRoot.ShowIcon((int)logicalUnit.UnitTypeID, logicalUnit.lvl);
		}
		
		if (avatar != null)
		{
			// The avatar's parent object is toggled, so everything under that parent hides with
			// the avatar.
			avatar.transform.parent.gameObject.SetActive(false);
		}
		
		if (researchItemSprite != null)
		{
			researchItemSprite.gameObject.SetActive(false);
		}
		
		if (infoLabel != null)
		{
			if (logicalUnit.lvl > 1)
			{
				infoLabel.text = L10NUtil.GetBuildingUpgradeCompletedMessage(L10NUtil.GetText(logicalUnit.nameL10nKey), logicalUnit.lvl);
				
				if (logicalUnit is LogicalGunBoat)
				{
					ShowSkillPointInfo(logicalUnit);
				}
				else
				{
					ShowHealthInfo(logicalUnit);
					ShowProductionInfo(logicalUnit);
					ShowStorageInfo(logicalUnit);
					ShowBoatCapacityInfo(logicalUnit);
					ShowDefenceBuildingInfo(logicalUnit);
				}
			}
			else
			{
				infoLabel.text = L10NUtil.GetBuildingConstructionCompletedMessage(L10NUtil.GetText(logicalUnit.nameL10nKey));
			}
		}
	}
	
	/// <summary>
	/// Builds the level-up text by replacing the "&lt;number&gt;" placeholder with the profile
	/// level, e.g. level 12 puts "12" in its place.
	/// </summary>
	private void ShowPlayerInfo()
	{
		if (buildingIconRoot != null)
		{
			buildingIconRoot.gameObject.SetActive(false);
		}
		
		if (avatar != null)
		{
			avatar.transform.parent.gameObject.SetActive(true);
			avatar.SetTextureUrl(DataManager.Instance.playerProfile.PortraitURL);
		}
		
		if (researchItemSprite != null)
		{
			researchItemSprite.gameObject.SetActive(false);
		}
		
		if (infoLabel != null)
		{
			infoLabel.text = L10NUtil.GetText("TID_XP_LEVEL_UP").Replace("<number>", DataManager.Instance.playerProfile.Level.ToString());
		}
	}
	
	/// <summary>
	/// For soldier, skill and trap upgrades, rows compare CurrentLevel with CurrentLevel - 1; any
	/// other upgrade type gets only the label. Every row is added only when its difference is
	/// positive.
	/// </summary>
	private void ShowResearchInfo(ResearchUpgradeInfo upgradeInfo)
	{
		if (buildingIconRoot != null)
		{
			buildingIconRoot.gameObject.SetActive(false);
		}
		
		if (avatar != null)
		{
			avatar.transform.parent.gameObject.SetActive(false);
		}
		
		if (researchItemSprite != null)
		{
			researchItemSprite.gameObject.SetActive(true);
			// The sprite is sized to a width of 120 while keeping its aspect ratio.
			researchItemSprite.spriteName = GUISpriteUtil.GetIconSpriteNameFromResearchItemID(upgradeInfo.id);
			researchItemSprite.KeepAspectRatioBasedOnWidth(120);
		}
		
		if (infoLabel != null)
		{
			infoLabel.text = L10NUtil.GetUpgradeCompleteMessage(L10NUtil.GetText(upgradeInfo.GetItemNameTIDKey()), upgradeInfo.researchInfo.CurrentLevel);
		}
		
		if (upgradeInfo is SoldierUpgradeInfo)
		{
			SoldierUpgradeInfo soldierUpgradeInfo = upgradeInfo as SoldierUpgradeInfo;
			
			// Hit points.
			int diffHitPoints = soldierUpgradeInfo.soldierData.GetHitPoints(soldierUpgradeInfo.researchInfo.CurrentLevel) - soldierUpgradeInfo.soldierData.GetHitPoints(soldierUpgradeInfo.researchInfo.CurrentLevel - 1);
			
			// Example: 120 HP now and 100 before gives 20, shown as +20; no row when HP did not
			// rise.
			if (diffHitPoints > 0)
			{
				NumericalInfo ni = CreateNumericalInfo("icon_res_HP");
				
				if (ni != null)
				{
					string diffHitPointsString = string.Format("+{0}", diffHitPoints.ToString());
					ni.Show(L10NUtil.HitPoints, diffHitPointsString);
				}
			}
			
			// Damage-Healing.
			int damage = soldierUpgradeInfo.soldierData.GetDamage(soldierUpgradeInfo.researchInfo.CurrentLevel);
			// Damage is signed: a negative value at the current level is labelled healing. Abs
			// makes the difference a magnitude, e.g. -30 now and -25 before gives 5, shown as +5
			// healing per second.
			int diffDamage = System.Math.Abs(damage - soldierUpgradeInfo.soldierData.GetDamage(soldierUpgradeInfo.researchInfo.CurrentLevel - 1));
			
			if (diffDamage > 0)
			{
				if (damage >= 0)
				{
					NumericalInfo ni = CreateNumericalInfo("icon_res_damage");
					
					if (ni != null)
					{
						string diffDamageString = string.Format("+{0}", diffDamage.ToString());
						ni.Show(L10NUtil.DamagePerSecond, diffDamageString);
					}
				}
				else
				{
					NumericalInfo ni = CreateNumericalInfo("icon_res_treatment");
					
					if (ni != null)
					{
						string diffDamageString = string.Format("+{0}", diffDamage.ToString());
						ni.Show(L10NUtil.HealingPerSecond, diffDamageString);
					}
				}
			}
		}
		else if (upgradeInfo is SkillUpgradeInfo)
		{
			SkillUpgradeInfo skillUpgradeInfo = upgradeInfo as SkillUpgradeInfo;
			
			if (skillUpgradeInfo.id == EUnitTypeID.Medkit)
			{
				// Medkit healing is damage times number of hits per level, e.g. 20 × 5 = 100 now
				// against 18 × 5 = 90 before gives +10.
				int diffHealing = System.Math.Abs(skillUpgradeInfo.skillData.GetDamage(skillUpgradeInfo.researchInfo.CurrentLevel) * skillUpgradeInfo.skillData.GetNumberOfHits(skillUpgradeInfo.researchInfo.CurrentLevel) - skillUpgradeInfo.skillData.GetDamage(skillUpgradeInfo.researchInfo.CurrentLevel - 1) * skillUpgradeInfo.skillData.GetNumberOfHits(skillUpgradeInfo.researchInfo.CurrentLevel - 1));
				
				if (diffHealing > 0)
				{
					NumericalInfo ni = CreateNumericalInfo("icon_res_treatment");
					
					if (ni != null)
					{
						string diffHealingString = string.Format("+{0}", diffHealing.ToString());
						ni.Show(L10NUtil.HealingPerSecond, diffHealingString);
					}
				}
			}
			else if (skillUpgradeInfo.id == EUnitTypeID.Flare ||
				skillUpgradeInfo.id == EUnitTypeID.Stun)
			{
				// Boost times are converted from ms to seconds before subtracting, and the cast
				// truncates: 5500 ms against 4000 ms gives 1.5, shown as 1 second; a gain under
				// one second gives 0 and no row.
				int diffSpellDuration = System.Math.Abs((int)(skillUpgradeInfo.skillData.GetBoostTimeMS(skillUpgradeInfo.researchInfo.CurrentLevel) / 1000f - skillUpgradeInfo.skillData.GetBoostTimeMS(skillUpgradeInfo.researchInfo.CurrentLevel - 1) / 1000f));
				
				if (diffSpellDuration > 0)
				{
					NumericalInfo ni = CreateNumericalInfo("icon_res_Time");
					
					if (ni != null)
					{
						string diffHealingString = string.Format("+{0}", L10NUtil.GetTimeString(diffSpellDuration));
						ni.Show(L10NUtil.SpellDuration, diffHealingString);
					}
				}
			}
			else if (skillUpgradeInfo.id == EUnitTypeID.Smoke)
			{
				// Duration gain is the previous level's time between hits times the extra hit
				// count, e.g. 500 ms with 10 → 12 hits gives 0.5 × 2 = 1 second.
				int diffSpellDuration = System.Math.Abs((int)((skillUpgradeInfo.skillData.GetTimeBetweenHitsMS(skillUpgradeInfo.researchInfo.CurrentLevel - 1) / 1000f) * (skillUpgradeInfo.skillData.GetNumberOfHits(skillUpgradeInfo.researchInfo.CurrentLevel) - skillUpgradeInfo.skillData.GetNumberOfHits(skillUpgradeInfo.researchInfo.CurrentLevel - 1))));
				
				if (diffSpellDuration > 0)
				{
					NumericalInfo ni = CreateNumericalInfo("icon_res_Time");
					
					if (ni != null)
					{
						string diffHealingString = string.Format("+{0}", L10NUtil.GetTimeString(diffSpellDuration));
						ni.Show(L10NUtil.SpellDuration, diffHealingString);
					}
				}
			}
			else if (skillUpgradeInfo.id == EUnitTypeID.Artillery ||
				skillUpgradeInfo.id == EUnitTypeID.Airstrike)
			{
				// Plain damage difference per level, labelled as spell damage.
				int diffDamage = System.Math.Abs(skillUpgradeInfo.skillData.GetDamage(skillUpgradeInfo.researchInfo.CurrentLevel) - skillUpgradeInfo.skillData.GetDamage(skillUpgradeInfo.researchInfo.CurrentLevel - 1));
				
				if (diffDamage > 0)
				{
					NumericalInfo ni = CreateNumericalInfo("icon_res_damage");
					
					if (ni != null)
					{
						string diffHealingString = string.Format("+{0}", diffDamage.ToString());
						ni.Show(L10NUtil.SpellDamage, diffHealingString);
					}
				}
			}
		}
		else if (upgradeInfo is TrapUpgradeInfo)
		{
			TrapUpgradeInfo trapUpgradeInfo = upgradeInfo as TrapUpgradeInfo;
			
			// Trap damage difference uses the same spell damage label as artillery and airstrike.
			int diffDamage = System.Math.Abs(trapUpgradeInfo.trapData.GetDamage(trapUpgradeInfo.researchInfo.CurrentLevel) - trapUpgradeInfo.trapData.GetDamage(trapUpgradeInfo.researchInfo.CurrentLevel - 1));
			
			if (diffDamage > 0)
			{
				NumericalInfo ni = CreateNumericalInfo("icon_res_damage");
				
				if (ni != null)
				{
					string diffHealingString = string.Format("+{0}", diffDamage.ToString());
					ni.Show(L10NUtil.SpellDamage, diffHealingString);
				}
			}
		}
	}
	
	/// <summary>
	/// No building data means no row.
	/// </summary>
	private void ShowHealthInfo(LogicalUnit logicalUnit)
	{
		LogicalBuildingData logicalBuildingData = LogicalData.GetBuildingData(logicalUnit.data);
		
		if (logicalBuildingData != null)
		{
			int diffHitPoints = logicalBuildingData.GetHitPoints(logicalUnit.lvl) - logicalBuildingData.GetHitPoints(logicalUnit.lvl - 1);
			
			if (diffHitPoints > 0)
			{
				NumericalInfo ni = CreateNumericalInfo("icon_res_HP");
				
				if (ni != null)
				{
					string diffHitPointsString = string.Format("+{0}", diffHitPoints.ToString());
					ni.Show(L10NUtil.HitPoints, diffHitPointsString);
				}
			}
		}
	}
	
	/// <summary>
	/// No row when the unit produces nothing at its current level. resourceType is filled by the
	/// first lookup and passed again by ref to the previous-level lookup, and the value left after
	/// both picks the icon and label. Example: rate 300 now and 250 before gives +50.
	/// </summary>
	private void ShowProductionInfo(LogicalUnit logicalUnit)
	{
		int resourceType = 0;
		int productionRate = 0;
		int capacity = 0;
		
		OperationUtil.GetBuildingResourceProductionInfo(logicalUnit.data, logicalUnit.lvl, ref resourceType, ref productionRate, ref capacity);
		
		if (productionRate > 0)
		{
			int originProductionRate = 0;
			int originCapacity = 0;
			
			OperationUtil.GetBuildingResourceProductionInfo(logicalUnit.data, logicalUnit.lvl - 1, ref resourceType, ref originProductionRate, ref originCapacity);
			
			string resourceSpriteName = GUISpriteUtil.GetResourceIconByType(resourceType);
			int diffProductionRate = productionRate - originProductionRate;
			
			if (diffProductionRate > 0)
			{
				NumericalInfo ni = CreateNumericalInfo(resourceSpriteName);
				
				if (ni != null)
				{
					string diffProductionRateString = string.Format("+{0}", diffProductionRate.ToString());
					ni.Show(L10NUtil.GetProductionRate(resourceType), diffProductionRateString);
				}
			}
		}
	}
	
	private void ShowStorageInfo(LogicalUnit logicalUnit)
	{
		// Units whose data id equals this constant show growth in protected resource percent
		// instead of storage; the percent text comes from GetProtectionRate.
		if (logicalUnit.data == 1000009)
		{
			int protectionPercent = 0;
			
			OperationUtil.GetBuildingResourceProtectionPercent(logicalUnit.data, logicalUnit.lvl, ref protectionPercent);
			
			int originProtectionPercent = 0;
			
			OperationUtil.GetBuildingResourceProtectionPercent(logicalUnit.data, logicalUnit.lvl - 1, ref originProtectionPercent);
		
			int diffProtectionPercent = protectionPercent - originProtectionPercent;
		
			if (diffProtectionPercent > 0)
			{
				NumericalInfo ni = CreateNumericalInfo("icon_res_defense");
				
				if (ni != null)
				{
					string diffProtectionPercentString = string.Format("+{0}", L10NUtil.GetProtectionRate(diffProtectionPercent));
					ni.Show(L10NUtil.ProtectionPercentage, diffProtectionPercentString);
				}
			}
		}
		else
		{
			// Otherwise each basic resource index is checked; storageInfo.second is compared with
			// the previous level's maximum storage, e.g. 5000 against 4000 gives +1000 for that
			// resource.
			int resourceTypeCount = LogicalTypes.GetBasicResourceCount();
	            
	        for (int i = 0; i < resourceTypeCount; i++)
	        {
	            Pair<int, int> storageInfo = logicalUnit.GetStorageInfo(i);
	 			
				if (storageInfo != null && storageInfo.second > 0)
				{
					string resourceSpriteName = GUISpriteUtil.GetResourceIconByType(i);
	 				int originStorage = 0;
	 				
	 				OperationUtil.GetBuildingMaxResouceStorage(logicalUnit.data, logicalUnit.lvl - 1, i, ref originStorage);
	 				
	 				int diffStorage = storageInfo.second - originStorage;
	 				
	 				if (diffStorage > 0)
					{
						NumericalInfo ni = CreateNumericalInfo(resourceSpriteName);
						
						if (ni != null)
						{
							string diffStorageString = string.Format("+{0}", diffStorage.ToString());
							ni.Show(L10NUtil.ResourceStorageCapacity, diffStorageString);
						}
					}
				}
	        }
		}
	}
	
	/// <summary>
	/// Only transporters get a row; capacity is measured in Rifleman units at lvl against lvl - 1.
	/// </summary>
	private void ShowBoatCapacityInfo(LogicalUnit logicalUnit)
	{
		LogicalTransporter logicalTransporter = logicalUnit as LogicalTransporter;
		
		if (logicalTransporter != null)
		{
			int diffCapacity = OperationUtil.GetSoldierCapacityForTransporter(logicalUnit.lvl, EUnitTypeID.Rifleman) - OperationUtil.GetSoldierCapacityForTransporter(logicalUnit.lvl - 1, EUnitTypeID.Rifleman);
			
			if (diffCapacity > 0)
			{
				NumericalInfo ni = CreateNumericalInfo("icon_res_MadeSoldiersSpace");
				
				if (ni != null)
				{
					string diffCapacityString = string.Format("+{0}", diffCapacity.ToString());
					ni.Show(L10NUtil.UnitStorageCapacity, diffCapacityString);
				}
			}
		}
	}
	
	/// <summary>
	/// Only units with positive damage get a row; the value from CalculatePrevLevelDamageUpData is
	/// shown directly with a plus sign, labelled per second or per shot as
	/// IsShouldShowDamagePerSecondBuilding decides.
	/// </summary>
	private void ShowDefenceBuildingInfo(LogicalUnit logicalUnit)
	{
		if (logicalUnit.damage > 0)
		{
			int originLevelDamage = OperationUtil.CalculatePrevLevelDamageUpData(logicalUnit);
		
			if (originLevelDamage > 0)
			{
				NumericalInfo ni = CreateNumericalInfo("icon_res_damage");
				
				if (ni != null)
				{
					string originLevelDamageString = string.Format("+{0}", originLevelDamage.ToString());
				
					if (OperationUtil.IsShouldShowDamagePerSecondBuilding(logicalUnit))
					{
						ni.Show(L10NUtil.DamagePerSecond, originLevelDamageString);
					}
					else
					{
						ni.Show(L10NUtil.DamagePerShot, originLevelDamageString);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Starting energy gain between lvl - 1 and lvl, shown with the fire icon when positive.
	/// </summary>
	private void ShowSkillPointInfo(LogicalUnit logicalunit)
	{
		LogicalGunBoat logicalGunBoat = logicalunit as LogicalGunBoat;
		
		if (logicalGunBoat != null)
		{
			LogicalBuildingData logicalBuildingData = LogicalData.GetBuildingData(logicalunit.data);
			
			if (logicalBuildingData != null)
			{
				int diffStartingEnergy = logicalBuildingData.GetStartingEnergy(logicalunit.lvl) - logicalBuildingData.GetStartingEnergy(logicalunit.lvl - 1);
				
				if (diffStartingEnergy > 0)
				{
					NumericalInfo ni = CreateNumericalInfo("ingame_icon_fire");
					
					if (ni != null)
					{
						string diffStartingEnergyString = string.Format("+{0}", diffStartingEnergy.ToString());
						ni.Show(L10NUtil.GetText("TID_STARTING_ENERGY"), diffStartingEnergyString);
					}
					
				}
			}
		}
	}
}
