/*
 * Runs the post-battle treasure-box draw, one round per drop-lottery chance held by the current
 * battle. Show skips the panel when there are no chances, and enabling it calls
 * CheckLotteryOpportunity, which rebuilds the box grid and prices for the next chance or closes
 * the panel once the chances run out. Boxes report remove and restore clicks back here, which
 * updates the displaying list, the removed-ID list and the per-box remove prices. A draw or
 * buy-all polls until the server confirms the victory, then sends its request; once the result is
 * shown or the buy-all delay ends, CheckLotteryOpportunity runs again.
 */
using msg;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TreasureBoxPanelController : GUIWindow
{
    public UILabel lotteryOpportunityTipsLabel;
    public UILabel curLotteryOpportunityTipsLabel;

    public UIGrid treasureBoxGrid;
    public GameObject treasureBoxItem;

    /// <summary>
    /// Every box built for the current chance; cleared and rebuilt in
    /// InitTeasureBoxesGridOnLotteryOpportunity.
    /// </summary>
    private List<TreasureBoxItem> allTreasureBoxList;
    /// <summary>
    /// Same items as allTreasureBoxList minus those the player removed, so its count drives both
    /// the next remove prize and the draw animation.
    /// </summary>
    private List<TreasureBoxItem> displayingTreasureBoxList;

    public UIButton startLotteryBtn;
    public UIButton buyAllBtn;
    public UILabel buyAllPrize;
    public UIButton moreTreasureBoxTipsBtn;

    List<LogicalDropLotteryBoxData> DropLotteryBoxes;
    LogicalDropLotteryBoxData currentLotteryData;

    /// <summary>
    /// Resource IDs of removed boxes, kept free of duplicates; its count picks the draw price and
    /// it is sent with the draw request.
    /// </summary>
    List<int> curRemoveResIDList=new List<int>();

    /// <summary>
    /// One-based number of the chance on screen, raised before each round, so the first call moves
    /// it from 0 to 1.
    /// </summary>
    int currentLotteryOpportunity;
    int curIslandID;
    int curIslandType;
    int curLotteryID;
    int curTownHallLevel;

    int lotteryOpportunities;

    /// <summary>
    /// Seconds, counted from Time.time, that both the server-confirmation wait and the draw
    /// animation allow before giving up with a tip.
    /// </summary>
    float rollLotteryEffectMaxTime = 5f;

    /// <summary>
    /// Set only once the buy-all request is sent, which lets WaitAndCheckNextLotteryOpportunity
    /// move on.
    /// </summary>
    bool buyAllRequestSent;


    public override void Show(GameObject target, EGUIWindowPriority priority = EGUIWindowPriority.Normal, EGUIWindowShowMode mode = EGUIWindowShowMode.Exclusive)
    {
        GameClient.Instance.ClientMusicManager.PlayPostwarLotteryStartSound();
        // With a count of zero the window is never shown and the result title appears straight
        // away.
        lotteryOpportunities = BattleData.GetCurrentBattleInfo().GetDropLotteryBoxesCount();
        if (lotteryOpportunities == 0)
        {
            GUIManager.Instance.GUIBattleController.matchReultController.ShowWinTitle();
            return;
        }
        base.Show(target, priority, mode);
    }
    protected override void OnEnable()
    {
        base.OnEnable();
        RegisterDelegates();
        // Opening the panel starts the first round, since the counter is raised inside this call.
        CheckLotteryOpportunity();
    }
    protected override void OnDisable()
    {
        base.OnDisable();
        UnRegisterDelegates();
        // Only the cached count is reset here; currentLotteryOpportunity keeps its value.
        lotteryOpportunities = 0;
    }

    public void CheckLotteryOpportunity()
    {
        // Raised before the check, so with 3 chances calls one to three show a round and the
        // fourth hides the panel and shows the win title.
        currentLotteryOpportunity++;
        if (currentLotteryOpportunity <= BattleData.GetCurrentBattleInfo().GetDropLotteryBoxesCount())
        {
            ShowLotteryOpportunityTips();
            InitTeasureBoxesGridOnLotteryOpportunity(currentLotteryOpportunity);
            // The order matters: the grid sets currentLotteryData, this call then reads it and the
            // town hall level, and the remove and buy-all prices need that level.
            RefreshCurrentOpportunityData();
            UpdateAllTreasureBoxRemovePrize();
            SetBuyAllPrize();
            // A fresh round starts with no removed IDs and no stored server result, so a leftover
            // result can't end the new draw at once.
            ResetRemoveResIDList();
            ResetRecievedLotteryResult();
            // Re-enables the buttons a previous draw or buy-all turned off.
            startLotteryBtn.isEnabled = true;
            buyAllBtn.isEnabled = true;
        }
        else
        {
            this.gameObject.SetActive(false);
            GUIManager.Instance.GUIBattleController.matchReultController.ShowWinTitle();
        }        
    }

    void ShowLotteryOpportunityTips()
    {
        if (lotteryOpportunityTipsLabel != null)
        {
            // Fills the token with the total count of chances, while the second label shows the
            // one-based current chance.
            lotteryOpportunityTipsLabel.text = L10NUtil.GetText("TID_LOTTERYOPPORTUNITIES_TIPS").Replace("<times>", lotteryOpportunities.ToString());           
        }
        if (curLotteryOpportunityTipsLabel != null)
        {
            curLotteryOpportunityTipsLabel.text = L10NUtil.GetText("TID_CURLOTTERYOPPORTUNITY_TIPS").Replace("<time>", currentLotteryOpportunity.ToString());
        }
    }    

    protected void InitTeasureBoxesGridOnLotteryOpportunity(int opportunity)
    {
        if (treasureBoxGrid != null)
        {
            // Old boxes are destroyed before new ones are added, so boxes from the previous chance
            // don't stay in the grid.
            GameObjectUtil.DestroyChildren(treasureBoxGrid.gameObject);
        }
        if (allTreasureBoxList != null && allTreasureBoxList.Count > 0)
        {
            allTreasureBoxList.Clear();
        }
        DropLotteryBoxes = BattleData.GetCurrentBattleInfo().GetDropLotteryBoxes();
        if (DropLotteryBoxes != null && DropLotteryBoxes.Count > 0)
        {
            // The opportunity is one-based, so chance 1 reads index 0 of the battle's drop boxes.
            currentLotteryData = DropLotteryBoxes[ opportunity -1];
        }
        allTreasureBoxList = new List<TreasureBoxItem>();
        displayingTreasureBoxList = new List<TreasureBoxItem>();

        List<LotteryBoxResourceItem> resourcePrizePool = currentLotteryData.GetResourcePrizePool();
        if (treasureBoxGrid != null && treasureBoxItem != null)
        {
            int numOfTreasureBox = currentLotteryData.GetPrizePoolResourceCount();
            // Each box takes its ID, type and amount from the same index of the prize pool, so the
            // pool must hold at least GetPrizePoolResourceCount entries.
            for (int i = 0; i < numOfTreasureBox; i++)
            {
                GameObject newObj = NGUITools.AddChild(treasureBoxGrid.gameObject, treasureBoxItem);
                if (newObj != null)
                {
                    TreasureBoxItem comp1 = newObj.GetComponent<TreasureBoxItem>();
                    if (comp1 != null)
                    {
                        comp1.SetTreasureBoxID(resourcePrizePool[i].resID);
                        comp1.SetTreasureDescribeContent(resourcePrizePool[i].resType, resourcePrizePool[i].resNum);                       
                        comp1.SetPanelController(this);
                        allTreasureBoxList.Add(comp1);
                        // A new box goes into both lists; removing one later takes it only out of
                        // the displaying list.
                        displayingTreasureBoxList.Add(comp1);

                    }
                }
            }
            // Lays out the grid once after all children have been added.
            treasureBoxGrid.Reposition();
        }
    }

    void RefreshCurrentOpportunityData()
    {
        curIslandID = LogicalWorld.Instance.CurrentMapID;
        // These cached values are the IDs and level later sent with the draw and buy-all requests.
        curIslandType = LogicalWorld.Instance.TheWorldMap.GetWorldMapObject(curIslandID).dataID;
        curLotteryID = currentLotteryData.GetDropLotteryOpportunityID();
        curTownHallLevel = PlayerBaseProxy.GetPlayerHQLevel();
    }

    protected void UpdateAllTreasureBoxRemovePrize()
    {
        for (int i = 0; i < allTreasureBoxList.Count;i++ )
        {
            // Each box gets the same value, the price of the next removal at the current removed
            // count.
            allTreasureBoxList[i].UpdateRemovePrize(CaculateRemovePrize());
        }
    }

    protected int CaculateRemovePrize()
    {
        TreasureBoxRemoveData TheData = LogicalData.GetTreasureBoxRemovePrizeDataByTownHallLevel(curTownHallLevel);
        int displayTreasureBoxNum = displayingTreasureBoxList.Count;
        // Boxes removed so far; for 5 boxes with 3 still shown this is 2, which selects
        // ThirdRemovePrize as the price of the next removal.
        int removeBoxNum = allTreasureBoxList.Count - displayTreasureBoxNum;
        int prize = 0;
        // Only counts 0 to 3 have a prize; any other count leaves it at 0.
        switch (removeBoxNum)
        {
            case 0:
                prize = TheData.FirstRemovePrize;
                break;
            case 1:
                prize = TheData.SecondRemovePrize;
                break;
            case 2:
                prize = TheData.ThirdRemovePrize;
                break;
            case 3:
                prize = TheData.ForthRemovePrize;
                break;
        }
        return prize;
    }

    void SetBuyAllPrize()
    {              
        TreasureBoxBuyAllData TheBuyAllData = LogicalData.GetTreasureBoxBuyAllPrizeDataByTownHallLevel(curTownHallLevel);
        if (buyAllPrize != null && TheBuyAllData !=null)
        {
            // Shows the buy-all price for the cached town hall level; without table data the label
            // keeps its old text.
            buyAllPrize.text = StringUtil.FormatNumber(TheBuyAllData.BuyAllPrize);
        }
    }

    protected void ResetRemoveResIDList()
    {
        if (curRemoveResIDList.Count != 0)
        {
            curRemoveResIDList.Clear();
        }
    }

    protected void ResetRecievedLotteryResult()
    {
        BattleData.GetCurrentBattleInfo().ResetRecievedLotteryResult();
    }

    protected override void RegisterDelegates()
    {
        if (startLotteryBtn != null)
        {
            EventDelegate.Add(startLotteryBtn.onClick, new EventDelegate.Callback(OnStartLotteryButtonClick), false);
        }
        if (buyAllBtn != null)
        {
            EventDelegate.Add(buyAllBtn.onClick, new EventDelegate.Callback(OnBuyAllButtonClick), false);
        }
        if (moreTreasureBoxTipsBtn !=null)
        {
            EventDelegate.Add(moreTreasureBoxTipsBtn.onClick, new EventDelegate.Callback(OnMoreTreasureBoxTipsButtonClick), false);
        }
       
    }
    protected override void UnRegisterDelegates()
    {
        if (startLotteryBtn != null)
        {
            EventDelegate.Remove(startLotteryBtn.onClick, new EventDelegate.Callback(OnStartLotteryButtonClick));
        }
        if (buyAllBtn != null)
        {
            EventDelegate.Remove(buyAllBtn.onClick, new EventDelegate.Callback(OnBuyAllButtonClick));
        }
        if (moreTreasureBoxTipsBtn != null)
        {
            EventDelegate.Remove(moreTreasureBoxTipsBtn.onClick, new EventDelegate.Callback(OnMoreTreasureBoxTipsButtonClick));
        }
    }

    public void AddRemoveTreasureBoxID(int boxID,TreasureBoxItem removedTreasureBox)
    {
        // Contains checks keep both lists free of repeats, so a double click on the same box
        // changes nothing.
        if (!curRemoveResIDList.Contains(boxID))
        {
            curRemoveResIDList.Add(boxID);
        }
        if (displayingTreasureBoxList.Contains(removedTreasureBox))
        {
            displayingTreasureBoxList.Remove(removedTreasureBox);
        }
        // The remove count has changed, so every box's shown price is recomputed.
        UpdateAllTreasureBoxRemovePrize();
    }

    public void DeleteRemoveTreasureBoxID(int boxID,TreasureBoxItem recoveryTreasureBox)
    {
        if (curRemoveResIDList.Contains(boxID))
        {
            curRemoveResIDList.Remove(boxID);
        }
        // Puts a restored box back at the end of the displaying list, so the marquee order can
        // differ from the grid order.
        if (!displayingTreasureBoxList.Contains(recoveryTreasureBox))
        {
            displayingTreasureBoxList.Add(recoveryTreasureBox);
        }
        UpdateAllTreasureBoxRemovePrize();
    }

    public bool IsEnableClickRemoveBtn()
    {
        // True while more than one box is still displayed. Removal is refused for the last one, so
        // one box is always left to draw from.
        return displayingTreasureBoxList.Count > 1;
    }

    protected void OnStartLotteryButtonClick()
    {
        GUIManager.Instance.MatchBattleController.PlayCommonButtonClickedSound();

        int price = CaculateLotteryPrice();

        // A draw with no removed boxes is free and skips the confirm dialog; otherwise
        // ConfirmStartLottery runs only when the player agrees.
        if (price > 0)
        {
            GUIManager.Instance.GUICommonController.OpenConfirmBuying(
                new TipsPanelController.YesButtonClickHandler(ConfirmStartLottery),
                price,
                L10NUtil.LotteryBoxConfirmTitle,
                L10NUtil.LotteryBoxConfirmContent);
        }
        else
        {
            ConfirmStartLottery();
        }
    }

    protected int CaculateLotteryPrice()
    {
        int removedBoxPrice = 0;
        TreasureBoxRemoveData TheData = LogicalData.GetTreasureBoxRemovePrizeDataByTownHallLevel(curTownHallLevel);
        // The total price depends on how many boxes were removed: 0 costs nothing, 1 to 4 read the
        // table, and any higher count also gives 0.
        switch (curRemoveResIDList.Count)
        {
            case 0:
                removedBoxPrice = 0;
                break;
            case 1:
                removedBoxPrice = TheData.RemoveOneBoxPrice;
                break;
            case 2:
                removedBoxPrice = TheData.RemoveTwoBoxesPrice;
                break;
            case 3:
                removedBoxPrice = TheData.RemoveThreeBoxesPrice;
                break;
            case 4:
                removedBoxPrice = TheData.RemoveFourBoxesPrice;
                break;
        }
        return removedBoxPrice;
    }
    protected void ConfirmStartLottery()
    {
        // The price is read again here because this is also the Yes handler of the confirm dialog,
        // and the diamond check happens only now.
        int price = CaculateLotteryPrice();

        if (price > DataManager.Instance.resourceData.GetResourceCount(EResourceType.Diamond))
        {
            GUIManager.Instance.GUICommonController.DisplayMessage(L10NUtil.NotEnoughDiamondsTitle, true, 3f);
        }
        else
        {
            HideTreasureBoxChooseBtn();
            // The request and the animation run side by side; the animation ends when the result
            // arrives, not when the request is sent.
            StartCoroutine(ConfirmVictoryOnServerToReqUseLotteryBox());
            StartCoroutine(StartLottery());          
            // The buttons stay off until the next round, so a second click can't start another
            // draw.
            startLotteryBtn.isEnabled = false;
            buyAllBtn.isEnabled = false;
        }
    }

    protected void HideTreasureBoxChooseBtn()
    {
        for (int i = 0; i < allTreasureBoxList.Count; i++)
        {
            // Removing or restoring boxes after the draw starts would change a request that may
            // already be on its way.
            allTreasureBoxList[i].HideChooseBtn();
        }
    }

    protected IEnumerator ConfirmVictoryOnServerToReqUseLotteryBox()
    {
        float startLotteryTime = Time.time;
        while (true)
        {
            // Polls about every 0.01 seconds until the server has confirmed the victory.
            yield return new WaitForSeconds(0.01f);
            WICore.InternalLog(string.Format("TreasureBox.Kim:Waiting for confirmation of victory on server. IslandID:{0}", curIslandID));
            if (DataManager.Instance.GetConfirmMatchVictoryOnServerResult())
            {
                WICore.InternalLog(string.Format("TreasureBox.Kim:Confirm victory from server,now send UseTreasureBox message. IslandID:{0}", curIslandID));
                // The removed IDs are sent with the request, and ShowLotteryResultFromServer
                // checks the server's win ID against them.
                OnlineClient.Instance.OnlineRequest_Battle_UseDropLotteryBox(curIslandID, curIslandType, curLotteryID, curTownHallLevel, curRemoveResIDList);                
                break;
            }
            else if(!DataManager.Instance.GetConfirmMatchVictoryOnServerResult() && Time.time > (startLotteryTime + rollLotteryEffectMaxTime))
            {
                WICore.InternalLog(string.Format("TreasureBox.Kim: UnSync Event Happened,client can't send UseTreasureBox message. IslandID:{0}",curIslandID));
                ShowTipsUnSyncBattleResult();
                break;
            }
        }   
        yield return null;
    }
    
    protected IEnumerator StartLottery()
    {
        float startLotteryTime = Time.time;
        WICore.GeneralLog(string.Format("KimPark: The Displaying Treasure Box Count is {0}", displayingTreasureBoxList.Count));
        while (true)
        {
            // With more than one box shown the marquee runs; with one left there is nothing to
            // cycle, so it only polls every 0.5 seconds.
            if (displayingTreasureBoxList.Count > 1)
            {
                if (BattleData.GetCurrentBattleInfo().IsRecievedLotteryResult())
                {
                    ShowLotteryResultFromServer();
                    break;
                }
                else if (!BattleData.GetCurrentBattleInfo().IsRecievedLotteryResult() && Time.time <= startLotteryTime + rollLotteryEffectMaxTime)
                {
                    // Each pass lights the boxes one after another for 0.05 seconds each, and
                    // stops early once a result is in.
                    for (int i = 0; i < displayingTreasureBoxList.Count; i++)
                    {
                        GameClient.Instance.ClientMusicManager.PlayPostwarLotteryProcessSound();
                        displayingTreasureBoxList[i].ShowMarquee();
                        yield return new WaitForSeconds(0.05f);
                        displayingTreasureBoxList[i].HideMarquee();
                        if (BattleData.GetCurrentBattleInfo().IsRecievedLotteryResult())
                        {
                            // This break leaves only the inner loop; the next pass of the outer
                            // loop sees the result and shows it.
                            break;
                        }
                    }
                }
                else if (!BattleData.GetCurrentBattleInfo().IsRecievedLotteryResult() && Time.time > startLotteryTime + rollLotteryEffectMaxTime)
                {
                    ShowTipsWhenGetLotteryResultTimeOut();
                    break;
                }
                
            }
            else
            {
                yield return new WaitForSeconds(0.5f);
                if (BattleData.GetCurrentBattleInfo().IsRecievedLotteryResult())
                {
                    ShowLotteryResultFromServer();
                    break;
                }
                else if (!BattleData.GetCurrentBattleInfo().IsRecievedLotteryResult() && Time.time > startLotteryTime + rollLotteryEffectMaxTime)
                {                   
                    ShowTipsWhenGetLotteryResultTimeOut();
                    break;
                }
            }
            
            
        }
        if (BattleData.GetCurrentBattleInfo().IsRecievedLotteryResult())
        {
            // Leaves the opened box on screen for two seconds before the next chance or the
            // closing of the panel.
            yield return new WaitForSeconds(2f);
            CheckLotteryOpportunity();
        }
        
        yield return null;
    }

    void ShowLotteryResultFromServer()
    {
        for (int i = 0;i < displayingTreasureBoxList.Count;i++)
        {
            // The winning ID is read from the battle's stored result for each box, and the box
            // whose ID matches is opened.
            int winTreasureBoxID = BattleData.GetCurrentBattleInfo().GetCurrentLotteryBoxResult().GetWinTreasureID();
            if (curRemoveResIDList.Contains(winTreasureBoxID))
            {
                // A win ID among the removed boxes is only logged; that box is no longer
                // displayed, so no box gets opened.
                WICore.InternalError("WinTreasureID From Server is invalid");
            }
            if (displayingTreasureBoxList[i].GetTreasureBoxID() != winTreasureBoxID)
            {
                // Every other box has its marquee turned off, since the animation may have left
                // one lit.
                displayingTreasureBoxList[i].HideMarquee();                
            }
            else
            {
                GameClient.Instance.ClientMusicManager.PlayPostwarLotteryResultSound();
                displayingTreasureBoxList[i].ShowMarquee();
                displayingTreasureBoxList[i].ShowBoxOpenSprite();
                displayingTreasureBoxList[i].PlayTreasureIconAnimation();
            }
        }
    }

    void ShowTipsWhenGetLotteryResultTimeOut()
    {
        string title = L10NUtil.GetText("TID_TREASUREBOX_TIMEOUT_TITLE");
        string content = L10NUtil.GetText("TID_TREASUREBOX_TIMEOUT_CONTENT");
        GUIManager.Instance.GUICommonController.OpenConfirmDescribe(title, content, ETipsPanelType.LotteryTimeOut);
    }

    void ShowTipsUnSyncBattleResult()
    {
        string title = L10NUtil.GetText("TID_TREASUREBOX_UNSYNCEVENT_TITLE");
        string content = L10NUtil.GetText("TID_TREASUREBOX_UNSYNCEVENT_CONTENT");
        GUIManager.Instance.GUICommonController.OpenConfirmDescribe(title, content, ETipsPanelType.UnSyncEvent);
    }

    protected void OnBuyAllButtonClick()
    {
        GUIManager.Instance.MatchBattleController.PlayCommonButtonClickedSound();

        TreasureBoxBuyAllData TheBuyAllData = LogicalData.GetTreasureBoxBuyAllPrizeDataByTownHallLevel(curTownHallLevel);
        if (TheBuyAllData !=null)
        {
            int priceForBuyAll = TheBuyAllData.BuyAllPrize;
            // Unlike a draw, the diamond check comes before the confirm dialog, and ConfirmBuyAll
            // does not check again.
            if (priceForBuyAll > DataManager.Instance.resourceData.GetResourceCount(EResourceType.Diamond))
            {
                GUIManager.Instance.GUICommonController.DisplayMessage(L10NUtil.NotEnoughDiamondsTitle, true, 3f);
            }
            else
            {
                GUIManager.Instance.GUICommonController.OpenConfirmBuying(
                    new TipsPanelController.YesButtonClickHandler(ConfirmBuyAll),
                    priceForBuyAll,
                    L10NUtil.LotteryBoxBuyAllConfirmTitle,
                    L10NUtil.LotteryBoxBuyAllConfirmContent);
            }
        }
        
    }

    protected void ConfirmBuyAll()
    {
        GameClient.Instance.ClientMusicManager.PlayPostwarLotteryResultSound();        
        HideTreasureBoxChooseBtn();
        startLotteryBtn.isEnabled = false;
        buyAllBtn.isEnabled = false;
        // Cleared before the coroutines start, so a flag left true by an earlier buy-all can't let
        // the next round start before this request is sent.
        buyAllRequestSent = false;
        StartCoroutine(ConfirmVictoryOnServerToReqBuyAllLotteryBox());
        for (int i = 0; i < allTreasureBoxList.Count; i++)
        {
            // Every box is revealed, including those the player removed.
            allTreasureBoxList[i].ShowTreasureBoxOnBuyAll();
        }
        // Unlike a draw, the next chance opens after three seconds, once the buy-all request has
        // been sent, whether or not the server has answered.
        StartCoroutine(WaitAndCheckNextLotteryOpportunity());
    }

    protected IEnumerator ConfirmVictoryOnServerToReqBuyAllLotteryBox()
    {
        while (true)
        {
            // Polls every 0.2 seconds with no time limit, so the request waits as long as the
            // victory stays unconfirmed.
            yield return new WaitForSeconds(0.2f);
            WICore.InternalLog("Kim:Buy All,Waiting for confirmation of victory on server.");
            if (DataManager.Instance.GetConfirmMatchVictoryOnServerResult())
            {
                OnlineClient.Instance.OnlineRequest_Battle_BuyAllDropLotteryBox(curIslandID, curIslandType, curTownHallLevel,curLotteryID);
                buyAllRequestSent = true;
                break;
            }
        }
    }

    protected IEnumerator WaitAndCheckNextLotteryOpportunity()
    {
        // Waits three seconds first, then checks every frame for buyAllRequestSent.
        yield return new WaitForSeconds(3f);
        while (!buyAllRequestSent)
        {
            yield return null;
        }
        CheckLotteryOpportunity();
    }

    protected void OnMoreTreasureBoxTipsButtonClick()
    {
        GUIManager.Instance.MatchBattleController.PlayCommonButtonClickedSound();

        string title = L10NUtil.GetText("TID_TREASUREBOX_MORETIPSTITLE");
        string content = L10NUtil.GetText("TID_TREASUREBOX_MORETIPSCONTENT");
        GUIManager.Instance.GUICommonController.OpenConfirmDescribe(title,content, ETipsPanelType.LotteryInstruction);
    }

    protected void SetTestData()
    {
        // Replaces the battle's drop boxes with one box of ID 1 holding five identical resources,
        // each of type 1 and amount 100.
        List<DropLotteryBox> listLotteryBox = new List<DropLotteryBox>();

        DropLotteryBox dropLotteryBox = new DropLotteryBox();
        dropLotteryBox.box_id = 1;
        for (int j = 0; j < 5; j++)
        {
            DropLotteryResource dropLotteryResource = new DropLotteryResource();
            msg.Resource resource = new msg.Resource();
            resource.res_type = 1;
            resource.res_num = 100;
            dropLotteryResource.resource = resource;
            dropLotteryBox.resource_list.Add(dropLotteryResource);
        }
        listLotteryBox.Add(dropLotteryBox);
        BattleData.GetCurrentBattleInfo().SetDropLotteryBoxes(listLotteryBox);
    }
}
