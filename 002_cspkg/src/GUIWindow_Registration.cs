/*
 * Sign-in reward window. PrepareViews builds one item per entry of LogicalData.GetRegistrationList
 * and, using Registration_Progress, marks earlier entries Selected, the current one Active and
 * later ones Normal. When shown with displayRewardPanel, OnEnable schedules the current item's
 * mark animation and a reward panel through Invoke; the OK button plays a resource gain animation
 * and hides that panel. A reward detail panel appears after a short delay through
 * ShowRegistrationRewardDetail and is hidden on release or on drag. Closing the window hides
 * tooltips and sends a friend-rank request.
 */
using System.Collections.Generic;
using UnityEngine;

public class GUIWindow_Registration : GUIWindow
{
    /// <summary>
    /// Delay in seconds before the reward detail panel is filled and shown.
    /// </summary>
    private const float DISPLAY_DETAIL_DELAY = 0.1f;
    /// <summary>
    /// After the window is enabled, the current item's mark animates at 0.3 s and the reward panel
    /// opens at 0.8 s.
    /// </summary>
    private const float DisplayTodayRewardMarkDelayTime = 0.3f;
    private const float DisplayTodayRewardPanelDelayTime = 0.8f;
    /// <summary>
    /// Invoke finds methods by name, including private ones, so this string must match the method
    /// name.
    /// </summary>
    private const string ShowRegistrationRewardDetailOperationName = "ShowRegistrationRewardDetailOperation";
    
	public GameObject RegistrationItemPrefab;
	public UIGrid RegistrationListGrid;
	public UILabel RegistrationStatusLabel;
	public UIButton RegistrationIntroductionButton;
	public UIButton RegistrationOKButton;

	public GameObject TodayRegistrationRewardPanel;
	public UISprite TodayRegistrationRewardIconSprite;
	public UILabel TodayRegistrationRewardNumberLabel;
	public GameObject TodayRegistrationRewardSoulMask;

	public GameObject RegistrationRewardDetailPanel;
	public UILabel RewardDetailNameLabel;
	public UILabel RewardDetailNumberLabel;
	public UISprite RewardDetailIconSprite;
	public GameObject RewardDetailSoulMask;
	public UISprite RewardDetailNumberIconSprite;
	public UILabel RewardDetailTipsLabel;

    public UIScrollView ScrollView;
    
	protected RegistrationData todayRegistrationData;
	protected RegistrationItem todayRegistrationItem;
    
	/// <summary>
	/// Authored sprite sizes, captured in Awake and written back before each detail display.
	/// </summary>
	protected int RewardDetailIconWidth;
	protected int RewardDetailIconHeight;
	protected int RewardDetailNumberIconWidth;
	protected int RewardDetailNumberIconHeight;

	/// <summary>
	/// Set by Show and consumed once by OnEnable.
	/// </summary>
	private bool ifDisplayTodayRewardPanel;

    /// <summary>
    /// Pending arguments for the delayed detail display. They are cleared after it displays or when
    /// the detail is hidden.
    /// </summary>
    private RegistrationData rewardDetailData;
    private Vector3 rewardDetailWorldPosition;
    
	protected override void Awake()
	{
		base.Awake();

		// Both popup panels start hidden, whatever state the prefab was saved in.
		if(this.RegistrationRewardDetailPanel.activeSelf)
		{
			this.RegistrationRewardDetailPanel.SetActive(false);
		}

		if(this.TodayRegistrationRewardPanel.activeSelf)
		{
			this.TodayRegistrationRewardPanel.SetActive(false);
		}
		
		this.RewardDetailIconWidth = this.RewardDetailIconSprite.width;
		this.RewardDetailIconHeight = this.RewardDetailIconSprite.height;
		this.RewardDetailNumberIconWidth = this.RewardDetailNumberIconSprite.width;
		this.RewardDetailNumberIconHeight = this.RewardDetailNumberIconSprite.height;
	}

    protected override void OnEnable()
    {
        base.OnEnable();

        // Show sets this flag, and PrepareViews assigns todayRegistrationItem, before base.Show
        // runs. The flag is cleared here so that later re-enables do not replay the sequence.
        if (ifDisplayTodayRewardPanel)
        {
            if(todayRegistrationItem != null)
            {
                // The mark is hidden first so that the delayed animation plays from a hidden
                // state.
                todayRegistrationItem.HideSelectedMark();
                this.Invoke("DisplayTodayRewardMark", DisplayTodayRewardMarkDelayTime);
            }
            
            this.Invoke("DisplayTodayRewardPanel", DisplayTodayRewardPanelDelayTime);
            
            ifDisplayTodayRewardPanel = false;
        }
    }

    /// <summary>
    /// The flag must be set before PrepareViews, because PrepareViews only stores the current item
    /// when the flag is true.
    /// </summary>
    public void Show(GameObject target, bool displayRewardPanel)
	{
		this.ifDisplayTodayRewardPanel = displayRewardPanel;
		this.PrepareViews();
		base.Show(target, EGUIWindowPriority.Normal, EGUIWindowShowMode.Exclusive);
	}
	
	protected override void RegisterDelegates()
	{
		base.RegisterDelegates();
		
		EventDelegate.Add(RegistrationIntroductionButton.onClick, this.OnIntroductionButtonClick);
		EventDelegate.Add(RegistrationOKButton.onClick, this.OnOKButtonClick);
        // Assigning replaces any existing drag-start handler. UnRegisterDelegates sets it back to
        // null.
        ScrollView.onDragStarted = OnScrollViewDragStart;
	}
	
	protected override void UnRegisterDelegates()
	{
		base.UnRegisterDelegates();
		
		EventDelegate.Remove(RegistrationIntroductionButton.onClick,this.OnIntroductionButtonClick);
		EventDelegate.Remove(RegistrationOKButton.onClick, this.OnOKButtonClick);

        ScrollView.onDragStarted = null;
    }
	
	#region Window Methods
	
	protected void PrepareViews()
	{
		GameObject registrationItemParent = this.RegistrationListGrid.gameObject;
		// Existing items are destroyed first. If the list is null, the method returns with the
		// grid empty and the labels unchanged.
		GameObjectUtil.DestroyChildren(registrationItemParent);
		
		List<RegistrationData> datas = LogicalData.GetRegistrationList();
		if(datas == null)
		{
			return;
		}
		
		int status = LogicalActivityData.Registration_Progress;

		// The <number> token in the localized title is replaced by the month of the registration
		// period.
		string title = StringUtil.ReplaceString(L10NUtil.GetText("TID_ACTIVITY_REGISTRATION_TITLE"), "<number>", LogicalData.GetRegistrationDateMonth());
		this.labelTitle.text = title;
		
		string statusLabel = status.ToString();
		this.RegistrationStatusLabel.text = statusLabel;

		int count = datas.Count;
		// Registration_Progress is taken as a 1-based count. Example: status 5 gives progress 4,
		// so index 4 is Active, indexes 0 to 3 are Selected and the rest are Normal. Status 0
		// marks no item Active.
		int progress = status -1;
		for(int i = 0 ; i < count ; ++i)
		{
			RegistrationData data = datas[i];
			
			GameObject child = NGUITools.AddChild(registrationItemParent, RegistrationItemPrefab);
			RegistrationItem item = child.GetComponent<RegistrationItem>();
			item.SetData(data);
			
			ERegistrationItemStatus itemStatus = ERegistrationItemStatus.Normal;
			if(i == progress)
			{
				this.todayRegistrationData = data;
				itemStatus = ERegistrationItemStatus.Active;

				if(this.ifDisplayTodayRewardPanel)
				{
					this.todayRegistrationItem = item;
				}
			}
			else if(i < progress)
			{
				itemStatus = ERegistrationItemStatus.Selected;
			}
			item.SetStatus(itemStatus);
		}
	}

	/// <summary>
	/// Runs from Invoke. It shows the panel first, then fills the icon, the count and the soul mask
	/// from the current entry's reward.
	/// </summary>
	protected void DisplayTodayRewardPanel()
	{
		if(this.todayRegistrationData == null)
		{
			WICore.GeneralWarning("today registration reward is null");
			return;
		}

		this.TodayRegistrationRewardPanel.SetActive(true);

		EResourceType resourceType = EResourceType.None;
		int resourceNum = 0;
		string propid = null;
		this.todayRegistrationData.GetReward(ref resourceType, ref resourceNum, ref propid);

		string iconName = null;
		bool isSoulProp = false;
		if(!string.IsNullOrEmpty(propid))
		{
			// int.Parse throws if propid is not an integer string.
			LogicalPropBaseData propBaseData = LogicalData.GetPropBaseDataByID(int.Parse(propid));
			if(propBaseData != null)
			{
				iconName = propBaseData.PicStr;
				EPropType propType = LogicalTypes.GetPropTypeByID(propBaseData.ID);
				if(propType == EPropType.EP_Soul)
				{
					isSoulProp = true;
				}
			}

			// Prop icons are assigned through spriteNameHeight and resource icons through
			// spriteNameWidth.
			this.TodayRegistrationRewardIconSprite.spriteNameHeight = iconName;
		}
		else
		{
			iconName = GUISpriteUtil.GetAwardItemSpriteName(resourceType);
			this.TodayRegistrationRewardIconSprite.spriteNameWidth = iconName;
			
		}
		this.TodayRegistrationRewardNumberLabel.text = string.Format("X {0}", resourceNum);
		if(TodayRegistrationRewardSoulMask.gameObject.activeSelf != isSoulProp)
		{
			TodayRegistrationRewardSoulMask.SetActive(isSoulProp);
		}
	}

	protected void DisplayTodayRewardMark()
	{
		if(this.todayRegistrationItem != null)
		{
			this.todayRegistrationItem.DisplaySelectedMarkAnimation();
		}
	}
	
	protected void HideTodayRewardPanel()
	{
		this.TodayRegistrationRewardPanel.SetActive(false);
	}
	
	protected void OnOKButtonClick()
	{
		if(this.todayRegistrationData != null)
		{
			EResourceType resourceType = EResourceType.None;
			int resourceNum = 0;
			string prodid = null;
			this.todayRegistrationData.GetReward(ref resourceType, ref resourceNum, ref prodid);
			// The resource gain animation runs only for a positive count of a known resource type.
			// It starts and ends at the OK button. The panel is hidden in every case.
			if(resourceNum > 0 && resourceType != EResourceType.None)
			{
				Vector3 worldPosition = this.RegistrationOKButton.transform.position;
				OperationUtil.PlayResourceIncrementAnimation(worldPosition, worldPosition, (int)resourceType, resourceNum);
			}
		}
		this.HideTodayRewardPanel();
	}
	
	protected void OnIntroductionButtonClick()
	{
		string texStr = L10NUtil.GetText("TID_ACTIVITY_REGISTRATION_INTRODUCTION");
		// The introduction tooltip is centred on the button's screen position.
		Vector3 screenPosition = UICamera.mainCamera.WorldToScreenPoint(this.RegistrationIntroductionButton.transform.position);
		GUIManager.Instance.GUICommonController.ShowPopupTextTooltip(texStr, screenPosition, UIWidget.Pivot.Center);
	}

    /// <summary>
    /// Stores the arguments and schedules the display. A second call within the delay overwrites
    /// them, the first pending invoke shows the newest arguments, and the later one finds null and
    /// returns.
    /// </summary>
    public void ShowRegistrationRewardDetail(RegistrationData data, Vector3 worldPosition)
    {
        this.rewardDetailData = data;
        this.rewardDetailWorldPosition = worldPosition;
        this.Invoke(ShowRegistrationRewardDetailOperationName, DISPLAY_DETAIL_DELAY); 
    }

    /// <summary>
    /// Same filling as the detail in the activity window, except that the prop id arrives as a
    /// string and is parsed. A null or empty id means a plain resource.
    /// </summary>
    private void ShowRegistrationRewardDetailOperation()
    {
        RegistrationData registrationData = this.rewardDetailData;
        Vector3 worldPosition = this.rewardDetailWorldPosition;
        
        if (null == registrationData)
        {
            return;
        }
        
        this.RewardDetailIconSprite.width = this.RewardDetailIconWidth;
        this.RewardDetailIconSprite.height = this.RewardDetailIconHeight;
        this.RewardDetailNumberIconSprite.width = this.RewardDetailNumberIconWidth;
        this.RewardDetailNumberIconSprite.height = this.RewardDetailNumberIconHeight;
        
        EResourceType resourcesType = EResourceType.None;
        int resourceNum = 0;
        string propid = null;
        registrationData.GetReward(ref resourcesType,  ref resourceNum, ref propid);
        string name = null;
        string iconName = null;
        string numIconName = null;
        string description = null;
        string playNumberStr = string.Empty;
        bool isSoulProp = false;
        if(!string.IsNullOrEmpty(propid))
        {
            LogicalPropBaseData propBaseData = LogicalData.GetPropBaseDataByID(int.Parse(propid));
            if(propBaseData != null)
            {
                name = L10NUtil.GetText(propBaseData.NameTID);
                iconName = propBaseData.PicStr;
                description = L10NUtil.GetText(propBaseData.Description);
                numIconName = "icon_res_coppercoin";
                // For a prop, the number shows the sale value, SalePrice times the count, next to
                // a copper-coin icon. For a resource, it shows the count next to the resource's
                // own icon.
                playNumberStr = (propBaseData.SalePrice * resourceNum).ToString();
                EPropType propType = LogicalTypes.GetPropTypeByID(propBaseData.ID);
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
		if( this.RewardDetailSoulMask.activeSelf != isSoulProp)
		{
			this.RewardDetailSoulMask.SetActive( isSoulProp );
		}
        if(!string.IsNullOrEmpty(propid))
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
        this.RegistrationRewardDetailPanel.transform.position = worldPosition;
        if(!this.RegistrationRewardDetailPanel.activeSelf)
        {
            this.RegistrationRewardDetailPanel.SetActive(true);
        }

        // Consumed arguments are cleared so that a later pending invoke does nothing.
        this.rewardDetailData = null;
        this.rewardDetailWorldPosition = Vector3.zero;
    }

    public void HideRegistrationRewardDetail()
    {
        // Clearing the pending data also cancels a display that is still waiting on Invoke.
        this.rewardDetailData = null;
        this.rewardDetailWorldPosition = Vector3.zero;

        if(this.RegistrationRewardDetailPanel.activeSelf)
        {
            this.RegistrationRewardDetailPanel.SetActive(false);
        }
    }
	
	protected override void OnWindowClosed (EWindowCloseType closeType)
	{
		base.OnWindowClosed(closeType);
        GUIManager.Instance.GUICommonController.HideAllPopupTooltips();

		// A friend-rank request with arguments 0, 20 and true is sent every time the window
		// closes.
		OnlineClient.Instance.OnlineRequest_FriendRank_GetFriendRank(0, 20, true);
	}
	#endregion

    /// <summary>
    /// Dragging the list dismisses the detail panel and any tooltips, so they do not stay over
    /// items that have moved.
    /// </summary>
    private void OnScrollViewDragStart()
    {
        this.HideRegistrationRewardDetail();
        GUIManager.Instance.GUICommonController.HideAllPopupTooltips();
    }
}
