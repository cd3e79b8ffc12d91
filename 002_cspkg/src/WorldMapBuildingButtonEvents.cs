/*
 * Builds the popup shown when a world-map building is tapped and carries out the option the player
 * picks. DisplayPopupButtons loads the tapped object into the static currentWorldMapObject. It
 * then chooses, by dataID and island state, between a button list, a tooltip list or a plain text
 * badge, and registers PopupButtonsCallbackHandlerNew as the callback. That handler and the
 * diamond-confirm callbacks read currentWorldMapObject again, so they act on whichever object was
 * shown last. A choice ends in a match through MatchBattleController, a camera move, or a server
 * request for sweeping, buying stamina or an elite reset.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// World map building button events.
/// 世界地图建筑物上的按钮的交互事件
/// </summary>
public class WorldMapBuildingButtonEvents
{
    //按钮响应事件定义
    private const int BUTTON_ACTION_NONE = 0;
    /// <summary>
    /// Action codes are stored on each PopupButtonProperty and switched on in
    /// PopupButtonsCallbackHandlerNew. A code of 0 or below is ignored there.
    /// </summary>
    private const int BUTTON_ACTION_HOME = 1;               //回基地
    private const int BUTTON_ACTION_MYOUTPOST = 2;          //己方据点
    private const int BUTTON_ACTION_REMATCH = 3;            //重新匹配


    private const int BUTTON_ACTION_SCOUT = 11;             //侦查
    private const int BUTTON_ACTION_ATTACK = 12;            //攻击
    private const int BUTTON_ACTION_REPLAY = 13;

    private const int BUTTON_ACTION_DEFENSE_SCOUT = 21;     //防守起
    private const int BUTTON_ACTION_DEFENSE_ATTACK = 22;    //防守止

    private const int BUTTON_ACTION_PVE_SCOUT = 31;
    private const int BUTTON_ACTION_PVE_ATTACK = 32;
    private const int BUTTON_ACTION_PVE_TROOP_TRAINING = 33;
    private const int BUTTON_ACTION_PVE_SWEEPING = 34;
    private const int BUTTON_ACTION_PVE_ELITERESET = 35;        //精英关卡重置


    //全局静态变量，每次显示POP回调值不同
    static WorldMapObject currentWorldMapObject = WorldMapObject.AllocWorldMapObject();

    /// <summary>
    /// Displaies the world map building button which pops up selections.
    /// </summary>
    public static void DisplayPopupButtons(WorldMapObject worldMapObjectData, Vector3 position)
    {
        // A null argument returns before the static object is touched, so callbacks from an
        // earlier popup still see their object.
        if (worldMapObjectData == null)
        {
            return;
        }
        // This must run before GetResourceOutPutString, which reads the static object rather than
        // the parameter.
        currentWorldMapObject.SetData(worldMapObjectData);

        // Entries go to the button list or the tooltip list; the display step at the end shows
        // only one of the two.
        List<PopupButtonProperty> processWorldPopupButtonProperties = new List<PopupButtonProperty>(4);
        List<PopupButtonProperty> processWorldPopupTooltipProperties = new List<PopupButtonProperty>(4);
        PopupButtonProperty nextButtonProperty;

        string badge = null;
        // It is cleared only for the home base and is passed through to DisplayWorldPopupButtons.
        bool hasClickOperation = true;
        // Unexplored objects get no entries at all. Only the badge can be set, and only for elite
        // NPC bases or PVP objects, so any other unexplored object shows nothing.
        if (!worldMapObjectData.hasBeenExplored)
        {
            //需要先侦查，已有引导
            if (worldMapObjectData.IsEliteNPCbase())
            {
                badge = L10NUtil.GetText("TID_EXPLORE_ELITE_TIPS");
            }
            else if (worldMapObjectData.IsWorldTypePVP())
            {
                badge = L10NUtil.GetRequiredRadarLevel(worldMapObjectData.radarLevel);
            }         
        }
        else
        {
            #region 回基地=============================================
            // dataID picks the branch. Values not listed add nothing and leave the badge null, so
            // no popup appears.
            switch (worldMapObjectData.dataID)
            {
                case 1:
                    // 返回基地  HOME
                    nextButtonProperty = new PopupButtonProperty(WILocalizationResources.Wording.GetText("TID_GO_TO_BASE_BUTTON"),
                                        "text_green_huizhujidi",
                                        null,          //badgeText
                                        BUTTON_ACTION_HOME, "icon_res_gold");
                    // The home option goes into the button list, which the display step prefers
                    // over the tooltip list.
                    processWorldPopupButtonProperties.Add(nextButtonProperty);
                    // no button if double click
                    hasClickOperation = false;
                    break;
            #endregion
                // Cases 2 to 8 and 10 share one body; 9 has its own branch further down.
                case 2://普通野矿
                case 3://野油井
                case 4://野电池
                case 5://野人
                case 6://资源联盟
                case 7://资源联盟
                case 8://资源联盟
			    case 10://军籍联盟
                    #region 己方保护海岛=============================================
                    #region PVP玩家海岛
                    // An island that is not free gets scout and attack entries, plus rematch when
                    // CanRematch was true at the time the popup was built.
                    if (!worldMapObjectData.IsIslandFree())
                    {
                        bool rematchFlag = worldMapObjectData.CanRematch();
                        //scout
                        nextButtonProperty = new PopupButtonProperty(WILocalizationResources.Wording.GetText("TID_SCOUT_BUTTON"), "text_green_chakan",
                            null,          //badgeText 
                            BUTTON_ACTION_SCOUT, "icon_res_gold");
                        processWorldPopupTooltipProperties.Add(nextButtonProperty);

                        // On PVE the attack entry has no badge. On PVP its badge shows the stamina
                        // cost that OperationUtil gives for this mapID.
                        if (worldMapObjectData.IsWorldTypePVE())
                        {
                            //attack
                            nextButtonProperty = new PopupButtonProperty(WILocalizationResources.Wording.GetText("TID_ATTACK_BUTTON"),
                                "text_green_gongji", null,          //badgeText 
                                BUTTON_ACTION_PVE_ATTACK, "icon_res_jitui");
                        }
                        else
                        {
                            //check attack 行动力
                            int staminaCost = OperationUtil.GetAttakLevelCost(worldMapObjectData.mapID);
                            nextButtonProperty = new PopupButtonProperty(WILocalizationResources.Wording.GetText("TID_ATTACK_BUTTON"),
                                "text_green_gongji", staminaCost.ToString(),          //badgeText 
                                BUTTON_ACTION_ATTACK, "icon_res_gold");
                        }
                        nextButtonProperty.height = 97;
                        processWorldPopupTooltipProperties.Add(nextButtonProperty);

                        if (rematchFlag)
                        {
                            nextButtonProperty = new PopupButtonProperty(WILocalizationResources.Wording.GetText("TID_REMATCHMAKE_BUTTON"),
                                "text_green_genghuanduishou", null,          //badgeText 
                                BUTTON_ACTION_REMATCH, "icon_res_gold");
                            processWorldPopupTooltipProperties.Add(nextButtonProperty);
                        }
                    }
                    else if (worldMapObjectData.IsOutPost())
                    {
                        // 去己方据点 OUT POST
                        nextButtonProperty = new PopupButtonProperty(WILocalizationResources.Wording.GetText("TID_BUTTON_GO_TO_OUTPOST"),
                                            "text_green_denglulingdi",
                                            null,          //badgeText
                                            BUTTON_ACTION_MYOUTPOST, "icon_res_gold");
                        // A free outpost gets a single button to enter it. Because the button list
                        // wins, this button is shown even if the PVE block below adds tooltip
                        // entries.
                        processWorldPopupButtonProperties.Add(nextButtonProperty);
                    }
                    else
                    {
                        // A free island that is not an outpost gets the resource text as its
                        // badge. The tooltip entries added below replace it on PVE, because
                        // tooltips take precedence.
                        badge = GetResourceOutPutString();
                    }
                    #endregion

                    // This runs after the block above, so a free PVE island collects both the
                    // resource badge and these tooltip entries, and only the tooltips are
                    // displayed.
                    if (worldMapObjectData.IsWorldTypePVE() && worldMapObjectData.IsIslandFree())
                    {
                        nextButtonProperty = new PopupButtonProperty(WILocalizationResources.Wording.GetText("TID_SCOUT_BUTTON"),
                             "text_green_chakan", null,          //badgeText
                             BUTTON_ACTION_PVE_SCOUT, "icon_res_gold");
                        nextButtonProperty.height =88;
                        processWorldPopupTooltipProperties.Add(nextButtonProperty);

                        nextButtonProperty = new PopupButtonProperty(WILocalizationResources.Wording.GetText("TID_BUTTON_TROOP_TRAINING"),
                             "text_green_lianbing", null,          //badgeText 
                             BUTTON_ACTION_PVE_TROOP_TRAINING, "icon_res_jitui");
                        nextButtonProperty.height = 88;
                        processWorldPopupTooltipProperties.Add(nextButtonProperty);

                        // An elite base with no attacks left is offered a reset instead of
                        // sweeping.
                        if (worldMapObjectData.IsEliteNPCbase() && worldMapObjectData.pveEliteAttrib.RemainAttackTimes <= 0)
                        {
                            nextButtonProperty = new PopupButtonProperty(WILocalizationResources.Wording.GetText("TID_BUTTON_SWEEPING_ELITERESET"),
                                 "text_green_chongzhi", null,          //badgeText 
                                 BUTTON_ACTION_PVE_ELITERESET, "icon_res_gold");
                            nextButtonProperty.height = 88;
                            processWorldPopupTooltipProperties.Add(nextButtonProperty);
                        }
                        else
                        {
                            nextButtonProperty = new PopupButtonProperty(L10NUtil.ButtonSweepingAttack,
                                 "text_green_saodang", null,          //badgeText 
                                 BUTTON_ACTION_PVE_SWEEPING, "icon_res_gold");
                            nextButtonProperty.height = 88;
                            processWorldPopupTooltipProperties.Add(nextButtonProperty);
                        }
                    }
                    break;
                    #endregion
                case 9:
                    #region 己方防守种子海岛===============================================
                    // Both branches offer Defense. Only a free island also adds sweeping and the
                    // resource badge, which the tooltip list then hides.
                    if (worldMapObjectData.IsIslandFree())
                    {
                        //海岛状态 free 资源可开发 + 开始防守按钮

                        badge = GetResourceOutPutString();
                        nextButtonProperty = new PopupButtonProperty("Defense",
                                                "text_green_fangshou",
                                                null,          //badgeText
                                                BUTTON_ACTION_DEFENSE_SCOUT, "icon_res_gold");
                        nextButtonProperty.height = 97;
                        processWorldPopupTooltipProperties.Add(nextButtonProperty);

                        nextButtonProperty = new PopupButtonProperty(L10NUtil.ButtonSweepingAttack,
                                                 "text_green_saodang", null,          //badgeText 
                                                 BUTTON_ACTION_PVE_SWEEPING, "icon_res_gold");
                        nextButtonProperty.height = 97;
                        processWorldPopupTooltipProperties.Add(nextButtonProperty);

                    }
                    else
                    {
                        //海岛状态非free，不可发开资源，开始防守按钮

                        nextButtonProperty = new PopupButtonProperty("Defense",
                                                    "text_green_fangshou",
                                                    null,          //badgeText
                                                    BUTTON_ACTION_DEFENSE_SCOUT, "icon_res_gold");
                        processWorldPopupTooltipProperties.Add(nextButtonProperty);
                    }
                    break;
                    #endregion
                default:
                    break;
            }


        }


        #region 弹出选择项0=============================================
        // The order of precedence is buttons, then tooltips, then badge. Each path first hides the
        // open popups of the kind it is about to show.
        if (processWorldPopupButtonProperties.Count > 0)
        {
            GUIManager.Instance.GUICommonController.HideAllPopupTooltips(GUIManager.Instance.GUIWorldController.popupButtons, true, true);
            GUIManager.Instance.GUIWorldController.DisplayWorldPopupButtons(PopupButtonsCallbackHandlerNew,
                processWorldPopupButtonProperties, position, worldMapObjectData, hasClickOperation);
        }
        else if (processWorldPopupTooltipProperties.Count > 0)
        {
            //文字按钮 + badge
            GUIManager.Instance.GUICommonController.HideAllPopupTooltips(GUIManager.Instance.GUIWorldController.popupToolTip, true, true);
            GUIManager.Instance.GUIWorldController.DisplayWorldPopupTooltip(PopupButtonsCallbackHandlerNew,
                processWorldPopupTooltipProperties, position, worldMapObjectData);
        }
        else if(badge != null)
        {
            // 资源描述
            GUIManager.Instance.GUICommonController.HideAllPopupTooltips(GUIManager.Instance.GUIWorldController.popupToolTip, true, true);
            GUIManager.Instance.GUICommonController.ShowPopupTextTooltip(badge, position);
        }
        //处理弹出的选择0===============================================
        #endregion
    }


    /// <summary>
    /// Ignores a null sender, a non-positive action, a cancel, or a missing static object. HOME and
    /// REMATCH finish inside the first switch. Every other code is turned into an EGameMode and
    /// EGameplayMode, and the second switch then starts the match, sweep or reset.
    /// </summary>
    private static void PopupButtonsCallbackHandlerNew(PopupButtonProperty senderProperty, bool isCancel, int selectedIndex)
    {
        if (senderProperty == null || senderProperty.action <= 0 || isCancel || currentWorldMapObject == null)
        {
            return;
        }
        // The click sound plays only for accepted selections.
        WorldMapGUIUtil.PlayCommonButtonClickedSound();

        int action = senderProperty.action;

        WorldMapObject theWorldMapObject = currentWorldMapObject;
        EGameMode currentGameMode = EGameMode.None;
        EGameplayMode gameplayMode = EGameplayMode.Normal;

        switch (action)
        {
            case BUTTON_ACTION_HOME:
                currentGameMode = EGameMode.Operate;
                MoveCameraToCurrentIsland(theWorldMapObject.mapID, currentGameMode, EGameplayMode.Normal);
                // Home starts the level directly in Operate mode rather than through GoToMatch.
                GUIManager.Instance.WorldMapSceneGUILoader.WorldMapGUIController.StartLevel(currentWorldMapObject.mapID, currentGameMode, EGameplayMode.Normal);
                return;
            case BUTTON_ACTION_REMATCH:
                // While a player change for this map is still pending, the player gets a wait
                // message instead of a second change request.
                if (LogicalWorld.Instance.TheWorldMap.IsChangePlayer(currentWorldMapObject.mapID))
                {
                    string message = L10NUtil.GetNeedToWaitForPreviousExplorationMessage();
                    GUIManager.Instance.GUICommonController.DisplayMessage(message, true, 3f);
                }
                else
                {
                    LogicalWorld.Instance.TheWorldMap.ChangePlayer(currentWorldMapObject.mapID);
                }
                return;

            #region 战斗状态
            case BUTTON_ACTION_SCOUT:
                currentGameMode = EGameMode.Scout;
                break;
            case BUTTON_ACTION_ATTACK:
                currentGameMode = EGameMode.Attack;
                break;
            case BUTTON_ACTION_MYOUTPOST:
                currentGameMode = EGameMode.Operate;
                break;
            #endregion

            #region 防守模式
            // Defense uses the same Scout and Attack modes, marked by gameplayMode Defence.
            case BUTTON_ACTION_DEFENSE_SCOUT:
                currentGameMode = EGameMode.Scout;
                gameplayMode = EGameplayMode.Defence;
                break;
            case BUTTON_ACTION_DEFENSE_ATTACK:
                currentGameMode = EGameMode.Attack;
                gameplayMode = EGameplayMode.Defence;
                break;
            #endregion

            #region PVE模式
            case BUTTON_ACTION_PVE_SCOUT:
                currentGameMode = EGameMode.Scout;
                break;
            case BUTTON_ACTION_PVE_ATTACK:
                currentGameMode = EGameMode.Attack;
                break;
            case BUTTON_ACTION_PVE_TROOP_TRAINING:
                currentGameMode = EGameMode.Attack;
                break;
            // Sweeping and elite reset use Attack mode only so that they reach the combat branch,
            // where gameplayMode sends them to CheckForSweep or ResetElite.
            case BUTTON_ACTION_PVE_SWEEPING:
                currentGameMode = EGameMode.Attack;
                gameplayMode = EGameplayMode.Sweep;
                break;
            case BUTTON_ACTION_PVE_ELITERESET:
                currentGameMode = EGameMode.Attack;
                gameplayMode = EGameplayMode.EliteReset;
                break;
            #endregion

            // An unknown code leaves the mode at None. The second switch then does nothing, flag
            // stays true, and the camera still moves.
            default:
                break;
        }
        // Only GoToMatch can set this to false. Sweeps, resets and the no-attacks message leave it
        // true, so the camera moves in those cases too.
        bool flag = true;
        switch (currentGameMode)
        {
            #region 战斗状态
            case EGameMode.Attack:
            case EGameMode.Scout:
                if (gameplayMode == EGameplayMode.Sweep)
                {
                    CheckForSweep(theWorldMapObject);
                }
                else if (gameplayMode == EGameplayMode.EliteReset)
                {
                    ResetElite(theWorldMapObject);
                }
                else if (currentWorldMapObject.IsEliteNPCbase() && currentWorldMapObject.pveEliteAttrib != null && currentWorldMapObject.pveEliteAttrib.RemainAttackTimes <= 0
                    && currentGameMode != EGameMode.Scout)
                {
                    // An elite base whose attacks are used up blocks attacking but still allows
                    // scouting.
                    GUIManager.Instance.GUICommonController.DisplayMessage(L10NUtil.EliteAttackTimesHasUsedOut, true, 3f);
                }
                else
                {
                    // Before any match, replay and revenge extras are cleared and the replay
                    // identifier is set to this mapID.
                    LogicalSyncManager.ClearExtraInfoForReplayMode();
                    GUIManager.Instance.MatchBattleController.ClearExtraInfoForRevenge();
                    LogicalWorld.Instance.Game.SyncManager.ReplayIdentifier = currentWorldMapObject.mapID.ToString();
                    // In debug builds, an island whose ID check fails is still matched, but with
                    // the fifth argument false instead of true.
                    if (WIConfig.GetConfig().IsDebug() && !currentWorldMapObject.IsIslandIdCorrect())
                    {
                        flag = GUIManager.Instance.MatchBattleController.GoToMatch(currentWorldMapObject.mapID, currentGameMode, gameplayMode, GUIManager.Instance.GUICommonController.LoadingCloud, false, false);
                    }
                    else
                    {
                        flag = GUIManager.Instance.MatchBattleController.GoToMatch(currentWorldMapObject.mapID, currentGameMode, gameplayMode, GUIManager.Instance.GUICommonController.LoadingCloud, true, false);
                    }
                }
                break;
            #endregion

            case EGameMode.Operate:
                LogicalSyncManager.ClearExtraInfoForReplayMode(); GUIManager.Instance.MatchBattleController.ClearExtraInfoForRevenge();
                // Operate mode, used for outposts, goes straight to GoToMatch without the elite or
                // sweep checks.
                flag = GUIManager.Instance.MatchBattleController.GoToMatch(currentWorldMapObject.mapID, currentGameMode, gameplayMode, GUIManager.Instance.GUICommonController.LoadingCloud, true, false);
                break;

            default:
                break;
        }
        if (flag)
        {
            // 把镜头放到已经拥有的岛屿或者未拥有但是正好都打开的岛屿上，如果岛屿没有解锁就不能跳转，解锁后点击时才可以跳转
            MoveCameraToCurrentIsland(theWorldMapObject.mapID, currentGameMode, gameplayMode);
        }
    }

    /// <summary>
    /// Moves the camera only for PVP objects found in the world map, and only when the scene GUI
    /// loader and its button controller both exist; otherwise it does nothing.
    /// </summary>
    private static void MoveCameraToCurrentIsland(int mapId, EGameMode mode, EGameplayMode playerMode = EGameplayMode.Normal)
    {
        if (LogicalWorld.Instance.TheWorldMap != null)
        {
            WorldMapObject wmo = LogicalWorld.Instance.TheWorldMap.GetWorldMapObject(mapId);
            if (wmo != null && wmo.worldType == WorldMapObject.WorldType.PVP && GUIManager.Instance.WorldMapSceneGUILoader != null
                && GUIManager.Instance.WorldMapSceneGUILoader.worldMapBuildingButtonController != null)
            {
                GUIManager.Instance.WorldMapSceneGUILoader.worldMapBuildingButtonController.MoveCameraToCurrentIsland(mapId, mode, EGameplayMode.Normal);
            }
        }
    }

    /// <summary>
    /// 海岛资源产出信息
    /// </summary>
    private static string GetResourceOutPutString()
    {
        // Reads the static object, so the text reflects the last SetData. It is the free-village
        // title, the output text for map.dataID, and the hint, separated by blank lines.
        WorldMapObject map = currentWorldMapObject;
        StringBuilder strBuilder = new StringBuilder();
        strBuilder.Append(
            string.Format("{0}", WILocalizationResources.Wording.GetText("TID_FREE_VILLAGE")));
        strBuilder.Append("\r\n\r\n");
        strBuilder.Append(L10NUtil.GetFreeVillegeOutput(map.dataID));
        strBuilder.Append("\r\n\r\n");
        strBuilder.Append(WILocalizationResources.Wording.GetText("TID_FREE_VILLAGE_HINT"));

        return strBuilder.ToString();
    }

    /// <summary>
    /// Sweeping needs a three-star rating. With enough stamina it also needs the bag prop checked
    /// below. Without enough stamina it offers a diamond stamina purchase, and without the prop it
    /// offers one SweepTicket for diamonds.
    /// </summary>
    private static void CheckForSweep(WorldMapObject inWorldMapObjectData)
    {
        if (inWorldMapObjectData.starRating == 3)
        {
            // The stamina cost is looked up by the island's id, while matches use mapID.
            int curSweepCost = LogicalData.GetPhysicalCostByIslandID(inWorldMapObjectData.id);
            if (DataManager.Instance.GetPlayerStamina() < curSweepCost)
            {
                List<ShortageOfResource> listShortageOfResource = new List<ShortageOfResource>();
                // The same 120 appears both as the stamina shortage entry and as the number shown
                // in the text.
                ShortageOfResource shortageOfResource = new ShortageOfResource(EResourceType.Stamina, 0, 120);
                listShortageOfResource.Add(shortageOfResource);
                string titleText = L10NUtil.BuyStaminaWithDiamondHeader; //spend diamond to buy physical
                // The count shown is for the next purchase. With 2 bought today the text says 3,
                // while the price on the next line uses the unincremented count of 2.
                string inTextBox1 = L10NUtil.GetText("TID_BUYSTAMINATIMES_CURDAY").Replace("<times>", (DataManager.Instance.GetStaminaBuyTimesCurDay() + 1).ToString());
                string inTextBox2 = inTextBox1 + "\n" + L10NUtil.GetText("TID_BUYSTAMINA_PRICE").Replace("<price>", DataManager.Instance.GetDiamondPriceByBuyStaminaTimes(DataManager.Instance.GetStaminaBuyTimesCurDay()).ToString());
                string contentText = inTextBox2.Replace("<staminaNum>", 120.ToString());


                GUIManager.Instance.GUIPlayerBaseController.ShowDiamondConfirmPanel(titleText, contentText, OnConfirmDiamondForBuyStamina,
                                                        listShortageOfResource, 0, true,
                                                        EGUIWindowShowMode.Float, false, false);
            }
            else
            {
                //检查是否有扫荡券
                if (DataManager.Instance.PlayerBagData.GetPropCount(24000002) > 0)
                {
                    if (inWorldMapObjectData.IsEliteNPCbase())
                    {
                        // For elite bases, the remaining attack count drops locally before the
                        // request is sent.
                        inWorldMapObjectData.pveEliteAttrib.RemainAttackTimes--;
                    }
                    // This path passes false; OnConfirmCostDiamondSweep, the diamond path, passes
                    // true.
                    OnlineClient.Instance.OnlineRequest_World_PVESweep_Mopup(inWorldMapObjectData.id, false);
                }
                else
                {
                    List<ShortageOfResource> listShortageOfResourceSweepTicket = new List<ShortageOfResource>();
                    ShortageOfResource shortageOfResource = new ShortageOfResource(EResourceType.SweepTicket, 0, 1);
                    listShortageOfResourceSweepTicket.Add(shortageOfResource);
                    string titleText = L10NUtil.GetText("TID_PVE_USE_DIAMOND_SWEEP_TITLE");
                    string contentText = L10NUtil.GetText("TID_PVE_USE_DIAMOND_SWEEP_CONTENT");
                    GUIManager.Instance.GUIPlayerBaseController.ShowDiamondConfirmPanel(titleText, contentText, OnConfirmCostDiamondSweep,
                            listShortageOfResourceSweepTicket, 0, true,
                            EGUIWindowShowMode.Float, false, false);
                }

            }
        }
        else
        {
            // Anything below three stars only gets a message, with no request and no panel.
            GUIManager.Instance.GUICommonController.DisplayMessage(L10NUtil.IslandStarRatingNotEnough, true, 3f);
        }
    }

    /// <summary>
    /// At confirm time the diamond balance is checked again, against the price for today's purchase
    /// count, before the stamina purchase is requested.
    /// </summary>
    private static void OnConfirmDiamondForBuyStamina()
    {
        if (DataManager.Instance.resourceData.GetResourceCount(EResourceType.Diamond) >= DataManager.Instance.GetDiamondPriceByBuyStaminaTimes(DataManager.Instance.GetStaminaBuyTimesCurDay()))
        {
            OnlineClient.Instance.OnlineRequest_Home_BuyStamina();
        }
        else
        {
            GUIManager.Instance.GUICommonController.DisplayMessage(L10NUtil.NotEnoughDiamondsTitle, true, 3f);
        }
    }

    /// <summary>
    /// The callback takes no parameters, so it acts on currentWorldMapObject. A popup for another
    /// object shown in the meantime would change which island is swept.
    /// </summary>
    private static void OnConfirmCostDiamondSweep()
    {
        if (DataManager.Instance.resourceData.GetResourceCount(EResourceType.Diamond) >= DataManager.Instance.GetSweepTicketPrice())
        {
            if (currentWorldMapObject.IsEliteNPCbase())
            {
                currentWorldMapObject.pveEliteAttrib.RemainAttackTimes--;
            }
            OnlineClient.Instance.OnlineRequest_World_PVESweep_Mopup(currentWorldMapObject.id, true);
        }
        else
        {
            GUIManager.Instance.GUICommonController.DisplayMessage(L10NUtil.NotEnoughDiamondsTitle, true, 3f);
        }
    }

    private static void ResetElite(WorldMapObject inWorldMapObjectData)
    {
        List<ShortageOfResource> listShortageOfResource = new List<ShortageOfResource>();
        // The price comes from pveEliteAttrib.ResetTimesToday and is computed the same way here,
        // in the panel text and in OnConfirmResetEliteSweepTimes.
        ShortageOfResource shortageOfResource = new ShortageOfResource(EResourceType.EliteLevelAttackTimes, 0, LogicalData.GetDiamondPriceResetElite(inWorldMapObjectData.pveEliteAttrib.ResetTimesToday));
        listShortageOfResource.Add(shortageOfResource);
        string titleText = L10NUtil.ResetPVEEliteSweepTimes;
        string inTextBox1 = L10NUtil.GetText("TID_PVE_RESET_ELITE_DIAMOND").Replace("<price>", LogicalData.GetDiamondPriceResetElite(inWorldMapObjectData.pveEliteAttrib.ResetTimesToday).ToString());
        string inTextBox2 = inTextBox1 + "\n" + L10NUtil.GetText("TID_PVE_RESET_ELITE_TIMESCURDAY").Replace("<times>", inWorldMapObjectData.pveEliteAttrib.ResetTimesToday.ToString());
        GUIManager.Instance.GUIPlayerBaseController.ShowDiamondConfirmPanel(titleText, inTextBox2, OnConfirmResetEliteSweepTimes,
                                                listShortageOfResource, 0, true,
                                                EGUIWindowShowMode.Float, false, false);
    }
    private static void OnConfirmResetEliteSweepTimes()
    {
        // The reset is sent only if the diamond balance covers that price; otherwise a
        // not-enough-diamonds message is shown.
        if (DataManager.Instance.resourceData.GetResourceCount(EResourceType.Diamond) >= LogicalData.GetDiamondPriceResetElite(currentWorldMapObject.pveEliteAttrib.ResetTimesToday))
        {
            OnlineClient.Instance.OnlineRequest_PVESweep_EliteReset(currentWorldMapObject.id);
        }
        else
        {
            GUIManager.Instance.GUICommonController.DisplayMessage(L10NUtil.NotEnoughDiamondsTitle, true, 3f);
        }
    }
}
