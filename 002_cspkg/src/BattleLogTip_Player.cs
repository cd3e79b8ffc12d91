/*
 * Fills one player-versus-player battle log entry and handles its buttons for replay, revenge,
 * buying revenge tickets, claiming a diamond reward and sending a friend request. Show is the
 * entry point. It writes the labels, builds child items into the resource and troop tables,
 * decides which buttons appear, and then calls ResetLayout. ResetLayout shrinks the entry and
 * offsets its title block by the height of the hidden sections. The click handlers read values
 * that Show stores in fields (map id, replay URL, log index, attacker id, reward count), so they
 * rely on Show having run first. Replay goes through the DownloadReplay coroutine, and both replay
 * and revenge end in MatchBattleController.GoToMatch.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


public class BattleLogTip_Player : BattleLogTip
{
    private const string TroopLevelFormat = "LV.{0}";
    /// <summary>
    /// Number of revenge tickets bought in one purchase. It also sets the diamond price shown on
    /// the buy button and the amount sent with the purchase request.
    /// </summary>
    public const int BuyRevengeCount = 2;

    /// <summary>
    /// Heights in UI units that ResetLayout adds up for hidden sections: the revenge and reward
    /// rows count against the right column, and the lost-resource and troop rows count against the
    /// left.
    /// </summary>
    private const int HEIGHT_REVENAGE_BUTTON = 102;
    private const int HEIGHT_CLAIMEDREWARD_BUTTON = 100;
    private const int HEIGHT_LOSTRESOURCE = 120;
    private const int HEIGHT_SOLDIERLIST = 90;
    private const int HEIGHT_RIGHTBLANK = 160;

    public UIButton btnReplay;
    public UILabel labelReplay;
    public UIButton btnRevenge;
    public UILabel labelRevengeCount;
    public UILabel labelRevenge;
    public UIButton btnBuyRevenge;
    public UILabel labelBuyRevengeCost;
    public UIButton btnClaimReward;

    // left part
    public UILabel labelPlayerName;
    public UILabel labelPlayerLevel;
    public UILabel labelPlayerVictoryPoint;
    public UINetworkTexture texturePlayerPortaitUrl;
    public UILabel labelResourceLost;

    // right part
    public UILabel labelTroopsDeployed;
    public UILabel labelTroopsDestoyed;
    public UILabel labelRewardDiamondCount;
    public UILabel labelClaimReward;

    public UITable tableResourceLost;
    public UITable tableTroopsDeployed;
    public UITable tableTroopsDestoryed;

    public GameObject prefabResourceItem;
    public GameObject prefabTroopItem;
    public UIButton QQHeadButton;

    //for replay
    protected int mapId;
    protected string replayUrl;
    protected bool isRevengable;
    /// <summary>
    /// Index of this entry in the battle log. It is sent when claiming the reward and handed to the
    /// match controller for revenge.
    /// </summary>
    protected int logIndex;
    /// <summary>
    /// Attacker id as UTF-8 bytes. When it is null no friend lookup is done, and it is decoded into
    /// the revenge replay identifier.
    /// </summary>
    protected byte[] attackerOpenId;

    /// <summary>
    /// Running heights of hidden content in the left and right columns, rebuilt from zero in
    /// ResetLayout. heightOffset is the smaller of the two and is what GetHeight subtracts.
    /// </summary>
    protected int leftHeightOffset;
    protected int rightHeightOffset;
    protected int heightOffset;
    /// <summary>
    /// Portrait URL kept by Show and applied in OnEnable, so the texture is requested when the
    /// entry becomes active.
    /// </summary>
    protected string playerPortaitUrl;

    private bool hasGotRewards;
    /// <summary>
    /// Diamond amount used both for the claim animation and for the local credit in ReclaimDiamond.
    /// </summary>
    private int currentRewardDiamondCount;

    /// <summary>
    /// Chooses between the add-friend popup and the already-friend message when the head button is
    /// tapped.
    /// </summary>
    protected bool isFriendAlready;

    /// <summary>
    /// Hooks each assigned button to its handler; buttons left unassigned in the inspector are
    /// skipped.
    /// </summary>
    private void Start()
    {
        if (btnReplay != null)
        {
            EventDelegate.Add(btnReplay.onClick, StartReplay);
        }
        if (btnRevenge != null)
        {
            EventDelegate.Add(btnRevenge.onClick, StartRevenge);
        }
        if (btnBuyRevenge != null)
        {
            EventDelegate.Add(btnBuyRevenge.onClick, StartBuyRevenge);
        }
        if (btnClaimReward != null)
        {
            EventDelegate.Add(btnClaimReward.onClick, ReclaimDiamond);
        }
        if (QQHeadButton != null)
        {
            EventDelegate.Add(QQHeadButton.onClick, OnQQHeadButtonClick);
        }
    }

    private void OnDestroy()
    {
        if (btnReplay != null)
        {
            EventDelegate.Remove(btnReplay.onClick, StartReplay);
        }
        if (btnRevenge != null)
        {
            EventDelegate.Remove(btnRevenge.onClick, StartRevenge);
        }
        if (btnClaimReward != null)
        {
            EventDelegate.Remove(btnClaimReward.onClick, ReclaimDiamond);
        }
        if (QQHeadButton != null)
        {
            EventDelegate.Remove(QQHeadButton.onClick, OnQQHeadButtonClick);
        }
    }

    /// <summary>
    /// Runs each time the object is enabled. Before Show has stored a URL the field is null, so
    /// SetPlayerPortaitUrl loads nothing.
    /// </summary>
    void OnEnable()
    {
        SetPlayerPortaitUrl(playerPortaitUrl);
    }

    // get ready
    public void Show(bool battleLost, string title, string subTitle, string playerName, int playerLevel, int playerVictoryPoint, string playerPortaitUrl,
        int victoryPointLost,
        List<BattleResource> resourceLost, List<BattleTroop> troopsDeployed, List<BattleTroop> troopsDestroyed,
        int mapId, EBattleLogType battleLogType, string replayUrl, int replayVer, int logIndex, byte[] attackerOpenId, bool hasRevenged, bool hasGotRewards, int rewardDiamondCount)
    {
        // Defaults to true, so an entry without an attacker id never offers the add-friend popup.
        isFriendAlready = true;
        if (attackerOpenId != null)
        {
            isFriendAlready = GUIWindow_MyFriends.IsFriendAlready(attackerOpenId);
        }  

        // show rank
        base.Show(title, subTitle, victoryPointLost);

        // show player battle information

        if (labelPlayerName != null)
        {
            labelPlayerName.text = playerName;
        }
        if (labelPlayerLevel != null)
        {
            labelPlayerLevel.text = playerLevel.ToString();
        }
        if (labelPlayerVictoryPoint != null)
        {
            labelPlayerVictoryPoint.text = playerVictoryPoint.ToString();
        }
        this.playerPortaitUrl = playerPortaitUrl;

        bool hasResourceLost = false;
        // Each lost resource becomes a child of the table. The child is moved to the table's layer
        // when the two layers differ, and it is scaled to 80 percent before its icon and count are
        // set.
        if (tableResourceLost != null && prefabResourceItem != null && resourceLost != null)
        {
            // show 
            foreach (BattleResource resource in resourceLost)
            {
                GameObject resourceGameObject = NGUITools.AddChild(tableResourceLost.gameObject, prefabResourceItem);
                if (resourceGameObject.layer != tableResourceLost.gameObject.layer)
                {
                    NGUITools.SetLayer(resourceGameObject, tableResourceLost.gameObject.layer);
                }

                ResoucePrompt resBox = resourceGameObject != null ? resourceGameObject.GetComponent<ResoucePrompt>() : null;
                if (resBox != null)
                {
                    resBox.gameObject.transform.localScale *= 0.8f;
                    resBox.SetResoucePromptInfo(GUISpriteUtil.GetResourceIconByType(resource.type), resource.count.ToString(), true, true);
                }
            }

            // The table is repositioned only when at least one item was added. An empty list
            // leaves hasResourceLost false, which hides the resource heading and adds the
            // lost-resource height in ResetLayout.
            if (resourceLost.Count > 0)
            {
                hasResourceLost = true;
                tableResourceLost.Reposition();
            }
        }

        if (tableResourceLost != null && !hasResourceLost)
        {
            labelResourceLost.gameObject.SetActive(false);
        }

        // These flags are taken before ShowTroopInfo runs. ShowTroopInfo hides a section itself
        // when its list is null or empty, and the same flags drive ResetLayout.
        bool hasDeployedSoldier = troopsDeployed != null && troopsDeployed.Count > 0;
        ShowTroopInfo(tableTroopsDeployed, prefabTroopItem, troopsDeployed);
        bool hasDestroyedSoldier = troopsDestroyed != null && troopsDestroyed.Count > 0;
        ShowTroopInfo(tableTroopsDestoryed, prefabTroopItem, troopsDestroyed);

        this.mapId = mapId;
        this.replayUrl = replayUrl;
        // The replay button appears for any non-empty URL. The version is matched later, on the
        // downloaded data, in DownloadReplay.
        bool isReplayAble = !string.IsNullOrEmpty(this.replayUrl);
        if (btnReplay != null)
        {
            btnReplay.gameObject.SetActive(isReplayAble);
        }
        if (labelReplay != null)
        {
            labelReplay.gameObject.SetActive(false);
        }

        // Revenge is offered only for a home-attack log that the viewer lost and has not yet avenged.
        isRevengable = battleLogType == EBattleLogType.BattleLog_Home && battleLost && !hasRevenged;
        this.logIndex = logIndex;
        this.attackerOpenId = attackerOpenId;
        // Daily revenges left. For example, a maximum of 3 with 1 used gives 2, which shows the
        // revenge button; at 0 or below, the buy-ticket button and its diamond cost appear
        // instead.
        int remainedRevengeCount = LogicalWorld.Instance.PlayerRevengeMaxCountPerDay - LogicalWorld.Instance.PlayerRevengeCountToday;
        if (isRevengable)
        {
            if (remainedRevengeCount > 0)
            {
                if (btnRevenge != null)
                {
                    btnRevenge.gameObject.SetActive(true);
                }
                if (labelRevengeCount != null)
                {
                    labelRevengeCount.gameObject.SetActive(true);
                    labelRevengeCount.text = string.Format("{0}/{1}", remainedRevengeCount, BuyRevengeCount);
                }
                if (btnBuyRevenge != null)
                {
                    btnBuyRevenge.gameObject.SetActive(false);
                }
                if (labelBuyRevengeCost != null)
                {
                    labelBuyRevengeCost.gameObject.SetActive(false);
                }
            }
            else // remained revenge count is 0
            {
                if (btnRevenge != null)
                {
                    btnRevenge.gameObject.SetActive(false);
                }
                if (labelRevengeCount != null)
                {
                    labelRevengeCount.gameObject.SetActive(false);
                }
                if (btnBuyRevenge != null)
                {
                    btnBuyRevenge.gameObject.SetActive(true);
                }
                if (labelBuyRevengeCost != null)
                {
                    labelBuyRevengeCost.gameObject.SetActive(true);
                    labelBuyRevengeCost.text = string.Format("{0}", OperationUtil.GetDiamondNumForRevengeCount(BuyRevengeCount));
                }
            }
        }
        else
        {
            rightHeightOffset += HEIGHT_REVENAGE_BUTTON;

            if (btnRevenge != null)
            {
                btnRevenge.gameObject.SetActive(false);
            }
            if (labelRevengeCount != null)
            {
                labelRevengeCount.gameObject.SetActive(false);
            }
            if (labelRevenge != null)
            {
                // In this branch the revenge label stays visible for a lost home battle that was
                // already avenged, and is hidden for any other log.
                labelRevenge.gameObject.SetActive(battleLogType == EBattleLogType.BattleLog_Home && battleLost);
            }

        }

        this.hasGotRewards = hasGotRewards;
        // The claim button shows when the amount is positive and not yet collected, and the
        // claimed label shows when it is positive and already collected. With zero diamonds both
        // stay hidden.
        bool isHasDiamondReward = rewardDiamondCount > 0 && !this.hasGotRewards;
        currentRewardDiamondCount = rewardDiamondCount;
        if (labelRewardDiamondCount != null)
        {
            labelRewardDiamondCount.text = rewardDiamondCount.ToString();
        }
        if (btnClaimReward != null)
        {
            btnClaimReward.gameObject.SetActive(isHasDiamondReward);
        }
        if (labelClaimReward != null)
        {
            labelClaimReward.gameObject.SetActive(this.hasGotRewards && rewardDiamondCount > 0);
        }




        //坐标处理
        ResetLayout(isReplayAble, isRevengable, isHasDiamondReward, hasResourceLost, hasDeployedSoldier, hasDestroyedSoldier);

    }
    /// <summary>
    /// Sums the heights of hidden sections per column and passes the smaller running total as the y
    /// value for each visible troop heading. It then offsets the title's parent by minus half of
    /// the final smaller total. Example with no revenge, no reward, no lost resources and deployed
    /// troops only: right = 102 + 100 = 202 and left = 120, so the deployed heading gets y 120. The
    /// missing destroyed list makes left 210, so heightOffset = min(210, 202) = 202 and the title
    /// parent gets y -101.
    /// </summary>
    protected void ResetLayout(bool isReplayAble, bool isRevenageAble, bool isHasDiamondReward, bool hasResourceLost, bool hasDeployedSoldier, bool hasDestroyedSoldier)
    {
        ///左右高度挨个设定
        leftHeightOffset = 0;
        rightHeightOffset = 0;
        // The revenge row counts as hidden only when neither revenge nor a reward claim is
        // offered; the reward row counts as hidden whenever there is no unclaimed reward.
        if (!isRevenageAble && !isHasDiamondReward)
        {
            rightHeightOffset += HEIGHT_REVENAGE_BUTTON;
        }
        if (!isHasDiamondReward)
        {
            rightHeightOffset += HEIGHT_CLAIMEDREWARD_BUTTON;
        }
        if (!hasResourceLost)
        {
            leftHeightOffset += HEIGHT_LOSTRESOURCE;
        }
        if (hasDeployedSoldier)
        {
            int offset = Math.Min(leftHeightOffset, rightHeightOffset);
            if (offset > 0)
            {
                GameObjectUtil.ChangeTransformLocalPosition(labelTroopsDeployed.gameObject.transform, 0, offset, 0);
            }
        }
        else
        {
            leftHeightOffset += HEIGHT_SOLDIERLIST;
        }
        if (hasDestroyedSoldier)
        {
            int offset = Math.Min(leftHeightOffset, rightHeightOffset);
            if (offset > 0)
            {
                GameObjectUtil.ChangeTransformLocalPosition(labelTroopsDestoyed.gameObject.transform, 0, offset, 0);
            }
        }
        else
        {
            leftHeightOffset += HEIGHT_SOLDIERLIST;
        }

        // Taking the minimum removes only height that both columns lack. Integer division by -2
        // rounds toward zero, so 201 gives -100.
        heightOffset = Math.Min(leftHeightOffset, rightHeightOffset);
        if (heightOffset > 0)
        {
            Transform t = lableTitle.transform.parent;
            GameObjectUtil.ChangeTransformLocalPosition(t, 0, heightOffset / -2, 0);
        }

    }
    public void SetPlayerPortaitUrl(string playerPortaitUrl)
    {
        if (texturePlayerPortaitUrl != null && !string.IsNullOrEmpty(playerPortaitUrl))
        {
            texturePlayerPortaitUrl.SetTextureUrl(playerPortaitUrl);
        }
    }
    public int GetWidth()
    {
        return container.width;
    }

    /// <summary>
    /// Visible height of the entry after ResetLayout has removed the hidden sections. Before Show
    /// runs, heightOffset is 0 and the full container height is returned.
    /// </summary>
    public int GetHeight()
    {
        return container.height - heightOffset;
    }

    /// <summary>
    /// Adds one troop item per list entry with its unit icon, count and level text (level 5 shows
    /// as LV.5), then repositions the table. For a null or empty list the table's grandparent
    /// object is deactivated.
    /// </summary>
    private void ShowTroopInfo(UITable table, GameObject prefabTroop, List<BattleTroop> troopList)
    {
        if (table != null && prefabTroop != null && troopList != null)
        {
            // show 
            foreach (BattleTroop troop in troopList)
            {
                GameObject troopGameObject = NGUITools.AddChild(table.gameObject, prefabTroop);
                BattleTroopItem troopBox = troopGameObject != null ? troopGameObject.GetComponent<BattleTroopItem>() : null;
                if (troopBox != null)
                {
                    // troop.data is cast to a unit type id to look up the icon sprite name.
                    string name = GUISpriteUtil.GetIconSpriteNameFromResearchItemID((EUnitTypeID)troop.data);
                    troopBox.Show(name, troop.count.ToString(), string.Format(TroopLevelFormat, troop.level));
                }
            }

            table.Reposition();
        }

        // hide

        if (table != null)
        {
            if (troopList == null || troopList.Count == 0)
            {
                table.transform.parent.parent.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Data from earlier replays is cleared before the download starts; with an empty URL nothing
    /// else happens.
    /// </summary>
    private void StartReplay()
    {
        WorldMapGUIUtil.PlayCommonButtonClickedSound();

        // clear previous replay data
        LogicalSyncManager.ClearExtraInfoForReplayMode();

        if (!string.IsNullOrEmpty(replayUrl))
        {
            StartCoroutine(DownloadReplay());
        }
    }

    private void StartRevenge()
    {
        WorldMapGUIUtil.PlayCommonButtonClickedSound();

        // The daily limit is checked again at tap time, because the counters read in Show can
        // change while the entry stays open.
        if (LogicalWorld.Instance.PlayerRevengeCountToday >= LogicalWorld.Instance.PlayerRevengeMaxCountPerDay)
        {
            GUIManager.Instance.GUICommonController.DisplayMessage(L10NUtil.RevengeDailyLimitReached, true, 3f);
            return;
        }

        // clear previous replay data
        LogicalSyncManager.ClearExtraInfoForReplayMode();

        // prepare a few things to go to match
        GUIManager.Instance.MatchBattleController.ClearExtraInfoForRevenge();
        // The match controller is reset and then given the revenge context. The replay identifier
        // is RV_ followed by the attacker id decoded from UTF-8, and the match starts on the home
        // map in Scout mode.
        GUIManager.Instance.MatchBattleController.IsRevengable = isRevengable;
        GUIManager.Instance.MatchBattleController.EnemyLogIndexForRevenge = logIndex;
        GUIManager.Instance.MatchBattleController.EnemyOpenIdForRevenge = attackerOpenId;
        string enemyOpenIdStr = WIStringUtility.Utf8BytesToString(ref attackerOpenId);
        LogicalWorld.Instance.Game.SyncManager.ReplayIdentifier = "RV_" + enemyOpenIdStr;
        GUIManager.Instance.MatchBattleController.GoToMatch(WorldMapStore.MAPID_HOME, EGameMode.Scout, EGameplayMode.Normal, GUIManager.Instance.GUICommonController.LoadingCloud, true, false);
    }

    private void StartBuyRevenge()
    {
        WorldMapGUIUtil.PlayCommonButtonClickedSound();

        List<ShortageOfResource> missingMaterialList = new List<ShortageOfResource>();
        // One shortage entry for revenge tickets, with owned and required both set to
        // BuyRevengeCount, is what the diamond confirm panel receives. Confirming calls
        // OnConfirmDiamondToBuyRevenge.
        ShortageOfResource missingMaterial = new ShortageOfResource(EResourceType.RevengeTicket, BuyRevengeCount, BuyRevengeCount); // amount(ownedAmount) = BuyRevengeCount, amountRequired(requestedAmount) = BuyRevengeCount
        missingMaterialList.Add(missingMaterial);

        string header = L10NUtil.BuyMissingResourcesHeader;
        string content = L10NUtil.BuyRevengeTicketText;
        GUIManager.Instance.GUIPlayerBaseController.ShowDiamondConfirmPanel(
            header, content, OnConfirmDiamondToBuyRevenge, missingMaterialList,
            0,
            false,
            EGUIWindowShowMode.Float,
            false,
            false);
    }

    private void OnConfirmDiamondToBuyRevenge()
    {
        // Sends the ticket purchase along with today's revenge count; the buttons on this entry
        // are not refreshed here.
        OnlineClient.Instance.OnlineRequest_World_BuyRevengeTicket(BuyRevengeCount, LogicalWorld.Instance.PlayerRevengeCountToday);
    }

    /// <summary>
    /// Coroutine that waits for the download, checks the replay version, extracts terrain info and
    /// starts the replay match on success. Every failure path nulls the downloaded data and shows
    /// the same not-available message.
    /// </summary>
    private IEnumerator DownloadReplay()
    {
        WICore.GeneralLog(string.Format("Downloading replay file from {0}...", replayUrl));

        WWW www = new WWW(replayUrl);

        yield return www;

        // clear previous replay data
        LogicalSyncManager.ClearExtraInfoForReplayMode();

        GUIManager.Instance.MatchBattleController.ClearExtraInfoForRevenge();
        try
        {
            // The source URL is recorded before the error check; it later supplies the replay
            // identifier.
            LogicalSyncManager.DownloadedReplayDataFrom = replayUrl;

            if (string.IsNullOrEmpty(www.error))
            {
                LogicalSyncManager.DownloadedReplayData = www.bytes;

                LogicalSyncManager.ExtractVersionInfoFromReplayData();
                if (LogicalSyncManager.IsVersionInfoMatching())
                {
                    LogicalSyncManager.ExtractTerrainInfoFromReplayData();
                }
                else
                {
                    WICore.GeneralWarning(string.Format("In BattleLogTip_Player.DownloadReplay(), version mismatch."));
                    LogicalSyncManager.DownloadedReplayData = null;
                    GUIManager.Instance.GUICommonController.DisplayMessage(L10NUtil.ReplayNotAvailable, true, 3f);
                }
            }
            else
            {
                WICore.GeneralWarning(string.Format("In BattleLogTip_Player.DownloadReplay(), error message: {0}.", www.error));
                LogicalSyncManager.DownloadedReplayData = null;
                GUIManager.Instance.GUICommonController.DisplayMessage(L10NUtil.ReplayNotAvailable, true, 3f);
            }
        }
        catch
        {
            // Any exception from version or terrain extraction lands here and is handled like a
            // download error.
            WICore.GeneralWarning("In BattleLogTip_Player.DownloadReplay(), unknown error." );
            LogicalSyncManager.DownloadedReplayData = null;
            GUIManager.Instance.GUICommonController.DisplayMessage(L10NUtil.ReplayNotAvailable, true, 3f);
        }

        // Reached only with non-empty data that passed the version check. The identifier is the
        // last path segment of the URL: splitting a/b/r1 on '/' with empty parts removed gives r1.
        // RP_ plus the map id is used only when no segment remains.
        if (LogicalSyncManager.DownloadedReplayData != null && LogicalSyncManager.DownloadedReplayData.Length > 0)
        {
            char[] delimitor = new char[1];
            delimitor[0] = '/';
            string[] temp = LogicalSyncManager.DownloadedReplayDataFrom.Split(delimitor, StringSplitOptions.RemoveEmptyEntries);

            LogicalWorld.Instance.Game.SyncManager.ReplayIdentifier = (temp.Length > 0) ? temp[temp.Length - 1] : "RP_" + mapId.ToString();
            GUIManager.Instance.MatchBattleController.GoToMatch(mapId, EGameMode.Replay, EGameplayMode.Normal, GUIManager.Instance.GUICommonController.LoadingCloud, false, false);
            WorldMapGUIController.openBattleLogAfterReplay = true;
        }

        www = null;
    }

    /// <summary>
    /// Sends the claim request, then updates the UI and the local diamond total at once without
    /// waiting for a reply. Hiding the button removes the way to claim again from this entry.
    /// </summary>
    private void ReclaimDiamond()
    {
        WorldMapGUIUtil.PlayCommonButtonClickedSound();

        OnlineClient.Instance.OnlineRequest_BattleLog_GetReward(logIndex);

        if (btnClaimReward != null)
        {
            OperationUtil.PlayResourceIncrementAnimation(btnClaimReward.transform.position, btnClaimReward.transform.position, (int)OperationUtil.EResourceIncrementAnimationResourceType.Diamond,
                 currentRewardDiamondCount, false, true, true);

            btnClaimReward.gameObject.SetActive(false);
        }
        if (labelClaimReward != null)
        {
            labelClaimReward.gameObject.SetActive(true);
        }

        DataManager.Instance.GetBattleLogDiamondReward(currentRewardDiamondCount);
    }

    /// <summary>
    /// Only index 0, the add-friend choice, is handled. The battle log window is closed, and a
    /// friend request window opens for the attacker with the log as source and the displayed player
    /// name.
    /// </summary>
    private void PopupButtonsCallbackHandler(PopupButtonProperty senderProperty, bool isCancel, int selectedIndex)
    {
        if (!isCancel)
        {
            switch (selectedIndex)
            {
                case 0:// 发送好友请求
                    {
                        GUIManager.Instance.GUIModulesController.OpenBattleLogWindow(false);
                        GUIManager.Instance.GUIPlayerBaseController.ShowFriendRequestWindow(attackerOpenId, (int)msg.AddFriendMessageSource.ADD_FRIEND_SOURCE_LOG, labelPlayerName.text, null);
                        break;
                    }
            }
        }
    }

    /// <summary>
    /// Shows a one-button add-friend popup at the screen position of the player name label. When
    /// the attacker is already a friend, or no attacker id was given, a message is shown instead.
    /// </summary>
    private void OnQQHeadButtonClick()
    {
        if (!isFriendAlready)
        {
            List<PopupButtonProperty> PopupButtonList = new List<PopupButtonProperty>(1);
            PopupButtonProperty addFriendButton = new PopupButtonProperty(WILocalizationResources.Wording.GetText("TID_FRIEND_REQUEST_MENU"), "text_green_jiaweihaoyou", null, (int)BATTLE_LOG_FRIEND_BUTTON.ADD_FRIEND, "icon_res_gold");
            PopupButtonList.Add(addFriendButton);
            Vector3 popoutPosition = UICamera.mainCamera.WorldToScreenPoint(labelPlayerName.transform.position);
            GUIManager.Instance.GUIWorldController.DisplayWorldPopupButtons(PopupButtonsCallbackHandler, PopupButtonList, popoutPosition, null, false, 0f);
        }
        else
        {
            GUIManager.Instance.GUICommonController.DisplayMessage(L10NUtil.GetText("TID_IS_FRIEND_ALREADY_MESSAGE"), true, 3f);
        }
    }
}
