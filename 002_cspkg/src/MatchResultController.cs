/*
 * Runs the end-of-match result screen: ShowPanelByMatchStatus either hides the panel or, when a
 * battle that reached its begin phase ends, creates fresh award and casualty lists, sets up the
 * defeat buttons and fills the casualty list. A defeat then shows the result panel after a
 * world-timer delay. A victory is shown through ShowWinTitle, which builds the award list and
 * shows the panel after its own delay; separately, the building-explosion event plays reward
 * effects and opens the treasure box panel. ShowResultPanel renders both lists into NGUI grids and
 * then clears them, so ShowPanelByMatchStatus must run before any panel is shown. The return
 * button hands off to ReturnTo, whose cloud-closing callback loads the next map.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using msg;

public class MatchResultController : MonoBehaviour
{
    /// <summary>
    /// Instantiated once per award item and once per PVE drop as a child of receivedItemGrid; it
    /// must carry a NumberIconWidget component.
    /// </summary>
    public GameObject receivedItemPrefab;
    public UIGrid receivedItemGrid;

    /// <summary>
    /// Instantiated per casualty entry; it needs "building" and "CasualtiesItemSprite" children,
    /// which ShowGridItemActiveTransform toggles between building and soldier display.
    /// </summary>
    public GameObject casualtiesItemPrefab;
    public UIGrid casualitiesGrid;

    /// <summary>
    /// Must be assigned: ShowPanelByMatchStatus and ShowResultPanel activate it without a null
    /// check.
    /// </summary>
    public UIWidget winTitle;
    public GameObject resultPanel;

    /// <summary>
    /// Only touched on the non-replay defeat path, where victory is false, so the sprite set there
    /// is the "failure" one.
    /// </summary>
    public UISprite resultTitleSprite;

    /// <summary>
    /// Both masks are resized in Start to the full GUI panel size.
    /// </summary>
    public UISprite replayMask;
    public UISprite resultMask;

    public UIButton resultReturnButton;
    /// <summary>
    /// Set once a return actually starts, so repeated clicks cannot start a second transition; it
    /// is cleared again only by the cloud callback when the match turns out not to have ended.
    /// </summary>
    protected bool isReturnButtonClicked = false;
    public UISprite resultButtonSprtie;

    public UILabel emptyAwardItemLabel;
    public UILabel emptyCasualtyLabel;
    public UILabel simulatedCasualtyLabel;
    /// <summary>
    /// Root object toggled by ShowWinTitle, ShowResultPanel, HideResultPanel and the return click.
    /// </summary>
    public GameObject resultPanelManager;

    /// <summary>
    /// Shown in place of returning when a friend-battle victory beats a better-placed friend; it is
    /// handed this controller.
    /// </summary>
    public GUIWindow_FriendsRank WndFriendsRank = null;

    /// <summary>
    /// Restored by HideResultPanel so that the defeat layout always starts from a known position.
    /// </summary>
    private Vector3 resultReturnBtnOriginalPosition = new Vector3(0f, -260f, 0f);
    /// <summary>
    /// Used for the return button on non-friend defeats; it currently holds the same value as the
    /// original position.
    /// </summary>
    private Vector3 resultReturnBtnLeftPosition = new Vector3(0f, -260f, 0f);

    // PvE
    public GameObject pveVictoryPanel;
    /// <summary>
    /// Indexed 0 to 2 by the star reveal methods, so it needs at least three entries.
    /// </summary>
    public UISprite[] starSpriteList;
    /// <summary>
    /// Its children are matched by index to the current level's star quest list.
    /// </summary>
    public UITable starTable;

    /// <summary>
    /// For PVE islands ShowWinTitle retargets its TweenPosition and its third TweenScale component.
    /// </summary>
    public GameObject resultAnimation;

    // audio
    public FMODAsset victorySoundAsset;

    /// <summary>
    /// Recreated on each battle end, filled by CaculateAwardItem and emptied by ShowResultPanel
    /// after rendering.
    /// </summary>
    private List<AwardItem> AwardItemList;
    /// <summary>
    /// Recreated on each battle end, filled by CalculateCasualties and emptied by ShowCasualtyItem
    /// after rendering.
    /// </summary>
    private List<Casualty> CasualtyList;

    #region For defeat panel
    public UIButton wantToBeStrongerBtn;
    /// <summary>
    /// Captured in OnEnable, so retry and cost lookups use the map that was current when the panel
    /// was enabled, not the one current at click time.
    /// </summary>
    private int curIslandID;
    /// <summary>
    /// Derived in ShowStarQuestInfo as 3 minus the number of unreached star quests; read later by
    /// the delayed star reveal calls.
    /// </summary>
    private int gainStar; // the number of stars you get from the mission

    // conquest
    public UIButton retryAttackBtn;
    /// <summary>
    /// Filled by SetRetryAttackCost with stamina for PVE islands and gold otherwise.
    /// </summary>
    public UILabel retryCostLabel;
    public UISprite retryCostIconSprite;

    // supply
    public UIButton supplyTroopsInstantBtn;

    // battleinfo if in attack
    private LogicalBattleInfo curBattleInfo;
    #endregion

	/// <summary>
	/// Stretches the replay and result masks to the whole GUI panel so they cover the screen behind
	/// the result UI.
	/// </summary>
	void Start() 
	{
        if (replayMask != null)
        {
            replayMask.width = GUIFactory.GetPanelWidth();
            replayMask.height = GUIFactory.GetPanelHeight();
        }

        if (resultMask != null)
        {
            resultMask.width = GUIFactory.GetPanelWidth();
            resultMask.height = GUIFactory.GetPanelHeight();
        }
	}

    /// <summary>
    /// Subscriptions made here are undone one-for-one in OnDisable, so the static victory event and
    /// the button lists hold this controller only while it is enabled.
    /// </summary>
    void OnEnable()
    {
        this.curIslandID = LogicalWorld.Instance.CurrentMapID;

        // Static event: on victory it triggers the reward effects and the treasure box panel.
        LogicalGame.OnBuildingExplodeForVictoryFinished += OnBuildingExplodeForVictoryFinished;
        
        if (resultReturnButton)
        {
            EventDelegate.Add(resultReturnButton.onClick, OnResultReturnButtonClick);
        }

        if (wantToBeStrongerBtn != null)
        {
            EventDelegate.Add(wantToBeStrongerBtn.onClick, OnWantToBeStrongerBtnClick);
        }

        if (retryAttackBtn != null)
        {
            EventDelegate.Add(retryAttackBtn.onClick, OnRetryAttackBtnClick);
        }

        if (supplyTroopsInstantBtn != null)
        {
            EventDelegate.Add(supplyTroopsInstantBtn.onClick, OnSupplyTroopsInstantBtnClick);
        }
    }

    /// <summary>
    /// Mirrors OnEnable; removing the static event handler stops a disabled controller from
    /// reacting to later victories.
    /// </summary>
    void OnDisable()
    {
        LogicalGame.OnBuildingExplodeForVictoryFinished -= OnBuildingExplodeForVictoryFinished;

        if (wantToBeStrongerBtn != null)
        {
            EventDelegate.Remove(wantToBeStrongerBtn.onClick, OnWantToBeStrongerBtnClick);
        }

        if (resultReturnButton)
        {
            EventDelegate.Remove(resultReturnButton.onClick, OnResultReturnButtonClick);
        }

        if (retryAttackBtn)
        {
            EventDelegate.Remove(retryAttackBtn.onClick, OnRetryAttackBtnClick);
        }

        if (supplyTroopsInstantBtn)
        {
            EventDelegate.Remove(supplyTroopsInstantBtn.onClick, OnSupplyTroopsInstantBtnClick);
        }
    }

    /// <summary>
    /// Entry point driven by match status; any status other than BattleEnded in the listed set
    /// resets the panel to hidden.
    /// </summary>
    public void ShowPanelByMatchStatus(EMatchStatus status)
    {
        // Refreshed every call; ShowResultPanel and the receive-grid adjustments read IslandInfo
        // from it.
        this.curBattleInfo = BattleData.GetCurrentBattleInfo();

        if (status == EMatchStatus.BattleEnded)
        {
            // if the game play phase has never entered begin battle, do not show this panel
            if (!LogicalWorld.Instance.Game.HasEnterBeginBattle)
            {
                return;
            }

            // New lists on every battle end; later calls such as CaculateAwardItem add to them
            // without creating them, so they depend on this step.
            AwardItemList = new List<AwardItem>();
            CasualtyList = new List<Casualty>();

            // The controller's own object is activated before its children are configured.
            gameObject.SetActive(true);
            // Anything other than MR_Victory, including MR_None, is handled as a defeat.
            bool victory = LogicalWorld.Instance.Game.MatchResult == EMatchResult.MR_Victory ? true : false;

            if (wantToBeStrongerBtn != null)
            {
                // The "want to be stronger" button is only offered after a defeat.
                wantToBeStrongerBtn.gameObject.SetActive(!victory);
            }

            //off to show conquest button for friend battle
            if (retryAttackBtn != null)
            {
                // Friend battles never offer a retry; other battles offer it only after a defeat.
                if (GUIManager.Instance.IsFriendBattle())
                {
                    retryAttackBtn.gameObject.SetActive(false);
                }
                else
                {
                    retryAttackBtn.gameObject.SetActive(!victory);
                }
            }

            if (supplyTroopsInstantBtn != null)
            {
                // Both branches hide the supply button.
                if (GUIManager.Instance.IsFriendBattle())
                {
                    supplyTroopsInstantBtn.gameObject.SetActive(false);
                }
                else
                {
                    supplyTroopsInstantBtn.gameObject.SetActive(false);
                }
            }

            // Victory only fills casualties here; awards and the panel come later through
            // ShowWinTitle, and replays skip casualties entirely.
            if (victory)
            {
                if (LogicalWorld.Instance.Game.CurrentGameMode != EGameMode.Replay)
                {
                    CalculateCasualties();
                }
            }
            else
            {
                // Defeat layout: in a friend battle the two visible buttons sit symmetrically at x
                // = -80 and x = 80; otherwise the stronger button moves to x = -240 and the return
                // button takes the left position.
                if (GUIManager.Instance.IsFriendBattle())
                {
                    if (wantToBeStrongerBtn != null)
                    {
                        wantToBeStrongerBtn.transform.localPosition = new Vector3(-80f, -260f);
                    }
                    if (resultReturnButton != null)
                    {
                        resultReturnButton.transform.localPosition = new Vector3(80f, -260f);
                    }
                }
                else
                {
                    if (wantToBeStrongerBtn != null)
                    {
                        wantToBeStrongerBtn.transform.localPosition = new Vector3(-240f, -260f);
                    }
                    if (resultReturnButton != null)
                    {
                        resultReturnButton.transform.localPosition = resultReturnBtnLeftPosition;
                    }
                }

                // Replays skip the failure title and casualties; the title sprite is scaled to
                // width 329 keeping its aspect ratio.
                if (LogicalWorld.Instance.Game.CurrentGameMode != EGameMode.Replay)
                {
                    resultTitleSprite.spriteName = victory ? "victory" : "failure";
                    resultTitleSprite.KeepAspectRatioBasedOnWidth(329, true);
                    resultTitleSprite.gameObject.SetActive(true);

                    CalculateCasualties();
                }

                winTitle.gameObject.SetActive(true);                
                // The defeat panel appears only after a delay of 1500 on the world timer, giving
                // the win title time to show first.
                LogicalWorld.Instance.WorldTimer.AddTimer(new GUITimer(ShowDefeatResultPanel, 1), 1500);
                
                // Called on every defeat, even in friend battles where the retry button stays
                // hidden.
                SetRetryAttackCost();
            }
        }
        else if (status == EMatchStatus.BeforeBattle ||
                 status == EMatchStatus.NotBattle ||
                 status == EMatchStatus.InBattle)
        {
            // Pre-battle, non-battle and in-battle states all hide the panel and restore the
            // return button position.
            HideResultPanel();
        }
    }

    /// <summary>
    /// Timer target for the defeat path; the panel is filled first, then the tutorial is told it
    /// appeared.
    /// </summary>
    public void ShowDefeatResultPanel()
    {
        ShowResultPanel(EMatchResult.MR_Defeat);
        ShowDefeatResultPanel_CheckTutorial();
    }

    #region For defeat panel

    // when the 'want to be stronger' btn is clicked, set variables to enable the new GUI
    // then return to map
    private void OnWantToBeStrongerBtnClick()
    {
        // The return runs first and the help flags are set after it, whether or not the return
        // went ahead on this click.
        OnResultReturnButtonClick();
        SetPlayerHelpPanelStatus();
        OnWantToBeStrongerBtnClick_CheckTutorial();
    }

    private void SetPlayerHelpPanelStatus()
    {
        // Flag read elsewhere to open the player help panel after the return.
        PlayerHelpUtils.isShouldShowPlayerPanelWhenBack = true;

        // Uses the live current map ID rather than curIslandID, and expects the lookup to return a
        // map object.
        WorldMapObject battleMapData = LogicalWorld.Instance.TheWorldMap.GetWorldMapObject(LogicalWorld.Instance.CurrentMapID);
        if (battleMapData.IsDefenceBase())
        {
            PlayerHelpUtils.isShowPlayerHelpPanelFromDefenseMode = true;
        }
    }

    /// <summary>
    /// Restarts the same island: defence bases reopen in Scout mode with Defence gameplay, any
    /// other island in Attack mode with Normal gameplay, both through the shared loading cloud.
    /// </summary>
    protected void OnRetryAttackBtnClick()
    {
        // Does nothing if the world map is missing or the island ID no longer resolves to a map
        // object.
        if (LogicalWorld.Instance.TheWorldMap != null)
        {
            WorldMapObject battleMapData = LogicalWorld.Instance.TheWorldMap.GetWorldMapObject(curIslandID);
            if (battleMapData != null)
            {
                if (battleMapData.IsDefenceBase())
                {
                    GUIManager.Instance.MatchBattleController.GoToMatch(
                        curIslandID, 
                        EGameMode.Scout,
                        EGameplayMode.Defence,
                        GUIManager.Instance.GUICommonController.LoadingCloud,
                        true, 
                        false);
                }
                else
                {
                    GUIManager.Instance.MatchBattleController.GoToMatch(
                        curIslandID, 
                        EGameMode.Attack,
                        EGameplayMode.Normal, 
                        GUIManager.Instance.GUICommonController.LoadingCloud, 
                        true, 
                        false);
                }
            }
        }
    }

    /// <summary>
    /// Runs only when both the label and icon are assigned.
    /// </summary>
    protected void SetRetryAttackCost()
    {
        if (retryCostLabel != null && retryCostIconSprite != null)
        {
            // PVE islands show the island's stamina cost with a stamina icon, others the attack
            // gold cost with a gold icon.
            if (LogicalData.IsPVEIsland(curIslandID))
            {
				int requiredStamina = LogicalData.GetPhysicalCostByIslandID(curIslandID);
                retryCostLabel.text = requiredStamina.ToString();
				retryCostIconSprite.spriteNameHeight = GUISpriteUtil.GetResourceIconByType(EResourceType.Stamina);
            }else
			{
				int cost = OperationUtil.GetAttakLevelCost(curIslandID);
				retryCostLabel.text = cost.ToString();
				retryCostIconSprite.spriteNameHeight = GUISpriteUtil.GetResourceIconByType(EResourceType.Gold);
			}
        }
    }

    protected void OnSupplyTroopsInstantBtnClick()
    {
    }
    #endregion

    private void OnResultReturnButtonClick()
    {
        // The click sound and tooltip cleanup run on every click, even a repeat ignored by the
        // guard below.
        GUIManager.Instance.MatchBattleController.PlayCommonButtonClickedSound();
        if (GUIManager.Instance.GUICommonController != null)
        {
            GUIManager.Instance.GUICommonController.HideAllPopupTooltips();
        }

        if (isReturnButtonClicked)
        {
            return;
        }

        WorldMapObject battleMapData = LogicalWorld.Instance.TheWorldMap.GetWorldMapObject(LogicalWorld.Instance.CurrentMapID);
        // For network-backed attacks in Normal gameplay, leaving waits until the sync manager
        // allows quitting; the early return leaves isReturnButtonClicked false so the player can
        // press again.
        if (battleMapData != null && battleMapData.IsUseNetworkData() && LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Attack)
        {
            if (LogicalWorld.Instance.Game.CurrentGameType == EGameplayMode.Normal && false == LogicalWorld.Instance.Game.SyncManager.IsAbleToQuitGame)
            {
                WICore.GeneralLog("Alex: In MatchGUIResultController.OnResultReturnButtonClick(), cannot go back to world because the sync manager is pending for confirmation of sync events from network.");
                return;
            }
        }

        // From here on the click counts: later clicks are ignored until the cloud callback decides
        // otherwise.
        this.isReturnButtonClicked = true;

        if (resultPanelManager != null)
        {
            resultPanelManager.SetActive(false);
        }

        // friend battle show show rank or not.
        if (GUIManager.Instance.IsFriendBattle()
            // only show rank window if you're winning
            && LogicalWorld.Instance.Game.MatchResult == EMatchResult.MR_Victory)
        {
            FriendBattleInfo friendInfo = BattleData.GetFriendBattleFriendFbi();
            FriendBattleInfo myBattleInfo = BattleData.GetFriendBattleMyFbi();
            // only show rank window if you're not beating a default friend.
            // only show rank window if you're beating a real opponent and it wins you something.
            if (friendInfo != null && myBattleInfo != null && WndFriendsRank != null
                && !LogicalData.IsDefaultFriend(friendInfo.OpenIdWithPrefix) &&
                (friendInfo.IsLoginThisSeason && friendInfo.Ordinal < myBattleInfo.Ordinal
                || !friendInfo.IsLoginThisSeason && friendInfo.Rank < myBattleInfo.Rank))
            {
                // ReturnTo is skipped on this path; the window receives this controller instead.
                WndFriendsRank.Show(friendInfo, myBattleInfo, this);
                return;
            }
        }

        ReturnTo();

        // The tutorial hook runs only when the return went ahead directly, not when the rank
        // window was shown.
        OnResultReturnButtonClick_CheckTutorial();
    }

    /// <summary>
    /// Cloud-closing callback from ReturnTo carrying the destination map and mode chosen there.
    /// </summary>
    private void OnResultReturnButtonClickCallback(int mapId, EGameMode gameMode)
    {
        WICore.InternalLog(string.Format("Entering OnResultReturnButtonClickCallback(MapId={0}, GameMode={1})...", mapId, gameMode));

        // If the match has not ended, nothing loads and the return guard is released so the button
        // works again.
        if (GUIManager.Instance.GUIBattleController.IsMatchEnd())
        {
            HideResultPanel();

            WICore.InternalLog("In OnResultReturnButtonClick(), before loading next level.");
            // Records the outcome for the map loader before any level load.
            MapLoader.lastMapVictory = LogicalWorld.Instance.Game.MatchResult == EMatchResult.MR_Victory ? true : false;

            // Replay and revenge extras are cleared so they do not carry over into the next map.
            LogicalSyncManager.ClearExtraInfoForReplayMode();
            GUIManager.Instance.MatchBattleController.ClearExtraInfoForRevenge();

            // Conquering an outpost skips the normal level load: game data is reset, a cloud opens
            // onto the outpost UI and victory points are reloaded from the server.
            if (GUIManager.Instance.GUIBattleController.ConqueredOutpost())
            {
                HideResultPanel();
                HideTimeAndIslandPanel();
                LogicalWorld.Instance.ResetGameData(false);
                GUIManager.Instance.guiCallBackController.OpenCloud(new NewLoadingCloud.OpeningCloudCallbackHandler(GUIManager.Instance.guiCallBackController.GotoOutPostUICallback));
                OnlineClient.Instance.OnlineRequest_Home_LoadVictoryPoint();
                return;
            }
            // Normal case: load the map chosen in ReturnTo.
            LogicalWorld.Instance.RequestLoadLevel(mapId, gameMode, true);
        }
        else
        {
            this.isReturnButtonClicked = false;
        }
    }

    /// <summary>
    /// Builds AwardItemList from the current battle info: base island rewards, lottery box winnings
    /// merged per resource type, hero and activity buffs, victory points and PVE currency.
    /// </summary>
    private void CaculateAwardItem()
    {
        // Only clears; the Add calls below need the list created by ShowPanelByMatchStatus.
        if (AwardItemList != null)
        {
            AwardItemList.Clear();
        }

        LogicalBattleInfo battleInfo = BattleData.GetCurrentBattleInfo();
        if (battleInfo == null)
        {
            return;
        }

        LogicalIslandReward islandReward = battleInfo.VictoryReward;
        LogicalIslandReward islandGetReward = battleInfo.ChangeToGetReward;

        List<LotteryBoxResultData> lotteryBoxResultList = battleInfo.GetLotteryBoxResultList();
        List<LotteryBoxAwardData> lotteryBoxAwardDataList = new List<LotteryBoxAwardData>();
        // Merges lottery results by type, e.g. two gold results of 100 and 50 give one gold entry
        // of 150.
        for (int i = 0; i < lotteryBoxResultList.Count; i++)
        {
            EResourceType winType = lotteryBoxResultList[i].GetWinTreasureType();
            long winQuantity = lotteryBoxResultList[i].GetWinTreasureQuantity();

            if (IsNewTreasureType(lotteryBoxAwardDataList, winType))
            {
                LotteryBoxAwardData newLotteryBoxAwardData = new LotteryBoxAwardData(winType, winQuantity);
                lotteryBoxAwardDataList.Add(newLotteryBoxAwardData);
            }
            else
            {
                for (int j = 0; j < lotteryBoxAwardDataList.Count; j++)
                {
                    if (lotteryBoxAwardDataList[j].LotteryBoxAwardType == winType)
                    {
                        lotteryBoxAwardDataList[j].LotteryBoxAwardQuantity += winQuantity;
                    }
                }
            }
        }

        // Each basic resource is listed only with a positive base reward and when unlocked; its
        // lottery share is folded into that entry, so lottery gold without base gold is not shown.
        if (islandReward != null)
        {
            if (islandReward.gold > 0 && DataManager.Instance.resourceData.IsResourceUnlocked(EResourceType.Gold))
            {
                long lotteryBoxResultQuantity = GetLotteryBoxAwardQuantityByType(lotteryBoxAwardDataList, EResourceType.Gold);

                AwardItemList.Add(new AwardItem(EResourceType.Gold, islandReward.gold, lotteryBoxResultQuantity, CalculateRewardBuffQuantity(islandReward.gold)));
            }

            if (islandReward.wood > 0 && DataManager.Instance.resourceData.IsResourceUnlocked(EResourceType.Wood))
            {
                long lotteryBoxResultQuantity = GetLotteryBoxAwardQuantityByType(lotteryBoxAwardDataList, EResourceType.Wood);
                AwardItemList.Add(new AwardItem(EResourceType.Wood, islandReward.wood, lotteryBoxResultQuantity, CalculateRewardBuffQuantity(islandReward.wood)));
            }

            if (islandReward.stone > 0 && DataManager.Instance.resourceData.IsResourceUnlocked(EResourceType.Stone))
            {
                long lotteryBoxResultQuantity = GetLotteryBoxAwardQuantityByType(lotteryBoxAwardDataList, EResourceType.Stone);

                AwardItemList.Add(new AwardItem(EResourceType.Stone, islandReward.stone, lotteryBoxResultQuantity, CalculateRewardBuffQuantity(islandReward.stone)));
            }

            if (islandReward.iron > 0 && DataManager.Instance.resourceData.IsResourceUnlocked(EResourceType.Metal))
            {
                long lotteryBoxResultQuantity = GetLotteryBoxAwardQuantityByType(lotteryBoxAwardDataList, EResourceType.Metal);

                AwardItemList.Add(new AwardItem(EResourceType.Metal, islandReward.iron, lotteryBoxResultQuantity, CalculateRewardBuffQuantity(islandReward.iron)));
            }
        }

        // Diamonds come only from lottery boxes, with no base amount and no buff.
        long lotteryBoxResultQuantityByDiamond = GetLotteryBoxAwardQuantityByType(lotteryBoxAwardDataList, EResourceType.Diamond);
        if (lotteryBoxResultQuantityByDiamond > 0)
        {
            AwardItemList.Add(new AwardItem(EResourceType.Diamond, 0, lotteryBoxResultQuantityByDiamond, 0));
        }

		// Victory points combine the guaranteed and chance rewards; the entry appears if either
		// that sum or the lottery share is positive.
		int vicPoint = battleInfo.RewardVictoryPoint + battleInfo.ChanceToGetVictoryPoint;
		long lotteryBoxVicPoint = GetLotteryBoxAwardQuantityByType(lotteryBoxAwardDataList, EResourceType.VictoryPoint);
		if (vicPoint > 0 || lotteryBoxVicPoint > 0)
        {
            AwardItemList.Add(new AwardItem(EResourceType.VictoryPoint, vicPoint, lotteryBoxVicPoint, 0));
        }

        // Currency is listed only on PVE-world islands and carries the PVE drop buff as its extra
        // amount.
        int currency = battleInfo.GetPVEBattleDropCurrency();
        if (currency > 0  && battleInfo.IslandInfo.IsWorldTypePVE()) {
            AwardItemList.Add(new AwardItem(EResourceType.Currency, currency, 0, CalculatePVEDropBuffQuantity(currency)));
        }
    }

    /// <summary>
    /// Returns only the extra above rewardBaseNum: hero loot boosts are summed, and a positive
    /// activity factor multiplies the boosted total.
    /// </summary>
    protected int CalculateRewardBuffQuantity(int rewardBaseNum)
    {
        LogicalBattleInfo battleInfo = BattleData.GetCurrentBattleInfo();
        if (battleInfo != null)
        {
            double lootBoost = 0;
            // Boosts are summed across every hero returned for these arguments.
            List<HeroInfo> heroInfos = DataManager.Instance.GetHeroInfoListByTransporter(false, true);
            if (heroInfos != null)
            {
                for (int i = 0; i < heroInfos.Count; i++)
                {
                    lootBoost += HeroNumericalUtils.GetLootBoost(heroInfos[i]);
                }
            }

            int activityRewardBuffFactor = battleInfo.ActivityRewardBuffFactor;
            int buffQuantity = 0;
            if (activityRewardBuffFactor > 0)
            {
                // e.g. base 100, summed boost 0.2 and factor 2 give (100 + 20) * 2 - 100 = 140
                // extra; each int cast truncates.
                buffQuantity = (int)((rewardBaseNum + (int)(rewardBaseNum * lootBoost)) * activityRewardBuffFactor) - (rewardBaseNum);
            }
            else
            {
                // Without an activity factor only the hero boost counts: base 100 with boost 0.2
                // gives 20.
                buffQuantity = (int)(rewardBaseNum * lootBoost);
            }
            
            return buffQuantity;
        }
        else
        {
            WICore.GeneralError("In CaculateRewardBuffQuantity, battleInfo is NULL");
            return 0;
        }
    }

    /// <summary>
    /// True when the type is absent, including for a null or empty list.
    /// </summary>
    protected bool IsNewTreasureType(List<LotteryBoxAwardData> inLotteryBoxAwardList, EResourceType inTreasureType)
    {
        if (inLotteryBoxAwardList != null && inLotteryBoxAwardList.Count > 0)
        {
            for (int i = 0; i < inLotteryBoxAwardList.Count; i++)
            {
                if (inLotteryBoxAwardList[i].LotteryBoxAwardType == inTreasureType)
                {
                    return false;
                }
            }

            return true;
        }

        return true;
    }

    /// <summary>
    /// Returns the quantity of the last entry of that type, or 0 if none; after the merge above
    /// there is at most one. The list must not be null.
    /// </summary>
    protected long GetLotteryBoxAwardQuantityByType(List<LotteryBoxAwardData> inLotteryBoxAwardList, EResourceType inTreasureType)
    {
        long lotteryBoxResultQuantity = 0;
        for (int j = 0; j < inLotteryBoxAwardList.Count; j++)
        {
            if (inLotteryBoxAwardList[j].LotteryBoxAwardType == inTreasureType)
            {
                lotteryBoxResultQuantity = inLotteryBoxAwardList[j].LotteryBoxAwardQuantity;
            }
        }

        return lotteryBoxResultQuantity;
    }

    /// <summary>
    /// Fills CasualtyList: lost defence buildings in Defence gameplay, otherwise soldiers lost from
    /// each soldier group.
    /// </summary>
    private void CalculateCasualties()
    {
        // Only clears; the Find and Add calls below need the list created by
        // ShowPanelByMatchStatus.
        if (CasualtyList != null)
        {
            CasualtyList.Clear();
        }

        if (LogicalWorld.Instance.Game.CurrentGameType == EGameplayMode.Defence)
        {
            // Defence gameplay expects the battle controller to be a GUIBattleDefenceController.
            GUIBattleDefenceController controller = GUIManager.Instance.GUIBattleController as GUIBattleDefenceController;
            List<MapObjectDataBase> placedDefencingBuildingList = controller.placedDefencingBuildingList;

            // One specific entry is taken out of the defence list before the comparison, so it is
            // never counted as a loss.
            MapObjectDataBase flag = placedDefencingBuildingList.Find(obj => obj.data == 1000000);
            
            if (flag != null)
            {
                placedDefencingBuildingList.Remove(flag);
            }

            // Works on the controller's own list in place: entries are removed from it, not from a
            // copy.
            if (placedDefencingBuildingList != null)
            {
                // Each surviving building, matched by unique index and data, removes one placed
                // entry; what remains are placed buildings no longer on the field.
                for (int i = 0; i < UnitManager.buildingList.Count; i++)
                {
                    for (int j = 0; j < placedDefencingBuildingList.Count; j++)
                    {
                        int tempUniqueIndex = placedDefencingBuildingList[j].build_index;
                        int data = placedDefencingBuildingList[j].data;

                        if (UnitManager.buildingList[i].logicalUnit.uniqueIndex == tempUniqueIndex &&
                            UnitManager.buildingList[i].logicalUnit.data == data)
                        {
                            placedDefencingBuildingList.Remove(placedDefencingBuildingList[j]);
                            // Stopping after one removal keeps one surviving building from
                            // cancelling more than one placed entry.
                            break;
                        }
                    }
                }

                // Groups remaining losses by building ID and level, e.g. two lost level 3
                // buildings of the same ID become one entry with Count 2.
                for (int i = 0; i < placedDefencingBuildingList.Count; i++)
                {
                    int id = placedDefencingBuildingList[i].data;
                    int lvl = placedDefencingBuildingList[i].lvl;

                    Casualty foundItem = CasualtyList.Find(obj => obj.CasualtyType == id && obj.Level == lvl);
                    if(foundItem != null)
                    {
                        foundItem.Count++;
                    }
                    else 
                    {
                        CasualtyList.Add(new Casualty(id, 1, lvl));
                    }
                }
            }
        }
        else
        {
            List<SoldierGroup> soldierGroups = LogicalWorld.Instance.Game.LogicalSoldierGroups;
            foreach (SoldierGroup soldierGroup in soldierGroups)
            {
                // Only groups below full strength count; a group with MaxCount 10 and 7 left adds
                // 3 losses.
                if (soldierGroup.LogicalSoldierGroup.Count < soldierGroup.MaxCount)
                {
                    int Id = (int)soldierGroup.Type;
                    int loseCount = soldierGroup.MaxCount - soldierGroup.LogicalSoldierGroup.Count;
                    // Groups of the same type are summed into one entry, recorded at level 1 and
                    // flagged as a soldier.
                    Casualty foundItem = CasualtyList.Find(obj => obj.CasualtyType == Id);
                    if (foundItem != null)
                    {
                        foundItem.Count += loseCount;
                    }
                    else
                    {
                        CasualtyList.Add(new Casualty(Id, loseCount, 1, true));
                    }
                }
            }
        }
    }

    /// <summary>
    /// On victory the reward bursts play at once and the treasure box panel opens after a delay of
    /// 1500 on the world timer.
    /// </summary>
    private void OnBuildingExplodeForVictoryFinished()
    {
        ShowRewardEffects();

        LogicalWorld.Instance.WorldTimer.AddTimer(new GUITimer(ShowTreasureBoxPanel, 1), 1500);
    }

    private void ShowTreasureBoxPanel()
    {
        GUIManager.Instance.GUIBattleController.OpenTreasureBoxPanel();
    }

    /// <summary>
    /// Victory presentation: builds the award list, plays the sound, shows the win title and, after
    /// a delay of 1800 on the world timer, the result panel with fireworks.
    /// </summary>
    public void ShowWinTitle()
    {
        CaculateAwardItem();

        // play audio
        if (victorySoundAsset != null)
        {
            FMOD_StudioSystem.instance.PlayOneShot(victorySoundAsset.id, transform.position);
        }
        
        EMatchResult matchResult = LogicalWorld.Instance.Game.MatchResult;
        // With MR_None the panel manager stays hidden.
        if (resultPanelManager != null && matchResult != EMatchResult.MR_None)
        {
            resultPanelManager.gameObject.SetActive(true);
        }

        if (winTitle != null)
        {
            LogicalBattleInfo battleInfo = BattleData.GetCurrentBattleInfo();
            if (battleInfo != null && battleInfo.IslandInfo != null)
            {
                // Endless levels (endlessLevelID above 0) set a global scaling flag on the GUI
                // manager.
                if (battleInfo.IslandInfo.endlessLevelID > 0)
                {
                    GUIManager.Instance.endlessLevelScale = true;
                }
            }

            // PVE islands move the result animation up to y = 200 and shrink its third scale tween
            // to 0.4.
            if (battleInfo != null && battleInfo.IslandInfo != null && battleInfo.IslandInfo.IsWorldTypePVE())
            {
                TweenPosition tweenPosition = resultAnimation.GetComponent<TweenPosition>();
                if (tweenPosition != null)
                {
                    tweenPosition.to = new Vector3(0, 200f, 0);
                }

                TweenScale[] tweenScales = resultAnimation.GetComponents<TweenScale>();
                if (tweenScales.Length != 0)
                {
                    tweenScales[2].to = new Vector3(0.4f, 0.4f, 0.4f);
                }
            }

            winTitle.gameObject.SetActive(true);
            LogicalWorld.Instance.WorldTimer.AddTimer(new GUITimer(WinTitleAppearTimeOut, 1), 1800);
        }
    }

    /// <summary>
    /// Plays the resource reward sound once, then a burst effect at each position recorded in
    /// UnitManager.RewardEffectsList.
    /// </summary>
    private void ShowRewardEffects()
    {
        GameClient.Instance.ClientMusicManager.PlayVictoryResourceRewardSound();
        foreach (GUIBattleController.RewardEffectInfo info in UnitManager.RewardEffectsList)
        {
            MonoBehaviourSingleton<EffectManager>.Instance.PlayBurstOutEffect(info.postion, info.effectType, 10);
        }
    }

    /// <summary>
    /// Also puts the return button back at its original position, undoing the defeat layout.
    /// </summary>
    private void HideResultPanel()
    {
        if(resultPanelManager != null)
        {
            resultPanelManager.SetActive(false);
        }
        if (resultPanel != null)
        {
            resultPanel.gameObject.SetActive(false);
        }

        if (resultReturnButton != null)
        {
            resultReturnButton.transform.localPosition = resultReturnBtnOriginalPosition;
        }
    }

    private void HideTimeAndIslandPanel()
    {
        // Applies only when the battle controller is an attack controller; otherwise nothing is
        // hidden.
        GUIBattleAttackController controller = GUIManager.Instance.GUIBattleController as GUIBattleAttackController;
        if (controller != null)
        {
            controller.islandInfoPanel.gameObject.SetActive(false);
            controller.matchTimeController.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Fills and shows the result panel for the given outcome; it reads AwardItemList, CasualtyList
    /// and curBattleInfo, so ShowPanelByMatchStatus must have run first.
    /// </summary>
    private void ShowResultPanel(EMatchResult result)
    {
        winTitle.gameObject.SetActive(true);
        if (resultPanelManager != null && result != EMatchResult.MR_None)
        {
            resultPanelManager.SetActive(true);

        }
        if (resultPanel != null)
        {
            resultPanel.gameObject.SetActive(true);

            //Result display in friend battle
            if (resultButtonSprtie != null)
            {
                // Default label sprite for the return button; the check below switches it when the
                // return will open the rank window.
                resultButtonSprtie.spriteNameWidth = "text_green_fanhui";
                if (GUIManager.Instance.guiCallBackController.IsFriendBattle())
                {
                    if (result == EMatchResult.MR_Victory)
                    {
                        FriendBattleInfo friendInfo = BattleData.GetFriendBattleFriendFbi();
                        FriendBattleInfo myBattleInfo = BattleData.GetFriendBattleMyFbi();
                        // Same friend-rank test as the return click, so the button label matches
                        // what pressing it will do.
                        if (friendInfo != null && myBattleInfo != null && WndFriendsRank != null
                            && !LogicalData.IsDefaultFriend(friendInfo.OpenIdWithPrefix) &&
                            (friendInfo.IsLoginThisSeason && friendInfo.Ordinal < myBattleInfo.Ordinal
                            || !friendInfo.IsLoginThisSeason && friendInfo.Rank < myBattleInfo.Rank))
                        {
                            resultButtonSprtie.spriteNameWidth = "text_green_queding";
                        }
                    }
                }
            }

            // A conquered outpost always uses the default label, whatever the friend check
            // decided.
            if (GUIManager.Instance.GUIBattleController.ConqueredOutpost())
            {
                resultButtonSprtie.spriteNameWidth = "text_green_fanhui";
            }

            if (emptyAwardItemLabel != null)
            {
                LogicalBattleInfo battleInfo = BattleData.GetCurrentBattleInfo();
                // PVE drops count as awards too; the receive grid is re-centred only when
                // something will be shown.
                if (AwardItemList.Count > 0 || battleInfo.GetPVEBattleDropItemList().Count > 0)
                {
					emptyAwardItemLabel.gameObject.SetActive(false);
					AdjustReceiveGridPosition();
                }
                else
                {
                    emptyAwardItemLabel.gameObject.SetActive(true);
                }
            }

            if (emptyCasualtyLabel != null)
            {
                emptyCasualtyLabel.gameObject.SetActive(false);
                // The empty label appears only with no casualties, with different text for victory
                // and defeat.
                if (CasualtyList.Count > 0)
                {
					emptyCasualtyLabel.gameObject.SetActive(false);
					AdjustCasualtyGridPos();
                }
                else
                {
                    emptyCasualtyLabel.gameObject.SetActive(true);
                    if (result == EMatchResult.MR_Victory)
                    {
						emptyCasualtyLabel.text = L10NUtil.GetText("TID_NO_TROOPS_LOST");
					}
                    else
                    {
						emptyCasualtyLabel.text = L10NUtil.GetText("TID_FAIL_NO_TROOPS_LOST");
                    }
                }
            }

            if (simulatedCasualtyLabel != null)
            {
                simulatedCasualtyLabel.gameObject.SetActive(false);
                // Friend-battle casualties get an extra label marking them as simulated.
                if (GUIManager.Instance.guiCallBackController.IsFriendBattle())
                {
                    simulatedCasualtyLabel.gameObject.SetActive(true);
                }
            }

            // Rendering must happen before AwardItemList is cleared below, and the child scaling
            // reads its count before that clear.
            ShowRewardItem();
            ShowCasualtyItem();
            // PVE victories also show item drops and the star quest results.
            if (result == EMatchResult.MR_Victory && curBattleInfo.IslandInfo.IsWorldTypePVE()) {
                ShowPVEDropItems();
                ShowStarQuestInfo();
            }
            AdjustReceiveGridChildScale();
  
            AwardItemList.Clear();
        }

        // Runs even when resultPanel is unassigned, so tutorial button hiding still happens.
        ShowResultPanel_CheckTutorial(result);
    }
    /// <summary>
    /// Shifts the grid right by half a cell per unused slot out of six, e.g. 2 items with cellWidth
    /// 100 move it by (6 - 2) * 50 = 200; above six items x stays the same.
    /// </summary>
    private void AdjustReceiveGridPosition() {
        if(receivedItemGrid != null) {
            Vector3 originalPos = receivedItemGrid.gameObject.transform.localPosition;
            float xPos = 0;
            
            int count = AwardItemList.Count;
            if (curBattleInfo.IslandInfo.IsWorldTypePVE()) {
                count += BattleData.GetCurrentBattleInfo().GetPVEBattleDropItemList().Count;
            }
            
            if (count > 6)
            {
                xPos = originalPos.x;
            }
            else {
                
                xPos = originalPos.x + ((6 - count) * (receivedItemGrid.cellWidth/2));
            }
            
            Vector3 localPos = new Vector3(xPos, originalPos.y, originalPos.z);
            receivedItemGrid.gameObject.transform.localPosition = localPos; 
        }
    }

    /// <summary>
    /// Scales every grid child to 1.5 when at most six items fit on one line; larger sets keep
    /// their scale.
    /// </summary>
    private void AdjustReceiveGridChildScale() {
        if (receivedItemGrid != null ) {
            int childPerLine = 6;
            int count = AwardItemList.Count;
            if (curBattleInfo.IslandInfo.IsWorldTypePVE()) {
                count += BattleData.GetCurrentBattleInfo().GetPVEBattleDropItemList().Count;
            }
            
            if (count <= childPerLine) {
                for (int i = 0; i < receivedItemGrid.transform.childCount; i++) {
                    receivedItemGrid.transform.GetChild(i).transform.localScale = Vector3.one * 1.5f;
                }
            }
        }
    }
    
    /// <summary>
    /// Shows each star quest the player did not reach in the star table child with the same index,
    /// with its localized description, then sets gainStar.
    /// </summary>
    private void ShowStarQuestInfo() {
        pveVictoryPanel.gameObject.SetActive(true);
        List<int> unReachQuestIdList = DataManager.Instance.GetMatchResultUnReachStarQuest();
        List<msg.StarRatingDesc> curLevelQuests = BattleData.GetCurrentBattleInfo().StarQuestList;
        string curQuestContent = string.Empty;
        for (int i = 0; i < curLevelQuests.Count; i++) {
            msg.StarRatingDesc star = curLevelQuests[i];

            // Only quests in the unreached list get a row; reached quests leave their row as it
            // was.
            if (unReachQuestIdList.Contains(star.star_rating_id)) {
                LogicalStarConditionData starData = LogicalData.GetStarQuestInfo(star.star_rating_id);
                if (starData != null) {
                    curQuestContent = L10NUtil.GetStarQuestContent(starData.StarTID, star.compare_object_ids, star.compare_object_lvls, star.compare_values);

                    GameObject starIcon = starTable.transform.GetChild(i).gameObject;
                    if (starIcon != null) {
                        starIcon.gameObject.SetActive(true);
                        UILabel questTitle = starTable.transform.GetChild(i).gameObject.GetComponentInChildren<UILabel>();
                        questTitle.text = curQuestContent;
                    }
                }
            }
        }
        starTable.Reposition();
        // Three stars minus the unreached quests, e.g. 1 unreached gives 2 stars.
        gainStar = 3 - (unReachQuestIdList.Count);
        ShowStarEffect();
    }

    /// <summary>
    /// Reveals stars in sequence: the first at once, the others 0.3 and 0.6 seconds later; Invoke
    /// uses method names as strings, so renaming those methods breaks the reveal.
    /// </summary>
    private void ShowStarEffect() {
        starSpriteList[0].gameObject.SetActive(gainStar >= 1);            // show first star
        Invoke("ShowSecondStar", 0.3f);
        Invoke("ShowThirdStar", 0.6f);
    }

    private void ShowSecondStar() {
        
        starSpriteList[1].gameObject.SetActive(gainStar >= 2);            // show second star
        // Cancels any further pending calls of the same name, for example from a repeated
        // ShowStarEffect.
        CancelInvoke("ShowSecondStar");
    }

    private void ShowThirdStar() {
        starSpriteList[2].gameObject.SetActive(gainStar >= 3);     // show third star
        CancelInvoke("ShowThirdStar");
    }


    /// <summary>
    /// One widget per award item showing the resource icon and total count, plus the normal,
    /// lottery and buff breakdown.
    /// </summary>
    private void ShowRewardItem()
    {
        if (receivedItemGrid != null && AwardItemList != null && AwardItemList.Count > 0)
        {
            foreach (AwardItem item in AwardItemList)
            {
                if (item != null)
                {
                    GameObject newGameObject = NGUITools.AddChild(receivedItemGrid.gameObject, receivedItemPrefab);
                    NumberIconWidget numberButton = newGameObject.GetComponent<NumberIconWidget>();
                    numberButton.dataProperty = new NumberIconWidgetProperty(GUISpriteUtil.GetAwardItemSpriteName(item.AwardItemType), item.ItemCount);
                    numberButton.SetAwardCount(item.NormalAwardCount, item.LotteryAwardCount, item.AdditionAwardCount);
                }
            }
            receivedItemGrid.Reposition();
        }
    }
    /// <summary>
    /// Adds one widget per PVE drop; the shown count is base plus buff, e.g. base 5 with factor 3
    /// gives 5 + 10 = 15.
    /// </summary>
    private void ShowPVEDropItems()
    {
        LogicalBattleInfo battleInfo = BattleData.GetCurrentBattleInfo();
        if (battleInfo == null)
        {
            return;
        }

        List<DropItemInfo> pveDropItemList = battleInfo.GetPVEBattleDropItemList();
        if (pveDropItemList != null && receivedItemGrid != null && receivedItemPrefab != null)
        {
            for (int i = 0; i < pveDropItemList.Count; i++)
            {
                DropItemInfo dropItem = pveDropItemList[i];

                GameObject newGameObject = NGUITools.AddChild(receivedItemGrid.gameObject, receivedItemPrefab);
                NumberIconWidget numberButton = newGameObject.GetComponent<NumberIconWidget>();
                numberButton.dataProperty = new NumberIconWidgetProperty(dropItem.ItemIcon, dropItem.ItemNum + CalculatePVEDropBuffQuantity(dropItem.ItemNum), dropItem.ItemID);
                numberButton.SetAwardCount(dropItem.ItemNum, 0, CalculatePVEDropBuffQuantity(dropItem.ItemNum));
            }
            receivedItemGrid.Reposition();
        }
    }

    /// <summary>
    /// Returns only the extra over the base: base * factor - base, e.g. 5 * 3 - 5 = 10; a factor of
    /// 0 or below gives 0.
    /// </summary>
    protected int CalculatePVEDropBuffQuantity(int basePVEDropNum)
    {
        LogicalBattleInfo battleInfo = BattleData.GetCurrentBattleInfo();
        if (battleInfo != null)
        {
            int activityPVEDropBuffFactor = battleInfo.ActivityPVEDropBuffFactor;
            if (activityPVEDropBuffFactor > 0)
            {
                return basePVEDropNum * activityPVEDropBuffFactor - basePVEDropNum;
            }
            else
            {
                WICore.GeneralLog("Sam: In CalculatePVEDropBuffQuantity , activityPVEDropBuffFactor is 0 !");
                return 0;
            }
        }
        else
        {
            WICore.GeneralError("Sam: In CalculatePVEDropBuffQuantity, BattleInfo is NULL");
            return 0;
        }
    }

    /// <summary>
    /// Lays out hero soldiers first, then other soldiers, then buildings with icon, "X" count and
    /// "LV" level; the list is cleared afterwards, so a second call shows nothing.
    /// </summary>
    private void ShowCasualtyItem()
    {
        if (casualitiesGrid != null && CasualtyList != null && CasualtyList.Count > 0)
        {
            ShowHeroCasualtiesItems();
            ShowNonHeroCasualtiesItems();

            foreach (Casualty item in CasualtyList)
            {
                if (!item.IsSoldier())
                {
                    GameObject newGameObject = NGUITools.AddChild(casualitiesGrid.gameObject, casualtiesItemPrefab);
                    ShowGridItemActiveTransform(newGameObject, item.IsSoldier());               
                    BuildingIcon icon = newGameObject.GetComponentInChildren<BuildingIcon>();
                    icon.ShowIcon(item.CasualtyType, item.Level, null, false, true, true);                    
                        // Building entries fill the count and level labels under the "building"
                        // child, which must exist with "Count" and "ReceivedItemCount" labels.
                        Transform newTransform = newGameObject.transform.FindChild("building");
                        UILabel casualtyCount = newTransform.FindChild("Count").GetComponent<UILabel>();
                        casualtyCount.text = "X" + item.Count.ToString();

                        casualtyCount = newTransform.FindChild("ReceivedItemCount").GetComponent<UILabel>();
                        casualtyCount.text = "LV" + item.Level.ToString();
                }
            }
            casualitiesGrid.Reposition();
            CasualtyList.Clear();
        }
    }

    /// <summary>
    /// First pass of the casualty layout, so heroes appear before ordinary soldiers.
    /// </summary>
    private void ShowHeroCasualtiesItems()
    {
        foreach (Casualty item in CasualtyList)
        {
            if (item.IsSoldier() && item.IsHero())
            {
                AddNewCasualtiesItems(item);
            }
        }
    }

    /// <summary>
    /// Second pass of the casualty layout.
    /// </summary>
    private void ShowNonHeroCasualtiesItems()   // except hero
    {
        foreach (Casualty item in CasualtyList)
        {
            if (item.IsSoldier() && !item.IsHero())
            {
                AddNewCasualtiesItems(item);
            }
        }
    }

    /// <summary>
    /// Adds one soldier widget showing the unit's head sprite and lost count; heroes also get a
    /// distinct bar sprite.
    /// </summary>
    private void AddNewCasualtiesItems(Casualty inItem)
    {
        GameObject newGameObject = NGUITools.AddChild(casualitiesGrid.gameObject, casualtiesItemPrefab);

        ShowGridItemActiveTransform(newGameObject, inItem.IsSoldier());

        if (inItem.IsSoldier())
        {
            NumberIconWidget numberButton = newGameObject.GetComponent<NumberIconWidget>();
            if (inItem.IsHero())
            {
                string heroBarSprite = "bg_d_hero_normal";
                numberButton.dataProperty = new NumberIconWidgetProperty(GUISpriteUtil.GetSoldierHeadSpriteName((EUnitTypeID)inItem.CasualtyType), inItem.Count, heroBarSprite);
            }
            else
            {
                numberButton.dataProperty = new NumberIconWidgetProperty(GUISpriteUtil.GetSoldierHeadSpriteName((EUnitTypeID)inItem.CasualtyType), inItem.Count);
            }
        }
    }

    /// <summary>
    /// Shows the building view or the soldier view of a casualty widget; a missing child is
    /// skipped.
    /// </summary>
    private void ShowGridItemActiveTransform(GameObject item, bool isSoldier)
    {
        Transform buildingTransform = item.transform.FindChild("building");
        Transform soldierTransform = item.transform.FindChild("CasualtiesItemSprite");

        if (buildingTransform != null)
        {
            buildingTransform.gameObject.SetActive(!isSoldier);
        }
        if (soldierTransform != null)
        {
            soldierTransform.gameObject.SetActive(isSoldier);
        }
    }

    private void AdjustCasualtyGridPos()
    {
        if (casualitiesGrid != null)
        {
            AdjustGridToCenter(casualitiesGrid, CasualtyList.Count);
        }
    }

    /// <summary>
    /// Sets the grid's x to minus half the row width so the row is centred on the parent: 3 items
    /// with cellWidth 100 give x = -100; y and z are kept.
    /// </summary>
    private void AdjustGridToCenter(UIGrid grid, int gridCount)
    {
        float xOffset = ((gridCount - 1) / 2.0f) * grid.cellWidth;
        Vector3 originalPos = grid.gameObject.transform.localPosition;
        Vector3 localPos = new Vector3(-xOffset, originalPos.y, originalPos.z);
        grid.gameObject.transform.localPosition = localPos;
    }

    /// <summary>
    /// Counts hero entries, or with isHero false the non-hero entries as total minus heroes.
    /// </summary>
    private int GetCasualitiesCount(bool isHero)
    {
        int heroCount = 0;

        foreach (Casualty item in CasualtyList)
        {
            if (item.IsHero())
            {
                heroCount += 1;
            }
        }

        if (!isHero)
        {
            heroCount = CasualtyList.Count - heroCount;
        }

        return heroCount;
    }

    /// <summary>
    /// Timer target of ShowWinTitle: shows the victory panel and then tries a firework prop.
    /// </summary>
    private void WinTitleAppearTimeOut()
    {
        ShowResultPanel(EMatchResult.MR_Victory);
        UseFireworkProp();
    }

    /// <summary>
    /// Tries one firework prop first and the second only if that fails; on success it spawns the
    /// matching prefab parented to the current camera and reports the use to the server.
    /// </summary>
    private void UseFireworkProp()
    {
        if (DataManager.Instance.PlayerBagData.UseProp(24000000, 1))
        {
            GameObject fireworksPrefab = AssetStore.Instance.FindAsset(100000087);
            GameObject fireworks = (GameObject)Instantiate(fireworksPrefab, new Vector3(0, 0.0f, 0), fireworksPrefab.transform.rotation);
            fireworks.transform.parent = GUIManager.Instance.GetCurrentCameraController().transform;
            OnlineClient.Instance.OnlineRequest_Battle_UseProp(24000000, 1);
        }
        else if (DataManager.Instance.PlayerBagData.UseProp(24000001, 1))
        {
            GameObject fireworksPrefab = AssetStore.Instance.FindAsset(100000086);
            GameObject fireworks = (GameObject)Instantiate(fireworksPrefab, new Vector3(0, 0.0f, 0), fireworksPrefab.transform.rotation);
            fireworks.transform.parent = GUIManager.Instance.GetCurrentCameraController().transform;
            OnlineClient.Instance.OnlineRequest_Battle_UseProp(24000001, 1);
        }
    }

    /// <summary>
    /// Friend battles and islands shown on the GUI world map return home in Operate mode; anything
    /// else returns to the world map with no game mode.
    /// </summary>
    public void ReturnTo()
    {
        int mapId;
        EGameMode gameMode;

        if (GUIManager.Instance.guiCallBackController.IsFriendBattle() || LogicalWorld.Instance.IsCurrentIslandOnGUIWorldMap())
        {
            mapId = WorldMapStore.MAPID_HOME;
            gameMode = EGameMode.Operate;

        }
        else
        {
            mapId = WorldMapStore.MAPID_WORLDMAP;
            gameMode = EGameMode.None;
        }

        // The actual load happens in the cloud callback, once the closing cloud finishes.
        GUIManager.Instance.guiCallBackController.CloseCloud(new NewLoadingCloud.ClosingCloudCallbackHandler(OnResultReturnButtonClickCallback), mapId, gameMode);
    }

    #region Tutorial Related
    /// <summary>
    /// During the mainline tutorial a defeat shows only the return button, overriding the choices
    /// made in ShowPanelByMatchStatus.
    /// </summary>
    private void ShowResultPanel_CheckTutorial(EMatchResult result)
    {
        if (MonoBehaviourSingleton<TutorialManager>.Instance.InMainlineTutorial())
        {
            if (result == EMatchResult.MR_Defeat)
            {
                if (wantToBeStrongerBtn != null)
                {
                    wantToBeStrongerBtn.gameObject.SetActive(false);
                }

                if (retryAttackBtn != null)
                {
                    retryAttackBtn.gameObject.SetActive(false);
                }

                if (supplyTroopsInstantBtn != null)
                {
                    supplyTroopsInstantBtn.gameObject.SetActive(false);
                }
            }
        }
    }

    private void OnResultReturnButtonClick_CheckTutorial()
    {
        // Tells the tutorial about the return click only while it waits for the lost-battle help
        // step.
        if (MonoBehaviourSingleton<TutorialManager>.Instance.GetTargetOp() == ETutorialOp.PlayerHelp_Lost && resultReturnButton != null)
        {
            MonoBehaviourSingleton<TutorialManager>.Instance.EventResultPanelReturnClicked(resultReturnButton.transform);
        }
    }

    private void OnWantToBeStrongerBtnClick_CheckTutorial()
    {
        // Tells the tutorial about the help button click under the same lost-battle help step.
        if (MonoBehaviourSingleton<TutorialManager>.Instance.GetTargetOp() == ETutorialOp.PlayerHelp_Lost && wantToBeStrongerBtn != null)
        {
            MonoBehaviourSingleton<TutorialManager>.Instance.EventResultPanelPlayerHelpClicked(wantToBeStrongerBtn.transform);
        }
    }

    private void ShowDefeatResultPanel_CheckTutorial()
    {
        // Lets the tutorial point at the help button whenever the defeat panel appears.
        if (wantToBeStrongerBtn != null)
        {
            MonoBehaviourSingleton<TutorialManager>.Instance.EventShowDefeatResultPanel(wantToBeStrongerBtn.transform);
        }
    }
    #endregion
}
