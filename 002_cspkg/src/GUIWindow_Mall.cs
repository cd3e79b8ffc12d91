/*
 * Mall window. On Awake it clones the grid's first child until the grid holds six commodity slots,
 * then draws the player's bag currency, diamond balance, next refresh time and every slot.
 * ShowMall opens the window in exclusive mode and asks the server for mall data. Each
 * EventResourceChanged from DataManager redraws the whole window. The refresh button charges
 * diamonds through a confirm window, and the two buy buttons open the currency and pay windows.
 */
using UnityEngine;
using System;

public class GUIWindow_Mall : GUIWindow
{

    /// <summary>
    /// Number of slots; slot i shows commodity index i.
    /// </summary>
    private const int MAX_COMMODITY = 6;
    public UILabel currencyLab;
    public UILabel goldLab;
    public UILabel refreshTimeLab;
    public UIGrid commodityGrid;
    
    public UIButton refreshBtn;
    public UIButton buyCurrencyBtn;
    public UIButton buyDiamondBtn;
    #region private function
    protected override void RegisterDelegates()
    {
        base.RegisterDelegates();

        if (refreshBtn != null)
        {
            EventDelegate.Add(refreshBtn.onClick, OnRefreshBtnClick);
        }
        if (buyCurrencyBtn != null)
        {
            EventDelegate.Add(buyCurrencyBtn.onClick, OnBuyCurrencyBtnClick);
        }
        if (buyDiamondBtn != null)
        {
            EventDelegate.Add(buyDiamondBtn.onClick, OnBuyDiamondBtnClick);
        }
        // The window subscribes here and unsubscribes in UnRegisterDelegates, so it redraws on
        // resource changes only while it is registered.
        DataManager.Instance.EventResourceChanged += OnMallInfoChanged;
    }

    protected override void UnRegisterDelegates()
    {
        base.UnRegisterDelegates();

        if (refreshBtn != null)
        {
            EventDelegate.Remove(refreshBtn.onClick, OnRefreshBtnClick);
        }
        if (buyCurrencyBtn != null)
        {
            EventDelegate.Remove(buyCurrencyBtn.onClick, OnBuyCurrencyBtnClick);
        }
        if (buyDiamondBtn != null)
        {
            EventDelegate.Remove(buyDiamondBtn.onClick, OnBuyDiamondBtnClick);
        }
        DataManager.Instance.EventResourceChanged -= OnMallInfoChanged;
    }

    protected override void Awake()
    {
        base.Awake ();

        // Adds MAX_COMMODITY - 1 copies of child 0, so a grid that starts with one template child
        // ends with exactly six. UpdateMallItemInfo relies on children 0 to 5 existing and each
        // carrying a CommodityItem.
        for (int i = 0; i < MAX_COMMODITY - 1; ++i)
        {
            NGUITools.AddChild(commodityGrid.gameObject, commodityGrid.gameObject.transform.GetChild(0).gameObject);
        }
        commodityGrid.Reposition();

        UpdateMallInfo();
    }
    #endregion

    #region public function
    public void ShowMall()
    {
        Show(null, EGUIWindowPriority.Normal, EGUIWindowShowMode.Exclusive);
        OnlineClient.Instance.OnlineRequest_Home_GetMall();
    }

    public void UpdateMallInfo()
    {
        UpdateOwnMoneyInfo();
        UpdateRefreshTime();
        UpdateMallItemInfo();
    }

    private void UpdateMallItemInfo()
    {
        for (int i = 0; i < MAX_COMMODITY; ++i)
        {
            GameObject commodity = commodityGrid.gameObject.transform.GetChild(i).gameObject;
            CommodityItem commodityComponent = commodity.GetComponent<CommodityItem>();
            commodityComponent.UpdateInfo(i);
        }
    }

    private void UpdateOwnMoneyInfo()
    {
        currencyLab.text = StringUtil.FormatNumber(DataManager.Instance.PlayerBagData.Currency);
        //获取钻石数量
        goldLab.text = StringUtil.FormatNumber(DataManager.Instance.resourceData.GetResource(PlayerInfoItem.GetResourceTypeByInfoType(EPlayerInfoType.Diamond), true).Count);
    }

    private void UpdateRefreshTime()
    {
        //更新商城物品刷新时间
        int nextRefreshTime = DataManager.Instance.GetMallNextRefreshTime();
        DateTime currTime = DateTimeUtil.GetCurrentDateTime();
        DateTime nextRefreshDataTime = DateTimeUtil.GetDateTime(nextRefreshTime);

        string tomorrowStr = string.Empty;
        // This compares calendar dates, not elapsed hours. A refresh at 04:00 the next day gets
        // the tomorrow prefix even if it is only a few hours away, while 23:00 on the same day
        // does not.
        if ((nextRefreshDataTime.Date - currTime.Date).Days >= 1)
        {
            tomorrowStr = L10NUtil.GetText("TID_TOMORROW");
        }

        // Only the hour is shown, and the minutes always print as :00. Hours are not zero-padded,
        // so 4 o'clock tomorrow reads as the tomorrow text followed by 4:00.
        refreshTimeLab.text = tomorrowStr + nextRefreshDataTime.Hour.ToString() + ":00";
    }

    void RefreshMallConfirm()
    {
        OnlineClient.Instance.OnlineRequest_Home_RefreshMall();

    }
    #endregion

    #region button click function
    private void OnRefreshBtnClick()
    {
        int hadDiamondNum = DataManager.Instance.resourceData.GetResource(PlayerInfoItem.GetResourceTypeByInfoType(EPlayerInfoType.Diamond), true).Count;
        // The cost is looked up for the next refresh, one past the number of refreshes already
        // used. A cost of -1 is treated as unavailable, and the click then does nothing.
        int needDiamonNum = LogicalData.GetRefreshDiamond(DataManager.Instance.GetMallRefreshTimes() + 1);

        string strShowGeneral = L10NUtil.GetGeneralText("TID_REFRESH_INFO", needDiamonNum, DataManager.Instance.GetMallRefreshTimes());
        string titleTip = L10NUtil.GetText("TID_REFRESH_TIP");
        // With too few diamonds or a cost of -1, nothing is shown at all. Otherwise
        // RefreshMallConfirm sends the refresh request, but only after the player confirms.
        if (needDiamonNum != -1 && needDiamonNum <= hadDiamondNum)
        {
            GUIManager.Instance.GUIPlayerBaseController.ConfirmWindow.ShowDiamondPanel(titleTip, strShowGeneral, RefreshMallConfirm,
                null, needDiamonNum, false, EGUIWindowShowMode.Float);
        }
    }

    private void OnBuyCurrencyBtnClick()
    {
        GUIManager.Instance.GUIPlayerBaseController.ShowBuyCurrencyWindow();
    }

    private void OnBuyDiamondBtnClick()
    {
        //在打开首冲窗口时,PayPanel 可能为null
        if( GUIManager.Instance.GUIPlayerBaseController != null)
        {
            GUIManager.Instance.GUIPlayerBaseController.ShowPayPanel();
        }
    }
    #endregion
    #region callback function

    private void OnMallInfoChanged(bool isInitialize)
    {
        // The isInitialize flag is ignored; any resource change redraws the balances, the refresh
        // time and all slots.
        UpdateMallInfo();
    }
    #endregion
}
