/*
 * Fills one shop entry with its diamond amount, price, description, icon and recommendation tip,
 * and reports clicks on its button to a callback together with the entry id and this game object.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 商品项，包括钻石数、金额、商品类型、商品描述等
/// </summary>
public class PayItem : MonoBehaviour 
{

    public UILabel gainDiamondNumLabel;
    public UILabel priceLabel;
    public UILabel descLabel;

    public GameObject recTipsGO;
    public UIButton button;

    public UISprite diamondSprite;

    GridItemClickHandler OnItemClickCallback;

    /// <summary>
    /// Stays -1 until ShowPayItem, which also sets the callback, so clicks do nothing before it.
    /// </summary>
    int ID = -1;

    void Start()
    {
        if (button != null)
        {
            // Added in Start and removed in OnDestroy so the button keeps no handler for a
            // destroyed item.
            EventDelegate.Add(button.onClick, OnItemClick);
        }
    }

    void OnDestroy()
    {
        if (button != null)
        {
            EventDelegate.Remove(button.onClick, OnItemClick);
        }
    }

    public void ShowPayItem(int id, int gainDiamondNum, string diamondSpriteName, int price, string desc, bool showRecTips, GridItemClickHandler itemClickCallback)
    {
        if (gainDiamondNumLabel != null)
        {
            gainDiamondNumLabel.text = gainDiamondNum.ToString();
        }
        if (priceLabel != null)
        {
            priceLabel.text = price.ToString();
        }
        if (descLabel != null)
        {
            descLabel.text = desc;
        }
        if (recTipsGO != null)
        {
            recTipsGO.SetActive(showRecTips);
        }

        if (diamondSprite != null)
        {
            diamondSprite.spriteName = diamondSpriteName;
            diamondSprite.KeepAspectRatioBasedOnWidth();
        }

        ID = id;
        OnItemClickCallback = itemClickCallback;
    }

    void OnItemClick()
    {
        if (OnItemClickCallback != null)
        {
            OnItemClickCallback(ID, this.gameObject);
        }
    }
}
