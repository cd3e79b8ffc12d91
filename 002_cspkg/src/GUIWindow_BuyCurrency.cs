/*
 * Lets the player spend diamonds on game currency. The price and amount come from the purchase
 * data for the next buy (BuyTimes + 1), scaled by the amount tied to the town hall level. OK
 * checks the diamond balance locally and then sends the online request. A waiting flag blocks
 * further requests until AddBuyCurrencyResultItem handles the response. Each result adds a row to
 * the grid, and the price, amount and today's count are then read again.
 */
using System.Collections.Generic;
using UnityEngine;

public class GUIWindow_BuyCurrency : GUIWindow
{
	public UIButton okBtn;

	public UIButton cancelBtn;

	public UILabel diamondLabel;

	public UILabel currencyLabel;

	public UIGrid buyCurrencyGrid;

	public UIScrollView buyCurrencyScrollView;

	public UILabel buyCurrencyTip;

	private int buyCurrencyInSpecialHQLevel;

	private LogicalBuyCurrencyData buyCurrencyData;

	/// <summary>
	/// Set while a purchase request is in flight, so repeated OK clicks do not send duplicate
	/// requests.
	/// </summary>
	private bool isWaitingBuyCurrencyResponse;

	protected override void RegisterDelegates()
	{
		base.RegisterDelegates();
		if (this.okBtn != null)
		{
			EventDelegate.Add(this.okBtn.onClick, new EventDelegate.Callback(this.OnOkBtnClick));
		}
		if (this.cancelBtn != null)
		{
			EventDelegate.Add(this.cancelBtn.onClick, new EventDelegate.Callback(this.OnCancelBtnClick));
		}
	}

	protected override void UnRegisterDelegates()
	{
		base.UnRegisterDelegates();
		if (this.okBtn != null)
		{
			EventDelegate.Remove(this.okBtn.onClick, new EventDelegate.Callback(this.OnOkBtnClick));
		}
		if (this.cancelBtn != null)
		{
			EventDelegate.Remove(this.cancelBtn.onClick, new EventDelegate.Callback(this.OnCancelBtnClick));
		}
	}

	private void OnOkBtnClick()
	{
		if (!this.isWaitingBuyCurrencyResponse)
		{
			this.isWaitingBuyCurrencyResponse = true;
			LogicalBuyCurrencyData buyCurrencyData = LogicalData.GetBuyCurrencyData(DataManager.Instance.PlayerBagData.BuyTimes + 1);
			int playerOwnDiamond = DataManager.Instance.GetPlayerOwnDiamond();
			int diamond = buyCurrencyData.diamond;
			if (playerOwnDiamond < diamond)
			{
				// The flag is cleared here because no request goes out, so the player can try
				// again.
				this.isWaitingBuyCurrencyResponse = false;
				GUIManager.Instance.GUICommonController.DisplayMessage(L10NUtil.GetText("TID_INSUFFICENT_DIAMOD"), false, 3f);
			}
			else
			{
				// The flag stays set until AddBuyCurrencyResultItem runs for this purchase.
				OnlineClient.Instance.OnlineRequest_Home_BuyCurrency();
			}
		}
	}

	private void OnCancelBtnClick()
	{
		this.CloseWindow(EWindowCloseType.Close);
	}

	public void ShowBuyCurrencyPanel()
	{
		this.Show(null, EGUIWindowPriority.Normal, EGUIWindowShowMode.Float);
		base.gameObject.SetActive(true);
		this.UpdateBuyCurrencyData();
		this.UpdateTodayBuyCurrencyTimes();
	}

	private void UpdateBuyCurrencyData()
	{
		this.buyCurrencyData = LogicalData.GetBuyCurrencyData(DataManager.Instance.PlayerBagData.BuyTimes + 1);
		this.diamondLabel.text = this.buyCurrencyData.diamond.ToString();
		this.buyCurrencyInSpecialHQLevel = LogicalData.GetNeedCurrencyInHQLevel(DataManager.Instance.GetTownHallLevel());
		// Base amount without a multiplier. Example: ratio 150, level amount 2000 gives 3000.
		this.currencyLabel.text = (this.buyCurrencyData.ratio * this.buyCurrencyInSpecialHQLevel / 100).ToString();
	}

	public void AddBuyCurrencyResultItem(int buyCurrencyMultiple)
	{
		this.isWaitingBuyCurrencyResponse = false;
		GameObject gameObject = null;
		// The grid's first child is the row template. While it is still inactive, it becomes the
		// first result row. After that, each result clones it.
		if (!this.buyCurrencyGrid.transform.GetChild(0).gameObject.activeSelf)
		{
			gameObject = this.buyCurrencyGrid.transform.GetChild(0).gameObject;
		}
		else
		{
			gameObject = NGUITools.AddChild(this.buyCurrencyGrid.gameObject, this.buyCurrencyGrid.transform.GetChild(0).gameObject);
		}
		BuyCurrencyItem component = gameObject.GetComponent<BuyCurrencyItem>();
		component.ShowBuyCurrencyItem(this.buyCurrencyData, this.buyCurrencyInSpecialHQLevel, buyCurrencyMultiple);
		this.buyCurrencyGrid.Reposition();
		// From five rows on, the list scrolls by one cell height so the newest row stays in view.
		if (this.buyCurrencyGrid.transform.childCount >= 5)
		{
			this.buyCurrencyScrollView.MoveRelative(new Vector3(0f, (float)this.buyCurrencyGrid.cellHeight, 0f));
		}
		// Reads BuyTimes again so the labels show the price of the following purchase.
		this.UpdateBuyCurrencyData();
		this.UpdateTodayBuyCurrencyTimes();
	}

	private void UpdateTodayBuyCurrencyTimes()
	{
		UILabel tipLabel = this.buyCurrencyTip;
		string key = "TID_MALL_BUYCURRENCY_TIMES";
		int buyTimes = DataManager.Instance.PlayerBagData.BuyTimes;
		string text = L10NUtil.GetReplacedText(key, buyTimes.ToString());
		this.buyCurrencyTip.text = text;
		tipLabel.text = text;
	}
}
