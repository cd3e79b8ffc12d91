/*
 * Fills the body of a world-map building tooltip and reports the size it needs. SetTipsData stores
 * the object, works out whether the island is free, decides whether to show the add-friend button,
 * then calls RefreshData. RefreshData turns on the free or the not-free layout and draws resource
 * rewards, drop rewards and stamina cost. While drawing, it adds up RewardOffset, a vertical shift
 * that moves the reward backdrop, the outpost-income label and the drop-reward node. GetWidth and
 * GetHeight read the same state, so they give correct sizes only after SetTipsData. Clicks on the
 * popup buttons are passed on as indexes through the handler that the owning tooltip registers.
 */
using UnityEngine;
using System.Collections.Generic;

public class WorldMapBuildingTips : MonoBehaviour
{
    //Constance variable
    const int NameIconHeight = 70;
    const int RewardLineHeight = 35;
    const int DropRewardsHeight = 100;
    const int DropRewardsMarginBetweenFreeAndNotFree = 50;
    const int OutputLabelHeight = 20;

    /// <summary>
    /// Pixels of layout removed from the not-free view. It gains NameIconHeight when no player name
    /// row is shown and RewardLineHeight when only one or two rewards fit on one line. RefreshData
    /// and DrawRewards add to it and GetHeight subtracts it.
    /// </summary>
    protected int RewardOffset = 0;

    /// <summary>
    /// Inspector-tunable tooltip sizes returned by GetWidth and GetHeight for the free and not-free
    /// layouts.
    /// </summary>
    public int WIDTH_FREE = 330;
    public int WIDTH_NOTFREE = 340;
    public int HEIGHT_FREE = 170;
    public int HEIGHT_NOTFREE = 265;

    public GameObject ResourceItemPrefab;

    public UILabel RegionNameFree;
    public UILabel RegionNameNoFree;

    public GameObject FreeItems;
    public GameObject NotFreeItems;

    public UINetworkTexture UserHeadTexture;

    public UILabel NameLabel;
    public UILabel OccupiedInfoLabel;

    public UIGrid RewardGrid;
    public UIButton AddFriendButton;
    public UILabel OccupiedStatusLabel;
    public UILabel OutputLabel;
    public UILabel SweepAttackTicketCountLabel;

    public UIGrid DropRewardGrid;
	public UILabel DropCoinNumberLabel;
	public GameObject DropRewardNode;
    public GameObject dropIconPrefab;
	public UILabel OutpostIncomingLabel;

    protected WorldMapObject worldmapObject;
    protected bool isFree;
    protected bool isDisplayDropRewards = false;
	protected bool isDisplayRewards = false;

    /// <summary>
    /// Set by the owning tooltip; receives the index of the clicked popup button.
    /// </summary>
    protected WorldMapBuildingTooltip.WorldMapBuildingButtonClickHandler OnWorldMapBuildingButtonClickBack;

    /// <summary>
    /// Defaults to true in SetTipsData, so the add-friend button stays hidden unless a friend check
    /// runs and returns false.
    /// </summary>
    protected bool isFriendAlready;

    public UILabel sweepTicketNumLabel;
    public UILabel remainAttackTimesLabel;
    public GameObject sweepTicketsGameObject;

    public GameObject staminaCostManager;                 
    public UILabel notFreeIslandStaminaCostNumLabel;      
    public UILabel freeIslandStaminaCostNumLabel;


    /// <summary>
    /// Local positions of the sweep-ticket group; defence bases use a spot 80 units higher than
    /// other bases.
    /// </summary>
    private Vector3 normalModeSweepTicketPosition = new Vector3(140f, -145f, 0f);
    private Vector3 defenceModeSweepTicketPosition = new Vector3(140f, -65f, 0f);

    /// <summary>
    /// Number of resource reward icons actually added by DrawReward; drives the collapse logic in
    /// DrawRewards.
    /// </summary>
    private int RewardCount = 0;

    /// <summary>
    /// The click delegate is added on enable and removed on disable, so repeated activation does
    /// not stack handlers.
    /// </summary>
    void OnEnable()
    {
        if (AddFriendButton != null)
        {
            EventDelegate.Add(AddFriendButton.onClick, OnAddFriendButtonClick);
        }
    }

    void OnDisable()
    {
        if (AddFriendButton != null)
        {
            EventDelegate.Remove(AddFriendButton.onClick, OnAddFriendButtonClick);
        }
    }

    protected void RefreshData()
    {
        if (worldmapObject == null)
        {
            return;
        }

		LogicalIslandReward reward = worldmapObject.reward;
        int npcID = worldmapObject.npcID;
		GameObject outpostIncomingObject = OutpostIncomingLabel.transform.parent.gameObject;

        // Drop rewards are drawn only for PVE world types, in both the free and the not-free
        // layouts.
        isDisplayDropRewards = worldmapObject.IsWorldTypePVE();

        if (!isFree)
        {
            // PVI islands that are not endless-level bases are titled with the NPC name; all
            // others use the region name.
            RegionNameNoFree.text = (worldmapObject.IsWorldTypePVI() && !worldmapObject.IsEndlessLevelBase()) ? worldmapObject.npcName : worldmapObject.regionName;

            FreeItems.SetActive(false);
            NotFreeItems.SetActive(true);
            isDisplayRewards = true;

            if (worldmapObject.IsPlayerBase() || worldmapObject.IsPlayerOutpost())
            {
                // Player-owned bases and outposts show a name row with the owner's level and
                // region.
                NameLabel.parent.gameObject.SetActive(true);
                NameLabel.text = worldmapObject.playerName ;
                string regionInfo = L10NUtil.GetOccupiedInfoRegion(worldmapObject.regionName);
                OccupiedInfoLabel.text = (worldmapObject.IsPlayerBase() || worldmapObject.IsPlayerOutpost())? string.Format("Lv.{0} {1}", worldmapObject.level, regionInfo): regionInfo;
            }
            else
            {
                NameLabel.transform.parent.gameObject.SetActive(false);
                // Without a name row its 70 units are freed; the value is used later to shift the
                // reward area and shrink GetHeight.
                RewardOffset = NameIconHeight;
            }

            if (worldmapObject.IsOutPost())
            {
				outpostIncomingObject.SetActive(true);
                //fill the outPost icome
				if (npcID > 0 && LogicalData.NPCDatabase.ContainsKey(npcID))
				{
					// The outpost income is filled in only for a positive npcID that exists in the
					// NPC database; otherwise the label keeps its previous text.
					OutpostIncomingLabel.text = LogicalData.NPCDatabase[npcID].OutpostProduction.ToString();
				}
            }
			else 
			{
				outpostIncomingObject.SetActive(false);
			}

            if (isDisplayDropRewards)
            {
                // The drop-reward node is moved under whichever group is shown, so it appears and
                // disappears with that layout.
                DropRewardNode.transform.parent = NotFreeItems.transform;
                if (!DropRewardNode.activeSelf)
                {
                    DropRewardNode.SetActive(true);
                }
                DrawDropRewards();
            }
            else
            {
                if (DropRewardNode.activeSelf)
                {
                    DropRewardNode.SetActive(false);
                }
            }
        }
        else
        {
            RegionNameFree.text = worldmapObject.regionName;

            FreeItems.SetActive(true);
            NotFreeItems.SetActive(false);

            OccupiedStatusLabel.text = L10NUtil.GetText("TID_PLAYER_OCCUPIED_STATUS");
            // Free islands show occupied status and output text instead of an owner row and
            // income.
            OutputLabel.text = L10NUtil.GetFreeVillegeOutput(worldmapObject.dataID);

            if (isDisplayDropRewards)
            {
                DropRewardNode.transform.parent = FreeItems.transform;
                if (!DropRewardNode.activeSelf)
                {
                    DropRewardNode.SetActive(true);
                }
                DrawDropRewards();
                // Sweep tickets and the elite attack counter are drawn only for free PVE islands.
                DrawSweepTicketNum();
                DrawEliteRemainAttackTimes();
            }
            else
            {
                if (DropRewardNode.activeSelf)
                {
                    DropRewardNode.SetActive(false);
                }
            }
        }

        // Runs after the branch above because DrawRewards reads RewardOffset and may raise it
        // further.
        DrawRewards(reward);
        DrawStaminaCostNum();

        // Re-centres the content. Worked example for a not-free NPC island with two rewards:
        // RewardOffset becomes 70 and then 105, so the not-free group drops by 52 (integer
        // division).
        if (RewardOffset > 0 || isDisplayDropRewards)
        {

            Vector3 notfreeOffset = NotFreeItems.transform.localPosition;
            Vector3 freeOffset = FreeItems.transform.localPosition;
            if (isDisplayRewards)
            {
                notfreeOffset.y -= (RewardOffset / 2);
            }

            //if display drop rewards, the whole label should move up
            if (isDisplayDropRewards)
            {
                 // Both groups move up by 50 to make room for the drop-reward row.
                 notfreeOffset.y += DropRewardsMarginBetweenFreeAndNotFree;
                 freeOffset.y += DropRewardsMarginBetweenFreeAndNotFree;
            }

            NotFreeItems.transform.localPosition = notfreeOffset;
            FreeItems.transform.localPosition = freeOffset;

            if (!isFree)
            {                
                //reset outpost incoming label.
                Vector3 outpostOffset = outpostIncomingObject.transform.localPosition;
                // The outpost income label is moved back up by the full offset, undoing the half
                // shift applied to its parent group.
                outpostOffset.y += RewardOffset;
                outpostIncomingObject.transform.localPosition = outpostOffset;
            }

            //if display rewards, the DropRewardNode should move up.
            if (isDisplayDropRewards)
            {
                Vector3 dropIconOffset = DropRewardNode.transform.localPosition;
                if (isFree)
                {
                    // Free layout: the drop node rises by 100 / 4 = 25 units.
                    dropIconOffset.y += (DropRewardsHeight / 4);
                }
                else
                {
                    dropIconOffset.y += RewardOffset;
                } 
                DropRewardNode.transform.localPosition = dropIconOffset;
            }
        }

    }

    protected void DrawRewards(LogicalIslandReward reward)
    {
        //shift the reward background by the current offset
        Transform t = RewardGrid.transform.parent.parent;
        Vector3 offset = t.localPosition;
        offset.y += RewardOffset;
        t.localPosition = offset;

        if (reward != null)
        {
            DrawReward(reward.gold, EResourceType.Gold);
            DrawReward(reward.wood, EResourceType.Wood);
            DrawReward(reward.stone, EResourceType.Stone);
            DrawReward(reward.iron, EResourceType.Metal);

			// Each call to DrawReward may add one child, so the grid is laid out now and again on
			// its next update.
			RewardGrid.Reposition();
			RewardGrid.repositionNow = true;
        }

        UISprite sp = RewardGrid.transform.parent.GetComponent<UISprite>();

        //If reward is empty, remove it so we won't leave a empty gap
        if (RewardCount <= 0)
        {
            sp.gameObject.SetActive(false);
        }

        // One or two icons fit on a single line: the backdrop loses 35 units and RewardOffset
        // grows by 35; three or four icons keep the full height.
        if (RewardCount > 0 && RewardCount <= 2)
        {
            RewardOffset += RewardLineHeight;                    
            sp.height -= RewardLineHeight;
        }
    }

    protected void DrawReward(int count, EResourceType resourceType)
    {
        // A reward is shown only for an unlocked resource with a positive amount; each one shown
        // increases RewardCount.
        if (DataManager.Instance.resourceData.IsResourceUnlocked(resourceType))
        {
            //resource
            if (count > 0)
            {
                GameObject obj = NGUITools.AddChild(RewardGrid.gameObject, ResourceItemPrefab);
                if (obj != null)
                {
					if (obj.layer != RewardGrid.gameObject.layer)
					{
						// Instantiated items are moved to the grid's layer when they differ, so
						// they render with the same UI camera.
						GameObjectUtil.SetLayerRecursively(obj.transform, RewardGrid.gameObject.layer);
					}
                    ResoucePrompt resPrompt = obj.GetComponent<ResoucePrompt>();
                    resPrompt.SetResoucePromptInfo(GUISpriteUtil.GetResourceIconByType((int)resourceType), count.ToString(), true);
                    RewardCount += 1;
                }
            }
        }
    }    
    
    protected void DrawDropRewards()
    {   
        // Only items flagged isItemShow get an icon; each icon is initialised from the prop data
        // looked up by name.
        foreach (DropItemsData dropItemData in worldmapObject.dropItemsDataList)
        {          
            if(dropItemData.isItemShow)
            {
                int propID = (int)LogicalTypes.PropNameToPropID(dropItemData.dropName);

                if (dropIconPrefab != null && DropRewardGrid != null)
                {
                    GameObject obj = NGUITools.AddChild(DropRewardGrid.gameObject, dropIconPrefab);
                    if (obj != null)
                    {
                        DropRewardController dropRewardController = obj.GetComponent<DropRewardController>();
                        if (dropRewardController != null)
                        {
                            dropRewardController.Initialize(LogicalData.GetPropBaseDataByID(propID));
                        }

                    }
                }                
            }
        }
    }

    protected void DrawSweepTicketNum()
    {
        if (sweepTicketNumLabel != null)
        {
            // Shows how many of this prop the player's bag holds.
            int ticketNum = DataManager.Instance.PlayerBagData.GetPropCount(24000002);
            sweepTicketNumLabel.text = ticketNum.ToString();
        }
    }

    protected void DrawEliteRemainAttackTimes()
    {
        // The sweep ticket group is positioned on every call, even when no remaining-attack text
        // is shown.
        if (worldmapObject.IsDefenceBase())
        {
            if(sweepTicketsGameObject != null)
            {
                sweepTicketsGameObject.transform.localPosition = defenceModeSweepTicketPosition;
            }
        }
        else
        {
            if (sweepTicketsGameObject != null)
            {
               sweepTicketsGameObject.transform.localPosition = normalModeSweepTicketPosition;
            }
        }
      
        if (remainAttackTimesLabel != null)
        {
            // The remaining-attack label is shown only for elite NPC bases; its text fills the
            // <times> placeholder of the localised string.
            if (worldmapObject.IsEliteNPCbase())
            {
                remainAttackTimesLabel.gameObject.SetActive(true);
                if (worldmapObject.pveEliteAttrib != null)
                {
                    remainAttackTimesLabel.text = (L10NUtil.GetText("TID_PVE_ELITE_REMAIN_ATTACK_TIMES")).Replace("<times>", worldmapObject.pveEliteAttrib.RemainAttackTimes.ToString());
                }
            }
            else
            {
                remainAttackTimesLabel.gameObject.SetActive(false);
            }
        }
    }

    protected void DrawStaminaCostNum()
    {
        // Free islands and not-free PVE islands each show the cost on their own label; any other
        // kind hides the whole stamina group.
        if (worldmapObject.IsIslandFree())
        {
            if (freeIslandStaminaCostNumLabel != null)
            {
                freeIslandStaminaCostNumLabel.text = worldmapObject.physicalCost.ToString();
            }
        }
        else if (worldmapObject.IsWorldTypePVE())
        {
            if (notFreeIslandStaminaCostNumLabel != null)
            {
                notFreeIslandStaminaCostNumLabel.text = worldmapObject.physicalCost.ToString();
            }
        }
        else
        {
            if (staminaCostManager != null)
            {
                staminaCostManager.SetActive(false);
            }
        }
    }


    public void SetTipsData(WorldMapObject value, List<PopupButtonProperty> properties)
    {
        isFriendAlready = true;

        // The friend check runs only for objects with an owner ID whose portrait URL differs from
        // the local player's, so the player's own buildings keep the button hidden.
        if (value != null && value.playerOpenID != null && string.Equals(value.playerPortraitUrl, DataManager.Instance.playerProfile.PortraitURL) == false)
        {
            isFriendAlready = GUIWindow_MyFriends.IsFriendAlready(value.playerOpenID);
        }
        if (AddFriendButton != null)
        {
            AddFriendButton.gameObject.SetActive(!isFriendAlready);
        }
   

        worldmapObject = value;
        // Must be set before RefreshData, which chooses the layout from it.
        isFree = worldmapObject.IsIslandFree();
        RefreshData();
    }

    /// <summary>
    /// Loads the owner's portrait only for player bases and outposts; the tooltip calls this when
    /// its show animation finishes.
    /// </summary>
    public void ResetUserAvatar()
    {
        if (worldmapObject.IsPlayerBase() || worldmapObject.IsPlayerOutpost())
        {
            UserHeadTexture.SetTextureUrl(worldmapObject.playerPortraitUrl);
        }
    }

    public void SetWorldMapBuildingButtonClickHandler(WorldMapBuildingTooltip.WorldMapBuildingButtonClickHandler handler)
    {
        OnWorldMapBuildingButtonClickBack = handler;
    }

    public int GetWidth()
    {
        int width = WIDTH_NOTFREE;
        if (isFree)
        {
            width = WIDTH_FREE;
        }
        return width;
    }

    /// <summary>
    /// Worked example for a not-free, non-outpost island with RewardOffset 105 and drop rewards:
    /// 265 − 105 − 20 + 100 = 240. Free islands start from 170 and ignore the offset.
    /// </summary>
    public int GetHeight()
    {
        int height = HEIGHT_NOTFREE - RewardOffset;
        if (isFree)
        {
            height = HEIGHT_FREE;
        }
        else if (! worldmapObject.IsOutPost())
        {
            height -= OutputLabelHeight;
        }

        if (isDisplayDropRewards)
        {
            height += DropRewardsHeight;
        }
   
        return height;
    }

    /// <summary>
    /// Forwards only the button index; the registered handler turns it into a property.
    /// </summary>
    protected void OnButtonClick(PopupButton button)
    {
        int buttonIndex = button.index;
        if (OnWorldMapBuildingButtonClickBack != null)
        {
            OnWorldMapBuildingButtonClickBack(buttonIndex);
        }
    }

    private void OnAddFriendButtonClick()
    {
        if (!isFriendAlready)
        {
            // Closes the tooltips before opening the friend request window so the two do not
            // overlap.
            GUIManager.Instance.GUICommonController.HideAllPopupTooltips(null, false, true);
            GUIManager.Instance.GUIPlayerBaseController.ShowFriendRequestWindow(worldmapObject.playerOpenID, 1, worldmapObject.playerName);
        }
        else
        {
            GUIManager.Instance.GUICommonController.DisplayMessage(L10NUtil.GetText("TID_IS_FRIEND_ALREADY_MESSAGE"));
        }
    }
}
