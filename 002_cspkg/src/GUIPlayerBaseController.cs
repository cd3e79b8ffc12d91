/*
 * Keeps one lazily built instance of each popup window used in the player base, world map and
 * match scenes. Each instance comes from GUIWindowManager.CheckCreateWindow with a fixed window
 * type ID, asset ID, position, anchor and layer. Init pre-builds a subset that depends on the
 * scene type. Every Show entry point and window property first calls the matching CheckCreate
 * method with isAwake false, so a window still missing at that moment is built on first use.
 * DispatchEvent forwards GUI system events to the hero info, buy-currency and pay windows and to
 * the tutorial manager. The pay, buy-currency and notification entry points return early while the
 * mainline tutorial is running.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Implements the IGUISubsystem lifecycle through Init, Reset, Shutdown and DispatchEvent;
/// everything else is show, hide and query entry points for the cached windows.
/// </summary>
public class GUIPlayerBaseController : IGUISubsystem
{
    /// <summary>
    /// Each field caches the window returned by its CheckCreate method and stays null until that
    /// call yields a window. The null test inside each CheckCreate method is what stops a second
    /// instance from being requested.
    /// </summary>
    private GUIWindow_Info buildingInfoWnd = null;
    private NormalBuildingUpgradeWindow buildingUpgradeWnd = null;
    private GUIWindow_Recruit recruitWnd = null;
    private ResearchItemInfoPanel researchItemInfoWnd = null;
    private GUIWindow_Announcement announcementWnd = null;
    private TroopSupplymentGUIHud troopSupplymentWnd = null;
    private CostDiamondWindow costDiamondWnd = null;
    private GUIWindow_Confirm spadeConfirmWnd = null;
    private GUIWindow_CreateBuilding createBuildingWnd = null;
    private StopCreatingUpdatingWindow cancelBuildingWnd = null;
    private ResearchUpgradeGUIHud researchUpgradeWnd = null;
    private ConfirmPanel confirmWnd = null;
    private GUIWindow_FriendsSeasonRank friendsSeasonRankWnd = null;
    private GUIWindow_HeroInfoLvUp heroInfoWnd = null;
    private PropGainApproachPanel propApproachWnd = null;
    private UnlockPanel unlockPanel = null;
    private GUIWindow_FriendRequest friendRequestWnd = null;
    private GUIWindow_SendFriendMessage sendFriendMessageWnd = null;
    private GUIWindow_FriendsHelp friendsHelpWnd = null;
    private GUIWindow_CallFriends callFriendsWnd = null;
    private GUIWindow_RecommendFriends recommendFriendsWnd = null;
    /// <summary>
    /// The notification, buy-currency and pay windows are never built by CreateUIs; they only come
    /// into being through their own Show methods.
    /// </summary>
    private GUIWindow_Notification notificationWnd = null;
    private GUIWindow_BuyCurrency windowBuyCurrency = null;
    private GUIWindow_PayPanel payPanel = null;

    #region IGUISubsystem Members
    /// <summary>
    /// Pre-builds the windows wanted for the scene that is current at this moment; any window
    /// skipped here can still be built later on first use.
    /// </summary>
    public void Init()
    {
        CreateUIs();
    }

    /// <summary>
    /// Clearing a reference makes the next CheckCreate call ask GUIWindowManager for that window
    /// again. Only the references assigned below are cleared, and the window objects themselves are
    /// neither hidden nor destroyed here.
    /// </summary>
    public void Reset()
    {
        buildingInfoWnd = null;
        buildingUpgradeWnd = null;
        recruitWnd = null;
        researchItemInfoWnd = null;
        announcementWnd = null;
        troopSupplymentWnd = null;
        costDiamondWnd = null;
        spadeConfirmWnd = null;
        createBuildingWnd = null;
        cancelBuildingWnd = null;
        researchUpgradeWnd = null;
        confirmWnd = null;
        friendsSeasonRankWnd = null;
        heroInfoWnd = null;
        propApproachWnd = null;
        unlockPanel = null;
        friendRequestWnd = null;
        sendFriendMessageWnd = null;
        friendsHelpWnd = null;
        callFriendsWnd = null;
        recommendFriendsWnd = null;
        notificationWnd = null;
    }

    public void Shutdown()
    {
    }
    
    /// <summary>
    /// Two independent checks run for each event: the hero block runs only when a hero info window
    /// exists, and the chain after it runs regardless.
    /// </summary>
    public void DispatchEvent(GUISystemEventObject e)
    {
        // Hero events are ignored until the hero window has been built. In both refresh branches
        // the window reloads its data from the data manager before redrawing the level or star
        // display, so the redraw uses current values.
        if (heroInfoWnd != null)
        {
            if (e.EventType == GUISystemEventType.UpdateHeroLevelInfo)
            {
                if (heroInfoWnd != null)
                {
                    heroInfoWnd.UpdateHeroInfoFromDataManager();
                    heroInfoWnd.UpdateHeroLevelInfo();
                    // The window's waiting flag is reset only after the refreshed level data has
                    // been applied.
                    heroInfoWnd.isWaitingLevelUpResponse = false;
                }
            }
            else if (e.EventType == GUISystemEventType.UpdateHeroStarInfo)
            {
                if (heroInfoWnd != null)
                {
                    heroInfoWnd.UpdateHeroInfoFromDataManager();
                    heroInfoWnd.UpdateHeroStarInfo();
                }
            }
            else if (e.EventType == GUISystemEventType.UpdatePlayerBag)
            {
                // A bag update only refreshes the currency shown in the hero window.
                heroInfoWnd.SetPlayerOwnCurrency();
            }
        }

        // Each event matches at most one branch of this chain. A RefreshPaymentInfo event is
        // dropped if the pay panel has not been built yet.
        if (e.EventType == GUISystemEventType.NormalAnnouncementRecived)
        {
            MonoBehaviourSingleton<TutorialManager>.Instance.EventNormalAnnouncementRecived();
        }
        else if (e.EventType == GUISystemEventType.UpdateBuyCurrency)
        {
            // AdditionalData must hold a boxed int. Unboxing any other type throws
            // InvalidCastException, and a null value throws NullReferenceException. For example, a
            // boxed 2 is passed on as a reward multiple of 2.
            UpdateBuyCurrencyList((int)e.AdditionalData);
        }
        else if (e.EventType == GUISystemEventType.RefreshPaymentInfo && payPanel != null)
        {
            payPanel.RefreshPaymentInfo();
        }
    }
    #endregion       

    /// <summary>
    /// Builds the recruit window if needed, then returns its GameObject, or null when creation
    /// yielded no window.
    /// </summary>
    public GameObject RecruitWindowGameObject
    {
        get
        {
            CheckCreateWindowRecruit(false);
            return recruitWnd != null ? recruitWnd.gameObject : null;
        }
    }

    /// <summary>
    /// The window getters below share one pattern: build on demand with isAwake false, then return
    /// the cached field, which can still be null if creation failed.
    /// </summary>
    public CostDiamondWindow CostDiamondWindow
    {
        get
        {
            CheckCreateWindowCostDiamond(false);
            return costDiamondWnd;
        }
    }

    public GUIWindow_CreateBuilding CreateBuildingWindow
    {
        get
        {
            CheckCreateWindowCreateBuilding(false);

            return createBuildingWnd;
        }
    }

    public ResearchUpgradeGUIHud ResearchUpgradeWindow
    {
        get
        {
            CheckCreateWindowResearchUpgrade(false);

            return researchUpgradeWnd;
        }
    }

    public ConfirmPanel ConfirmWindow
    {
        get
        {
            CheckCreateWindowConfirm(false);

            return confirmWnd;
        }
    }

    public GUIWindow_FriendsSeasonRank FriendsSeasonRankWindow
    {
        get
        {
            CheckCreateWindowFriendsSeasonRank(false);

            return friendsSeasonRankWnd;
        }
    }

    public GUIWindow_HeroInfoLvUp HeroInfoWindow
    {
        get
        {
            CheckCreateWindowHeroInfo(false);
            return heroInfoWnd;
        }
    }

    public PropGainApproachPanel PropApproachWnd
    {
        get
        {
            CheckCreateWindowPropGainApproach(false);
            return propApproachWnd;
        }
    }

    public UnlockPanel TownHallUnlockPanel
    {
        get
        {
            CheckCreateWindowUnlock(false);
            return unlockPanel;
        }
    }

    /// <summary>
    /// Returns without building anything when GUIFactory.Enable is false. The CheckCreate methods
    /// do not test that flag themselves, so later Show calls still build their windows.
    /// </summary>
    private void CreateUIs()
    {
        if (GUIFactory.Enable == false)
        {
            return;
        }
        
        // PlayerBase pre-builds 21 windows with isAwake true. WorldMap and Match pre-build 8:
        // building info, the two confirm windows and the five friend windows. Any other scene type
        // builds nothing here.
        if(GUIManager.Instance.CurrentSceneType == ESceneType.PlayerBase)
        {
            CheckCreateWindowBuildingInfo(true);
            CheckCreateWindowBuildingUpgrade(true);
            CheckCreateWindowRecruit(true);
            CheckCreateWindowResearchItemInfo(true);
            CheckCreateWindowAnnouncement(true);
            CheckCreateWindowTroopSupplyment(true);
            CheckCreateWindowCostDiamond(true);
            CheckCreateWindowSpadeConfirm(true);
            CheckCreateWindowCreateBuilding(true);
            CheckCreateWindowCancelBuilding(true);
            CheckCreateWindowResearchUpgrade(true);
            CheckCreateWindowConfirm(true);
            CheckCreateWindowFriendsSeasonRank(true);
            CheckCreateWindowHeroInfo(true);
            CheckCreateWindowPropGainApproach(true);
            CheckCreateWindowUnlock(true);
            CheckCreateWindowFriendRequest(true);
            CheckCreateWindowSendFriendMessage(true);
            CheckCreateWindowFriendHelp(true);
            CheckCreateWindowCallFriends(true);
            CheckCreateWindowRecommendFriends(true);
        }
        else if(GUIManager.Instance.CurrentSceneType == ESceneType.WorldMap 
            ||GUIManager.Instance.CurrentSceneType == ESceneType.Match )
        {
            CheckCreateWindowBuildingInfo(true);
            CheckCreateWindowSpadeConfirm(true);
            CheckCreateWindowConfirm(true);
            CheckCreateWindowFriendRequest(true);
            CheckCreateWindowSendFriendMessage(true);
            CheckCreateWindowFriendHelp(true);
            CheckCreateWindowCallFriends(true);
            CheckCreateWindowRecommendFriends(true);
        }
    }
    
    /// <summary>
    /// Requests the window only when none is cached and passes isAwake through unchanged. On
    /// success, the shared alpha-50 mask button from GUICommonController is stored in btnMask. If
    /// the request yields nothing, the field stays null and the next call tries again. Most
    /// CheckCreate methods below repeat this shape.
    /// </summary>
    protected void CheckCreateWindowBuildingInfo(bool isAwake)
    {
        if (buildingInfoWnd == null)
        {
            buildingInfoWnd = GUIWindowManager.Instance.CheckCreateWindow<GUIWindow_Info>(
                EGUIWindowTypeID.WindowBuildingInfo,                 
                EAssetTypeID.UIWinBuildingInfo,                      
                isAwake, 
                Vector3.zero,              
                EGUIAnchor.Center,
                EGUILayer.CommonGUI,
                false);
            if(buildingInfoWnd!=null)
            {
                buildingInfoWnd.btnMask = GUIManager.Instance.GUICommonController.MaskAlpha50Button;
            }
        }
    }

    protected void CheckCreateWindowBuildingUpgrade(bool isAwake)
    {
        if (buildingUpgradeWnd == null)
        {
            buildingUpgradeWnd = GUIWindowManager.Instance.CheckCreateWindow<NormalBuildingUpgradeWindow>(
                EGUIWindowTypeID.WindowBuildingUpgrade,
                EAssetTypeID.UIWinBuildingUpgrade,
                isAwake,
                Vector3.zero,
                EGUIAnchor.Center,
                EGUILayer.CommonGUI,
                false);
            if(buildingUpgradeWnd!=null)
            {
                buildingUpgradeWnd.btnMask = GUIManager.Instance.GUICommonController.MaskAlpha50Button;
            }
        }
    }

    protected void CheckCreateWindowRecruit(bool isAwake)
    {
        if (recruitWnd == null)
        {
            recruitWnd = GUIWindowManager.Instance.CheckCreateWindow<GUIWindow_Recruit>(
                EGUIWindowTypeID.WindowRecruit,                         
                EAssetTypeID.UIWinRecruit,                    
                isAwake, 
                Vector3.zero,             
                EGUIAnchor.Center,
                EGUILayer.CommonGUI,
                false);
            if (recruitWnd != null)
            {
                recruitWnd.btnMask = GUIManager.Instance.GUICommonController.MaskAlpha50Button;
            }
        }
    }

    protected void CheckCreateWindowResearchItemInfo(bool isAwake)
    {
        if (researchItemInfoWnd == null)
        {
            researchItemInfoWnd = GUIWindowManager.Instance.CheckCreateWindow<ResearchItemInfoPanel>(
                EGUIWindowTypeID.WindowResearchItemInfo,                         
                EAssetTypeID.UIWinResearchItemInfo,                    
                isAwake, 
                Vector3.zero,             
                EGUIAnchor.Center,
                EGUILayer.CommonGUI,
                false);
            if (researchItemInfoWnd != null)
            {
                researchItemInfoWnd.btnMask = GUIManager.Instance.GUICommonController.MaskAlpha50Button;
            }
        }
    }

    protected void CheckCreateWindowAnnouncement(bool isAwake)
    {
        if (announcementWnd == null)
        {
            announcementWnd = GUIWindowManager.Instance.CheckCreateWindow<GUIWindow_Announcement>(
                EGUIWindowTypeID.WIndowAnnouncement,                         
                EAssetTypeID.UIWinAnnouncement,                    
                isAwake, 
                Vector3.zero,             
                EGUIAnchor.Center,
                EGUILayer.CommonGUI,
                false);
            if (announcementWnd != null)
            {
                announcementWnd.btnMask = GUIManager.Instance.GUICommonController.MaskAlpha50Button;
            }
        }
    }

    protected void CheckCreateWindowTroopSupplyment(bool isAwake)
    {
        if (troopSupplymentWnd == null)
        {
            troopSupplymentWnd = GUIWindowManager.Instance.CheckCreateWindow<TroopSupplymentGUIHud>(
                EGUIWindowTypeID.WindowTroopSupplyment,                         
                EAssetTypeID.UIWinTroopSupplyment,                    
                isAwake, 
                Vector3.zero,             
                EGUIAnchor.Center,
                EGUILayer.CommonGUI,
                false);
            if (troopSupplymentWnd != null)
            {
                troopSupplymentWnd.btnMask = GUIManager.Instance.GUICommonController.MaskAlpha50Button;
            }
        }
    }

    protected void CheckCreateWindowCostDiamond(bool isAwake)
    {
        if (costDiamondWnd == null)
        {
            costDiamondWnd = GUIWindowManager.Instance.CheckCreateWindow<CostDiamondWindow>(
                EGUIWindowTypeID.WindowCostDiamond,                         
                EAssetTypeID.UIWinCostDiamond,                    
                isAwake, 
                Vector3.zero,             
                EGUIAnchor.Center,
                EGUILayer.CommonGUI,
                false);
            if (costDiamondWnd != null)
            {
                costDiamondWnd.btnMask = GUIManager.Instance.GUICommonController.MaskAlpha50Button;
            }
        }
    }

    protected void CheckCreateWindowSpadeConfirm(bool isAwake)
    {
        if (spadeConfirmWnd == null)
        {
            spadeConfirmWnd = GUIWindowManager.Instance.CheckCreateWindow<GUIWindow_Confirm>(
                EGUIWindowTypeID.WindowSpadeConfirm,                         
                EAssetTypeID.UIWinSpadeConfirm,                    
                isAwake,
                Vector3.zero,             
                EGUIAnchor.Center,
                EGUILayer.CommonGUI,
                false);
            if (spadeConfirmWnd != null)
            {
                spadeConfirmWnd.btnMask = GUIManager.Instance.GUICommonController.MaskAlpha50Button;
            }
        }
    }

    protected void CheckCreateWindowCreateBuilding(bool isAwake)
    {
        if (createBuildingWnd == null)
        {
            // This window is anchored to the bottom with a vertical offset, where most others sit
            // at the centre with a zero offset.
            createBuildingWnd = GUIWindowManager.Instance.CheckCreateWindow<GUIWindow_CreateBuilding>(
                EGUIWindowTypeID.WindowCreateBuilding,                         
                EAssetTypeID.UIWinCreateBuilding,                    
                isAwake,
                new Vector3(0, -750),             
                EGUIAnchor.Bottom,
                EGUILayer.CommonGUI,
                false);
            if (createBuildingWnd != null)
            {
                createBuildingWnd.btnMask = GUIManager.Instance.GUICommonController.MaskAlpha50Button;
                // Root is taken from the top of the new window's hierarchy. GetComponent returns
                // null if that root object carries no UIPanel.
                createBuildingWnd.Root = NGUITools.GetRoot(createBuildingWnd.gameObject).GetComponent<UIPanel>();
                // The window's GameObject is activated as soon as it is created, including when
                // CreateUIs builds it ahead of use.
                createBuildingWnd.gameObject.SetActive(true);
            }
        }
    }

    protected void CheckCreateWindowCancelBuilding(bool isAwake)
    {
        if (cancelBuildingWnd == null)
        {
            // Uses a fixed off-centre offset while keeping the centre anchor.
            cancelBuildingWnd = GUIWindowManager.Instance.CheckCreateWindow<StopCreatingUpdatingWindow>(
                EGUIWindowTypeID.WindowCancelBuilding,                         
                EAssetTypeID.UIWinCancelBuilding,                    
                isAwake,
                new Vector3(-751, -413),             
                EGUIAnchor.Center,
                EGUILayer.CommonGUI,
                false);
            if (cancelBuildingWnd != null)
            {
                cancelBuildingWnd.btnMask = GUIManager.Instance.GUICommonController.MaskAlpha50Button;
            }
        }
    }

    protected void CheckCreateWindowResearchUpgrade(bool isAwake)
    {
        if (researchUpgradeWnd == null)
        {
            researchUpgradeWnd = GUIWindowManager.Instance.CheckCreateWindow<ResearchUpgradeGUIHud>(
                EGUIWindowTypeID.WindowResearchUpgrade,
                EAssetTypeID.UIWinResearchUpgrade,
                isAwake,
                Vector3.zero,
                EGUIAnchor.Center,
                EGUILayer.CommonGUI,
                false);
            if (researchUpgradeWnd != null)
            {
                researchUpgradeWnd.btnMask = GUIManager.Instance.GUICommonController.MaskAlpha50Button;
            }
        }
    }

    /// <summary>
    /// This confirm panel gets no btnMask; the same holds for the friend request, friend message,
    /// friends help, call friends, recommend friends and notification windows below.
    /// </summary>
    protected void CheckCreateWindowConfirm(bool isAwake)
    {
        if (confirmWnd == null)
        {
            confirmWnd = GUIWindowManager.Instance.CheckCreateWindow<ConfirmPanel>(
                EGUIWindowTypeID.WindowConfirm,
                EAssetTypeID.UIWinConfirm,
                isAwake,
                Vector3.zero,
                EGUIAnchor.Center,
                EGUILayer.CommonGUI,
                false);
        }
    }

    protected void CheckCreateWindowFriendsSeasonRank(bool isAwake)
    {
        if (friendsSeasonRankWnd == null)
        {
            friendsSeasonRankWnd = GUIWindowManager.Instance.CheckCreateWindow<GUIWindow_FriendsSeasonRank>(
                EGUIWindowTypeID.WindowFriendsSeasonRank,
                EAssetTypeID.UIWinFriendsSeasonRank,
                isAwake,
                Vector3.zero,
                EGUIAnchor.Center,
                EGUILayer.CommonGUI,
                false);
            if (friendsSeasonRankWnd != null)
            {
                friendsSeasonRankWnd.btnMask = GUIManager.Instance.GUICommonController.MaskAlpha50Button;
            }
        }
    }

    protected void CheckCreateWindowHeroInfo(bool isAwake)
    {
        if (heroInfoWnd == null)
        {
            heroInfoWnd = GUIWindowManager.Instance.CheckCreateWindow<GUIWindow_HeroInfoLvUp>(
                 EGUIWindowTypeID.WindowHeroInfo,
                 EAssetTypeID.UIWinHeroInfo,
                 isAwake,
                 Vector3.zero,
                 EGUIAnchor.Center,
                 EGUILayer.CommonGUI,
                false);
            if (heroInfoWnd != null)
            {
                heroInfoWnd.btnMask = GUIManager.Instance.GUICommonController.MaskAlpha50Button;
            }
        }
    }

    protected void CheckCreateWindowPropGainApproach(bool isAwake)
    {
        //如果已新建过一个对话框则不产生新的
        if(propApproachWnd == null)
        {
            propApproachWnd = GUIWindowManager.Instance.CheckCreateWindow<PropGainApproachPanel>(
                 EGUIWindowTypeID.WindowPropGainApproach,
                 EAssetTypeID.UIWinPropGainApproach,
                 isAwake,
                 Vector3.zero,
                 EGUIAnchor.Center,
                 EGUILayer.CommonGUI,
                false);
            if (propApproachWnd != null)
            {
                propApproachWnd.btnMask = GUIManager.Instance.GUICommonController.MaskAlpha50Button;
            }
        }
    }

    protected void CheckCreateWindowBuyCurrency(bool isAwake)
    {
        if (windowBuyCurrency == null)
        {
            windowBuyCurrency = GUIWindowManager.Instance.CheckCreateWindow<GUIWindow_BuyCurrency>(
                 EGUIWindowTypeID.WindowBuyCurrency,
                 EAssetTypeID.UIWinBuyCurrency,
                 isAwake,
                 Vector3.zero,
                 EGUIAnchor.Center,
                 EGUILayer.CommonGUI,
                false);
            if (windowBuyCurrency != null)
            {
                windowBuyCurrency.btnMask = GUIManager.Instance.GUICommonController.MaskAlpha50Button;
            }
        }
    }

    protected void CheckCreateWindowUnlock(bool isAwake)
    {
        if (unlockPanel == null)
        {
            // This is the only window here that passes true as the last CheckCreateWindow
            // argument.
            unlockPanel = GUIWindowManager.Instance.CheckCreateWindow<UnlockPanel>(
                 EGUIWindowTypeID.WindowUnlockPanel,
                 EAssetTypeID.UIUnlockPanel,
                 isAwake,
                 Vector3.zero,
                 EGUIAnchor.Center,
                 EGUILayer.CommonGUI,
                 true);
            if (unlockPanel != null)
            {
                unlockPanel.btnMask = GUIManager.Instance.GUICommonController.MaskAlpha50Button;
            }        
        }
    }

    protected void CheckCreateWindowFriendRequest(bool isAwake)
    {
        if (friendRequestWnd == null)
        {
            friendRequestWnd = GUIWindowManager.Instance.CheckCreateWindow<GUIWindow_FriendRequest>(
                 EGUIWindowTypeID.WindowFriendRequest,
                 EAssetTypeID.UIWinFriendRequest,
                 isAwake,
                 Vector3.zero,
                 EGUIAnchor.Center,
                 EGUILayer.CommonGUI,
                 false);
        }
    }

    protected void CheckCreateWindowSendFriendMessage(bool isAwake)
    {
        if (sendFriendMessageWnd == null)
        {
            sendFriendMessageWnd = GUIWindowManager.Instance.CheckCreateWindow<GUIWindow_SendFriendMessage>(
                 EGUIWindowTypeID.WindowSendFriendMessage,
                 EAssetTypeID.UIWinSendFriendMessage,
                 isAwake,
                 Vector3.zero,
                 EGUIAnchor.Center,
                 EGUILayer.CommonGUI,
                 false);
        }
    }

    protected void CheckCreateWindowFriendHelp(bool isAwake)
    {
        if (friendsHelpWnd == null)
        {
            friendsHelpWnd = GUIWindowManager.Instance.CheckCreateWindow<GUIWindow_FriendsHelp>(
                 EGUIWindowTypeID.WindowFriendsHelp,
                 EAssetTypeID.UIWinFriendsHelp,
                 isAwake,
                 Vector3.zero,
                 EGUIAnchor.Center,
                 EGUILayer.CommonGUI,
                 false);
        }
    }

    protected void CheckCreateWindowCallFriends(bool isAwake)
    {
        if (null == callFriendsWnd)
        {
            callFriendsWnd = GUIWindowManager.Instance.CheckCreateWindow<GUIWindow_CallFriends>(
                 EGUIWindowTypeID.WindowCallFriends,
                 EAssetTypeID.UIWinCallFriends,
                 isAwake,
                 Vector3.zero,
                 EGUIAnchor.Center,
                 EGUILayer.CommonGUI,
                 false);
        }
    }

    protected void CheckCreateWindowRecommendFriends(bool isAwake)
    {
        if (null == recommendFriendsWnd)
        {
            recommendFriendsWnd = GUIWindowManager.Instance.CheckCreateWindow<GUIWindow_RecommendFriends>(
                 EGUIWindowTypeID.WindowRecommendFriends,
                 EAssetTypeID.UIWinRecommendFriends,
                 isAwake,
                 Vector3.zero,
                 EGUIAnchor.Center,
                 EGUILayer.CommonGUI,
                 false);
        }
    }

    protected void CheckCreateWindowNotification(bool isAwake)
    {
        if (null == notificationWnd)
        {
            // Sits slightly above centre, using an offset of (0, 60).
            notificationWnd = GUIWindowManager.Instance.CheckCreateWindow<GUIWindow_Notification>(
                 EGUIWindowTypeID.WindowNotification,
                 EAssetTypeID.UIWinNotification,
                 isAwake,
                 new Vector3(0, 60),
                 EGUIAnchor.Center,
                 EGUILayer.CommonGUI,
                 false);
        }
    }

    protected void CheckCreatePayPanel(bool isAwake)
    {
        if (null == payPanel)
        {
            // Built only by ShowPayPanel. Like most windows here, it receives the shared mask
            // button.
            payPanel = GUIWindowManager.Instance.CheckCreateWindow<GUIWindow_PayPanel>(
                 EGUIWindowTypeID.WindowPayPanel,
                 EAssetTypeID.UIPayPanel,
                 isAwake,
                 Vector3.zero,
                 EGUIAnchor.Center,
                 EGUILayer.CommonGUI,
                 false);
            if (payPanel != null)
            {
                payPanel.btnMask = GUIManager.Instance.GUICommonController.MaskAlpha50Button;
            }
        }
    }

    /// <summary>
    /// The Show methods follow one shape: ensure the window exists, then show it. Nothing happens
    /// if creation yields no window. This one and most others show at Normal priority in Exclusive
    /// mode.
    /// </summary>
    public void ShowBuildingInfo(GameObject building)
    {
        CheckCreateWindowBuildingInfo(false);

        if (buildingInfoWnd != null)
        {
            buildingInfoWnd.Show(building, EGUIWindowPriority.Normal,EGUIWindowShowMode.Exclusive);
        }
    }

    public void ShowNormalBuildingUpgradeWindow(GameObject building)
    {
        CheckCreateWindowBuildingUpgrade(false);

        if (buildingUpgradeWnd != null)
        {
	        buildingUpgradeWnd.Show(building,EGUIWindowPriority.Normal,EGUIWindowShowMode.Exclusive);
		}
    }

    /// <summary>
    /// Refreshes only an already built recruit window and never builds one.
    /// </summary>
    public void UpdateRecruitData()
    {
        if (recruitWnd != null)
        {
            recruitWnd.UpdateRecruitPanelInfo();
        }
    }

    public void ShowRecruitWindow(bool showCivilPanel = false)
    {
        CheckCreateWindowRecruit(false);

        if (recruitWnd != null)
        {
            // Casting null to GameObject gives the argument a type, so the call binds to a Show
            // parameter of type GameObject.
            recruitWnd.Show((GameObject)null, EGUIWindowPriority.Normal, EGUIWindowShowMode.Exclusive);

            // The civil panel is switched to after Show, so the switch acts on the window that is
            // now displayed.
            if (showCivilPanel)
            {
                recruitWnd.ForcePanelSwitchToCivil();
            }
        }
    }

    /// <summary>
    /// The two ShowResearchItemInfo overloads differ only in the info type passed to ShowInfo. The
    /// close handler is forwarded unchanged.
    /// </summary>
    public void ShowResearchItemInfo(ResearchUpgradeInfo info, ResearchItemInfoPanel.PanelCloseHandler closeHandler)
    {
        CheckCreateWindowResearchItemInfo(false);

        if (researchItemInfoWnd != null)
        {
            researchItemInfoWnd.ShowInfo(info, closeHandler);
        }
    }

    public void ShowResearchItemInfo(TroopInfo info, ResearchItemInfoPanel.PanelCloseHandler closeHandler)
    {
        CheckCreateWindowResearchItemInfo(false);

        if (researchItemInfoWnd != null)
        {
            researchItemInfoWnd.ShowInfo(info, closeHandler);
        }
    }

    public void ShowAnnouncementWindow()
    {
        CheckCreateWindowAnnouncement(false);

        if (announcementWnd != null)
        {
            announcementWnd.Show((GameObject)null, EGUIWindowPriority.Normal,EGUIWindowShowMode.Exclusive);
        }
    }

    /// <summary>
    /// Opens the supplyment window for a given transporter; ShowTroopSupplymentWindowGridPanel
    /// below opens its grid panel without one.
    /// </summary>
    public void ShowTroopSupplymentWindow(GameObject transporter)
    {
        CheckCreateWindowTroopSupplyment(false);

        if (troopSupplymentWnd != null)
        {
            troopSupplymentWnd.ShowPanel(transporter);
        }
    }

    public void ShowTroopSupplymentWindowGridPanel()
    {
        CheckCreateWindowTroopSupplyment(false);

        if (troopSupplymentWnd != null)
        {
            troopSupplymentWnd.ShowGridPanel();
        }
    }

    /// <summary>
    /// Both handlers are forwarded to the confirm window as given.
    /// </summary>
    public void ShowSpadeConfirmWindow(GameObject target, GUIWindow_Confirm.Confirm confirmHandler, GUIWindow_Confirm.ConfirmBuyMissingResources confirmBuyMissingResourcesHandler)
    {
        CheckCreateWindowSpadeConfirm(false);

        if (spadeConfirmWnd != null)
        {
            spadeConfirmWnd.Show(target, confirmHandler, confirmBuyMissingResourcesHandler);
        }
    }

    public void ShowCancelBuildingWindow(GameObject building, StopCreatingUpdatingWindow.EStopWindowType type)
    {
        CheckCreateWindowCancelBuilding(false);

        if (cancelBuildingWnd != null)
        {
            cancelBuildingWnd.Show(building, type);
        }
    }

    /// <summary>
    /// 显示需要钻石的确认界面
    /// </summary>
    /// <param name="title">标题</param>
    /// <param name="content">内容</param>
    /// <param name="confirmHandler">确认回调接口</param>
    /// <param name="resourceList">资源缺口列表</param>
    /// <param name="DiamondForTime">升级花费钻石</param>
    public void ShowDiamondConfirmPanel(string title, string content, ConfirmPanel.ConfirmButtonClickHandler confirmHandler, List<ShortageOfResource> resourceList, int DiamondForTime, bool bShowResourceList = true, EGUIWindowShowMode mode = EGUIWindowShowMode.Float, bool isAboveAll = false, bool isWithFriendsHelp = false)
    {
        // The ConfirmWindow getter repeats this check, which does nothing once confirmWnd is set,
        // so both lines refer to the same cached panel.
        CheckCreateWindowConfirm(false);

        if (ConfirmWindow != null)
        {
            ConfirmWindow.ShowDiamondPanel(title, content, confirmHandler, resourceList, DiamondForTime, bShowResourceList, mode, isAboveAll, isWithFriendsHelp);
        }
    }

    /// <summary>
    /// Reading the ConfirmWindow getter builds a confirm panel if none exists yet; that panel is
    /// then hidden with the Close type.
    /// </summary>
    public void HideDiamondConfirmPanel()
    {
        if (ConfirmWindow != null)
        {
            ConfirmWindow.Hide(EWindowCloseType.Close);
        }
    }

    /// <summary>
    /// The window is built even when openId or nickname is null, but it is only shown if both are
    /// non-null. The callback may be null.
    /// </summary>
    public void ShowFriendRequestWindow(byte[] openId, int friendSource, string nickname, GUIWindow_FriendRequest.SendFriendRequestCallback callback = null)
    {
        CheckCreateWindowFriendRequest(false);

        if (friendRequestWnd != null && openId != null && nickname != null)
        {
            friendRequestWnd.Show(openId, friendSource, nickname, callback);
        }
    }

    /// <summary>
    /// Shows the window only when openId is non-null; the window itself is still built beforehand.
    /// </summary>
    public void ShowSendFriendMessageWindow(byte[] openId)
    {
        CheckCreateWindowSendFriendMessage(false);

        if (sendFriendMessageWnd != null && openId != null)
        {
            sendFriendMessageWnd.Show(openId);
        }
    }

    public void ShowFriendsHelpWindow()
    {
        CheckCreateWindowFriendHelp(false);

        if (friendsHelpWnd != null)
        {
            friendsHelpWnd.Show();
        }
    }

    /// <summary>
    /// Closes through the window's own CloseWindow. ShowFriendsHelpPanel and HideFriendsHelpPanel
    /// below only toggle the GameObject's active state, and none of these three build a window.
    /// </summary>
    public void CloseFriendsHelpWindow()
    {
        if (friendsHelpWnd != null)
        {
            friendsHelpWnd.CloseWindow(EWindowCloseType.Close);
        }
    }

    public void ShowFriendsHelpPanel()
    {
        if (friendsHelpWnd != null)
        {
            friendsHelpWnd.gameObject.SetActive(true);
        }
    }

    public void HideFriendsHelpPanel()
    {
        if (friendsHelpWnd != null)
        {
            friendsHelpWnd.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Stores the selection in the window's fields, where IsLastFriendsHelpItemInitialized and
    /// IsEqualToCurrentFriendsHelpData read it back. The selection is dropped when no window
    /// exists.
    /// </summary>
    public void SetCurrentSelectedFriendsHelpInfo(FriendsHelpInfoItem item, FriendsHelpData data)
    {
        if (friendsHelpWnd != null)
        {
            friendsHelpWnd.lastFriendsHelpInfoItem = item;
            friendsHelpWnd.currentSelectedFriendsHelpData = data;
            friendsHelpWnd.isLastFriendsHelpInfoItemVisible = true;
        }
    }

    /// <summary>
    /// Returns false when no friends help window exists; otherwise returns whether a last item has
    /// been stored.
    /// </summary>
    public bool IsLastFriendsHelpItemInitialized()
    {
        bool isLastFriendsHelpItemInitialized = false;

        if (friendsHelpWnd != null)
        {
            isLastFriendsHelpItemInitialized = (friendsHelpWnd.lastFriendsHelpInfoItem != null);
        }

        return isLastFriendsHelpItemInitialized;
    }

    /// <summary>
    /// Compares with the == operator of FriendsHelpData, which is reference equality unless that
    /// type overloads it. Returns false whenever the window is absent.
    /// </summary>
    public bool IsEqualToCurrentFriendsHelpData(FriendsHelpData data)
    {
        bool isEqualToCurrentFriendsHelpData = false;

        if (friendsHelpWnd != null)
        {
            isEqualToCurrentFriendsHelpData = (friendsHelpWnd.currentSelectedFriendsHelpData == data);
        }

        return isEqualToCurrentFriendsHelpData;
    }

    /// <summary>
    /// Forwards one response page and the isLastPage flag to an existing window; nothing is built
    /// here.
    /// </summary>
    public void AppendFriendsHelpList(msg.CSGetFriendHelpListRes friendsHelpListRes, bool isLastPage)
    {
        if (friendsHelpWnd != null)
        {
            friendsHelpWnd.AppendFriendsHelpList(friendsHelpListRes, isLastPage);
        }
    }

    /// <summary>
    /// Every argument, including the friends help window reference, is forwarded without the null
    /// checks that ShowFriendRequestWindow applies.
    /// </summary>
    public void ShowCallFriendsWindow(byte[] openId, string nickname, int level, int awakeTotalTimes, int awakeTimes, GUIWindow_FriendsHelp window)
    {
        CheckCreateWindowCallFriends(false);

        if (callFriendsWnd != null)
        {
            callFriendsWnd.Show(openId, nickname, level, awakeTotalTimes, awakeTimes, window);
        }
    }

    public void ShowRecommendFriendsWindow()
    {
        CheckCreateWindowRecommendFriends(false);

        if (recommendFriendsWnd != null)
        {
            recommendFriendsWnd.Show();
        }
    }

    /// <summary>
    /// Passing true deactivates the window and passing false reactivates it. A window that was
    /// never built is left unbuilt.
    /// </summary>
    public void HideRecommendFriendsWindow(bool hide)
    {
        if (recommendFriendsWnd != null)
        {
            recommendFriendsWnd.gameObject.SetActive(!hide);
        }
    }

    /// <summary>
    /// Appends the list only to an existing window.
    /// </summary>
    public void AppendRecommendFriends(List<msg.RecommendFriend> recommendList)
    {
        if (recommendFriendsWnd != null)
        {
            recommendFriendsWnd.AppendRecommendFriends(recommendList);
        }
    }

    /// <summary>
    /// The tutorial check runs before CheckCreate, so during the mainline tutorial the notification
    /// window is not even built. The two overloads that follow behave the same way.
    /// </summary>
    public void ShowNotificationWindowByBuilding(LogicalUnit logicalUnit)
    {
        if (ShowNotificationWindow_CheckTutorial())
            return;

        CheckCreateWindowNotification(false);

        if (notificationWnd != null)
        {
            notificationWnd.ShowByBuilding(logicalUnit);
        }
    }

    public void ShowNotificationWindowByPlayer()
    {
        if (ShowNotificationWindow_CheckTutorial())
            return;

        CheckCreateWindowNotification(false);

        if (notificationWnd != null)
        {
            notificationWnd.ShowByPlayer();
        }
    }

    public void ShowNotificationWindowByResearch(ResearchUpgradeInfo upgradeInfo)
    {
        if (ShowNotificationWindow_CheckTutorial())
            return;

        CheckCreateWindowNotification(false);

        if (notificationWnd != null)
        {
            notificationWnd.ShowByResearch(upgradeInfo);
        }
    }

    /// <summary>
    /// As with notifications, the tutorial check comes first, so no window is built during the
    /// mainline tutorial.
    /// </summary>
    public void ShowBuyCurrencyWindow()
    {
        if (ShowBuyCurrencyWindow_CheckTutorial())
            return;

        CheckCreateWindowBuyCurrency(false);
        if (windowBuyCurrency != null)
        {
            windowBuyCurrency.ShowBuyCurrencyPanel();
        }
    }

    /// <summary>
    /// Reached from DispatchEvent. The result is dropped if the window has not been built, for
    /// example when the event arrives before ShowBuyCurrencyWindow was ever called.
    /// </summary>
    private void UpdateBuyCurrencyList(int rewardMultiple)
    {
        if (windowBuyCurrency != null)
        {
            windowBuyCurrency.AddBuyCurrencyResultItem(rewardMultiple);
        }
    }

    /// <summary>
    /// Goes through the ResearchUpgradeWindow getter, whose own check does nothing once the window
    /// is cached.
    /// </summary>
    public void ShowResearchUpgradeWindow()
    {
        CheckCreateWindowResearchUpgrade(false);

        if (ResearchUpgradeWindow != null)
        {
            ResearchUpgradeWindow.ShowGridPanel();
        }
    }

    /// <summary>
    /// Opens at High priority, unlike the Normal-priority windows above, and returns before
    /// building anything during the mainline tutorial.
    /// </summary>
    public void ShowPayPanel()
    {
        if (ShowPayPanel_CheckTutorial())
            return;

        CheckCreatePayPanel(false);

        if (payPanel != null)
        {
            payPanel.Show((GameObject)null, EGUIWindowPriority.High, EGUIWindowShowMode.Exclusive);
        }
    }

    public void ShowRechargeConfirmPanel()
    {
        // Both strings come from localization keys. ShowMessageBox takes the content first and the
        // title third.
        string mText = L10NUtil.GetText("TID_RECHARGE");     
        string mContent = L10NUtil.GetText("TID_INSUFFICENT_DIAMOD");     
        // Uses OK and Cancel buttons; the chosen result is delivered to OnRechargeRequest.
        GUIManager.Instance.GUICommonController.ShowMessageBox(mContent, OnRechargeRequest, mText, MessageBoxButtonsType.OKCancel, true, false, EGUIWindowShowMode.Exclusive, false, false);
    }

    /// <summary>
    /// Only the OK result opens the pay panel. ShowPayPanel still applies its own tutorial check,
    /// so an OK during the mainline tutorial opens nothing.
    /// </summary>
    private void OnRechargeRequest(MessageBoxResult res)
    {
        if( res == MessageBoxResult.OK )
        {
            WICore.GeneralLog("Call the recharge funciotn!");
            ShowPayPanel();
        }
    }

    /// <summary>
    /// Each of the three tutorial helpers returns true while the mainline tutorial runs, and its
    /// caller treats true as the signal to return without showing anything.
    /// </summary>
    private bool ShowPayPanel_CheckTutorial()
    {
        return (MonoBehaviourSingleton<TutorialManager>.Instance.InMainlineTutorial());
    }



    private bool ShowBuyCurrencyWindow_CheckTutorial()
    {
        return (MonoBehaviourSingleton<TutorialManager>.Instance.InMainlineTutorial());
    }


    private bool ShowNotificationWindow_CheckTutorial()
    {
        return (MonoBehaviourSingleton<TutorialManager>.Instance.InMainlineTutorial());
    }
}
