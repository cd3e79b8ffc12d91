/*
 * Fills a floating window that shows how to obtain one prop: its icon, an owned-amount string, its
 * localized name, and one row per gain approach in a grid. Rows are clones of the grid's first
 * child, so the grid must hold at least one row as a template. ShowPropGainApproachPanel is the
 * only entry point, and each call rebuilds every row from the prop's base data.
 */
using UnityEngine;

public class PropGainApproachPanel : GUIWindow {

    public UILabel nameLab;

    public UILabel propNumLab;

    public UIGrid approachListGrid;

    public GUIPropItem propInfoItem;

    #region 接口
    //直接使用Public函数
    #endregion

    public void ShowPropGainApproachPanel(int propID, string ownPropStr)
    {
        this.Show(null, EGUIWindowPriority.Normal, EGUIWindowShowMode.Float);
        if (propInfoItem != null)
        {
            propInfoItem.Show(propID);            
        }
        propNumLab.text = ownPropStr;
        LogicalPropBaseData logicalData = LogicalData.GetPropBaseDataByID(propID);
        nameLab.text = L10NUtil.GetText(logicalData.NameTID);
        int iApproachListCount = logicalData.GainApproachList.Count;
        // j survives the loop as the number of filled rows. It stays 0 when the list is empty, and
        // the choice of text row below relies on that.
        int j = 0;
        if (iApproachListCount >= 1)
        {
            // Rows are only ever added, never removed; rows left over from a prop with more
            // approaches are hidden after filling.
            while(approachListGrid.transform.childCount < iApproachListCount)
            {
                // Clones child 0, so the template row must exist, and each new row starts from the
                // template's current state.
                NGUITools.AddChild(approachListGrid.gameObject, approachListGrid.transform.GetChild(0).gameObject);
            }

            for (; j < iApproachListCount; ++j)
            {
                approachListGrid.transform.GetChild(j).gameObject.SetActive(true);
                ApproachItem approachItem = approachListGrid.transform.GetChild(j).GetComponent<ApproachItem>();
                if (approachItem != null)
                {
                    approachItem.ShowApproachItemInfo(logicalData.GainApproachList[j]);
                }
            }
        }
        // Example: 3 approaches in a grid of 5 rows leaves rows 3 and 4 hidden. With no
        // approaches, every row is hidden, the template included.
        for (int k = j; k < approachListGrid.transform.childCount; ++k)
        {
            approachListGrid.transform.GetChild(k).gameObject.SetActive(false);
        }

        if (logicalData.GainApproachTID != string.Empty)
        {
            GameObject gainApproachObj = null;
            // With no list entries the template row itself shows the text; otherwise the row after
            // the filled ones does, cloned if there is none.
            if (j == 0)
            {
                gainApproachObj = approachListGrid.transform.GetChild(0).gameObject;
            }
            else
            {                
                gainApproachObj = j < approachListGrid.transform.childCount ? approachListGrid.transform.GetChild(j).gameObject : NGUITools.AddChild(approachListGrid.gameObject, approachListGrid.transform.GetChild(0).gameObject);
            }
            gainApproachObj.SetActive(true);
            ApproachItem gainApproachItem = gainApproachObj.GetComponent<ApproachItem>();
            if (gainApproachItem != null)
            {
                gainApproachItem.ShowApproachText(logicalData.GainApproachTID);
            }
        }

    }
}
