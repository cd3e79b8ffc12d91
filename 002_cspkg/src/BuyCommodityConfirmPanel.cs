/*
 * Confirmation dialog for buying one mall item. CommodityItem calls UpdateInfo with itself; the
 * panel stores it as the parent and copies the parent's name, owned count, amount, price,
 * price-type icon and prop visuals into its own widgets. The confirm button checks the player's
 * balance in the parent's price currency, then either shows a message or sends the buy request
 * using the parent's commodity index. The confirm button hides the panel after sending the
 * request, and the close button hides it. UpdateInfo must run before the confirm button is
 * clicked, because the click reads parent.
 */
using UnityEngine;

public class BuyCommodityConfirmPanel : MonoBehaviour 
{
    private CommodityItem parent;
    public UILabel buyPropName;
    public UILabel ownPropNum;
    public UILabel buyPropNum;
    public UILabel buyPropPrice;
    public UISprite buyPropSprite;
    public UISprite buyPropExtendSprite;
    public UISprite buyPropPriceTypeSprite;
    public UILabel buyPropdescriptionLab;
    public UIButton buyConfirmBtn;
    public UIButton buyConfirmCloseBtn;
    public GUIPropItem propInfoItem;

	private void Awake()
	{
        if (buyConfirmBtn != null)
        {
            EventDelegate.Add(buyConfirmBtn.onClick, OnBuyConfirmBtnClick);
        }

        if (buyConfirmCloseBtn != null)
        {
            EventDelegate.Add(buyConfirmCloseBtn.onClick, buyConfirmCloseBtnClick);
        }
    }

    private void OnDestory()
    {
        if (buyConfirmBtn != null)
        {
            EventDelegate.Remove(buyConfirmBtn.onClick, OnBuyConfirmBtnClick);
        }

        if (buyConfirmCloseBtn != null)
        {
            EventDelegate.Remove(buyConfirmCloseBtn.onClick, buyConfirmCloseBtnClick);
        }
    }

    private void buyConfirmCloseBtnClick()
	{
		gameObject.SetActive(false);
	}

    private void OnBuyConfirmBtnClick()
    {
        // The balance is read in the currency the parent chose: the bag currency when
        // IsCommoditySaleByGold is true, otherwise the diamond resource count. A gold price is
        // therefore compared only with gold, never with diamonds.
        int hadMoneyNum = parent.IsCommoditySaleByGold ? DataManager.Instance.PlayerBagData.Currency : DataManager.Instance.resourceData.GetResource(PlayerInfoItem.GetResourceTypeByInfoType(EPlayerInfoType.Diamond), true).Count;
        // Only a strictly larger price is refused, so a price equal to the balance passes. When
        // the price is refused, the panel stays open.
        if (parent.CommodityPrice > hadMoneyNum)
        {
            //钱不足
            GUIManager.Instance.GUICommonController.DisplayMessage("not enough money", true, 3);
        }
        else
        {
            OnlineClient.Instance.OnlineRequest_Home_BuyCommodity(parent.Commodity.index); //购买商品
            // The panel is hidden right after the request is sent; the request's result is not
            // awaited here.
            gameObject.SetActive(false);
        }
    }

    public void UpdateInfo(CommodityItem _parent)
    {
        parent = _parent;
        buyPropName.text = parent.nameLab.text;
        ownPropNum.text = parent.OwnCommodityNum.ToString();
        buyPropdescriptionLab.text = parent.CommodityDescriptionStr;
        buyPropNum.text = parent.num.text;
        buyPropPrice.text = parent.CommodityPrice.ToString();
        buyPropPriceTypeSprite.spriteName = parent.PriceTypeSpriteStr;
        buyPropSprite.spriteName = parent.propInfoItem.propSprite.spriteName;

        // The soul and book chapter markers copy whether they are currently visible on the
        // parent's item, so this copy matches what the player saw in the grid.
        propInfoItem.soulSprite.gameObject.SetActive( parent.propInfoItem.soulSprite.gameObject.activeInHierarchy);

        if (parent.propInfoItem.bookChapterSprite.gameObject.activeInHierarchy)
        {
            propInfoItem.bookChapterSprite.gameObject.SetActive(true);
            propInfoItem.bookChapterSprite.spriteNameWidth = parent.propInfoItem.bookChapterSprite.spriteNameWidth;
        }
        else
        {
            propInfoItem.bookChapterSprite.gameObject.SetActive(false);
        }

        propInfoItem.bgSprite.spriteNameWidth = parent.propInfoItem.bgSprite.spriteNameWidth;       
    }  
}
