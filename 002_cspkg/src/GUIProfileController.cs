/*
 * Builds the top-of-screen profile widgets (level icon, diamonds, coins and resources bar) through
 * GUIFactory and keeps their numbers in step with player data. Init creates the widgets the
 * current scene calls for, then subscribes OnResourceChanged to DataManager.EventResourceChanged.
 * Reset drops the widget references and unsubscribes. Resource changes flow from DataManager into
 * OnResourceChanged, which pushes fresh values into every widget that exists, while
 * UpdatePlayerBag events through DispatchEvent refresh only the coin widget. Other callers use the
 * lookup methods to route highlight effects to the right widget and to read an icon's viewport
 * position.
 */
#region Namespace
using System;
using UnityEngine;
#endregion


/// <summary>
/// Displays Exp, Resources and Diamonds on UI.
/// </summary>
public class GUIProfileController : IGUISubsystem {

    #region Constants
    /// <summary>
    /// Each pair gives the x (H) and y (V) of the Vector3 that CreateUIs passes to AttachAsset,
    /// measured from that widget's anchor corner.
    /// </summary>
    private const int ProfileLevelIconSpaceH = 57;
    private const int ProfileLevelIconSpaceV = -52;
    private const int ProfileResourceSpaceH = -57;
    private const int ProfileResourceSpaceV = -30;
    private const int ProfileDiamondSpaceH = -91;
    private const int ProfileDiamondSpaceV = -90;
    private const int ProfileCoinSpaceH = -260;
    private const int ProfileCoinSpaceV = -90;
    #endregion


    #region Fields - Public
    /// <summary>
    /// Each stays null until CreateUIs attaches it, and stays null in scenes where that widget
    /// isn't created, so every user checks for null first.
    /// </summary>
    public ProfileLevelIcon profileLevelIcon;
    public ProfileResources profileResources;
    public ProfileDiamond profileDiamond;
    public ProfileCoin profileCoin;
    #endregion


    #region Public
    /// <summary>
    /// Widgets are created before the handler is hooked up. When GUIFactory is enabled, CreateUIs
    /// already runs OnResourceChanged once, so the first values show without waiting for an event.
    /// </summary>
    public void Init() {
        CreateUIs();
        RegisterDelegates();
    }

    /// <summary>
    /// Only the references are cleared; this method doesn't destroy the widget objects. Because
    /// CreateUIs attaches a widget only when its field is null, a later Init after Reset attaches
    /// new ones.
    /// </summary>
    public void Reset() {
        profileLevelIcon = null;
        profileResources = null;
        profileDiamond = null;
        profileCoin = null;
        UnRisterDelegates();
    }

    public void Shutdown() {

    }

    public void DispatchEvent(GUISystemEventObject e) {
        if (e.EventType == GUISystemEventType.UpdatePlayerBag && profileCoin != null) {
            // For UpdatePlayerBag events AdditionalData must be a boxed bool; any other payload
            // makes this cast throw.
            bool changeImmediately = (bool)e.AdditionalData;
            profileCoin.UpdateResource(DataManager.Instance.PlayerBagData.Currency, changeImmediately);
        }
    }
    #endregion


    #region Private - Delegate
    private void RegisterDelegates() {
        DataManager.Instance.EventResourceChanged += OnResourceChanged;
    }

    private void UnRisterDelegates() {
        DataManager.Instance.EventResourceChanged -= OnResourceChanged;
    }
    #endregion


    #region Private - UI Related
    /// <summary>
    /// Which widgets appear depends on the scene: PlayerBase and WorldMap get the level icon,
    /// diamond and coin, and every scene except Splash gets the resources bar. In WorldMap the
    /// first three go on the WorldMapGUI layer, elsewhere on CommonGUI; the resources bar always
    /// uses CommonGUI. The null checks keep a second call from attaching duplicates.
    /// </summary>
    protected void CreateUIs() {
        if (!GUIFactory.Enable)
            return;

        var sceneType = GUIManager.Instance.CurrentSceneType;
        bool inWorldMap = sceneType == ESceneType.WorldMap;
        bool notDisplayResource = sceneType == ESceneType.Splash;

        if (sceneType == ESceneType.PlayerBase || sceneType == ESceneType.WorldMap) {
            if (profileLevelIcon == null) {
                profileLevelIcon = GUIManager.Instance.GUIFactory.AttachAsset<ProfileLevelIcon>(
                    EAssetTypeID.UIProfileLevelIcon,
                    new Vector3(ProfileLevelIconSpaceH, ProfileLevelIconSpaceV),
                    EGUIAnchor.TopLeft,
                    inWorldMap ? EGUILayer.WorldMapGUI : EGUILayer.CommonGUI
                );
            }

            if (profileDiamond == null) {
                profileDiamond = GUIManager.Instance.GUIFactory.AttachAsset<ProfileDiamond>(
                    EAssetTypeID.UIProfileDiamond,
                    new Vector3(ProfileDiamondSpaceH, ProfileDiamondSpaceV),
                    EGUIAnchor.TopRight,
                    inWorldMap ? EGUILayer.WorldMapGUI : EGUILayer.CommonGUI
                );
            }

            if (profileCoin == null) {
                profileCoin = GUIManager.Instance.GUIFactory.AttachAsset<ProfileCoin>(
                    EAssetTypeID.UIProfileCoin,
                    new Vector3(ProfileCoinSpaceH, ProfileCoinSpaceV),
                    EGUIAnchor.TopRight,
                    inWorldMap ? EGUILayer.WorldMapGUI : EGUILayer.CommonGUI
                );
            }
        }

        if (!notDisplayResource && profileResources == null) {
            profileResources = GUIManager.Instance.GUIFactory.AttachAsset<ProfileResources>(
                EAssetTypeID.UIProfileResources,
                new Vector3(ProfileResourceSpaceH, ProfileResourceSpaceV),
                EGUIAnchor.TopRight,
                EGUILayer.CommonGUI
            );
        }
        // Just to make sure it's visible
        ShowProfileResources(true);
        // Pushes current values with changeImmediately true, so newly attached widgets show data
        // right away.
        OnResourceChanged(true);
    }

    /// <summary>
    /// 特效启动与否
    /// </summary>
    /// <param name="infoType"></param>
    /// <param name="started"></param>
    public void SetEffectStarted(EPlayerInfoType infoType, bool started, bool oneShot) {
        // Widgets are checked in a fixed order and the first match wins: the level icon by its
        // PlayerInfo type, then diamond and coin by their static InfoType, and any other type goes
        // to the resources bar. A matching type whose widget is null falls through, so a diamond
        // type with no diamond widget ends up at profileResources.
        if (profileLevelIcon != null && profileLevelIcon.PlayerInfo.type == infoType) {
            profileLevelIcon.PlayerInfo.SetEffectStarted(started, oneShot);
        }
        else if (ProfileDiamond.InfoType == infoType && profileDiamond != null) {
            profileDiamond.infoItem.SetEffectStarted(started, oneShot);
        }
        else if (ProfileCoin.InfoType == infoType && profileCoin != null) {
            profileCoin.infoItem.SetEffectStarted(started, oneShot);
        }
        else if (profileResources != null) {
            profileResources.SetEffectStarted(infoType, started, oneShot);
        }
    }

    public void OnLeagueGroupRankUpdate() {
        if (profileLevelIcon != null) {
            profileLevelIcon.UpdateLeagueGroupRank();
        }
    }

    /// <summary>
    /// Handles DataManager.EventResourceChanged and is also called directly from CreateUIs. Coins
    /// read Currency from PlayerBagData rather than from the event. The building upgrade tip check
    /// runs last, after every widget holds the new values.
    /// </summary>
    private void OnResourceChanged(bool changeImmediately) {

        // NOTE: In WorldMap or instance scene, GUIManager.Initialize happends after player data update,
        // next line will ensure that the profile UI would be initialized even the update did happen.
        OperationUtil.CheckResourceCollectState();
        if (profileResources != null) {
            profileResources.UpdateResources(changeImmediately);
        }

        if (profileDiamond != null) {
            profileDiamond.UpdateResources(changeImmediately);
        }

        if (profileCoin != null) {
            profileCoin.UpdateResource(DataManager.Instance.PlayerBagData.Currency, changeImmediately);
        }

        OperationUtil.NotifyBuildingCheckShowUpgradeTips();
    }

    /// <summary>
    /// Searches the resources bar first, then the diamond and coin widgets by their static
    /// InfoType. The level icon is never searched, and null comes back when no widget holds the
    /// type.
    /// </summary>
    private PlayerInfoItem GetPlayerInfoItem(EPlayerInfoType infoType) {
        PlayerInfoItem item = null;
        if (profileResources != null) {
            item = profileResources.GetPlayerInfoItem(infoType);
        }
        if (item == null && profileDiamond != null && ProfileDiamond.InfoType == infoType) {
            item = profileDiamond.infoItem;
        }
        if (item == null && profileCoin != null && ProfileCoin.InfoType == infoType) {
            item = profileCoin.infoItem;
        }
        return item;
    }

    /// <summary>
    /// Goes through GUIManager's GUIProfileController rather than this instance, so it reaches
    /// whichever controller the manager holds.
    /// </summary>
    public void SetPlayerInfoItemEffectStarted(EPlayerInfoType infoType, bool started, bool oneShot = false) {
        GUIManager.Instance.GUIProfileController.SetEffectStarted(infoType, started, oneShot);
    }

    /// <summary>
    /// Maps the numeric resource type to an info type, finds the widget item showing it and returns
    /// that icon's viewport point. Vector3.zero comes back when no widget shows the type.
    /// </summary>
    public Vector3 GetResourceIconViewportPoint(int resType) {
        Vector3 vp = Vector3.zero;
        EPlayerInfoType infoType = PlayerInfoItem.GetInfoTypeByResourceType(resType);
        PlayerInfoItem infoItem = GetPlayerInfoItem(infoType);
        if (infoItem != null) {
            vp = infoItem.GetIconViewportPoint();
        }
        return vp;
    }

    /// <summary>
    /// Same idea for the level icon, read through GUIManager's controller; returns zero when there
    /// is no level icon.
    /// </summary>
    public Vector3 GetXPIconViewportPoint() {
        if (GUIManager.Instance.GUIProfileController.profileLevelIcon != null) {
            return GUIManager.Instance.GUIProfileController.profileLevelIcon.PlayerInfo.GetIconViewportPoint();
        }
        return Vector3.zero;
    }

    public void ShowProfileResources(bool isShow) {
        // Acts only when visibility really changes. Showing refreshes the values with
        // changeImmediately true before the object is activated, so the bar appears with current
        // numbers.
        if (profileResources != null && profileResources.gameObject.activeSelf != isShow) {
            if (isShow) {
                profileResources.UpdateResources(true);
            }
            profileResources.gameObject.SetActive(isShow);
        }
    }
    #endregion
}
