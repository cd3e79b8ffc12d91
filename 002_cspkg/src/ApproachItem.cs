/*
 * Fills one row that tells the player where a resource or item can be obtained. ShowApproachText
 * shows it as plain localized text, and ShowApproachItemInfo shows a richer row. In the richer row
 * a positive id is a world map object or an island's region data, and zero or a negative id is an
 * activity group whose type is the id's absolute value. The id is kept in approachID for the gain
 * button: on a click, an id of zero or more opens a level panel for that map id, and a negative id
 * opens the activity group tab.
 */
using UnityEngine;
using System.Collections.Generic;

public class ApproachItem : MonoBehaviour {
    /// <summary>
    /// 产出能矿等的Item
    /// </summary>
    public UISprite appSprite;  
    public UILabel appTitleLab;
    public UILabel appTypeLab;
    public UILabel appAttackNumLab;
    public UILabel appDescribtionLab;
    public UIButton gainBtn;
    public UILabel lockLabel;
    int approachID;

    /// <summary>
    /// 产出道具或文字的Item
    /// </summary>
    public GameObject propObj;
    public UILabel propApproachDiscriptionLab;

    /// <summary>
    /// 展示Item道具类还是纯文字类
    /// </summary>
    public GameObject textObj;

    /// <summary>
    /// Activates the row itself and shows exactly one of the two child layouts.
    /// </summary>
    void ShowChildPropPanel(bool bShow)
    {
        gameObject.SetActive(true);
        propObj.gameObject.SetActive(bShow);
        textObj.gameObject.SetActive(!bShow);
    }

    /// <summary>
    /// 获取资源、道具的描述信息，以文本方式展示给参数
    /// </summary>
    /// <param name="approachTID">资源或者道具的名称ID</param>
    public void ShowApproachText(string approachTID)
    {
        // Text mode hides the richer fields and fills only the description label.
        ShowChildPropPanel(false);

        appSprite.gameObject.SetActive(false);
        appTitleLab.gameObject.SetActive(false);
        appTypeLab.gameObject.SetActive(false);
        gainBtn.gameObject.SetActive(false);
        lockLabel.gameObject.SetActive(false);

        propApproachDiscriptionLab.text = L10NUtil.GetText(approachTID);
    }

    /// <summary>
    /// 获取资源、道具的描述信息，以UI方式展示给参数
    /// </summary>
    /// <param name="_approachID">资源或者道具的Id，用于获取具体的描述信息</param>
    public void ShowApproachItemInfo(int _approachID)
    {
        ShowChildPropPanel(true);
        approachID = _approachID;
        //是否是来自于道具的描述信息
        if (approachID > 0)
        {
            WorldMapObject cWorldMapObj = LogicalWorld.Instance.TheWorldMap.GetWorldMapObject(approachID);
            if (cWorldMapObj != null)
            {
                // GetChapter receives radarLevel + 1, so a radar level of 2 passes 3.
                appTitleLab.text = L10NUtil.GetChapter(cWorldMapObj.radarLevel + 1);
                appDescribtionLab.text = cWorldMapObj.regionName;

                //精英怪
                if (cWorldMapObj.IsEliteNPCbase())
                {
                    // The type label is written only for elite bases and otherwise keeps whatever
                    // text it already had.
                    appTypeLab.text = L10NUtil.GetText("TID_NPC_MYSTERY_1");
                }

                // The gain button appears only once the player's radar level reaches the object's
                // radar level.
                if (DataManager.Instance.GetRadarLevel() >= cWorldMapObj.radarLevel)
                {
                    gainBtn.gameObject.SetActive(true);
                }
                else
                {
                    gainBtn.gameObject.SetActive(false);
                }
                lockLabel.gameObject.SetActive(false);
            }
            //来自于雷达未扫到的精英怪
            else
            {
                // With no map object for the id, the island's region data supplies the chapter and
                // name, and the row shows the lock label with no gain button.
                RegionData rd = LogicalData.GetRegionDataByIslandID(approachID);

                appTitleLab.text = L10NUtil.GetChapter(rd.RadarLevel + 1);
                appDescribtionLab.text = L10NUtil.GetText(rd.TID);

                //精英怪
                if (WorldMapObject.IsEliteBaseDataID(rd.IslandType))
                {
                    appTypeLab.text = L10NUtil.GetText("TID_NPC_MYSTERY_1");
                }

                lockLabel.gameObject.SetActive(true);
                gainBtn.gameObject.SetActive(false);
            }
        }
        //活动奖励信息
        else
        {
            List<ActivityGroupData> _cGroupData_list = LogicalActivityData.ActivityList_ActivityGroups;
            // Hides the whole row and stops when the list is null or holds no group whose
            // GroupType equals the absolute id; for example, id -5 needs group type 5.
            if (_cGroupData_list == null || _cGroupData_list.Find(data =>
                {
                    return data.GroupType == Mathf.Abs(approachID);
                }) == null)
            {
                gameObject.SetActive(false);
                return;
            }

            appTitleLab.text = L10NUtil.GetText("TID_ACTIVITY");

            // For example, id -5 builds the key "TID_ACTIVITY_ITEM_5_BUTTON".
            string TID_ACTIVITY_ITEM = string.Format("TID_ACTIVITY_ITEM_{0}_BUTTON", Mathf.Abs(approachID));
            appDescribtionLab.text = L10NUtil.GetText(TID_ACTIVITY_ITEM);

            appTypeLab.text = string.Empty;
            gainBtn.gameObject.SetActive(true);
            lockLabel.gameObject.SetActive(false);

            if (appSprite != null)
            {
                appSprite.gameObject.SetActive(true);
                // Child objects of the icon are deactivated before the activity chest sprite is
                // set.
                NGUITools.SetActiveChildren(appSprite.gameObject, false);
                appSprite.spriteNameWidth = "icon_res_huodongbaoxiang";
            }
        }
    }

    void OnEnable()
    {
        // Adding here and removing in OnDisable keeps the handler attached once per enable, not
        // stacked.
        EventDelegate.Add(gainBtn.onClick, OnGainBtnClick);
    }

    void OnDisable()
    {
        EventDelegate.Remove(gainBtn.onClick, OnGainBtnClick);
    }

    void OnGainBtnClick()
    {
        //转入战斗
        if (approachID >= 0)
        {
            GUIManager.Instance.GUIModulesController.OpenLevelPanelWithMapId(approachID, EGUIWindowPriority.MediumHigh);
        }
        //获得活动奖励
        else
        {
            // With no activity controller, the click does nothing.
            if(GUIManager.Instance.GUIActivityController != null)
                GUIManager.Instance.GUIActivityController.OpenActivityGroupTab(Mathf.Abs(approachID));
        }      
    }
  
}
