/*
 * One entry in the sign-in grid. SetData fills the reward count and icon, and activates the soul
 * mask for soul props. SetStatus chooses the background sprite and shows the mark for Active and
 * Selected entries. A press asks GUIActivityController to show the reward detail at the Dock
 * position, and a release asks it to hide the detail. DisplaySelectedMarkAnimation turns on the
 * mark's Animator, which Awake keeps disabled so the mark stays static until requested.
 */
using UnityEngine;

public class RegistrationItem : MonoBehaviour
{
	public UILabel Number;
	public UISprite Icon;
	public UISprite Background;
	public UISprite SelectedMark;
    public GameObject Dock;
    public GameObject SoulMask;

    public GameObject SelectedMask;

	public Animator SelectedMarkAnimator;

	protected RegistrationData data;
	protected ERegistrationItemStatus status = ERegistrationItemStatus.Normal;
	
	void Awake()
	{
		// The Animator on SelectedMark replaces any inspector-assigned value. It is disabled so
		// the mark stays static until DisplaySelectedMarkAnimation runs.
		this.SelectedMarkAnimator = this.SelectedMark.GetComponent<Animator>();
		if(this.SelectedMarkAnimator != null)
		{
			this.SelectedMarkAnimator.enabled = false;
		}
	}
	
	public void SetData(RegistrationData data)
	{
		this.data = data;
		PrepareViews();
	}
	
	public void SetStatus(ERegistrationItemStatus status)
	{
		this.status = status;
		UpdateStatusView();
	}
	
	private void PrepareViews()
	{
		EResourceType resourceType = EResourceType.None;
		int resourceNum = 0;
		string propid = null;
		// GetReward fills the type, the count and the prop id string. A non-empty prop id is
		// parsed with int.Parse, which throws on non-numeric text.
		this.data.GetReward(ref resourceType, ref resourceNum, ref propid);
		
		int number = resourceNum;
		this.Number.text = string.Format("X {0}", number);

		string iconName = null;
		if(!string.IsNullOrEmpty(propid))
		{
			LogicalPropBaseData propBaseData = LogicalData.GetPropBaseDataByID(int.Parse(propid));
			if(propBaseData != null)
			{
				iconName = propBaseData.PicStr;
				EPropType propType = LogicalTypes.GetPropTypeByID(propBaseData.ID);
				if(propType == EPropType.EP_Soul)
				{
					this.SoulMask.SetActive(true);
				}
			}
		}
		else
		{
			iconName = GUISpriteUtil.GetAwardItemSpriteName(resourceType);
		}

		// The icon is always assigned through spriteNameHeight here, whether it comes from a prop
		// or a resource.
		this.Icon.spriteNameHeight = iconName;
	}
	
	private void UpdateStatusView()
	{
		bool markActive = false;
		string backgroundSpriteName = null;
		// Active and Selected both show the mark. Selected also turns on SelectedMask, and Normal
		// hides the mark.
		switch(this.status)
		{
		case ERegistrationItemStatus.Active:
			markActive = true;
			backgroundSpriteName = "bg_a_background_217";
			break;
		case ERegistrationItemStatus.Normal:
			backgroundSpriteName = "bg_a_background_216";
			break;
		case ERegistrationItemStatus.Selected:
			markActive = true;
			backgroundSpriteName = "bg_a_background_218";
            SelectedMask.SetActive(true);
			break;
		}
		
		if(this.SelectedMark.gameObject.activeSelf != markActive)
		{
			this.SelectedMark.gameObject.SetActive(markActive);
		}
		
		this.Background.spriteName = backgroundSpriteName;
        
	}

    #region events
    /// <summary>
    /// NGUI sends OnPress(true) when a touch or click starts on this collider and OnPress(false)
    /// when it ends, so the detail is visible only while the item is held.
    /// </summary>
    void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            this.DisplayRegistrationItemIntroduction();
            GUIManager.Instance.GUICommonController.HideAllPopupTooltips();
        }
        else
        {
            GUIManager.Instance.GUIActivityController.HideRegistrationRewardDetail();
        }
    }

    void DisplayRegistrationItemIntroduction()
    {
        Vector3 worldPosition = this.Dock.transform.position;
        GUIManager.Instance.GUIActivityController.ShowRegistrationRewardDetail(data, worldPosition);
        
    }
    #endregion

    #region intenrface
    public void DisplaySelectedMarkAnimation()
	{
		if(this.SelectedMarkAnimator != null)
		{
			this.SelectedMarkAnimator.enabled = true;

			// Turning the mark off and on again restarts its animation from the beginning, now
			// that the Animator is enabled.
			this.SelectedMark.gameObject.SetActive(false);
			this.SelectedMark.gameObject.SetActive(true);
		}
	}
	
	public void HideSelectedMark()
	{
		this.SelectedMark.gameObject.SetActive(false);
	}
    #endregion 
}
