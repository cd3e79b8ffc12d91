/*
 * Bag window that lists the player's props filtered by type and split into 1-based pages of 20.
 * The filter buttons and NextPage/PrevPage all go through ShowPropList, which fetches the list
 * from DataManager, clamps the page, rebuilds the grid with BagItemController slots, selects the
 * page's first prop and loads it into the info panel. curShowType, curPageIndex and curMaxPage
 * hold the shown state that later calls compare against, and closing the window resets them.
 * UpdatePropList redraws the current page after the bag contents change.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUIWindow_Bag : GUIWindow
{
    private const int maxPropNumsInPage = 20;

    public UIButton closeBtn;
    public UIGrid itemGrid;
    public UIButton showAllBtn;
    public UIButton showSoulBtn;
    public UIButton showBookBtn;
    public UIButton showStarBtn;
    public UIButton showDisposablePropBtn;
    public GameObject girdItemObj;
    public PropInfoPanelController propInfoController;
    /// <summary>
    /// This is the slot currently highlighted; ShowPropList sets it to a page's first slot and
    /// BagItemController swaps it when another slot is clicked.
    /// </summary>
    public BagItemController curBagItemController;

    public UILabel pageInfoLabel;

    /// <summary>
    /// -1 means nothing has been shown yet; page numbers in use start at 1.
    /// </summary>
    private int curPageIndex = -1;
    private int curMaxPage = -1;
    private EPropType curShowType = EPropType.EP_Star;

    #region MonoBehaviour
    protected override void RegisterDelegates()
    {
        base.RegisterDelegates();

        if (closeBtn != null)
        {
            EventDelegate.Add(closeBtn.onClick, OnCloseBtnClick);
        }

        if (showAllBtn != null)
        {
            EventDelegate.Add(showAllBtn.onClick, OnShowAllBtnClick);
        }
        
        if (showSoulBtn != null)
        {
            EventDelegate.Add(showSoulBtn.onClick, OnShowSoulBtnClick);
        }

        if (showBookBtn != null)
        {
            EventDelegate.Add(showBookBtn.onClick, OnShowBookBtnClick);
        }

        if (showStarBtn != null)
        {
            EventDelegate.Add(showStarBtn.onClick, OnShowStarBtnClick);
        }

        if (showDisposablePropBtn != null)
        {
            EventDelegate.Add(showDisposablePropBtn.onClick, OnShowshowDisposablePropBtnClick);
        }

		if (btnMask != null)
		{
			EventDelegate.Add(btnMask.onClick, OnBtnMaskClick);
		}
    }

    protected override void UnRegisterDelegates()
    {
        base.UnRegisterDelegates();

        if (closeBtn != null)
        {
            EventDelegate.Remove(closeBtn.onClick, OnCloseBtnClick);
        }

        if (showAllBtn != null)
        {
            EventDelegate.Remove(showAllBtn.onClick, OnShowAllBtnClick);
        }

        if (showSoulBtn != null)
        {
            EventDelegate.Remove(showSoulBtn.onClick, OnShowSoulBtnClick);
        }

        if (showBookBtn != null)
        {
            EventDelegate.Remove(showBookBtn.onClick, OnShowBookBtnClick);
        }

        if (showStarBtn != null)
        {
            EventDelegate.Remove(showStarBtn.onClick, OnShowStarBtnClick);
        }

		if (btnMask != null)
		{
			EventDelegate.Remove(btnMask.onClick, OnBtnMaskClick);
		}
    }
    #endregion

    #region delegates
    private void OnShowAllBtnClick()
    {
        ShowPropList(EPropType.EP_None);
    }

    private void OnShowSoulBtnClick()
    {
        ShowPropList(EPropType.EP_Soul);
    }

    private void OnShowBookBtnClick()
    {
        ShowPropList(EPropType.EP_Book);
    }

    private void OnShowStarBtnClick()
    {
        ShowPropList(EPropType.EP_Star);
    }

    private void OnShowshowDisposablePropBtnClick()
    {
        ShowPropList(EPropType.EP_DisposableProp);
    }
    #endregion

	#region delegates
	private void OnCloseBtnClick()
	{
		// Resetting the shown state means the first ShowPropList call after reopening does not
		// match the saved type and page, so it rebuilds the grid instead of returning early.
		curPageIndex = -1;
		curMaxPage = -1;
		curShowType = EPropType.EP_Star;
		gameObject.SetActive(false);
	}
	#endregion
	#region public methods
	public void UpdatePropList()
	{
        // The info panel is hidden first, and ShowPropList shows it again only if the current
        // filter still has props; forceToShow makes it rebuild even though the type and page are
        // unchanged.
        this.propInfoController.gameObject.SetActive(false);
        ShowPropList(curShowType, curPageIndex, true);
	}
    #endregion

    #region private methods

    private void ClearPropGrid()
    {
        for (int i = itemGrid.transform.childCount - 1; i >= 0; i--)
        {
            NGUITools.Destroy(itemGrid.transform.GetChild(i).gameObject);
        }
    }

    private void UpdatePageInfo(List<PropInfo> propList, ref int pageIndex)
    {
        if (propList.Count == 0)
        {
            pageInfoLabel.text = "0/0";
        }
        else
        {
            // The page count rounds up: 45 props give 2 full pages plus 1 partial, so curMaxPage
            // is 3, and a requested page 5 is clamped to 3 and shown as 3/3. With no props the
            // label reads 0/0 and curMaxPage keeps its previous value.
            int fullPageCount = propList.Count / maxPropNumsInPage;
            int partialPageCount = propList.Count % maxPropNumsInPage > 0 ? 1 : 0;
            curMaxPage = fullPageCount + partialPageCount;
            if (pageIndex > curMaxPage)
            {
                pageIndex = curMaxPage;
            }
            pageInfoLabel.text = pageIndex.ToString() + "/" + curMaxPage.ToString();
        }
    }

    public void NextPage()
    {
        // Stops at the last page computed by the most recent UpdatePageInfo call.
        if (curPageIndex >= curMaxPage)
        {
            return;
        }
        int nextPageIndex = curPageIndex + 1;
        ShowPropList(curShowType, nextPageIndex);
    }

    public void PrevPage()
    {
        // Pages start at 1, so there is nothing before page 1.
        if (curPageIndex == 1)
        {
            return;
        }
        int prevPageIndex = curPageIndex - 1;
        ShowPropList(curShowType, prevPageIndex);
    }

    private void ShowPropList(EPropType propType, int pageIndex = 1, bool forceToShow = false)
    {
        // Returns early when the same type and page are already shown, unless forceToShow is set,
        // so repeated clicks on the same filter do not rebuild the grid.
        if (curShowType == propType && curPageIndex == pageIndex && !forceToShow)
        {
            return;
        }
        curShowType = propType;
        curPageIndex = pageIndex;
        
        List<PropInfo> propList = DataManager.Instance.GetBagPropInfoList(propType);
        // curPageIndex is passed by ref so that a page beyond the end of a shrunken list is
        // clamped before the slice bounds below are computed.
        UpdatePageInfo(propList, ref curPageIndex);

        ClearPropGrid();
        if (propList.Count == 0)
        {
            // With an empty list the grid stays cleared and the info panel is hidden.
            this.propInfoController.transform.gameObject.SetActive(false);
            return;
        }
        this.propInfoController.transform.gameObject.SetActive(true);
        // The slice bounds are inclusive, so page 2 covers indices 20 to 39. The info panel gets
        // the page's first prop, which matches the slot that receives the select highlight below.
        int startIndex = (curPageIndex - 1) * maxPropNumsInPage;
        int endIndex = curPageIndex * maxPropNumsInPage - 1;
        int traversalIndex = 0;
        this.propInfoController.Initialize(propList[startIndex], this);

        // The loop skips entries before startIndex and stops after endIndex; only the first slot
        // created becomes curBagItemController.
        foreach (PropInfo tempInfo in propList)
        {
            if (traversalIndex < startIndex)
            {
                traversalIndex++;
                continue;
            }
            if (traversalIndex > endIndex)
            {
                break;
            }
            GameObject obj = NGUITools.AddChild(itemGrid.gameObject, girdItemObj);
            BagItemController temp = obj.GetComponent<BagItemController>();
            if (temp != null)
            {
                temp.Initialize(tempInfo, this);
                if (traversalIndex == startIndex)
                {
                    curBagItemController = temp;
                    temp.ShowSelectEffect(true);
                }
            }
            traversalIndex++;
        }
        // Reposition lays out the slots just added to the grid.
        itemGrid.Reposition();
    }


    public void ShowBagContent()
    {
        Show(gameObject, EGUIWindowPriority.Normal, EGUIWindowShowMode.Exclusive);
        // The show-all toggle is started through ManuallyStart before the list is loaded for
        // EP_None, which is the type the show-all button also passes.
        UIToggle toggle = showAllBtn.GetComponent<UIToggle>();
        toggle.ManuallyStart();
        ShowPropList(EPropType.EP_None);
    }

    #endregion
}
