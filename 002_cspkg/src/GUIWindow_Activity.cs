/*
 * Activity window. Each time it is shown it rebuilds one navigation button per activity group from
 * LogicalActivityData and selects the first one. Selecting a button opens a content panel chosen
 * by the group type. Panels are created once per asset type, cached in activityContentDict and
 * reused after Reset, and only the chosen panel stays active. Reward-claim results go to the
 * active panels, after which every nav button refreshes. A reward detail panel is shown after a
 * short Invoke delay, with its arguments held in fields until the delayed call runs or
 * HideRewardDetail clears them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class GUIWindow_Activity : GUIWindow
{
	/// <summary>
	/// Delay in seconds, passed to Invoke, before ShowRewardDetailOperation runs.
	/// </summary>
	private const float DISPLAY_DETAIL_DELAY = 0.05f;
	/// <summary>
	/// Invoke finds the method by this string, so it must match the method name exactly.
	/// </summary>
	private const string ShowRewardDetailOperationName = "ShowRewardDetailOperation";

	public GameObject ActivityButtonPrefab;
	public UIGrid NavButtonGrid;
	public GameObject MainContentNode;

	public GameObject RegistrationRewardDetailPanel;
	public UILabel RewardDetailNameLabel;
	public UILabel RewardDetailNumberLabel;
	public UISprite RewardDetailIconSprite;
	public GameObject RewardDetailSoulMask;
	public UISprite RewardDetailNumberIconSprite;
	public UILabel RewardDetailTipsLabel;
    public UIScrollView NavButtonScrollView;

	/// <summary>
	/// Authored sprite sizes, captured in Awake and written back before each detail display so
	/// every display starts from the same size.
	/// </summary>
	protected int RewardDetailIconWidth;
	protected int RewardDetailIconHeight;
	protected int RewardDetailNumberIconWidth;
	protected int RewardDetailNumberIconHeight;
	
	protected List<ActivityButton> navButtons = new List<ActivityButton>();
	/// <summary>
	/// The key is the int value of EAssetTypeID, so all group types that map to the same asset
	/// share one content instance.
	/// </summary>
	protected Dictionary<int, ActivityContentBase> activityContentDict = new Dictionary<int, ActivityContentBase>();

	/// <summary>
	/// Pending arguments for the delayed detail display. They are cleared once it displays or when
	/// the detail is hidden.
	/// </summary>
	private ActivityInfoData rewardDetailActivityInfo;
	private Vector3 rewardDetailWorldPosition;
	private int rewardDetailIndex;
	
	protected override void Awake()
	{
		base.Awake();
		
		this.RewardDetailIconWidth = this.RewardDetailIconSprite.width;
		this.RewardDetailIconHeight = this.RewardDetailIconSprite.height;
		this.RewardDetailNumberIconWidth = this.RewardDetailNumberIconSprite.width;
		this.RewardDetailNumberIconHeight = this.RewardDetailNumberIconSprite.height;
	}
	
	public override void Show(GameObject target, EGUIWindowPriority priority = EGUIWindowPriority.Normal, EGUIWindowShowMode mode = default(EGUIWindowShowMode))
	{
		// The views are rebuilt on every show, before the base class makes the window visible.
		this.PrepareViews();
		base.Show(target, priority, mode);
	}

	/// <summary>
	/// Opens the window exclusively, then selects the button whose group matches and scrolls the
	/// list toward it. The loop does not stop at the first match, so if several buttons share the
	/// group type, the last one ends up selected.
	/// </summary>
	public void ShowActivityGroup(int groupType)
	{
		this.Show(null, EGUIWindowPriority.MediumHigh, EGUIWindowShowMode.Exclusive);
		if(null != navButtons)
		{
			for(int i = 0 ; i < navButtons.Count ; ++i)
			{
				if(null != navButtons[i].Data && groupType == navButtons[i].Data.GroupType)
				{
					OnNavButtonClickCallback(navButtons[i]);
                    if (NavButtonScrollView != null)
                    {
                        // This keeps the first five rows in place. Example: the button at index 6
                        // scrolls by 2 * cellHeight, and indexes 0 to 4 scroll by 0.
                        int numRowToScroll = (i - 4 > 0) ? i - 4 : 0;
                        this.NavButtonScrollView.MoveAbsolute(new Vector3(0, numRowToScroll * NavButtonGrid.cellHeight, 0));
                    }
				}
			}
		}
	}
	#region Window Methods
	
	private void PrepareViews()
	{
		GameObject navButtonParent = NavButtonGrid.gameObject;
		// Old buttons are destroyed and the list is cleared first, so repeated shows do not stack
		// duplicates.
		GameObjectUtil.DestroyChildren(navButtonParent);
		navButtons.Clear();
		
		List<ActivityGroupData> activityGroups = LogicalActivityData.ActivityList_ActivityGroups;
		if(null == activityGroups)
		{
			// With no group data the nav list stays empty and the title is not updated.
			return;
		}

		// 打开界面后,活动界面title根据当时时间
		string title = L10NUtil.GetText("TID_ACTIVITY_LIST_TITLE");
		// The localized title is used as a DateTime format string. Its <DOC> token is then
		// replaced by the abbreviated day of the week, formatted with the zh-cn culture.
		string dateTitle = DateTime.Now.ToString(title);
		dateTitle = StringUtil.ReplaceString(dateTitle, "<DOC>", DateTime.Now.ToString("ddd",new CultureInfo("zh-cn")));
		this.labelTitle.text = dateTitle;
		
		int count = activityGroups.Count;
		for(int i = 0 ; i < count ; ++i)
		{
			ActivityGroupData data = activityGroups[i];
			
			GameObject child = NGUITools.AddChild(navButtonParent, ActivityButtonPrefab);
			ActivityButton button = child.GetComponent<ActivityButton>();
			button.SetData(data);
			// Every button reports clicks to the same callback, which handles both opening the
			// content and updating the selection.
			button.OnClickCallback = OnNavButtonClickCallback;
			
			navButtons.Add(button);
		}
		
		NavButtonGrid.repositionNow = true;
		// The grid is laid out immediately so the new buttons are positioned before the first
		// selection.
		NavButtonGrid.Reposition();

		if(activityGroups.Count > 0)
		{
			ActivityButton firstButton = navButtons[0];
			// Selecting the first group ensures a content panel is open whenever at least one
			// group exists.
			this.OnNavButtonClickCallback(firstButton);
		}
	}
	
	protected void OnNavButtonClickCallback(ActivityButton button)
	{
        // Open tooltips are hidden even when the button or its data is null.
        GUIManager.Instance.GUICommonController.HideAllPopupTooltips();

		if(null == button || null == button.Data)
		{
			return;
		}
		
		ActivityGroupData data = button.Data;
		OpenContent(data);
		
		int count = navButtons.Count;
		// The selection state is set on every button, so exactly the clicked one, matched by
		// reference, shows as selected.
		for(int i = 0 ; i < count ; ++i)
		{
			ActivityButton navButton = navButtons[i];
			navButton.SetSelected(button == navButton);
		}
	}

	protected void OpenContent(ActivityGroupData data)
	{
		// GetActivityContent both picks or creates the panel and makes it the only active one;
		// SetData then fills it.
		ActivityContentBase content = this.GetActivityContent(data);
		content.SetData(data);
	}

	/// <summary>
	/// Maps the group type to a content asset. Group types not listed fall back to
	/// UIActivityContentNormal.
	/// </summary>
	protected ActivityContentBase GetActivityContent(ActivityGroupData data)
	{
		ActivityContentBase content = null;
		int groupType = data.GroupType;
		EAssetTypeID assetTypeID = EAssetTypeID.None;
		switch(groupType)
		{
			case (int)EActivityGroupType.ActivityCopy:
			case (int)EActivityGroupType.TimeLimitCopy:
			case (int)EActivityGroupType.OffLineCopy:
				assetTypeID = EAssetTypeID.UIActivityContentNormal;
				break;
			case (int)EActivityGroupType.Vip:
				assetTypeID = EAssetTypeID.UIActivityContentGrid;
				break;
			case (int)EActivityGroupType.ActivityShopHot:
			case (int)EActivityGroupType.ActivityShopSpecialGoods:
			case (int)EActivityGroupType.ActivityShopNormal:
			case (int)EActivityGroupType.EquipSale:
			case (int)EActivityGroupType.VipSale:
			case (int)EActivityGroupType.RechargeSale:
			case (int)EActivityGroupType.ActivityShopMonthCard:
				assetTypeID = EAssetTypeID.UIActivityContentTables;
				break;
			case (int)EActivityGroupType.Stamina:
				assetTypeID = EAssetTypeID.UIActivityContentStamina;
				break;
			case (int)EActivityGroupType.Weixin:
			case (int)EActivityGroupType.OpenServerSale:
				assetTypeID = EAssetTypeID.UIActivityContentList;
				break;
			default :
				assetTypeID = EAssetTypeID.UIActivityContentNormal;
				break;
		}


		int assetType = (int)assetTypeID;
		if(activityContentDict.ContainsKey(assetType))
		{
			content = activityContentDict[assetType];
			// A cached panel is Reset before OpenContent gives it new data, so state from the
			// previous group does not carry over.
			content.Reset();
		}
		else
		{
			// The first request for an asset type attaches a new instance under MainContentNode
			// and caches it for later reuse.
			content = GUIManager.Instance.GUIFactory.AttachAsset<ActivityContentBase>(assetTypeID, this.MainContentNode);
			activityContentDict.Add(assetType, content);
		}

		// Activates the chosen panel and deactivates all others. SetActive is called only when the
		// state actually changes.
		foreach(ActivityContentBase value in activityContentDict.Values)
		{
			if(value == content)
			{
				if(!value.gameObject.activeSelf)
				{
					value.gameObject.SetActive(true);
				}
			}
			else if(value.gameObject.activeSelf)
			{
				value.gameObject.SetActive(false);
			}
		}

		return content;
	}

	/// <summary>
	/// Offers the result only to panels that are active in the hierarchy and stops at the first one
	/// that reports it handled. The nav buttons refresh whether or not any panel handled it.
	/// </summary>
	public bool OnClaimRewardStaminaCallback(bool isSuccess, int activityId, int userClaimedLevel)
	{
		bool isHandled = false;
		
		foreach(ActivityContentBase value in activityContentDict.Values)
		{
			if(value.gameObject.activeInHierarchy && value.OnClaimRewardStaminaCallback(isSuccess, activityId, userClaimedLevel))
			{
				isHandled = true;
				break;
			}
		}
		
		this.RefreshNavButtons();
		
		return isHandled;
	}
	
	/// <summary>
	/// Same routing as the stamina callback, but for the common reward-claim path.
	/// </summary>
	public bool OnClaimRewardCommonCallback(bool isSuccess, int activityId, int userClaimedLevel)
	{
		bool isHandled = false;
		
		foreach(ActivityContentBase value in activityContentDict.Values)
		{
			if(value.gameObject.activeInHierarchy && value.OnClaimRewardCommonCallback(isSuccess, activityId, userClaimedLevel))
			{
				isHandled = true;
				break;
			}
		}
		
		this.RefreshNavButtons();
		
		return isHandled;
	}
	
	/// <summary>
	/// A positive prop id takes its name and description from the prop table. Any other id uses the
	/// text ids of the resource type.
	/// </summary>
	public void DisplayRewardDetail(Vector3 worldPosition, EResourceType resourceType, int resourceNum, int resourcePropId, string rewardText)
	{
		string description = null;
		if(resourcePropId > 0)
		{
			LogicalPropBaseData propBaseData = LogicalData.GetPropBaseDataByID(resourcePropId);
			if(propBaseData != null)
			{
				this.name = L10NUtil.GetText(propBaseData.NameTID);
				description = L10NUtil.GetText(propBaseData.Description);
			}
		}
		else
		{
			this.name = L10NUtil.GetText(L10NUtil.GetResourceTID((int)resourceType));
			description = L10NUtil.GetText(L10NUtil.GetResourceDescriptionTID((int)resourceType));
		}
		
		this.DisplayRewardDetail(worldPosition, this.name, description);
	}
	
	public void DisplayRewardDetail(Vector3 worldPosition, string name, string description)
	{
		// The name goes on the first line and the description on the second. The world position is
		// converted to screen space through the NGUI UI camera.
		string texStr = string.Format("{0}\r\n{1}", name, description);
		Vector3 screenPosition = UICamera.mainCamera.WorldToScreenPoint(worldPosition);
		GUIManager.Instance.GUICommonController.ShowPopupTextTooltip(texStr, screenPosition, UIWidget.Pivot.Center);
	}
	
	protected override void OnWindowClosed(EWindowCloseType closeType)
	{
		base.OnWindowClosed(closeType);

        // Any tooltip opened from this window is dismissed when the window closes.
        GUIManager.Instance.GUICommonController.HideAllPopupTooltips();
        
        //窗口关闭后检测活动入口按钮序列帧动画显示
        LogicalActivityData.CheckDisplayActivityButtonAnimation();
	}

    #region 奖励tips
    /// <summary>
    /// 显示奖励个数tips，提高显示流畅度，延迟显示
    /// </summary>
    public void ShowRewardDetail(Vector3 worldPosition,ActivityInfoData activityInfo,int rewardIndex)
    {
        // A second call before the delay ends overwrites these fields. The first pending invoke
        // then shows the newest arguments and clears them, so the later invoke finds null and
        // returns. HideRewardDetail within the delay cancels the display the same way.
        this.rewardDetailActivityInfo = activityInfo;
        this.rewardDetailWorldPosition = worldPosition;
        this.rewardDetailIndex = rewardIndex;
        this.Invoke(ShowRewardDetailOperationName, DISPLAY_DETAIL_DELAY);
    }

    /// <summary>
    /// 用于延迟显示tips
    /// </summary>
    public void ShowRewardDetailOperation()
    {
        ActivityInfoData activityInfo = this.rewardDetailActivityInfo;
        Vector3 worldPosition = this.rewardDetailWorldPosition;
        int rewardIndex = this.rewardDetailIndex;
        
        // The fields are null when HideRewardDetail ran before the delay elapsed, or when an
        // earlier invoke already consumed them.
        if(null == activityInfo)
        {
            return;
        }
        
        this.RewardDetailIconSprite.width = this.RewardDetailIconWidth;
        this.RewardDetailIconSprite.height = this.RewardDetailIconHeight;
        this.RewardDetailNumberIconSprite.width = this.RewardDetailNumberIconWidth;
        this.RewardDetailNumberIconSprite.height = this.RewardDetailNumberIconHeight;
        
        EResourceType resourcesType = EResourceType.None;
        int resourceNum = 0;
        int resourcePropId = 0;
        // GetReward fills the three ref variables for the reward at rewardIndex.
        activityInfo.GetReward(rewardIndex, ref resourcesType,  ref resourceNum, ref resourcePropId);
        string name = null;
        string iconName = null;
        string numIconName = null;
        string description = null;
        string playNumberStr = string.Empty;
        bool isSoulProp = false;
        // For a prop, the number shows its sale value in copper coins, for example SalePrice 50
        // times 3 items gives "150". For a plain resource, the number shows the count and the
        // number icon repeats the resource icon.
        if(resourcePropId > 0)
        {
            LogicalPropBaseData propBaseData = LogicalData.GetPropBaseDataByID(resourcePropId);
            if(propBaseData != null)
            {
                name = L10NUtil.GetText(propBaseData.NameTID);
                iconName = propBaseData.PicStr;
                description = L10NUtil.GetText(propBaseData.Description);
                numIconName = "icon_res_coppercoin";
                playNumberStr = (propBaseData.SalePrice * resourceNum).ToString();
                EPropType propType = LogicalTypes.GetPropTypeByID(propBaseData.ID);
                // Soul props get an extra mask overlay on the icon.
                if(propType == EPropType.EP_Soul)
                {
                    isSoulProp = true;
                }
            }
        }
        else
        {
            name = L10NUtil.GetText(L10NUtil.GetResourceTID((int)resourcesType));
            iconName = GUISpriteUtil.GetAwardItemSpriteName(resourcesType);
            numIconName = iconName;
            description = L10NUtil.GetText(L10NUtil.GetResourceDescriptionTID((int)resourcesType));
            playNumberStr = resourceNum.ToString();
            
        }
		// SetActive is only called when the mask state has to change.
		if( this.RewardDetailSoulMask.activeSelf != isSoulProp)
		{
			this.RewardDetailSoulMask.SetActive( isSoulProp );
		}
        // Prop icons are assigned through spriteNameHeight and resource icons through
        // spriteNameWidth, for both the main icon and the number icon.
        if(resourcePropId > 0)
        {
            this.RewardDetailIconSprite.spriteNameHeight = iconName;
            this.RewardDetailNumberIconSprite.spriteNameHeight = numIconName;
        }
        else
        {
            this.RewardDetailIconSprite.spriteNameWidth = iconName;
            this.RewardDetailNumberIconSprite.spriteNameWidth = numIconName;
        }
        
        this.RewardDetailNameLabel.text = name;
        this.RewardDetailTipsLabel.text = description;
        this.RewardDetailNumberLabel.text = playNumberStr.ToString();
        // The panel is placed at the world position of the pressed reward and then activated.
        this.RegistrationRewardDetailPanel.transform.position = worldPosition;
        if(!this.RegistrationRewardDetailPanel.activeSelf)
        {
            this.RegistrationRewardDetailPanel.SetActive(true);
        }

        // Consumed arguments are cleared so that any later pending invoke finds null and returns.
        this.rewardDetailActivityInfo = null;
        this.rewardDetailWorldPosition = Vector3.zero;
        this.rewardDetailIndex = 0;
    }
    /// <summary>
    /// 隐藏奖励个数tips
    /// </summary>
    public void HideRewardDetail()
    {
        // Clearing these fields stops a detail display that is still pending.
        this.rewardDetailActivityInfo = null;
        this.rewardDetailWorldPosition = Vector3.zero;
        this.rewardDetailIndex = 0;

        if(this.RegistrationRewardDetailPanel.activeSelf)
        {
            this.RegistrationRewardDetailPanel.SetActive(false);
        }
    }
    #endregion
    /// <summary>
    /// Refreshes every nav button, for example after a reward claim changes what a button shows.
    /// </summary>
    protected void RefreshNavButtons()
	{
		int count = navButtons.Count;
		for(int i = 0 ; i < count ; ++i)
		{
			ActivityButton button = navButtons[i];
			button.Refresh();
		}
	}
	#endregion	
}
