/*
 * Detail panel for one bag item, filled by Initialize from a PropInfo and its owning
 * GUIWindow_Bag. It keeps a sale count between 1 and the item's count, changed by the add,
 * subtract and sell-all handlers, and shows that count with the total gold price. The sell button
 * sends the sale request and then either reloads the owner's list or resets the count to 1.
 */
using UnityEngine; 
using System.Collections.Generic;
public class PropInfoPanelController : MonoBehaviour
{
    public UISprite propSprite; 
	public UISprite extendSprite;
	public UILabel nameLabel;
	public UILabel countLabel;
	public UILabel descriptionLabel;
	public UILabel priceLabel;
	public UILabel saleCountLabel;
	public UIButton sellBtn;
	public UILabel getGoldLabel;
    public UISprite soulSprite; 

    private PropInfo propInfo;
    private GUIWindow_Bag owner;
    /// <summary>
    /// Number of items to sell; Initialize and each partial sale reset it to 1.
    /// </summary>
    private int curSaleCount = 1;

	void Start()
	{
		RegisterDelegates();
	}

	protected virtual void OnDestroy()
	{
		UnRegisterDelegates();
	}

	public void Initialize(PropInfo _propInfo, GUIWindow_Bag _owner)
	{
		owner = _owner;
		propInfo = _propInfo;
		gameObject.SetActive(true);
		
		nameLabel.text = L10NUtil.GetText(_propInfo.GetPropBaseData().NameTID);
		countLabel.text = _propInfo.propCount.ToString();
		priceLabel.text = StringUtil.FormatNumber(_propInfo.GetPropPrice());
		descriptionLabel.text = L10NUtil.GetText(_propInfo.GetPropBaseData().Description);
		saleCountLabel.text = "1/" + _propInfo.propCount.ToString();
        curSaleCount = 1;
		getGoldLabel.text = StringUtil.FormatNumber(_propInfo.GetPropPrice());
		propSprite.spriteNameHeight = propInfo.GetPropBaseData().PicStr;

		// The extend sprite is hidden first and shown only for book items, using the chapter
		// sprite for the item's ID.
		extendSprite.gameObject.SetActive(false);
		if (propInfo.propType == EPropType.EP_Book)
		{
			extendSprite.gameObject.SetActive(true);
			extendSprite.spriteNameHeight = GUISpriteUtil.GetBookChapterSpriteName(propInfo.propID);
		}
		if (propInfo.propType == EPropType.EP_Soul)
		{
			soulSprite.gameObject.SetActive(true);
		}
		else
		{
			soulSprite.gameObject.SetActive(false);
		}
	}

	private void RegisterDelegates() 
	{
		if (sellBtn != null)
		{
			EventDelegate.Add(sellBtn.onClick, OnSellBtnClcik);
		}
	}
	
	private void UnRegisterDelegates()
	{
		if (sellBtn != null)
		{
			EventDelegate.Remove(sellBtn.onClick, OnSellBtnClcik);
		}
	}

    private void UpdateSaleInfo()
    {
        saleCountLabel.text = curSaleCount.ToString() + "/" + propInfo.propCount.ToString();
        // Gold is the unit price times the sale count; for example, a price of 50 with 3 selected
        // shows 150.
        getGoldLabel.text = StringUtil.FormatNumber(propInfo.GetPropPrice() * curSaleCount);
    }

	public void AddSaleCount()
	{
        if (curSaleCount >= propInfo.propCount)
        {
            return;
        }
        ++curSaleCount;
        UpdateSaleInfo();
	}
	
	public void DecelerateSaleCount()
	{
        if (curSaleCount <= 1)
        {
            return;
        }
        --curSaleCount;
        UpdateSaleInfo();
	}
	
	public void OnSaleAllPropBtnClick()
	{
        curSaleCount = propInfo.propCount; 
        UpdateSaleInfo();
	}

	private void OnSellBtnClcik()
	{
		// leftCount is computed before the request, from the count before this sale. When it
		// reaches zero the owner's list is rebuilt; otherwise the labels are refreshed from
		// propInfo.propCount.
		int leftCount = propInfo.propCount - curSaleCount;
		OnlineClient.Instance.OnlineRequest_Home_SellProp(propInfo.propID, curSaleCount);
        if (leftCount == 0)
        {
            owner.UpdatePropList();
        }
        else
        {
            owner.curBagItemController.countLabel.text = propInfo.propCount.ToString();
            countLabel.text = propInfo.propCount.ToString();
            curSaleCount = 1;
            UpdateSaleInfo();
        }
	}


}
