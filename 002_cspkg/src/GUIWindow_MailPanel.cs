/*
 * Drives a mail window with two views: a grid listing the system mails and a detail view for a
 * single mail. Show rebuilds the grid from DataManager's system mail list and resets the
 * selection. A click on a grid row maps that row's position back to a mail index and opens
 * ShowMailDetailPanel. ShowMailDetailPanel first calls Show, then switches to the detail view and
 * fills reward items, recording which resources and props to animate. The claim handlers play
 * those animations before they send the read request and delete the mails locally.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUIWindow_MailPanel : GUIWindow
{
    public UIWidget MailGridPanel;

    public UIWidget MailDetailPanel;

    public UIButton ReturnButton;

    public UIButton BtnAcceptAll;
    public UIGrid MailGrid;

    public UIButton BtnAcceptMail;
    public UILabel MailTitle;
    public UILabel MailContent;

    public UIWidget RewardPanel;
    public UIScrollView MailGridScrollView;
    public UIScrollView RewardGridScrollView;
    public GameObject MailRewardItemPrefab;
    public UIGrid MailRewardGrid;

    /// <summary>
    /// Type and index of the mail open in the detail view; -1 means none is open. Show and
    /// OnWindowClosed reset both, and OnWindowClosed reads the type to tell whether security mail
    /// was viewed.
    /// </summary>
    int SelectedMailType = -1;
    int SelectedMailIndex = -1;

    /// <summary>
    /// Filled by ShowMailDetailPanel with one entry per Gold-to-Diamond reward of the open mail,
    /// and read by PlayMailGiftEffect when that single mail is claimed.
    /// </summary>
    List<ResourceEffectInfo> resourceEffectInfoList = new List<ResourceEffectInfo>();
    /// <summary>
    /// Reward items of the open mail whose reward is a prop; PlayMailGiftEffect clones each one and
    /// flies the clone toward the slide menu.
    /// </summary>
    List<MailRewardItem> giftPropList = new List<MailRewardItem>();

    /// <summary>
    /// Hooks the three buttons after the base registration; UnRegisterDelegates mirrors this in
    /// reverse order. The null checks let a prefab leave any of these buttons unassigned.
    /// </summary>
    protected override void RegisterDelegates()
    {
        base.RegisterDelegates();
        if (BtnAcceptAll != null)
        {
            EventDelegate.Add(BtnAcceptAll.onClick, OnBtnAcceptAllClick);
        }
        if (BtnAcceptMail != null)
        {
            EventDelegate.Add(BtnAcceptMail.onClick, OnBtnAcceptMailClick);
        }
        if (ReturnButton != null)
        {
            EventDelegate.Add(ReturnButton.onClick, OnReturnBtnClick);
        }
    }

    protected override void UnRegisterDelegates()
    {
 
        if (BtnAcceptAll != null)
        {
            EventDelegate.Remove(BtnAcceptAll.onClick, OnBtnAcceptAllClick);
        }
        if (BtnAcceptMail != null)
        {
            EventDelegate.Remove(BtnAcceptMail.onClick, OnBtnAcceptMailClick);
        }
        if (ReturnButton != null)
        {
            EventDelegate.Remove(ReturnButton.onClick, OnReturnBtnClick);
        }

        base.UnRegisterDelegates();
    }
    

    public override void Show(GameObject target,
        EGUIWindowPriority priority = EGUIWindowPriority.Normal,
        EGUIWindowShowMode mode = EGUIWindowShowMode.Exclusive)
    {
        // Every call resets the window to the list view, so the claim and return handlers call
        // Show again to get back to the grid.
        base.Show(target, priority, mode);
        if (MailDetailPanel != null)
        {
            MailDetailPanel.gameObject.SetActive(false);
        }
        if (MailGridPanel != null)
        {
            MailGridPanel.gameObject.SetActive(true);
        }
        if (ReturnButton != null)
        {
            ReturnButton.gameObject.SetActive(false);
        }

        SelectedMailType = -1;
        SelectedMailIndex = -1;

        List<SystemMailInfo> mailList = DataManager.Instance.GetSystemMailList();
        if (mailList != null && MailGrid != null)
        {
            int mailCount = mailList.Count;
            if (labelInfo != null)
            {
                labelInfo.gameObject.SetActive(mailCount == 0);
            }

            // The grid only grows, by cloning its first child until it has at least one row per
            // mail. For example, 3 rows and 5 mails add two clones; 7 rows and 5 mails add
            // nothing, and the two extra rows stay hidden by the loops below.
            while (MailGrid.transform.childCount < mailCount)
            {
                NGUITools.AddChild(MailGrid.gameObject, MailGrid.transform.GetChild(0).gameObject);
            }
            MailGrid.Reposition();
            // Every row is hidden first and given the click handler, so that only the first
            // mailCount rows end up visible in the next loop.
            for (int i = 0; i < MailGrid.transform.childCount; i++)
            {
                GameObject go = MailGrid.transform.GetChild(i).gameObject;
                if (go != null)
                {
                    go.SetActive(false);
                    UIButton btn = go.GetComponent<UIButton>();
                    if (btn != null)
                    {
                        EventDelegate.Add(btn.onClick, OnMailItemClick);
                    }
                }
            }
            // Row i shows mail i. OnMailItemClick relies on this when it turns a row's position
            // back into a list index.
            for (int i = 0; i < mailCount; i++)
            {
                GameObject go = MailGrid.transform.GetChild(i).gameObject;
                if (go != null)
                {
                    go.SetActive(true);
                    MailItem mailItem = go.GetComponent<MailItem>();
                    if (mailItem != null)
                    {
                        // Age of the mail: server time now minus the time the mail was received.
                        uint deltaTime = OnlineClient.Instance.GetServerTime() - mailList[i].RecvTime;
                        // The first argument is the 1-based position shown for the row, so mail 0
                        // is listed as 1.
                        mailItem.SetMailItemInfo(i + 1, mailList[i].Title, mailList[i].Desc, deltaTime, string.Empty);
                    }
                }
               
            }
            if (MailGridScrollView != null)
            {
                MailGridScrollView.ResetPosition();
            }
        }
    }

    /// <summary>
    /// Calls Show first, which refreshes the grid and clears the selection, then sets the detail
    /// view and the selection over it. Type 1 fills the system mail at mailIndex. Type 3 shows the
    /// first security mail and then deletes all security mails. For any other type only the view
    /// switch happens.
    /// </summary>
    public void ShowMailDetailPanel(int mailIndex, int mailType)
    {
        Show(null, EGUIWindowPriority.Normal, EGUIWindowShowMode.Exclusive);
        if (MailRewardGrid != null)
        {
            // Clears the reward items left over from the previous mail before new ones are added.
            GameObjectUtil.DestroyChildren(MailRewardGrid.gameObject);
        }

        if (MailGridPanel != null)
        {
            MailGridPanel.gameObject.SetActive(false);
        }

        if (MailDetailPanel != null)
        {
            MailDetailPanel.gameObject.SetActive(true);
        }
        if (ReturnButton != null)
        {
            ReturnButton.gameObject.SetActive(true);
        }

        SelectedMailType = mailType;
        SelectedMailIndex = mailIndex;
        // Both animation lists are rebuilt for the mail that is now opened, so a claim only
        // animates the mail on screen.
        giftPropList.Clear();
        resourceEffectInfoList.Clear();
        if (SelectedMailType == 1)
        {
            if(ReturnButton != null)
            {
                ReturnButton.gameObject.SetActive(true);
            }
            if (BtnAcceptMail != null)
            {
                BtnAcceptMail.gameObject.SetActive(true);
            }
            string lineSpace = "\n\n\n\n\n\n";
            List<SystemMailInfo> mailList = DataManager.Instance.GetSystemMailList();
            // The index bounds check covers a list that changed after the grid was built; when it
            // fails, title and content keep their earlier text.
            if (mailList != null && SelectedMailIndex >= 0 && SelectedMailIndex < mailList.Count)
            {
                SystemMailInfo mailInfo = mailList[SelectedMailIndex];
                if (MailTitle != null)
                {
                    MailTitle.text = mailInfo.Title;
                }
                if (MailContent != null)
                {
                    MailContent.text = mailInfo.Content + lineSpace;
                }

                if (mailInfo.Gifts != null && mailInfo.Gifts.Count > 0 && MailRewardGrid != null)
                {
                    if (RewardPanel != null)
                    {
                        RewardPanel.gameObject.SetActive(true);
                    }

                    resourceEffectInfoList.Clear();

                    // Makes sure the grid holds at least one child per gift, then hides them all.
                    // The loop below activates only the first Gifts.Count children.
                    GameObjectUtil.AddChildForGrid(MailRewardGrid, MailRewardItemPrefab, mailInfo.Gifts.Count);
                    NGUITools.SetActiveChildren(MailRewardGrid.gameObject, false);

                    for (int i = 0; i < mailInfo.Gifts.Count; i++)
                    {
                        MailReward reward = mailInfo.Gifts[i];
                        MailRewardItem mailRewardItem = MailRewardGrid.transform.GetChild(i).GetComponent<MailRewardItem>();
                        mailRewardItem.gameObject.SetActive(true);
                        // Resource rewards show their resource icon with a "+count" label. Prop
                        // rewards also get the background sprite, plus a chapter sprite for books
                        // or an extra icon for souls.
                        if (LogicalTypes.IsResourceTypeID(reward.Type))
                        {
                            string countString = "+" + reward.Count.ToString();
                            mailRewardItem.Show(GUISpriteUtil.GetResourceIconByType(reward.Type), countString, string.Empty, string.Empty, string.Empty);

                            #region 收邮件资源增加动画
                            // Only resource types from Gold through Diamond get a claim
                            // animation. The amount is passed through ClampAddResourceCount, so
                            // the animation shows the clamped gain rather than the raw count.
                            if (reward.Type >= (int)EResourceType.Gold && reward.Type <= (int)EResourceType.Diamond)
                            {
                                // Uses the reward item's world position, so a claimed resource
                                // animates from where the item was shown.
                                int formattedCount = DataManager.Instance.resourceData.ClampAddResourceCount(reward.Type, reward.Count);
                                ResourceEffectInfo effectInfo = new ResourceEffectInfo(reward.Type, formattedCount, mailRewardItem.transform.position);
                                resourceEffectInfoList.Add(effectInfo);
                            }    
                            #endregion
                        }
                        else if (LogicalTypes.IsPropID(reward.Type))
                        {
                            string countString = "+" + reward.Count.ToString();
                            if (LogicalTypes.GetPropTypeByID(reward.Type) == EPropType.EP_Book)
                            {
                                mailRewardItem.Show(GUISpriteUtil.GetPropSpriteName(reward.Type), countString, "bg_a_background_104", GUISpriteUtil.GetBookChapterSpriteName(reward.Type), string.Empty);
                            }
                            else if (LogicalTypes.GetPropTypeByID(reward.Type) == EPropType.EP_Soul)
                            {
                                mailRewardItem.Show(GUISpriteUtil.GetPropSpriteName(reward.Type), countString, "bg_a_background_104", string.Empty, "icon_char_hunpo");
                            }
                            else
                            {
                                mailRewardItem.Show(GUISpriteUtil.GetPropSpriteName(reward.Type), countString, "bg_a_background_104", string.Empty, string.Empty);
                            }
                            #region 保存邮件获得道具位置，收邮件道具增加动画
                            // Every prop reward is recorded whatever its prop type, so books and
                            // souls also fly on a single-mail claim.
                            giftPropList.Add(mailRewardItem);
                            #endregion
                        }
                    }
                    MailRewardGrid.Reposition();
                    if (RewardGridScrollView != null)
                    {
                        RewardGridScrollView.ResetPosition();
                    }
                }
                else
                {
                    if (RewardPanel != null)
                    {
                        RewardPanel.gameObject.SetActive(false);
                    }
                }

            }
        }
        else if (SelectedMailType == 3)
        {
            if (ReturnButton != null)
            {
                ReturnButton.gameObject.SetActive(false);
            }
            if (BtnAcceptMail != null)
            {
                BtnAcceptMail.gameObject.SetActive(false);
            }
            if (RewardPanel != null)
            {
                RewardPanel.gameObject.SetActive(false);
            }
            // Only the first security mail is displayed. The delete call below then removes all of
            // them, including any that were never shown.
            List<MailInfo> mailList = DataManager.Instance.GetSecurityMailList();
            if (mailList != null && mailList.Count > 0)
            {
                MailInfo mailInfo = mailList[0];
                if(MailTitle != null)
                {
                    MailTitle.text = mailInfo.Title;
                }
                if(MailContent != null)
                {
                    MailContent.text = mailInfo.Content;
                }
                
            }

            DataManager.Instance.ReadAndDeleteAllSecurityMails();
        }
    }

    /// <summary>
    /// Finds the clicked row by comparing the collider's transform with each direct child of the
    /// grid. A hit on a nested child of a row matches no row, so nothing opens.
    /// </summary>
    void OnMailItemClick()
    {
        if (UICamera.lastHit.collider != null && MailGrid != null)
        {
            Transform transform = UICamera.lastHit.collider.gameObject.transform;
            if (transform.IsChildOf(MailGrid.transform))
            {
                int mailIndex = -1;
                for (int i = 0; i < MailGrid.transform.childCount; i++)
                {
                    if (transform == MailGrid.transform.GetChild(i))
                    {
                        mailIndex = i;
                        break;
                    }
                }
                if (mailIndex != -1)
                {
                    ShowMailDetailPanel(mailIndex, (int)msg.MailType.CS_MAIL_TYPE_SYSTEM);
                }
            }
        }

    }

    /// <summary>
    /// The effect runs first because PlayMailGiftEffect sums the rewards from the system mail list,
    /// which the deletions below would empty.
    /// </summary>
    void OnBtnAcceptAllClick()
    {
        #region 收邮件奖励增加后播放动画
        PlayMailGiftEffect(true);
        #endregion

        List<SystemMailInfo> mailList = DataManager.Instance.GetSystemMailList();
        if (mailList != null)
        {
            // Mail IDs are gathered into a separate list first. The server request takes the whole
            // batch, and the local deletion loop then walks this list rather than mailList.
            List<int> mailIDList = new List<int>();
            foreach (SystemMailInfo info in mailList)
            {
                mailIDList.Add(info.MailID);
            }
            OnlineClient.Instance.OnlineRequest_Home_ReadMail(mailIDList, (int)msg.MailType.CS_MAIL_TYPE_SYSTEM);

            foreach (int id in mailIDList)
            {
                DataManager.Instance.ReadAndDeleteSystemMail(id);
            }
        }
        if (MailGrid != null)
        {
            // All rows are hidden in place because every mail has been claimed. The window stays
            // on the list view, and no call to Show is made.
            NGUITools.SetActiveChildren(MailGrid.gameObject, false);
        }

        GUIManager.Instance.GUIModulesController.RefreshMailCount();
    }

    void OnBtnAcceptMailClick()
    {
        #region 收邮件奖励增加后播放动画
        // Must run before the mail is deleted and before Show, because it reads
        // resourceEffectInfoList and giftPropList, which ShowMailDetailPanel filled for the open
        // mail.
        PlayMailGiftEffect(false);
        #endregion
        
        List<SystemMailInfo> mailList = DataManager.Instance.GetSystemMailList();
        if (mailList != null && SelectedMailIndex >= 0 && SelectedMailIndex < mailList.Count)
        {
            List<int> mailIDList = new List<int>();
            mailIDList.Add(mailList[SelectedMailIndex].MailID);
            OnlineClient.Instance.OnlineRequest_Home_ReadMail(mailIDList, (int)msg.MailType.CS_MAIL_TYPE_SYSTEM);
            DataManager.Instance.ReadAndDeleteSystemMail(mailList[SelectedMailIndex].MailID);
        }

        // Returns to the list view and rebuilds the grid without the claimed mail.
        Show(null, EGUIWindowPriority.Normal, EGUIWindowShowMode.Exclusive);
        GUIManager.Instance.GUIModulesController.RefreshMailCount();

    }
    void OnReturnBtnClick()
    {
        Show(null, EGUIWindowPriority.Normal, EGUIWindowShowMode.Exclusive);
    }

    #region 收邮件奖励增加后播放动画
    /// <summary>
    /// With allMails true, each resource type from Gold to Diamond is summed over every system mail
    /// and played from BtnAcceptAll. For example, two mails giving 100 and 50 Gold give 150, which
    /// is clamped; nothing plays when the clamped result is 0. With allMails false, the entries
    /// recorded for the open mail are played from BtnAcceptMail, and the prop items are cloned and
    /// flown.
    /// </summary>
    void PlayMailGiftEffect(bool allMails)
    {
        // 如果是全部领取
        if (allMails)
        {
            List<SystemMailInfo> mailList = DataManager.Instance.GetSystemMailList();
            if (mailList != null)
            {
                // 资源普遍增加代码，资源动画处理部分只显示5种资源
                for (int resType = (int)EResourceType.Gold; resType <= (int)EResourceType.Diamond; resType++)
                {
                    int resCount = 0;

                    // 查询每一封邮件时，有没有这种资源
                    foreach (SystemMailInfo info in mailList)
                    {
                        if (info.Gifts != null && info.Gifts.Count > 0)
                        {
                            foreach (MailReward mailReward in info.Gifts)
                            {
                                // 找到总资源条目数
                                if (mailReward.Type == resType)
                                {
                                    resCount += mailReward.Count;
                                }
                            }
                        }
                    }


                    // 格式化资源条目加法数额
                    resCount = DataManager.Instance.resourceData.ClampAddResourceCount(resType, resCount);

                    if (resCount > 0 && BtnAcceptAll != null)
                    {
                        // 播放道具动画
                        OperationUtil.PlayResourceIncrementAnimation(BtnAcceptAll.transform.position,
                            BtnAcceptAll.transform.position, resType, resCount, false, true, true);
                    }
                }
            }	                   
        }
        else
        {
            // 单封邮件处理资源动画  只显示5种资源
            foreach (ResourceEffectInfo info in resourceEffectInfoList)
            {
                OperationUtil.PlayResourceIncrementAnimation(BtnAcceptMail.transform.position,
                    BtnAcceptMail.transform.position, info.resType, info.count, false, true, true);
            }

            // 处理邮件道具动画，需要锁在主菜单栏上
            if(GUIManager.Instance.GUIModulesController != null && GUIManager.Instance.GUIModulesController.slideMenu != null)
            {
                // Converts the slide menu position to screen space, then moves the origin from the
                // screen corner to the panel centre and shifts 20 to the right. For example, a
                // screen point of (100, 50) with a 960x640 panel becomes (-360, -270).
                UnityEngine.Vector3 destVector3 = UICamera.mainCamera.WorldToScreenPoint(GUIManager.Instance.GUIModulesController.slideMenu.transform.position);
                destVector3.x -= GUIFactory.GetPanelWidth() / 2.0f;
                destVector3.x += 20.0f;
                destVector3.y -= GUIFactory.GetPanelHeight() / 2.0f;
                for (int i = 0; i < giftPropList.Count; i++)
                {
                    UnityEngine.Vector3 fromVector3 = giftPropList[i].transform.position;
                    // Clears the item's count text before cloning, so the flying copy carries no
                    // count.
                    giftPropList[i].SetText(string.Empty);
                    GameObject go = (GameObject)GameObject.Instantiate(giftPropList[i].gameObject);
                    // The clone is parented to the item's root and keeps the item's world
                    // position. The added UIPanel at depth 3 gives it its own draw layer while it
                    // flies.
                    go.transform.parent = giftPropList[i].transform.root;
                    go.transform.position = fromVector3;
                    UIPanel panel = go.AddComponent<UIPanel>();
                    panel.depth = 3;
                    FlyingWidget widget = go.AddComponent<FlyingWidget>();
                    widget.StartFlying(destVector3, new UnityEngine.Vector3(0.1f, 0.1f, 0.1f), 1.0f, true);
                }
            }
            // Emptied so a later claim cannot fly the same items again.
            giftPropList.Clear();
        }
    }
    #endregion

    /// <summary>
    /// Pushes the unread system mail count from DataManager to the modules controller's mail
    /// counter.
    /// </summary>
    public static void RefreshMailCount()
    {
        int systemMailCount = DataManager.Instance.GetUnreadSystemMailCount();
        GUIManager.Instance.GUIModulesController.UpdateMailcount(systemMailCount);
    }

    protected override void OnWindowClosed(EWindowCloseType closeType)
    {
        base.OnWindowClosed(closeType);
        // Type 3 means security mail was opened in this session, so the registration state is
        // checked again on close.
        if (SelectedMailType == 3)
        {
            //打开过安全邮件,刷新邮件签到按钮状态
            LogicalActivityData.CheckRegistrationInfo();
        }
        
        SelectedMailType = -1;
        SelectedMailIndex = -1;
    }



}
