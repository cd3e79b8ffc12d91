/*
 * Drives the flow from a request to start a battle through to loading its level. The entry methods
 * store the target map, modes and options in fields, then run a chain of checks (stamina, friends
 * help, troop count, cost). A failing check opens a dialog and returns false, and that dialog's
 * confirm callback later reruns part of the chain or connects directly. ConnectToServerForMatch
 * asks BattleData for an island and keeps the returned operation id. When the battle-data-ready
 * event arrives with that same id, the level is loaded or the failure is shown. With server
 * connection turned off, the level starts at once.
 */
using UnityEngine;
using System.Collections.Generic;
using msg;

public class MatchBattleController : IGUISubsystem
{
	private int currentMapId = 0;
	private EGameMode currentGameMode;
	private EGameplayMode currentPlayMode;
	private bool currentIsConnectToServer;
	//to mark whether the match is started from interRank window
	private bool currentFromRankList = false;
	
	/// <summary>
	/// Each needBuy flag records that a check found a shortfall; the matching buy flag is set only
	/// when the player confirms the diamond panel, and it is then sent with the island request.
	/// </summary>
	private bool needBuyMissingResForAttack = false;
	private bool buyMissingResForAttack = false;
	private NewLoadingCloud currentLoadingCloud = null;
	private bool needBuyFriendHelpTimes = false;
	private bool buyFriendHelpTimes = false;

	/// <summary>
	/// Friend identity and level are sent with every island request; they are filled only when the
	/// friends-help data says help is available, and they are null and 0 otherwise.
	/// </summary>
	private byte[] friendOpenId = null;
	private int friendLevel = 0;
	/// <summary>
	/// Remembers which cost check OnMessageBoxCallback should rerun after the no-army warning, and
	/// which diamond amount it should pass.
	/// </summary>
	private bool matchWithFriendsHelp = false;
	private int friendHelpDiamondCost = 0;
	
	/// <summary>
	/// Revenge data goes into every island request; the revenge flag passed is true only when
	/// IsRevengable is set and the open id is non-empty.
	/// </summary>
	public bool IsRevengable = false;
	public int EnemyLogIndexForRevenge;
	public byte[] EnemyOpenIdForRevenge = null;

	public bool isWithFriendsHelp = false;

	public void Init()
	{
	}
	
	/// <summary>
	/// Returns the match fields to their defaults; play mode, revenge fields, the friends-help cost
	/// and the awaited operation id keep their values.
	/// </summary>
	public void Reset()
	{
		currentMapId = 0;
		currentGameMode = EGameMode.None;
		currentIsConnectToServer = true;
		currentFromRankList = false;
		
		needBuyMissingResForAttack = false;
		buyMissingResForAttack = false;
		currentLoadingCloud = null;
		needBuyFriendHelpTimes = false;
		buyFriendHelpTimes = false;

		friendOpenId = null;
		friendLevel = 0;
	}
	
	public void Shutdown()
	{
		BattleData.Shutdown();
	}
	
	public void DispatchEvent( GUISystemEventObject e )
	{

	}
	
	/// <summary>
	/// Clearing the flag alone is enough to make the next island request carry no revenge flag; the
	/// log index is set to -1 and the open id to null as well.
	/// </summary>
	public void ClearExtraInfoForRevenge()
	{
		IsRevengable = false;
		EnemyLogIndexForRevenge = -1;
		EnemyOpenIdForRevenge = null;
	}
	
	/// <summary>
	/// Returns true when the tutorial targets an NPC attack, or when the match is not an attack on
	/// a PVE or PVI world-map object. Otherwise it opens the friends-help window and returns false,
	/// which stops the chain in GoToMatch.
	/// </summary>
	private bool CheckFriendsHelp()
	{
		if (CheckFriendsHelp_CheckTutorial())
		{
			return true;
		}
		if (currentGameMode == EGameMode.Attack)
		{
			WorldMapObject mapObj = LogicalWorld.Instance.TheWorldMap.GetWorldMapObject(currentMapId);
			if (mapObj != null)
			{
				if (mapObj.IsWorldTypePVE() || mapObj.IsWorldTypePVI())
				{
					GUIManager.Instance.GUIPlayerBaseController.ShowFriendsHelpWindow();

					return false;
				}
			}
		}
		
		return true;
	}
	//entry
	public bool GoToMatch(int mapID, EGameMode mode, EGameplayMode playMode, 
	                      NewLoadingCloud loadingCloud = null, 
	                      bool connectToServer = true, 
	                      bool fromRankList = false)
	{
		// Friends-help data from an earlier attempt is dropped; only GoToMatchWithFriendsHelp sets
		// it.
		BattleData.currentFriendsHelpData = null;
		
		currentMapId = mapID;
		currentGameMode = mode;
		currentPlayMode = playMode;
		currentIsConnectToServer = connectToServer;
		currentFromRankList = fromRankList;
		
		needBuyMissingResForAttack = false;
		buyMissingResForAttack = false;
		currentLoadingCloud = loadingCloud;
		needBuyFriendHelpTimes = false;
		buyFriendHelpTimes = false;

		friendOpenId = null;
		friendLevel = 0;
		
		// The checks run left to right and stop at the first false one, so at most one dialog
		// opens; each check can only block in attack mode.
		if (CheckPVEStamina() && CheckFriendsHelp() && CheckSoldierNumber() && CheckCost())
		{
			return ConnectToServerForMatch();
		}
		
		return false;
	}
	//entry:friend battle from WorldMapIconFriendBattle
	public bool GoToMatch(FriendBattleInfo friendFbi, FriendBattleInfo myFbi, 
	                      EGameMode mode, EGameplayMode playMode, 
	                      NewLoadingCloud loadingCloud = null, bool useLeagueVisit = false)
	{
		// A null friend info returns false without changing any state.
		if (friendFbi != null)
		{
			BattleData.currentFriendsHelpData = null;
			
			currentMapId = WorldMapStore.MAPID_FRIENDBATTLE_ENEMYBASE;
			currentGameMode = mode;
			currentPlayMode = playMode;
			currentIsConnectToServer = true;
			currentLoadingCloud = loadingCloud;
			
			//Used in RequestGoToIslandForFriendBattle
			currentFromRankList = useLeagueVisit;
			
			// The friend battle skips every check and requests the island directly;
			// OnConfirmDiamondForFriendBattleAttack later repeats this call with true as the last
			// argument.
			int oid = BattleData.RequestGoToIsland(friendFbi, myFbi, 
			                                       currentGameMode, playMode, 
			                                       useLeagueVisit, 
			                                       false);
			// A message is shown for any id (a wait notice for 0, a waiting tip otherwise), but
			// only a positive id is stored and counts as success.
			CheckOperationId(oid);
			
			SetOperationId(oid);
			
			return (oid > 0);
		}
		
		return false;
	}
	//entry:from GUIPlayerBaeseController
	public bool GoToMatchWithFriendsHelp(FriendsHelpData friendsHelpData)
	{
		// Map and modes are not set here, so this entry reuses the ones stored by the last
		// GoToMatch call.
		BattleData.currentFriendsHelpData = friendsHelpData;
		needBuyFriendHelpTimes = false;
		buyFriendHelpTimes = false;
		friendOpenId = null;
		friendLevel = 0;
		int diamondCostAmount = 0;
		if (friendsHelpData != null && friendsHelpData.is_help_able == 1)
		{
			if (friendsHelpData.is_help_free != 1)
			{
				// Example: with two helps bought today, curIslandTimes is 3; a base cost of 10 and
				// a coefficient of 2 for that purchase give 20 diamonds.
				int curIslandTimes = friendsHelpData.today_buy_help_times + 1;
				int coeff = LogicalData.GetFriendsHelpCostCoefficient(curIslandTimes);
				diamondCostAmount = friendsHelpData.base_help_cost * coeff;
				needBuyFriendHelpTimes = true;
			}
			friendOpenId = friendsHelpData.openid;
			friendLevel = OperationUtil.GetPlayerLevelByExperience(friendsHelpData.exp);
		}

		// Stored so that OnMessageBoxCallback can rerun the friends-help cost check with the same
		// amount.
		friendHelpDiamondCost = diamondCostAmount;
		// The stamina and friends-help checks are skipped here, and the troop check is told that
		// this is a friends-help match.
		if (CheckSoldierNumber(true) && CheckCostWithFriendsHelp(diamondCostAmount))
		{
			return ConnectToServerForMatch();
		}
		
		return false;
	}
	//entry:from Alliance.FriendScout
	public bool GoToFriendBattleFromScout()
	{
		// Only the game mode is set; map, play mode and connection settings keep their earlier
		// values, and the stored play mode still affects the troop check.
		currentGameMode = EGameMode.Attack;
		if (CheckSoldierNumber())
		{
			currentLoadingCloud = GUIManager.Instance.GUICommonController.LoadingCloud;
			int oid = BattleData.RequestGoToFriendBattleFromScout();
			CheckOperationId(oid);
			
			SetOperationId(oid);
			return (oid > 0);
		}
		return true;
	}

	private bool CheckSoldierNumber(bool isWithFriendsHelp = false)
	{
		// Set before the mode test, so even a match that skips the troop count still decides which
		// cost check the message box reruns.
		matchWithFriendsHelp = isWithFriendsHelp;
		//only in attack battle
		if (currentGameMode == EGameMode.Attack && currentPlayMode != EGameplayMode.Defence)
		{
			// Soldiers are summed over all transporters; for example, 5 and 0 give 5 and pass, and
			// only a total of 0 opens the no-army box.
			List<TransporterInfo> transInfoList = DataManager.Instance.GetTransporterInfoList();
			int count = 0;
			foreach (var transporterInfo in transInfoList)
			{		
				count += transporterInfo.TroopData.SoldierNum;
			}
			
			if (count == 0)
			{
				string title = L10NUtil.GetText("TID_NOARMY_TITLE");
				string text = L10NUtil.GetText("TID_NOARMY");
				// On OK, OnMessageBoxCallback proceeds with the match despite the empty army;
				// Cancel ends the attempt.
				GUIManager.Instance.GUICommonController.ShowMessageBox(text, OnMessageBoxCallback,
				                                               title,
				                                               MessageBoxButtonsType.OKCancel,
				                                               true, true, EGUIWindowShowMode.Float, false, true);
				return false;
			}
		}
		
		return true;
	}
	
	private bool CheckCost()
	{
		int mapID = currentMapId;
		if (currentGameMode == EGameMode.Attack)
		{
			// Example: a cost of 500 with 320 gold held records a shortage of 180 and opens the
			// diamond panel; confirming it sets the buy flag and connects.
			int gold = OperationUtil.GetAttakLevelCost(mapID);
			if (DataManager.Instance.resourceData.GetResourceCount(EResourceType.Gold) < gold)
			{
				needBuyMissingResForAttack = true;
				List<ShortageOfResource> listSor = new List<ShortageOfResource>();
				ShortageOfResource sor = new ShortageOfResource(EResourceType.Gold, 
				                                                gold,
				                                                gold - DataManager.Instance.resourceData.GetResourceCount(EResourceType.Gold));
				listSor.Add(sor);
				
				string title = L10NUtil.BuyMissingResourcesHeader;
				string content = L10NUtil.BuyMissingResourcesText;
				
				GUIManager.Instance.GUIPlayerBaseController.ShowDiamondConfirmPanel(title, content, 
				                                                                    OnConfirmDiamondForAttack, 
				                                                                    listSor,
				                                                                    0, true, EGUIWindowShowMode.Float, true, false);
				
				return false;
			}
		}
		
		return true;
	}
	
	private bool CheckCostWithFriendsHelp(int diamondCostAmount)
	{
		int mapID = currentMapId;
		
		string title = L10NUtil.BuyMissingResourcesHeader;
		// The content text is picked by successive overrides: the gold shortage text, then the
		// friends-help text, then the combined text when both apply.
		string content = string.Empty;
		
		if (currentGameMode == EGameMode.Attack)
		{

			// On PVE islands only the friends-help diamond cost is checked, and gold is not
			// considered.
			if (LogicalData.IsPVEIsland(currentMapId))
			{
				if (diamondCostAmount > 0)
				{
					content = L10NUtil.BuyInsufficientFriendsHelpCost;
				}

				if (diamondCostAmount > 0)
				{
					GUIManager.Instance.GUIPlayerBaseController.ShowDiamondConfirmPanel(title, content, 
					                                                                    OnConfirmDiamondForAttack, 
					                                                                    null,
					                                                                    diamondCostAmount,
					                                                                    true, EGUIWindowShowMode.Float, true, true);
					
					return false;			
				}
			}
			else
			{
				int gold = OperationUtil.GetAttakLevelCost(mapID);
				
				// goldDef is the gold still missing; at zero or below there is no shortage and
				// goldSor stays null.
				int goldDef = gold - DataManager.Instance.resourceData.GetResourceCount(EResourceType.Gold);
				List<ShortageOfResource> goldSor = null;
				ShortageOfResource sorGold = null;
				if (goldDef > 0)
				{
					goldSor = new List<ShortageOfResource>();
					sorGold = new ShortageOfResource(EResourceType.Gold, gold, goldDef);
					
					goldSor.Add(sorGold);
					
					needBuyMissingResForAttack = true;
				}
				
				if (goldSor != null)
				{
					content = L10NUtil.BuyMissingResourcesText;
				}
				
				if (diamondCostAmount > 0)
				{
					content = L10NUtil.BuyInsufficientFriendsHelpCost;
				}
				
				if (goldSor != null && diamondCostAmount > 0)
				{
					content = L10NUtil.BuyInsufficientResourceAndFriendsHelpCost;
				}
				
				// With no gold shortage and a zero diamond cost, the match continues without a
				// dialog.
				if (goldSor != null || diamondCostAmount > 0)
				{
					GUIManager.Instance.GUIPlayerBaseController.ShowDiamondConfirmPanel(title, content, 
					                                                                    OnConfirmDiamondForAttack, 
					                                                                    goldSor,
					                                                                    diamondCostAmount,
					                                                                    true, EGUIWindowShowMode.Float, true, true);
					
					return false;
				}
			}
		}
		
		return true;
	}
	
	private bool CheckPVEStamina()
	{
		int mapID = currentMapId;
		if (currentGameMode == EGameMode.Attack)
		{
			if (LogicalData.IsPVEIsland(mapID))
			{
				// When stamina is short, a fixed stamina purchase is offered; confirming it only
				// sends the buy-stamina request and does not restart the match.
				int staminaCost = LogicalData.GetPhysicalCostByIslandID(mapID);
				if (DataManager.Instance.GetPlayerStamina() < staminaCost)
				{
					List<ShortageOfResource> listSor = new List<ShortageOfResource>();
					ShortageOfResource sor = new ShortageOfResource(EResourceType.Stamina, 
					                                                0,
					                                                120);
					listSor.Add(sor);

					string title = L10NUtil.BuyStaminaWithDiamondHeader;
					// The times placeholder shows today's buy count plus one, while the price is
					// looked up with the count itself.
					string strContent = L10NUtil.GetText("TID_BUYSTAMINATIMES_CURDAY").Replace("<times>", (DataManager.Instance.GetStaminaBuyTimesCurDay() + 1).ToString());
					string content1 = strContent + "\n" + L10NUtil.GetText("TID_BUYSTAMINA_PRICE").Replace("<price>", DataManager.Instance.GetDiamondPriceByBuyStaminaTimes(DataManager.Instance.GetStaminaBuyTimesCurDay()).ToString());
					string content = content1.Replace("<staminaNum>", 120.ToString());
					
					GUIManager.Instance.GUIPlayerBaseController.ShowDiamondConfirmPanel(title, content, 
					                                                                    OnConfirmDiamondForBuyStamina,
					                                                                    listSor,
					                                                                    0, true, EGUIWindowShowMode.Float, false, false);
					
					return false;			
				}
				else
				{
					return true;
				}
			}
			else
			{
				return true;
			}
		}
		else
		{
			return true;
		}
	}
	
	/// <summary>
	/// After the no-army warning, OK sends a friend battle straight to the scout request. For any
	/// other match, the cost check for the current entry is rerun and the match connects if it
	/// passes; the stamina and friends-help checks are not rerun.
	/// </summary>
	private void OnMessageBoxCallback(MessageBoxResult result)
	{
		if (result == MessageBoxResult.OK)
		{
			if (GUIManager.Instance.guiCallBackController.IsFriendBattle())
			{
				currentLoadingCloud = GUIManager.Instance.GUICommonController.LoadingCloud;
				int oid = BattleData.RequestGoToFriendBattleFromScout();
				CheckOperationId(oid);
				
				SetOperationId(oid);
			}
			else if (matchWithFriendsHelp ? CheckCostWithFriendsHelp(friendHelpDiamondCost) : CheckCost())
				ConnectToServerForMatch();
		}
	}
	
	private bool ConnectToServerForMatch()
	{
		//close friends help
		if (GUIManager.Instance.GUIPlayerBaseController != null)
		{
			GUIManager.Instance.GUIPlayerBaseController.CloseFriendsHelpWindow();
		}
		
		// Without a server connection the level starts at once, and no operation id is awaited.
		if (!currentIsConnectToServer)
		{
			ContinueToMatch(currentMapId, currentGameMode, currentPlayMode);
			return true;
		}

		// In a defence game, the placed defence buildings are saved before the request is sent.
		if (LogicalWorld.Instance.Game.CurrentGameType == EGameplayMode.Defence
		    && GUIManager.Instance.GUIBattleController != null)
		{
			GUIBattleDefenceController gbc = GUIManager.Instance.GUIBattleController as GUIBattleDefenceController;
			if (gbc != null)
			{
				gbc.SavePlacedDefenceBuildingList();
			}
		}

		connectToServerMapId = currentMapId;
		connectToServerGameMode = currentGameMode;
		connectToServerGamePlayMode = currentPlayMode;
		// Friend info, revenge data and any confirmed purchases all go out in this one island
		// request.
		int operationID = BattleData.RequestGoToIsland(connectToServerMapId, 
		                                               connectToServerGameMode, 
		                                               connectToServerGamePlayMode,
		                                               (IsRevengable && EnemyOpenIdForRevenge != null && EnemyOpenIdForRevenge.Length > 0),
		                                               EnemyLogIndexForRevenge,
		                                               EnemyOpenIdForRevenge,
		                                               buyMissingResForAttack,
		                                               buyFriendHelpTimes,
		                                               friendOpenId,
		                                               friendLevel);
		
		CheckOperationId(operationID);
		// Only a positive id is stored as the awaited operation; 0 or a negative id logs the
		// failure and returns false.
		if (operationID > 0)
		{
			SetOperationId(operationID);
			return true;
		}
		else
		{
			WICore.GeneralLog(string.Format("RequestGoToIsland fail, operation id:{0}", operationID));			
			return false;
		}
	}
	
	/// <summary>
	/// Turns each recorded shortfall into a purchase flag and then retries the connection; the
	/// flags stay set until the next entry resets them.
	/// </summary>
	private void OnConfirmDiamondForAttack()
	{
		if (needBuyMissingResForAttack)
		{
			buyMissingResForAttack = true;
		}
		if (needBuyFriendHelpTimes)
		{
			buyFriendHelpTimes = true;
		}

		ConnectToServerForMatch();
	}
	
	/// <summary>
	/// Id of the single awaited request; each new successful request replaces it, so only the
	/// latest reply is acted on.
	/// </summary>
	int waitingOperationId = 0;
	void SetOperationId(int operationId)
	{
		if (operationId > 0)
		{
			waitingOperationId = operationId;
		}
	}
	//EGUIEvent.OnLogicalBattleDataReady
	public void OnLogicalBattleDataReadyHandler(bool isOk, EBattleRetCode retCode, int operationId, int islandId, 
	                                            EGameMode gameMode, EGameplayMode gamePlayMode)
	{
		// Replies with another id, or replies arriving when nothing is awaited, are only logged;
		// the id is cleared before branching, so a repeated reply is ignored.
		if (waitingOperationId > 0 && waitingOperationId == operationId)
		{
			waitingOperationId = 0;
			if (isOk)
			{
				ContinueToMatch(islandId, gameMode, gamePlayMode);
			}
			else
			{
				CancelToMatch(islandId, gameMode, retCode);
			}
		}
		else
		{
			WICore.GeneralWarning(string.Format("battledev: OnLogicalBattleDataReadyHandler not match, local: {0}, receive: {1}, receiveIslandId:{2}",
			                                    waitingOperationId, operationId, islandId));
		}
	}
	
	private void ContinueToMatch(int mapID, EGameMode mode, EGameplayMode playMode)
	{
		StartLevel(mapID, mode, playMode);
	}
	
	private void CancelToMatch(int mapID, EGameMode mode, EBattleRetCode retCode)
	{
		// When a friend battle fails because its battle times are used up, a diamond panel offers
		// to pay; confirming resends the request through OnConfirmDiamondForFriendBattleAttack.
		if (WorldMapStore.MAPID_FRIENDBATTLE_ENEMYBASE == mapID
		    && mode == EGameMode.Attack
		    && retCode == EBattleRetCode.BATTLE_RET_USE_UP_BATTLETIMES)
		{
			//show
			List<ShortageOfResource> listSor = new List<ShortageOfResource>();
			ShortageOfResource sor = new ShortageOfResource(EResourceType.Diamond, 
			                                                BattleData.GetFriendBattleAttackDiamond(),
			                                                BattleData.GetFriendBattleAttackDiamond());
			listSor.Add(sor);
			
			string title = L10NUtil.GetText("TID_FRIEND_BATTLE_TIMES_LIMIT_TITLE");
			string content = L10NUtil.GetText("TID_FRIEND_BATTLE_TIMES_LIMIT_CONTENT").Replace("<number>", BattleData.GetFriendBattleAttackDiamond().ToString());
			GUIManager.Instance.GUIPlayerBaseController.ConfirmWindow.ShowDiamondPanel(
				title, content, 
				OnConfirmDiamondForFriendBattleAttack, 
				listSor,
				0, false, EGUIWindowShowMode.Exclusive, false, false);


			return;
		}

		// Any other failure shows its mapped message for 3 seconds, or logs a warning when there
		// is no message.
		string msg = BattleData.GetErrorMessage(retCode);
		if (!string.IsNullOrEmpty(msg))
		{
			GUIManager.Instance.GUICommonController.DisplayMessage(msg, true, 3.0f);
		}
		else
		{
			WICore.InternalWarning(string.Format("battledev: AttackOrScout Canceled because of response error, retCode : {0}!", retCode));
		}
	}
	
	public void StartLevel(int mapID, EGameMode preferredGameMode, EGameplayMode playMode)
	{
		WICore.InternalLog(string.Format("[MatchLoad] WorldMapGUIController StartLevel CloseCloud at {0}", LogicalWorld.Instance.RealTimeSinceStartupForDebug));
		// The cloud transition runs only when a cloud was given and a new scene must load;
		// otherwise the load callback runs at once.
		if (currentLoadingCloud != null && LogicalWorld.Instance.ShouldLoadNewScene(mapID, preferredGameMode, playMode))
		{
			currentLoadingCloud.CloseCloud(LoadingCloudCallback,
			                               mapID,
			                               preferredGameMode,
			                               true);
		}
		else
		{
			LoadingCloudCallback(mapID, preferredGameMode);
		}
	}
	
	/// <summary>
	/// Requests the level load and records the map id on the GUI manager as the current match map.
	/// </summary>
	private void LoadingCloudCallback(int mapId, EGameMode gameMode)
	{
		LogicalWorld.Instance.RequestLoadLevel(mapId, gameMode, true);
		GUIManager.Instance.currentMatchMapID = mapId;
	}
	
	
	public void PlayCommonButtonClickedSound()
	{
		if (GameClient.Instance.ClientMusicManager != null)
		{
			GameObjectUtil.PlayUISound(GameClient.Instance.ClientMusicManager.commonButtonClickClipAsset);
		}
	}
	
	public void PlaySpecialButtonClickedSound()
	{
		if (GameClient.Instance.ClientMusicManager != null)
		{
			GameObjectUtil.PlayUISound(GameClient.Instance.ClientMusicManager.specialButtonClickClipAsset);
		}
	}
	
	/// <summary>
	/// Copies of the target taken each time an island request is sent.
	/// </summary>
	int connectToServerMapId = 0;
	EGameMode connectToServerGameMode;
	EGameplayMode connectToServerGamePlayMode; 
	
	/// <summary>
	/// Resends the stored friend battle with the current modes and the league-visit flag saved by
	/// the friend entry, passing true as the final argument.
	/// </summary>
	private void OnConfirmDiamondForFriendBattleAttack()
	{
		FriendBattleInfo friendFbi = BattleData.GetFriendBattleFriendFbi();
		FriendBattleInfo myFbi = BattleData.GetFriendBattleMyFbi();
		if (friendFbi != null && myFbi != null)
		{
			int oid = BattleData.RequestGoToIsland(friendFbi, 
			                                       myFbi, 
			                                       currentGameMode,
			                                       currentPlayMode,
			                                       currentFromRankList, 
			                                       true);
			CheckOperationId(oid);
			
			SetOperationId(oid);
		}
	}
	
	/// <summary>
	/// Id 0 shows a screen-locking wait message for 3 seconds; any other id, including a negative
	/// one, shows a non-locking waiting tip for 20 seconds.
	/// </summary>
	public void CheckOperationId(int operationId)
	{
		string s = null;
		bool needLockScreen = false;
		float time = 3.0f;
		
		if (operationId == 0)
		{
			needLockScreen = true;
			s = L10NUtil.GetNeedToWaitForPreviousExplorationMessage();
		}
		else
		{
			s = L10NUtil.GetWaitingForBattleResultTips();
			time = 20.0f;
		}
		
		GUIManager.Instance.GUICommonController.DisplayMessage(s, needLockScreen, time);
	}

	private void OnConfirmDiamondForBuyStamina()
	{
		OnlineClient.Instance.OnlineRequest_Home_BuyStamina();
	}

	/// <summary>
	/// True when the tutorial's current target is an NPC attack, which lets CheckFriendsHelp pass
	/// without any world-map test.
	/// </summary>
	bool CheckFriendsHelp_CheckTutorial()
	{
		ETutorialOp eTutorialOp = TutorialManager.Instance.GetTargetOp();
		return (eTutorialOp == ETutorialOp.Attack_NPC);
	}
}
