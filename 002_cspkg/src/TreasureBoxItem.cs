/*
 * Drives one box in the treasure box panel: its icon and amount labels, its remove and restore
 * buttons, and its reveal effects. The remove button hides the box and reports its ID to the panel
 * controller, and the restore button undoes that. SetPanelController must be called before either
 * button is clicked, because both handlers call the controller. Handlers are attached on enable
 * and detached on disable, so a box that is re-enabled keeps one handler per button.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TreasureBoxItem : MonoBehaviour
{
    #region 参数
    //图片
    [Header("开箱子相关图片")]
    public GameObject treasureBoxManager;
    public GameObject marqueeGameObject;

    [Header("开箱子按钮")]
    public UIButton deleteTreasureBtn;
    public GameObject deletePriceManager;
    public UILabel deletePriceLabel;
    public UIButton recoveryTreasureBtn;

    [Header("描述标签")]
    public GameObject treasureIconGameObject;
    public UISprite treasureIconInsideSprite;
    public UISprite treasureIconOutSprite;
    public UILabel treasureGetLabel;
    public UILabel treasureQuantityLabel;

    [Header("开启状态图片")]
    public GameObject boxOpenGameObject;

    TreasureBoxPanelController treasureBoxPanelController;

    #region 保存参数
    /// <summary>
    /// The ID the panel controller uses to track which boxes are marked for removal.
    /// </summary>
    int treasureBoxID;
    EResourceType treasureType;
    long treasureQuantity;
    #endregion 保存参数
    #endregion 参数

    #region 公共接口
    public void SetPanelController(TreasureBoxPanelController controller)
    {
        treasureBoxPanelController = controller;
    }
    #endregion 公共接口

    #region 代理控制
    #region MonoBehaviour
    protected virtual void OnEnable()
    {
        RegisterDelegates();
    }

    protected virtual void OnDisable()
    {
        UnRegisterDelegates();
    }
    #endregion MonoBehaviour

    protected void RegisterDelegates()
    {
        if (deleteTreasureBtn != null)
        {
            EventDelegate.Add(deleteTreasureBtn.onClick, OnDeleteTreasureButtonClick);
        }

        if (recoveryTreasureBtn != null)
        {
            EventDelegate.Add(recoveryTreasureBtn.onClick, OnRecoveryTreasureButtonClick);
        }
    }

    protected void UnRegisterDelegates()
    {
        if (deleteTreasureBtn != null)
        {
            EventDelegate.Remove(deleteTreasureBtn.onClick, OnDeleteTreasureButtonClick);
        }

        if (recoveryTreasureBtn != null)
        {
            EventDelegate.Remove(recoveryTreasureBtn.onClick, OnRecoveryTreasureButtonClick);
        }
    }
    #endregion 代理控制

    #region 按钮处理
    /// <summary>
    /// The click sound plays even when the controller refuses the removal. Only an allowed removal
    /// hides the box, swaps the buttons and adds the ID.
    /// </summary>
    protected void OnDeleteTreasureButtonClick()
    {
        GUIManager.Instance.MatchBattleController.PlaySpecialButtonClickedSound();

        if (!treasureBoxPanelController.IsEnableClickRemoveBtn())
            return;

        treasureBoxManager.SetActive(false);
        deleteTreasureBtn.gameObject.SetActive(false);
        recoveryTreasureBtn.gameObject.SetActive(true);
        treasureBoxPanelController.AddRemoveTreasureBoxID(treasureBoxID, this);
    }

    /// <summary>
    /// Undoes a removal without asking the controller first, and takes the ID back out of its
    /// removal set.
    /// </summary>
    protected void OnRecoveryTreasureButtonClick()
    {
        GUIManager.Instance.MatchBattleController.PlaySpecialButtonClickedSound();

        treasureBoxManager.SetActive(true);
        recoveryTreasureBtn.gameObject.SetActive(false);
        deleteTreasureBtn.gameObject.SetActive(true);
        treasureBoxPanelController.DeleteRemoveTreasureBoxID(treasureBoxID, this);
    }
    #endregion 按钮处理

    #region 标签显示
    /// <summary>
    /// Saves the type and amount, then gives both icon sprites the same sprite name. The localized
    /// "&lt;type&gt;" placeholder is replaced with the resource's localized name.
    /// </summary>
    public void SetTreasureDescribeContent(EResourceType resType, long num)
    {
        treasureQuantity = num;
        treasureType = resType;

        string iconStr = GetTreasureIconString(treasureType);
        if (treasureIconInsideSprite != null)
        {
            treasureIconInsideSprite.spriteName = iconStr;
        }
        if (treasureIconOutSprite != null)
        {
            treasureIconOutSprite.spriteName = iconStr;
        }

        string resourceSprite = L10NUtil.GetText(L10NUtil.GetResourceTID((int)treasureType));
        string wouldGetStr = L10NUtil.GetText("TID_LOTTERYBOX_WILLGET").Replace("<type>", resourceSprite);
        
        if (treasureGetLabel != null)
        {
            treasureGetLabel.text = wouldGetStr;
        }
        if (treasureQuantityLabel != null)
        {
            treasureQuantityLabel.text = treasureQuantity.ToString();
        }
    }
    #endregion 标签显示

    #region 按遍历下标的方式通知本箱子进行动画播放
    public void ShowMarquee()
    {
        marqueeGameObject.SetActive(true);
    }

    public void HideMarquee()
    {
        marqueeGameObject.SetActive(false);
    }

    //播放本箱子对应的宝箱动画
    public void PlayTreasureIconAnimation()
    {
        treasureIconGameObject.SetActive(true);
    }

    public void ShowBoxOpenSprite()
    {
        boxOpenGameObject.SetActive(true);
    }
    #endregion 按遍历下标的方式通知本箱子进行动画播放

    #region Getter/Setter TreausreBoxID
    public void SetTreasureBoxID(int id)
    {
        treasureBoxID = id;
    }

    public int GetTreasureBoxID()
    {
        return treasureBoxID;
    }
    #endregion Getter/Setter TreausreBoxID

    #region 当请求BuyAll时处理本箱子可显示的效果
    /// <summary>
    /// Hides both buttons so the player can no longer change the choice.
    /// </summary>
    public void HideChooseBtn()
    {
        recoveryTreasureBtn.gameObject.SetActive(false);
        deleteTreasureBtn.gameObject.SetActive(false);
    }

    /// <summary>
    /// Maps each listed resource type to a sprite name. Any other type reports an internal error
    /// and returns an empty string.
    /// </summary>
    protected string GetTreasureIconString(EResourceType type)
    {
        switch (type)
        {
            case EResourceType.Gold:
                return "icon_res_gold";
            case EResourceType.Wood:
                return "icon_res_wood";
            case EResourceType.Stone:
                return "icon_res_ore";
            case EResourceType.Metal:
                return "icon_res_oil";
            case EResourceType.Diamond:
                return "icon_res_diamond";
            case EResourceType.VictoryPoint:
                return "icon_res_medal";
        }

        WICore.InternalError("Get Treasure Icon Error,Please Check The Resource Type.");
        return string.Empty;
    }

    /// <summary>
    /// Works only when the price label is assigned. A non-zero price shows the price and enables
    /// removal. Zero hides the price and disables the remove button. Negative values count as
    /// non-zero.
    /// </summary>
    public void UpdateRemovePrize(int prize)
    {
        if (deletePriceLabel != null)
        {
            if (prize != 0)
            {
                deletePriceManager.SetActive(true);
                deleteTreasureBtn.isEnabled = true;

                deletePriceLabel.text = prize.ToString();
            }
            else
            {
                deletePriceManager.SetActive(false);
                deleteTreasureBtn.isEnabled = false;

                deletePriceLabel.text = string.Empty;
            }

        }
    }

    /// <summary>
    /// Reactivates the box even if it was removed earlier, then shows the open sprite, the marquee
    /// and the reward icon.
    /// </summary>
    public void ShowTreasureBoxOnBuyAll()
    {
        //展示箱子
        if (treasureBoxManager != null)
        {
            treasureBoxManager.SetActive(true);
        }

        //箱子开启
        ShowBoxOpenSprite();

        //箱子光圈
        ShowMarquee();

        //奖励动画
        PlayTreasureIconAnimation();
    }
    #endregion 当请求BuyAll时处理本箱子可显示的效果
}
