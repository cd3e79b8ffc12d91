/*
 * Runs a popup that shows either an informational tip with one confirm button or a purchase
 * confirmation with a price and yes/no buttons. ShowDescribe and ShowConfirmBuying set the panel
 * type, switch which group is active and fill the labels. The button handlers play the click sound
 * and close the window. Yes handlers are added on each ShowConfirmBuying call, and all of them are
 * dropped when the window is disabled.
 */
using System.Collections.Generic;
using UnityEngine;


public class TipsPanelController : GUIWindow
{
	#region 外部接口
    public event YesButtonClickHandler EventOnYesButtonClick;
    public delegate void YesButtonClickHandler();
	#endregion


	/// <summary>
	/// Holds the enum's default value until a Show method sets it.
	/// </summary>
	private ETipsPanelType tipsPanelType = new ETipsPanelType();
     
    public GameObject tipsManager;
    public UILabel tipsTitleLabel;
    public UILabel tipsContentLabel;
    public UIButton tipsConfirmButton;

    public GameObject confirmBuyingManager;
    public UILabel confirmTitleLabel;
    public UILabel confirmContentLabel; 
    public UILabel priceLabel;
    public UIButton yesButton;
    public UIButton noButton;
  
	protected  override void OnEnable()
    {
        base.OnEnable();

        // Each button is optional; only assigned ones get handlers, matched by the removals in
        // OnDisable.
        if (tipsConfirmButton != null)
        {
            EventDelegate.Add(tipsConfirmButton.onClick, OnTipsConfirmButtonClick);
        }

        if (yesButton != null)
        {
            EventDelegate.Add(yesButton.onClick, OnYesButtonClick);
        }
      
        if (noButton != null)
        {
            EventDelegate.Add(noButton.onClick, OnNoButtonClick);
        }
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        if (tipsConfirmButton != null)
        {
            EventDelegate.Remove(tipsConfirmButton.onClick, OnTipsConfirmButtonClick);
        }

        if (yesButton != null)
        {
            EventDelegate.Remove(yesButton.onClick, OnYesButtonClick);
        }

        if (noButton != null)
        {
            EventDelegate.Remove(noButton.onClick, OnNoButtonClick);
        }

        if (EventOnYesButtonClick != null)
        {
            // Clears every subscriber, so a handler passed to ShowConfirmBuying lasts only until
            // the window is next disabled.
            EventOnYesButtonClick = null;
        }
    }

    protected void OnYesButtonClick()
    {
        GUIManager.Instance.MatchBattleController.PlayCommonButtonClickedSound();
        if (EventOnYesButtonClick != null)
        {
            // The handlers run before the window closes.
            EventOnYesButtonClick();
        }
        this.DoCloseWindow();
    }
    protected void OnNoButtonClick()
    {
        GUIManager.Instance.MatchBattleController.PlayCommonButtonClickedSound();
        this.DoCloseWindow();
    }

    public void ShowDescribe(string tipsTitle = "", string tipsContent ="", ETipsPanelType panelType = ETipsPanelType.None)
    {
		// Shown with the window's default priority and mode, unlike the floating purchase
		// confirmation.
		this.Show(null);
        tipsPanelType = panelType;
        SwitchPanelStatus();

        if (tipsTitleLabel != null)
        {
            tipsTitleLabel.text = tipsTitle;
        }

        if (tipsContentLabel!=null)
        {            
            tipsContentLabel.text = tipsContent;
        }
    }


    public void ShowConfirmBuying(YesButtonClickHandler yesClickHandler = null, int price = 0, string confirmTile = "", string confirmContent="")
    {

        this.Show(null, EGUIWindowPriority.Normal, EGUIWindowShowMode.Float);
        tipsPanelType = ETipsPanelType.ConfirmBuying;
        SwitchPanelStatus();

        // The handler is added, not replaced: calling this twice while the window stays enabled
        // leaves both handlers to fire on Yes.
        EventOnYesButtonClick += yesClickHandler;

        if (priceLabel != null)
        {
            priceLabel.text = price.ToString();
        }

        if (confirmTitleLabel != null)
        {
            confirmTitleLabel.text = confirmTile;
        }

        if (confirmContentLabel != null)
        {
            confirmContentLabel.text = confirmContent;
        }

    }

    protected void OnTipsConfirmButtonClick()
    {
        GUIManager.Instance.MatchBattleController.PlayCommonButtonClickedSound();

        // These two tip types check the lottery opportunity again once acknowledged.
        if (tipsPanelType == ETipsPanelType.LotteryTimeOut || tipsPanelType == ETipsPanelType.UnSyncEvent)
        {
            GUIManager.Instance.GUIBattleController.CheckLotteryOpportunity();
        }
        this.DoCloseWindow();
    }

    protected void SwitchPanelStatus()
    {
        switch (tipsPanelType)
        {
            // None changes neither group, so whichever group was shown last stays visible.
            case ETipsPanelType.None:
                break;
            case ETipsPanelType.LotteryInstruction:
            case ETipsPanelType.LotteryTimeOut:
            case ETipsPanelType.UnSyncEvent:
                tipsManager.SetActive(true);
                confirmBuyingManager.SetActive(false);
                break;
            case ETipsPanelType.ConfirmBuying:
                 confirmBuyingManager.SetActive(true);
                 tipsManager.SetActive(false);
                 break;
            default:
                break;
        }
    }
}
