/*
 * Shows the detail panel for one friends-channel battle log entry and starts its replay. Show
 * casts the incoming data to FriendsPKLogData, stores it, and rebuilds the deployed and destroyed
 * troop tables from prefab instances. The watch button is hooked up in Start and released in
 * OnDestroy, and it reads that stored record. On a click it starts the DownloadReplay coroutine
 * when a video URL exists and records in GUIManager where the replay was opened from. The
 * coroutine loads the replay bytes into LogicalSyncManager, checks their version, and enters the
 * match in replay mode only if usable bytes remain.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FriendsPKLogDetailInfo : MonoBehaviour
{
    /// <summary>
    /// Level text pattern: a troop at level 7 is shown as LV.7.
    /// </summary>
    private const string TroopLevelFormat = "LV.{0}";

    public UIButton watchPKVideoButton;

    public UITable deployedTroopsTable;

    public UITable destroyedTroopsTable;

    public UISprite upArrowSprite;

    public UISprite downArrowSprite;

    public GameObject troopItemPrefab;

    private FriendsPKLogData friendsPKLogData;

    private void Start()
    {
        this.RegisterDelegates();
    }

    private void OnDestroy()
    {
        this.UnRegisterDelegates();
    }

    private void RegisterDelegates()
    {
        if (this.watchPKVideoButton != null)
        {
            EventDelegate.Add(this.watchPKVideoButton.onClick, new EventDelegate.Callback(this.OnWatchPKVideoButtonClick));
        }
    }

    private void UnRegisterDelegates()
    {
        if (this.watchPKVideoButton != null)
        {
            EventDelegate.Remove(this.watchPKVideoButton.onClick, new EventDelegate.Callback(this.OnWatchPKVideoButtonClick));
        }
    }

    /// <summary>
    /// Existing replay info is cleared before anything starts. The coroutine runs up to its first
    /// wait on the download, and the two GUIManager flags are set after that, so they are in place
    /// before GoToMatch runs. The flags are set even when the URL is empty and no download starts.
    /// </summary>
    private void OnWatchPKVideoButtonClick()
    {
        OperationUtil.PlayCommonButtonClickedSound();
        LogicalSyncManager.ClearExtraInfoForReplayMode();
        if (!string.IsNullOrEmpty(this.friendsPKLogData.PKVideoURL))
        {
            base.StartCoroutine(this.DownloadReplay());
        }
        if (!WorldMapSceneGUILoader.isInWorldMap)
        {
            GUIManager.Instance.WatchedBattleVideoFromHome = true;
        }
        else
        {
            GUIManager.Instance.WatchedBattleVideoFromHome = false;
        }
        GUIManager.Instance.WatchedBattleVideoFromFriendsChannel = true;
    }

    /// <summary>
    /// Rebuilds a table: old children are destroyed, then one prefab instance is added per troop
    /// and filled with icon, count and level text. Reposition runs once, after all children exist,
    /// so the layout includes every row. An instance without a BattleTroopItem stays in the table
    /// unfilled.
    /// </summary>
    private void ShowTroopInfo(UITable table, GameObject prefabTroop, List<BattleTroop> troopList)
    {
        if (table != null && prefabTroop != null && troopList != null)
        {
            GameObjectUtil.DestroyChildren(table.gameObject);
            using (List<BattleTroop>.Enumerator enumerator = troopList.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    BattleTroop current = enumerator.Current;
                    GameObject gameObject = NGUITools.AddChild(table.gameObject, prefabTroop);
                    BattleTroopItem battleTroopItem = (gameObject != null) ? gameObject.GetComponent<BattleTroopItem>() : null;
                    if (battleTroopItem != null)
                    {
                        // The troop's data value is read as an EUnitTypeID to pick its icon
                        // sprite.
                        string iconSpriteNameFromResearchItemID = GUISpriteUtil.GetIconSpriteNameFromResearchItemID((EUnitTypeID)current.data);
                        battleTroopItem.Show(iconSpriteNameFromResearchItemID, current.count.ToString(), string.Format("LV.{0}", current.level));
                    }
                }
            }
            table.Reposition();
        }
        // An empty or missing list hides the table's grandparent, which the prefab layout is
        // expected to make the whole section; a non-empty list shows it again.
        if (table != null)
        {
            table.transform.parent.parent.gameObject.SetActive(troopList != null && troopList.Count > 0);
        }
    }

    public void Show(FriendsChannelData data)
    {
        if (data != null)
        {
            // A data object that is not a FriendsPKLogData becomes null here and the next line
            // throws; empty troop lists are still passed on, so their sections are cleared and
            // hidden.
            this.friendsPKLogData = (data as FriendsPKLogData);
            this.ShowTroopInfo(this.deployedTroopsTable, this.troopItemPrefab, this.friendsPKLogData.deployedTroops);
            this.ShowTroopInfo(this.destroyedTroopsTable, this.troopItemPrefab, this.friendsPKLogData.destroyedTroops);
        }
    }

    /// <summary>
    /// Runs as a coroutine: it waits for the WWW download, then either loads the replay and enters
    /// the match, or drops the data and shows the not-available message for 3 seconds.
    /// </summary>
    private IEnumerator DownloadReplay()
    {
        WICore.GeneralLog(string.Format("Downloading replay file from {0}...", this.friendsPKLogData.PKVideoURL));
        WWW www = new WWW(this.friendsPKLogData.PKVideoURL);
        yield return www;
        // Replay info and the match controller's revenge info are cleared again after the wait, so
        // only this download's data is used to start the match.
        LogicalSyncManager.ClearExtraInfoForReplayMode();
        GUIManager.Instance.MatchBattleController.ClearExtraInfoForRevenge();
        try
        {
            // The source URL is recorded before any checks, so it is set even when the download or
            // version check fails; the identifier below is taken from it.
            LogicalSyncManager.DownloadedReplayDataFrom = this.friendsPKLogData.PKVideoURL;
            if (string.IsNullOrEmpty(www.error))
            {
                LogicalSyncManager.DownloadedReplayData = www.bytes;
                LogicalSyncManager.ExtractVersionInfoFromReplayData();
                // Terrain info is extracted only for a matching version; a mismatch drops the
                // bytes, so the check below does not start the match.
                if (LogicalSyncManager.IsVersionInfoMatching())
                {
                    LogicalSyncManager.ExtractTerrainInfoFromReplayData();
                }
                else
                {
                    WICore.GeneralWarning(string.Format("In BattleLogTip_Player.DownloadReplay(), version mismatch.", www.error));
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
            // Any exception from storing or parsing the data ends the same way as a failed
            // download: no replay data, so no match starts.
            WICore.GeneralWarning("In BattleLogTip_Player.DownloadReplay(), unknown error.");
            LogicalSyncManager.DownloadedReplayData = null;
            GUIManager.Instance.GUICommonController.DisplayMessage(L10NUtil.ReplayNotAvailable, true, 3f);
        }
        // The match is entered only with non-empty replay data left by the steps above.
        if (LogicalSyncManager.DownloadedReplayData != null && LogicalSyncManager.DownloadedReplayData.Length > 0)
        {
            char[] delimitor = new char[]
            {
                '/'
            };
            // The replay identifier is the last non-empty segment between slashes. For example,
            // "files/abc" gives "abc"; a URL with no segments gives "RP_" followed by the map ID.
            string[] temp = LogicalSyncManager.DownloadedReplayDataFrom.Split(delimitor, StringSplitOptions.RemoveEmptyEntries);
            LogicalWorld.Instance.Game.SyncManager.ReplayIdentifier = ((temp.Length <= 0) ? ("RP_" + this.friendsPKLogData.mapID.ToString()) : temp[temp.Length - 1]);
            GUIManager.Instance.MatchBattleController.GoToMatch(this.friendsPKLogData.mapID, EGameMode.Replay, EGameplayMode.Normal, GUIManager.Instance.GUICommonController.LoadingCloud, false, false);
            WorldMapGUIController.openBattleLogAfterReplay = false;
        }
        www = null;
        yield break;
    }

    /// <summary>
    /// The panel size is taken from the UIWidget on this same GameObject.
    /// </summary>
    public int GetWidth()
    {
        return base.gameObject.GetComponent<UIWidget>().width;
    }

    public int GetHeight()
    {
        return base.gameObject.GetComponent<UIWidget>().height;
    }
}
