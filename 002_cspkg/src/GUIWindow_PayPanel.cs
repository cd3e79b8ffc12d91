/*
 * Lists purchase options from LogicalData as grid items and starts a platform payment for the
 * tapped one. Show rebuilds the items on every opening, so the list reflects current payment data.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUIWindow_PayPanel : GUIWindow
{
	public UIGrid PayItemGrid;
	public GameObject PayItemPrefab;
	private List<Payment> paymentDataList;
	
	public override void Show (GameObject target, EGUIWindowPriority priority = EGUIWindowPriority.Normal, EGUIWindowShowMode mode = default(EGUIWindowShowMode))
	{
		base.Show (target, priority, mode);
		RefreshPaymentInfo();
	}
	
	public void RefreshPaymentInfo()
	{
		// Kept in a field because the click handler indexes it with the child index each item was
		// given.
		paymentDataList = LogicalData.GetPaymentList();
		
		if (paymentDataList != null && PayItemGrid != null && PayItemPrefab != null)
		{
			int paymentCount = paymentDataList.Count;
			
			GameObjectUtil.AddChildForGrid(PayItemGrid, PayItemPrefab, paymentCount);
			// Every child is hidden first and only the first paymentCount are reactivated, so any
			// extra children stay hidden.
			NGUITools.SetActiveChildren(PayItemGrid.gameObject, false);
			
			for (int i = 0; i < paymentCount; i++)
			{
				GameObject childGO = PayItemGrid.transform.GetChild(i).gameObject;
					
				PayItem payItem = childGO.GetComponent<PayItem>();
				
				if (payItem != null)
				{
					string extraInfo = string.Empty;
					
					// First-purchase gift text is used only for a first payment with non-empty
					// text; otherwise the regular gift text is used, and the point marker shows
					// only when the chosen text is non-empty.
					if (paymentDataList[i].IsFirstPay && !string.IsNullOrEmpty(paymentDataList[i].FirstGiftDesc))
					{
						extraInfo = paymentDataList[i].FirstGiftDesc;
					}
					else
					{
						extraInfo = paymentDataList[i].PayGiftDesc;
					}
					
					bool showPoint = !string.IsNullOrEmpty(extraInfo);
					
					payItem.ShowPayItem(i, paymentDataList[i].DiamondNum, GUISpriteUtil.GetDiamondSpriteForPayment(i), paymentDataList[i].Price, extraInfo, showPoint, OnPayItemClick);
				}
				
				childGO.SetActive(true);
			}
		
			PayItemGrid.Reposition();
		}
	}
	
	private void OnPayItemClick(int childID, GameObject itemGO)
	{
		// Indices outside the current list are ignored; the exit delay is set before the payment
		// is launched.
		if (childID >= 0 && paymentDataList != null && childID < paymentDataList.Count)
		{
			GameClient.Instance.DelayTimeForExit = GameClient.DelayTimeForExit_NotExit;			
			WGPlatform.Instance.LaunchAndroidPay(paymentDataList[childID].DiamondNum);
		}
	}
}
