/*
 * Holds the shared GUI callbacks for the match scene: going to attack, to the friend-battle
 * screen, or back to home or the world map. The loading cloud is closed in front of a change only
 * when a new scene is needed. Init and Reset act only when the scene type is Match. Init
 * subscribes the defeat event, picks up the loading cloud and the scene light, opens the cloud,
 * and reads the lottery box drop count, while Reset removes the subscription. The kind of battle
 * is decided by the friend-battle enemy base map id together with the revenge flag of the match
 * battle controller.
 */
using UnityEngine;

public class GUICallBackController : IGUISubsystem
{
    /// <summary>
    /// Taken from the common controller in Init. When it is null, OpenCloud and CloseCloud call
    /// their callbacks directly.
    /// </summary>
    public NewLoadingCloud loadingCloud;
    /// <summary>
    /// Found by path in Init and left null if missing, in which case EnableSceneLight does nothing.
    /// </summary>
    protected Light SceneLight = null;
    protected Transform islandNameTransform;    // viking岛的名字(Model9)  

    //岛名上下浮动信息
    protected float defaultIslandNamePositionY; //默认位置高度    

    // 胜利 或者 失败 后抽宝箱效果的数量
    protected int dropLotteryBoxesNum;
    /// <summary>
    /// Boxes already dropped, reset to 0 in Init and advanced one at a time by
    /// IncreaseAlreadyDropLotteryBoxesNum.
    /// </summary>
    protected int alreadyDropLotteryBoxesNum;

    /// <summary>
    /// Returns early outside the Match scene, so no delegate, cloud, light or box count is set up
    /// there. Reset uses the same test, so registration and removal stay paired.
    /// </summary>
    public virtual void Init()
    {
        ESceneType guiSceneType = GUIManager.Instance.CurrentSceneType;
        if (guiSceneType != ESceneType.Match)
        {
            return;
        }

        RegisterDelegate();

        loadingCloud = GUIManager.Instance.GUICommonController.LoadingCloud;

        string lightpath = "Lighting/Directional light";
        GameObject directionalLight = GameObject.Find(lightpath);
        if (directionalLight != null)
        {
            SceneLight = directionalLight.GetComponent<Light>();
        }
        else
        {
            WICore.GeneralWarning(string.Format("Fail to find Light Object at path {0}", lightpath));
        }

        if (loadingCloud)
        {
            loadingCloud.OpenCloud(null, null);
        }

        InitDropLotteryBoxesEffectNum();
    }

    public virtual void Reset()
    {
        ESceneType guiSceneType = GUIManager.Instance.CurrentSceneType;
        if (guiSceneType != ESceneType.Match)
        {
            return;
        }

        UnRegisterDelegate();
    }

    public virtual void Shutdown()
    {
    }

    public virtual void DispatchEvent(GUISystemEventObject e)
    {
    }

    protected void RegisterDelegate()
    {
        // A defeat that closes the cloud is routed into the same world-map return as the retreat
        // button.
        LogicalGame.OnCloseCloudForDefeat += OnBackToWorldMapButtonClick;
    }

    protected void UnRegisterDelegate()
    {
        LogicalGame.OnCloseCloudForDefeat -= OnBackToWorldMapButtonClick;
    }

    // 在攻击场景回调
    public void OnBackToAttackButtonClick()
    {
        GUIManager.Instance.MatchBattleController.PlayCommonButtonClickedSound();

        // There are three branches. A friend battle goes to the friend-battle screen. A valid
        // island id or a revenge battle goes to attack with the fifth GoToMatch argument true, and
        // revenge swaps the map id for MAPID_HOME. Any other map goes to attack with that argument
        // false. IsFriendBattle and IsRevengeBattle test the same map id with opposite revenge
        // flags, so at most one of them holds.
        int currMapId = LogicalWorld.Instance.CurrentMapID;
        if (IsFriendBattle())
        {
            OnBackToCompeteButtonClick();
        }
        //岛攻击-----非自己的岛
        else if (WorldMapObject.IsIslandIdCorrect(currMapId)
            || IsRevengeBattle()
            )
        {
            if (IsRevengeBattle())
            {
                currMapId = WorldMapStore.MAPID_HOME;
            }
            // 这个mapId是敌人的基地
            GUIManager.Instance.MatchBattleController.GoToMatch(currMapId,
                                                                EGameMode.Attack,
                                                                LogicalWorld.Instance.Game.CurrentGameType,
                                                                loadingCloud, true, false);
        }
        else
        {
            GUIManager.Instance.MatchBattleController.GoToMatch(
                                                                currMapId,
                                                                EGameMode.Attack,
                                                                LogicalWorld.Instance.Game.CurrentGameType,
                                                                loadingCloud, false, false);
        }
    }

    // 进入自己的对战准备界面
    public void OnBackToCompeteButtonClick(TextButton button)
    {
        OnBackToCompeteButtonClick();
    }
    /// <summary>
    /// Plays the click sound, then leaves scouting for the friend-battle screen.
    /// </summary>
    private void OnBackToCompeteButtonClick()
    {
        GUIManager.Instance.MatchBattleController.PlayCommonButtonClickedSound();

        GUIManager.Instance.MatchBattleController.GoToFriendBattleFromScout();
    }

    /// <summary>
    /// Only OK continues to attack. Any other result closes the box with no further action.
    /// </summary>
    public void OnMessageBoxCallback(MessageBoxResult result)
    {
        if (result == MessageBoxResult.OK)
        {
            OnBackToAttackButtonClick();
        }
    }

    public void OnBackToAttackButtonClick(TextButton button)
    {
        OnBackToAttackButtonClick();
    }

    public void OnBackToWorldMapButtonClick(TextButton button)
    {
        OnBackToWorldMapButtonClick();
    }
    public void OnBackToWorldMapButtonClick(NavButton button)
    {
        OnBackToWorldMapButtonClick();
    }

    /// <summary>
    /// Picks the destination. Friend battles, islands shown on the GUI world map, and videos
    /// watched from home go home in Operate mode; everything else goes to the world map with mode
    /// None. The cloud is closed first only when it exists and a new scene is needed; otherwise the
    /// loading callback runs immediately, so both paths end in the same cleanup.
    /// </summary>
    public void OnBackToWorldMapButtonClick()
    {
        UnitManager.Instance.SelectUnit(null, true);

        int nextMapId;
        EGameMode gameMode;
        if (IsFriendBattle()
            || LogicalWorld.Instance.IsCurrentIslandOnGUIWorldMap()
            || GUIManager.Instance.WatchedBattleVideoFromHome)
        {
            nextMapId = WorldMapStore.MAPID_HOME;
            gameMode = EGameMode.Operate;
        }
        else
        {
            nextMapId = WorldMapStore.MAPID_WORLDMAP;
            gameMode = EGameMode.None;
        }

        if (loadingCloud &&
            LogicalWorld.Instance.ShouldLoadNewScene(nextMapId, gameMode, EGameplayMode.Normal))
        {
            loadingCloud.CloseCloud(OnBackToWorldMapButtonClickLoadingCallback, nextMapId, gameMode, false);
        }
        else
        {
            OnBackToWorldMapButtonClickLoadingCallback(nextMapId, gameMode);
        }
    }

    /// <summary>
    /// Clears the replay and revenge extra info before requesting the level load, then shows the
    /// profile resources again.
    /// </summary>
    private void OnBackToWorldMapButtonClickLoadingCallback(int mapId, EGameMode gameMode)
    {
        LogicalSyncManager.ClearExtraInfoForReplayMode();

        GUIManager.Instance.MatchBattleController.ClearExtraInfoForRevenge();
        LogicalWorld.Instance.RequestLoadLevel(mapId, gameMode, true);

        GUIManager.Instance.GUIProfileController.ShowProfileResources(true);
    }

    public void EnableSceneLight(bool enable)
    {
        if (SceneLight != null)
        {
            SceneLight.enabled = enable;
        }
    }

    /// <summary>
    /// Returns null for a null parent, a missing child, or a child without a UILabel.
    /// </summary>
    private UILabel FindChildUILabel(GameObject parent, string childName)
    {
        if (parent == null)
        {
            return null;
        }

        Transform child = parent.transform.FindChild(childName);
        if (child != null && child.gameObject != null)
        {
            return child.gameObject.GetComponent<UILabel>();
        }
        return null;
    }

    /// <summary>
    /// Reads the total from the current battle info and zeroes the consumed count. It is reached
    /// only through Init in Match scenes.
    /// </summary>
    private void InitDropLotteryBoxesEffectNum()
    {
        // 直接强占数据类型获取掉落信息
        dropLotteryBoxesNum = BattleData.GetCurrentBattleInfo().GetDropLotteryBoxesCount();
        alreadyDropLotteryBoxesNum = 0;
    }

    public int GetDropLotteryBoxesNum()
    {
        return dropLotteryBoxesNum;
    }

    public int GetAlreadyDropLotteryBoxesNum()
    {
        return alreadyDropLotteryBoxesNum;
    }

    /// <summary>
    /// Not clamped. For example, a total of 3 after 4 increases gives -1.
    /// </summary>
    public int GetRemainingDropLotteryBoxesNum()
    {
        return dropLotteryBoxesNum - alreadyDropLotteryBoxesNum;
    }

    public void IncreaseAlreadyDropLotteryBoxesNum()
    {
        alreadyDropLotteryBoxesNum++;
    }

    /// <summary>
    /// Without a cloud, the callback runs synchronously instead of being handed to the cloud.
    /// </summary>
    public void OpenCloud(NewLoadingCloud.OpeningCloudCallbackHandler callbackHandler)
    {
        if (loadingCloud != null)
            loadingCloud.OpenCloud(callbackHandler, null);
        else
            callbackHandler();
    }

    /// <summary>
    /// Follows the same rule as the world-map return: the cloud is closed only when it exists and a
    /// new scene is needed. Otherwise the callback receives mapId and gameMode directly.
    /// </summary>
    public void CloseCloud(NewLoadingCloud.ClosingCloudCallbackHandler callbackHandler, int mapId, EGameMode gameMode)
    {
        if (loadingCloud != null && LogicalWorld.Instance.ShouldLoadNewScene(mapId, gameMode, EGameplayMode.Normal))
            loadingCloud.CloseCloud(callbackHandler, mapId, gameMode, false);
        else
            callbackHandler(mapId, gameMode);
    }

    // 开始升级主基地的gui回调---关闭进度条，换GUI显示进度条界面
    public void GotoOutPostUICallback()
    {
        // Any current battle controller has Reset called on it before it is replaced by a new
        // GUIOutpostController. That clears its widget references and, for the replay controller,
        // its event subscription.
        if (GUIManager.Instance.GUIBattleController != null)
        {
            GUIManager.Instance.GUIBattleController.Reset();
            GUIManager.Instance.GUIBattleController = null;
            GUIManager.Instance.GUIBattleController = new GUIOutpostController();
        }
        GUIOutpostController outPostController = GUIManager.Instance.GUIBattleController as GUIOutpostController;
        outPostController.LoadUpgradedOutpost();
    }
    
    /// <summary>
    /// True on the friend-battle enemy base map when revenge is not possible. IsRevengeBattle
    /// covers the same map when revenge is possible.
    /// </summary>
    public bool IsFriendBattle()
    {
        return LogicalWorld.Instance.CurrentMapID == WorldMapStore.MAPID_FRIENDBATTLE_ENEMYBASE
            && !GUIManager.Instance.MatchBattleController.IsRevengable;
    }

    public bool IsRevengeBattle()
    {
        return LogicalWorld.Instance.CurrentMapID == WorldMapStore.MAPID_FRIENDBATTLE_ENEMYBASE
            && GUIManager.Instance.MatchBattleController.IsRevengable;
    }
}
