/*
 * One slot in the mall grid. UpdateInfo looks up the mall commodity for a slot index and fills the
 * name, amount, owned count, description and icon, using one path for a basic resource and another
 * for a prop. It then derives the price and its currency and greys the slot out when the item is
 * sold out. The derived values are kept in private fields exposed as read-only properties, which
 * BuyCommodityConfirmPanel reads after OnBuyBtnClick passes this item to it.
 */
using msg;
using UnityEngine;

public class CommodityItem : GUIPropItem
{
    readonly string DIAMOND_SPRITE_STR = "icon_res_diamond";
    readonly string GOLD_SPRITE_STR = "icon_res_coppercoin";

    public GUIWindow_Mall parent;
    public BuyCommodityConfirmPanel buyConfrimPanel;
    public UILabel nameLab;
    public UILabel num;
    public UILabel price;
    public UIButton buyBtn;
    public UISprite soldOutPic;
    public UISprite priceTypePic;
    public GUIPropItem propInfoItem;
    private Commodity _commodity;
    private int _commodityPrice;
    private string _priceTypeSpriteStr;
    private bool _isCommoditySaleByGold;
    private int _ownCommodityNum = 0;
    private string _commodityDescriptionStr = null;
    public Commodity Commodity { get { return _commodity; } }
    public int CommodityPrice { get { return _commodityPrice; } }
    public string PriceTypeSpriteStr { get { return _priceTypeSpriteStr; } }
    public bool IsCommoditySaleByGold { get { return _isCommoditySaleByGold; } }
    public int OwnCommodityNum { get { return _ownCommodityNum; } }
    public string CommodityDescriptionStr { get { return _commodityDescriptionStr; } }

    void Start()
    {
        RegisterDelegates();
    }

    protected virtual void OnDestroy()
    {
        UnRegisterDelegates();
    }

    private void RegisterDelegates()
    {
        if (buyBtn != null)
        {
            EventDelegate.Add(buyBtn.onClick, OnBuyBtnClick);
        }
    }


    private void UnRegisterDelegates()
    {
        if (buyBtn != null)
        {
            EventDelegate.Remove(buyBtn.onClick, OnBuyBtnClick);
        }
    }

    public void UpdateInfo(int _commodityIndex)
    {
        // When no commodity exists for the index, the method returns before touching any widget.
        // The labels and the cached price, owned count and description then keep the values from
        // the previous call.
        _commodity = DataManager.Instance.GetMallCommodity(_commodityIndex);
        if (_commodity == null)
        {
            return;
        }

        if(LogicalTypes.IsBasicResource(_commodity.id))
        {
            if (propInfoItem != null)
            {
                propInfoItem.HideSoulAndBookSprite();
            }

            nameLab.text = L10NUtil.GetText(L10NUtil.GetResourceTID(_commodity.id).ToString());
            num.text = L10NUtil.GetNumChineseStr(_commodity.num);

            propInfoItem.propSprite.spriteName = GUISpriteUtil.GetAwardItemSpriteName((EResourceType)_commodity.id);
            // For basic resources the owned count comes from resource data; in the prop branch it
            // comes from the bag's prop count.
            _ownCommodityNum = DataManager.Instance.resourceData.GetResource(_commodity.id, false).Count;
            // Basic resources have no separate description text, so the display name doubles as
            // the description shown in the confirm panel.
            _commodityDescriptionStr = nameLab.text;
            propInfoItem.bgSprite.spriteNameWidth = GUISpriteUtil.GetResourceBGSpriteName();
        }
        else
        {
            LogicalPropBaseData prop = LogicalData.GetPropBaseDataByID(_commodity.id);
            nameLab.text = L10NUtil.GetText(prop.NameTID);
            num.text = L10NUtil.GetNumChineseStr(_commodity.num);

            if (propInfoItem != null)
            {
                propInfoItem.Show(prop.ID);
            }
            _ownCommodityNum = DataManager.Instance.PlayerBagData.GetPropCount(prop.ID);
            _commodityDescriptionStr = L10NUtil.GetText(prop.Description);
        }
        soldOutPic.gameObject.SetActive(_commodity.has_sold_out);

        _isCommoditySaleByGold = _commodity.bag_currency_price > 0;//物品出售依据 0：出售类型钻石，非0：出售类型金币。
        // Example: bag_currency_price 500 and diamond_price 20 give a price of 500 with the gold
        // icon. bag_currency_price 0 gives a price of 20 with the diamond icon. A negative
        // bag_currency_price also falls back to the diamond price.
        _commodityPrice = _isCommoditySaleByGold ? _commodity.bag_currency_price : _commodity.diamond_price;
        _priceTypeSpriteStr = _isCommoditySaleByGold ? GOLD_SPRITE_STR : DIAMOND_SPRITE_STR;

        //显示购买价格
        price.text = StringUtil.FormatNumber(_commodityPrice);
        priceTypePic.spriteName = _priceTypeSpriteStr.ToString();

        NGUIUtils.SetGrayScale(gameObject, _commodity.has_sold_out);
    }

    private void OnBuyBtnClick()
    {
        // Sold-out slots, and slots whose commodity lookup failed, ignore the click. Otherwise the
        // panel is activated first and then filled with this item's data.
        if (_commodity != null && !_commodity.has_sold_out)
        {
            buyConfrimPanel.gameObject.SetActive(true);
            buyConfrimPanel.UpdateInfo(this);
        }
    }
}
