using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A type and an int value; SetPopupMenuInfo passes both to SetSpriteByType for the item in the
/// same slot.
/// </summary>
public class PopupMenuItemProperty
{
	public EPopupMenuItemType type;
	public int data;

	public PopupMenuItemProperty(EPopupMenuItemType inType, int inData)
	{
		type = inType;
		data = inData;
	}

	public PopupMenuItemProperty(EPopupMenuItemType inType)
	{
		type = inType;
		data = 0;
	}
}
public class PopupMenu : MonoBehaviour
{
	/// <summary>
	/// Awake instantiates this many items, and SetPopupMenuInfo never activates more than this.
	/// </summary>
	private const int MaxItemCount = 4;
	public PopupMenuItem prefabPopupMenuItem;
	public Sprite spriteBG01;
	public Sprite spriteBG02;
	public Sprite spriteBG03;
	private SpriteRenderer BGLeft;
	private SpriteRenderer BGRight;
	/// <summary>
	/// Filled once in Awake and reused for every menu shown; only the first ActiveItemCount entries
	/// are in use.
	/// </summary>
	private List<PopupMenuItem> MenuItemList = new List<PopupMenuItem>();
	private int ActiveItemCount;
	/// <summary>
	/// The unit the menu belongs to. Passing a different object to SetPopupMenuInfo hides the old
	/// menu first.
	/// </summary>
	private GameObject RelatedGameObject;
	
	// when popup menu is shown, the menu is adjusted if it is too close to the edge of the view 

	// FOV, % of the screen width from the left that causes the popup menu to adjust its position 
	// (e.g. if the calculated position is less than LeftLimitPercent * screen width, the popup's centre is adjusted to be the left limit position.) 
	// Change for FOV changes.
	private const float MinFovLeftLimitPercent = 0.19f; // FOV 45.0f
	private const float MaxFovLeftLimitPercent = 0.05f;
	private const float LeftLimitPercentForFov = 0.002f; // This counteracts the FOV

	// FOV, % of the screen width from the right that causes the popup menu to adjust its position 
	// (e.g. if the calculated position is less than RightLimitPercent * screen width, the popup's centre is adjusted to be the right limit position.) 
	// Change for FOV changes.
	private const float MinFovRightLimitPercent = 0.82f;	// FOV 45.0f;
	private const float RightLimitPercentForFov = 0.002f; //-- This counteracts the FOV ~ take back interfaces a bit if zoomed out. 
	
	// FOV, % of the screen height from the bottom that causes the popup menu to adjust its position 
	// (e.g. if the calculated position is less than BottomLimitPercent * screen height, the popup's centre is adjusted to be the bottom limit position.) 
	// Change for FOV changes.
	private const float MinFovBottomLimitPercent = 0.08f;
	private const float MaxFovBottomLimitPercent = 0.04f;
	private const float BottomLimitPercentForFov = 0.002f;


	/// <summary>
	/// Show positions the menu only while this is true; otherwise it hides it unless the unit is a
	/// preview. HidePopupMenu and a change of unit set it back to true.
	/// </summary>
	public bool ShouldShowMenu = true;

	//Careful in changing these values! The names are obviously very restrictive
	private static string NAME_BGLeft = "BGLeft";
	/// <summary>
	/// Awake finds the background renderers by these child names.
	/// </summary>
	private static string NAME_BGRight = "BGRight";
	
	/// <summary>
	/// Replaced, not added to, on each SetPopupMenuInfo, so only the latest handler receives
	/// clicks.
	/// </summary>
	private event PopupMenuItemClickHandler OnPopupMenuItemClick;
	
	private void Awake()
	{
		if (null != gameObject)
		{
			GameObject bgLeft = GameObjectUtil.GetChildGameObject(gameObject, NAME_BGLeft);;
			if (null != bgLeft)
			{
				BGLeft = bgLeft.GetComponent<SpriteRenderer>();
			}
			
			GameObject bgRight = GameObjectUtil.GetChildGameObject(gameObject, NAME_BGRight);;
			if (null != bgRight)
			{
				BGRight = bgRight.GetComponent<SpriteRenderer>();
			}
			// Each item is parented to the menu at scale 1.4; CaculateRelativePosition later uses
			// that scale to spread the items.
			for (int ii = 0; ii < MaxItemCount; ii ++)
			{
				PopupMenuItem item = Instantiate(prefabPopupMenuItem) as PopupMenuItem;
				if (null != item)
				{
					item.gameObject.transform.parent = transform;
					item.gameObject.transform.localRotation = Quaternion.identity;
					item.gameObject.transform.localScale = new Vector3(1.4f, 1.4f, 1f);
					
					MenuItemList.Add(item);
				}
			}			
		}	
	}


	private void OnDestroy()
	{
		HidePopupMenu();
	}

	/// <summary>
	/// Picks the background sprite by item count. Four items reuse the third sprite, widened to
	/// 2.24 on x and raised by 0.3. Any other count leaves the sprites as they are. This runs after
	/// the direction method, so for four items the 2.24 width replaces the 1.8 set there.
	/// </summary>
	private void SetPopupMenuType(int inChildCount)
	{
		switch (inChildCount)
		{
			case 1:
				BGLeft.sprite = spriteBG01;
				BGRight.sprite = spriteBG01;
				break;
			case 2:
				BGLeft.sprite = spriteBG02;	
				BGRight.sprite = spriteBG02;
				break;
			case 3:
				BGLeft.sprite = spriteBG03;
				BGRight.sprite = spriteBG03;
				break;
			case 4:
				BGLeft.sprite = spriteBG03;
				BGRight.sprite = spriteBG03;
				Vector3 scaleLeft = BGLeft.transform.localScale;
				scaleLeft.x = 2.24f;
				BGLeft.transform.localScale = scaleLeft;
				Vector3 scaleRight = BGRight.transform.localScale;
				scaleRight.x = 2.24f;
				BGRight.transform.localScale = scaleRight;
				break;
			default:
				break;
		}
		Vector3 localPositionLeft = BGLeft.transform.localPosition;
		localPositionLeft.y = (inChildCount == 4) ? 0.3f : 0f;
		BGLeft.transform.localPosition = localPositionLeft;
		Vector3 localPositionRight = BGRight.transform.localPosition;
		localPositionRight.y = (inChildCount == 4) ? 0.3f : 0f;
		BGRight.transform.localPosition = localPositionRight;
	}
	
	
	/// <summary>
	/// A negative y scale mirrors the background vertically; this is used for units in preview
	/// state.
	/// </summary>
	private void SetPopupMenuBackgroudDirection(bool bUpBuilding)
	{
		if (bUpBuilding)
		{
			BGLeft.transform.localScale = new Vector3(1.8f, -1.8f, 1f);
			BGRight.transform.localScale = new Vector3(1.8f, -1.8f, 1f);
		}
		else
		{
			BGLeft.transform.localScale = new Vector3(1.8f, 1.8f, 1f);
			BGRight.transform.localScale = new Vector3(1.8f, 1.8f, 1f);
		}
	}
	
	public void SetPopupMenuInfo(List<PopupMenuItemProperty> popupItemPropertyList, PopupMenuItemClickHandler menuItemClickHandler, GameObject relatedGameObject)
	{
		// Hides the menu for the previous unit before it is reused for a different one.
		if(relatedGameObject != RelatedGameObject)
		{
			HidePopupMenu();
			ShouldShowMenu = true;
		}
		ActiveItemCount = popupItemPropertyList.Count;
		// Example: 3 properties give 3 items, and 4 give 4. Any list longer than four is cut to
		// MaxItemCount - 1, so 6 properties show 3 items.
		ActiveItemCount = (ActiveItemCount <= MaxItemCount ) ? ActiveItemCount : MaxItemCount - 1; 

		// Every pooled item is switched off first, so slots beyond the new count stay hidden.
		foreach (PopupMenuItem item in MenuItemList)
		{
			// the functionality bar may create PopupMenu , and set it invisable
			item.gameObject.SetActive(false);
		}
		
		// Centres the row. Example: 3 items give middle 1, so the steps are -1, 0 and 1; 4 items
		// give steps -1.5 to 1.5.
		float middle = (ActiveItemCount - 1) / 2f; 
		for (int ii = 0; ii < ActiveItemCount; ii ++)
		{
			Vector3 relativePos = new Vector3(0f, 0f, 0f);
			float step = ii - middle;

			// the scale may not be uniform. 
			relativePos = CaculateRelativePosition(step, Mathf.Abs(MenuItemList[ii].gameObject.transform.localScale.x));
			
			Unit unit = null;
			
			if(null != relatedGameObject)
			{
				unit = relatedGameObject.GetComponent<Unit>();
			}
		
			MenuItemList[ii].gameObject.transform.localPosition = relativePos;
			MenuItemList[ii].gameObject.SetActive(true);
			MenuItemList[ii].SetSpriteByType(popupItemPropertyList[ii].type, popupItemPropertyList[ii].data, unit);
		}
		DealWithMenuBackgroudDirection(relatedGameObject);
		
		SetPopupMenuType(ActiveItemCount);
		
		OnPopupMenuItemClick = menuItemClickHandler;
		RelatedGameObject = relatedGameObject;
		
	}
	
	/// <summary>
	/// SetPopupMenuInfo passes its relatedGameObject here, so that object must not be null when the
	/// menu is filled.
	/// </summary>
	private void DealWithMenuBackgroudDirection(GameObject relatedGo)
	{
		Unit relatedUnit = relatedGo.GetComponent<Unit>();
		if(null != relatedUnit && null != relatedUnit.logicalUnit && relatedUnit.logicalUnit.IsPreviewState)
		{	
			SetPopupMenuBackgroudDirection(true);
		}
		else
		{
			SetPopupMenuBackgroudDirection(false);
			
		}
	}
	
	/// <summary>
	/// Places items on an upward curve. Example: step 1 at scale 1.4 gives offset 2.24, x 2.24, an
	/// angle of about 30 degrees, and y = 2.24 × (1 − cos) − 0.2 ≈ 0.1. Step 0 sits at (0, −0.2).
	/// </summary>
	private Vector3 CaculateRelativePosition(float step, float scale = 1f)
    {
		// find the angle
		const float radStep = 0.5233334f;
		float angle = radStep * step;
		
		const float OffsetX = 1.6f;
		float offsetZ = OffsetX;

		// the scale may not be uniform. 
		offsetZ *= scale;
	
		float x = step * offsetZ;
		
		float y = offsetZ * (1 - Mathf.Cos(angle)) - 0.2f;

		return new Vector3(x, y, 0);
    }
	
	public void Show()
	{
		if(ShouldShowMenu)
		{
			if (null != gameObject && null != RelatedGameObject)
			{
				Unit unit = RelatedGameObject.GetComponent<Unit>();
				if(null != unit && null != unit.logicalUnit)
				{
					// Removing before adding stops repeated Show calls from subscribing the
					// handler more than once.
					unit.logicalUnit.EventPositionChanged -= new LogicalUnit.PositionChangedHandler(OnRelatedObjectMoved);
			        unit.logicalUnit.EventPositionChanged += new LogicalUnit.PositionChangedHandler(OnRelatedObjectMoved);
				}

				Vector3 menuPosition;
				// Preview units get the menu 6 units above them. Other units use the local
				// position of a "Socket_PopupMenu" child if one exists, or else −4.5.
				if (IsRelatedObjectInPreviewState())
				{
					menuPosition = new Vector3(0f, 6f, 0f);
				}
				else
				{
					menuPosition = new Vector3(0f, -4.5f, 0f);
					GameObject socketDeal = GameObjectUtil.GetChildGameObject(RelatedGameObject, "Socket_PopupMenu");
					if(null != socketDeal)
					{
						menuPosition = socketDeal.transform.localPosition;
					}
				}

				// Takes the camera's rotation before parenting. Assigning transform.parent keeps
				// the world rotation, so the menu still faces the camera.
				gameObject.transform.rotation = CameraController.cameraRot;
				gameObject.transform.parent = RelatedGameObject.transform;
				gameObject.transform.localPosition = menuPosition;
				gameObject.SetActive(true);
				
				// Each item tweens down to its slot from 0.5 above it.
				for (int ii = 0; ii < ActiveItemCount; ii ++)
				{
					TweenPosition tp = MenuItemList[ii].gameObject.GetComponent<TweenPosition>();
					if (null != tp)
					{
						tp.to = MenuItemList[ii].gameObject.transform.localPosition;
						tp.from = MenuItemList[ii].gameObject.transform.localPosition + new Vector3(0, +0.5f, 0);
						tp.ResetToBeginning();
						tp.enabled = true;
					}
				}
				
				AutoScaleBasedOnFov autoScaleBasedOnFov = gameObject.GetComponent<AutoScaleBasedOnFov>();
				if(null != autoScaleBasedOnFov)
				{
					autoScaleBasedOnFov.ResetInitialTransformInfo();
				}
				
				
				// adjust camera to show this popup completely.
				CameraController cameraController = GUIManager.Instance.GetCurrentCameraController();
				
				// Clamp FOV to between the min and max
				float Fov = (cameraController.CurrentFov > cameraController.camMinFOV ? cameraController.CurrentFov : cameraController.camMinFOV);
				// Fov is clamped to the camera's range before the edge limits are derived from it.
				Fov = (Fov < cameraController.camMaxFOV ? Fov : cameraController.camMaxFOV);
				
				// Example: camMaxFOV 60 and Fov 45 give a left limit of 0.19 − 0.002 × 15 = 0.16.
				// The right limit is 0.82 + 0.03 = 0.85. The bottom limit is 0.08 − 0.03 = 0.05.
				float leftLimitPercent = (MinFovLeftLimitPercent - LeftLimitPercentForFov*(cameraController.camMaxFOV-Fov));
				
				float rightLimitPercent = (MinFovRightLimitPercent + RightLimitPercentForFov*(cameraController.camMaxFOV-Fov));
				
				float bottomLimitPercent = (MinFovBottomLimitPercent - BottomLimitPercentForFov*(cameraController.camMaxFOV-Fov));
				
				Vector3 originalScreenPos = Camera.main.WorldToScreenPoint(this.transform.position);
				Vector3 newScreenPos = originalScreenPos;
				
				float xPercent = originalScreenPos.x/Screen.width;
				float yPercent = originalScreenPos.y/Screen.height;
				
				bool moveCamToFocus = false;
				// left limit
				if (xPercent < leftLimitPercent)
				{
					// Left and right are exclusive checks; the bottom is checked on its own. There
					// is no top limit.
					newScreenPos.x = (float)(leftLimitPercent * (float)Screen.width);
					moveCamToFocus = true;
				}
				
				// right limit
				else if (xPercent  > rightLimitPercent)
				{
					newScreenPos.x = (float)(rightLimitPercent * (float)Screen.width);
					moveCamToFocus = true;
				}
				
				// bottom limit
				if(yPercent < bottomLimitPercent)
				{
					newScreenPos.y = (float)(bottomLimitPercent * (float)Screen.height);
					moveCamToFocus = true;
				}
				
				// The camera moves only if some limit was crossed; it gets the clamped and
				// original screen points and the value 0.2.
				if (moveCamToFocus)
				{
					cameraController.FocusOnScreenPosition(newScreenPos, originalScreenPos, 0.2f);
				}

				Show_CheckTutorial();
				Show_CheckHelp();
			}
		}
		else
		{
			 if (!IsRelatedObjectInPreviewState())
			 {
				 HidePopupMenu();
			 }
		}
	}
	
	public void HidePopupMenu()
	{
		// The tutorial and help hooks run only when a TutorialManager instance exists.
		if(null != MonoBehaviourSingleton<TutorialManager>.Instance)
		{
			HidePopupMenu_CheckTutorial();
			HidePopupMenu_CheckHelp();
		}
		
		if (null != gameObject)
		{
			if (null != RelatedGameObject)
			{
				Unit unit = RelatedGameObject.GetComponent<Unit>();
				if(null != unit && null != unit.logicalUnit)
				{
					unit.logicalUnit.EventPositionChanged -= new LogicalUnit.PositionChangedHandler(OnRelatedObjectMoved);
				}
			}

			RelatedGameObject = null;
			ShouldShowMenu = true;
			// The menu is detached and deactivated only when it is active; RelatedGameObject is
			// cleared in any case.
			if (gameObject.activeInHierarchy)
			{
				gameObject.transform.parent = null;
				gameObject.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Returns true when the click is consumed: the tutorial holds it back, or it hit an active
	/// item. An item that cannot be clicked still consumes the click, but the handler is not called
	/// and the menu stays open.
	/// </summary>
	public bool CheckPopupMenuItemClicked(GameObject ObjectClicked)
	{
		if(CheckPopupMenuItemClicked_CheckTutorial(ObjectClicked))
		{
			return true;
		}

		CheckPopupMenuItemClicked_CheckHelp();
		if (null != gameObject)
		{
			for(int ii = 0; ii < ActiveItemCount; ii ++)
			{
				if(null != MenuItemList[ii] && MenuItemList[ii].gameObject == ObjectClicked)
				{
					if (MenuItemList[ii].CanBeClicked())
					{
						MenuItemList[ii].PlayOnClickAnim();
						if (null != OnPopupMenuItemClick)
						{
							// The handler is called before HidePopupMenu, which clears
							// RelatedGameObject, so the handler still receives the unit.
							OnPopupMenuItemClick(MenuItemList[ii], RelatedGameObject);	
						}
						HidePopupMenu();
					}
					return true;
				}
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Any move of a unit that is not a preview closes its menu.
	/// </summary>
	private void OnRelatedObjectMoved()
	{
		if (!IsRelatedObjectInPreviewState())
		{
			if(null != RelatedGameObject)	
			{
				HidePopupMenu();
			}
		}
	}
	
   public bool IsRelatedObjectInPreviewState()
	{
		bool bInPreviewState = false;
		if (null != RelatedGameObject)
		{
			Unit unit = RelatedGameObject.GetComponent<Unit>();
			if(null != unit && null != unit.logicalUnit)
			{
				bInPreviewState = unit.logicalUnit.IsPreviewState;
			}
		}
		return bInPreviewState;
	}

   /// <summary>
   /// Greys or restores the second pooled item, and only while the unit is in preview.
   /// </summary>
   public void changePreviewConfirmButton(bool disable)
   {
	   if (IsRelatedObjectInPreviewState())
	   {
		    MenuItemList[1].SetGrayScale(disable);
	   }
   }
   
   #region //----tutorial----
   //if tutorial is on, highlight the item part related to tutorial.
    public void Show_CheckTutorial()
    {
		// GetTargetID fills op. A nonpositive id makes op alone choose a Troop or Recruit item as
		// the tutorial target.
		ETutorialOp op = ETutorialOp.None;
        int data = MonoBehaviourSingleton<TutorialManager>.Instance.GetTargetID(ref op);

		if(ETutorialOp.None == op) return;
		
		if(data <= 0)
		{
			EPopupMenuItemType menuItem = EPopupMenuItemType.EPMIT_None;
			if(op == ETutorialOp.RecoveryHero)
			{
				menuItem = EPopupMenuItemType.EPMIT_Troop;
			}
			else if(op == ETutorialOp.Recruit || op == ETutorialOp.HeroUpgradeLevel || op == ETutorialOp.HeroUpgradeStar
				|| op == ETutorialOp.BookCombine || op == ETutorialOp.CivilHero_NotRecruited_CanBeRecruited)
				{
				menuItem = EPopupMenuItemType.EPMIT_Recruit;
				}
			
			if(menuItem != EPopupMenuItemType.EPMIT_None)
			{
				Transform t = GetMenuItem(menuItem);
				if(t)
				{
					MonoBehaviourSingleton<TutorialManager>.Instance.UpdateTutorialTarget(t);
				}
			}
			return;
		}
		
        // The loop stops at the first item whose unit matches and whose type fits op. Each
        // non-matching item met before that points the indicator back at the tutorial's own
        // target.
        for (int ii = 0; ii < ActiveItemCount; ii++ )
        {
            if (MenuItemList[ii].Target != null && MenuItemList[ii].Target.logicalUnit != null
                && MenuItemList[ii].Target.logicalUnit.data == data) 
            {
                bool inPreview = MenuItemList[ii].Target.logicalUnit.IsPreviewState
					&& MenuItemList[ii].MenuItemType == EPopupMenuItemType.EPMIT_Confirm;
                bool instantMenu = MenuItemList[ii].MenuItemType == EPopupMenuItemType.EPMIT_Instant
					|| MenuItemList[ii].MenuItemType == EPopupMenuItemType.EPMIT_FreeSpeedUpTime;
				bool upgradeMenu = MenuItemList[ii].MenuItemType == EPopupMenuItemType.EPMIT_Upgrade;
				bool trainMenu = MenuItemList[ii].MenuItemType == EPopupMenuItemType.EPMIT_Troop;
                if((
					( op == ETutorialOp.Build_Start && inPreview )
					|| (op == ETutorialOp.Build_Finish && inPreview)
					|| (op == ETutorialOp.Build_Instant && instantMenu)
                    || (op == ETutorialOp.Upgrade_Start && upgradeMenu )
					|| (op == ETutorialOp.Upgrade_Instant && instantMenu )
					|| (op == ETutorialOp.TrainTroops_Instant && instantMenu )
					|| (op == ETutorialOp.TrainTroops_Start && trainMenu )
                ))
                {
					// The tip depends on the op. Troop training in the mainline tutorial chooses a
					// hero or troop tip from the unit's class.
					string tip = null;
					
					switch(op)
					{
					case ETutorialOp.Build_Start:
					case ETutorialOp.Build_Finish:
						tip = L10NUtil.StartBuildTip;	
						break;
					case ETutorialOp.Upgrade_Start:
						tip = L10NUtil.StartUpgradeTip;
						break;
					case ETutorialOp.TrainTroops_Start:
						if(MonoBehaviourSingleton<TutorialManager>.Instance.InMainlineTutorial())
						{
							tip = (MenuItemList[ii].Target.logicalUnit is LogicalHeroTransporter) ? L10NUtil.TrainHeroTip : L10NUtil.TrainTroopTip;
						}
						else
						{
							tip = L10NUtil.RecoveryHeroTip;
						}
						break;
					case ETutorialOp.Build_Instant: 
					case ETutorialOp.Upgrade_Instant:
					case ETutorialOp.TrainTroops_Instant:
						tip = L10NUtil.InstantFinishTip;
						break;
					default:
						break;
					}
                    MonoBehaviourSingleton<TutorialManager>.Instance.IndicatorPointTo(
						MenuItemList[ii].transform,
						Vector3.zero,
						tip);
                    break;
                }
            }
            else
            {
                MonoBehaviourSingleton<TutorialManager>.Instance.IndicatorPointTo(MonoBehaviourSingleton<TutorialManager>.Instance.GetTargetTransform(), Vector3.zero);
            }
            
        }		
    }

    /// <summary>
    /// When the menu of the tutorial's unit closes during these ops and no window is open, the
    /// indicator returns to the tutorial's target and tip.
    /// </summary>
    private void HidePopupMenu_CheckTutorial()
    {
		ETutorialOp op = ETutorialOp.None;
        int data = MonoBehaviourSingleton<TutorialManager>.Instance.GetTargetID(ref op);
        if(ETutorialOp.None == op || data <= 0)
		{
			return;
		}
		
		Unit unit = null != RelatedGameObject ? RelatedGameObject.GetComponent<Unit>() : null;
        if (null != unit && unit.logicalUnit != null && unit.logicalUnit.data == data)
        {
            if ((op == ETutorialOp.Upgrade_Start
					 || op == ETutorialOp.Upgrade_Instant
					 || op == ETutorialOp.Build_Instant
					 || op == ETutorialOp.TrainTroops_Start
					 || op == ETutorialOp.TrainTroops_Instant
					 || op == ETutorialOp.TrainTroops_InstantAll
					 ) 
				&& !GUIManager.Instance.IsAnyWindowOpened()) 
			{
                MonoBehaviourSingleton<TutorialManager>.Instance.IndicatorPointTo(
					MonoBehaviourSingleton<TutorialManager>.Instance.GetTargetTransform(), 
					Vector3.zero, 
					MonoBehaviourSingleton<TutorialManager>.Instance.GetTip());
            }
        }
    }

    /// <summary>
    /// True means the click is held back: CheckPopupMenuItemClicked returns at once without calling
    /// the handler. False lets normal handling run. With no tutorial op or a nonpositive id it
    /// returns false; a click that hits no active item returns true.
    /// </summary>
    public bool CheckPopupMenuItemClicked_CheckTutorial(GameObject ObjectClicked)
    {
        ETutorialOp op = ETutorialOp.None;
        int data = MonoBehaviourSingleton<TutorialManager>.Instance.GetTargetID(ref op);
        if (ETutorialOp.None == op || data <= 0)
        {
            return false;
        }

        if (null == gameObject)
        {
            return false;
        }
		
        for (int ii = 0; ii < ActiveItemCount; ii++)
        {
            if (null != MenuItemList && MenuItemList[ii] != null && MenuItemList[ii].gameObject == ObjectClicked)
            {
                //play sound
                MenuItemList[ii].PlayOnClickAnim();

                // The click animation above plays even when the click is then held back.
                if (null != MenuItemList[ii].Target && MenuItemList[ii].Target.logicalUnit != null)
                {
                    if (MenuItemList[ii].Target.logicalUnit.data == data)
                    {
                        // For build ops on a preview unit, Cancel points the indicator at the
                        // add-building button and Confirm clears it; both let the click through.
                        if(op == ETutorialOp.Build_Start || op == ETutorialOp.Build_Finish )
						{
							if (MenuItemList[ii].Target.logicalUnit.IsPreviewState)
							{
								if(MenuItemList[ii].MenuItemType == EPopupMenuItemType.EPMIT_Cancel)
								{
									TutorialUtil.SetNaviButtonVisible(ENavButtonType.AddBuilding, true);
									MonoBehaviourSingleton<TutorialManager>.Instance.IndicatorPointTo(TutorialUtil.GetNaviButton(ENavButtonType.AddBuilding), Vector3.zero, L10NUtil.ClickBuildingButton);
								}
								else if(MenuItemList[ii].MenuItemType == EPopupMenuItemType.EPMIT_Confirm)
								{
									MonoBehaviourSingleton<TutorialManager>.Instance.IndicatorPointTo(null, Vector3.zero);
								}
								
								return false;
							}
							else if(data == 1000017)
							{
								if(MenuItemList[ii].MenuItemType == EPopupMenuItemType.EPMIT_Instant
									|| MenuItemList[ii].MenuItemType == EPopupMenuItemType.EPMIT_FreeSpeedUpTime
								  ) 
								return false;								
							}
						}
						else if(op == ETutorialOp.TipsWithButton)
						{
							return MenuItemList[ii].MenuItemType != EPopupMenuItemType.EPMIT_Troop
								&& MenuItemList[ii].MenuItemType != EPopupMenuItemType.EPMIT_Instant
								&& MenuItemList[ii].MenuItemType != EPopupMenuItemType.EPMIT_FreeSpeedUpTime;
						}
						else if(op == ETutorialOp.Build_Instant || op == ETutorialOp.Upgrade_Instant
							|| op == ETutorialOp.TrainTroops_Instant || op == ETutorialOp.TrainTroops_InstantAll)
						{
							return !(MenuItemList[ii].MenuItemType == EPopupMenuItemType.EPMIT_Instant
								|| MenuItemList[ii].MenuItemType == EPopupMenuItemType.EPMIT_FreeSpeedUpTime);
						}
						else if (op == ETutorialOp.Upgrade_Start)
						{
							return MenuItemList[ii].MenuItemType != EPopupMenuItemType.EPMIT_Upgrade;
						}
						else if(op == ETutorialOp.TrainTroops_Start)
						{
							return MenuItemList[ii].MenuItemType != EPopupMenuItemType.EPMIT_Troop;
						}
                    }
                    else
                    {
						// For an item on another unit, only a Troop item during Attack_NPC is let
						// through.
						if(op == ETutorialOp.Attack_NPC && MenuItemList[ii].MenuItemType == EPopupMenuItemType.EPMIT_Troop)
						{
							return false;	
						}
						return true;
                    }
                }
            }
        }
        // Also reached when the clicked item has no unit, or when the op is not handled above.
        return true;
    }

	/// <summary>
	/// Returns the first active item of the type that has a unit with a logical unit, or null.
	/// </summary>
	public Transform GetMenuItem(EPopupMenuItemType inMenuItemType)
	{
		for(int ii = 0; ii < ActiveItemCount; ii ++)
		{
			if(null != MenuItemList[ii].Target && MenuItemList[ii].Target.logicalUnit != null && MenuItemList[ii].MenuItemType == inMenuItemType)
			{
				return MenuItemList[ii].transform;
			}
		}		
		
		return null;
	}
	#endregion
	
	#region //----For Tutorial's Help----
	/// <summary>
	/// Points the indicator for the given duration at each matching item and remembers the last one
	/// matched for the help checks.
	/// </summary>
	public void IndicateForHelp(Unit targetUnit, EPopupMenuItemType targetMenuItemType, float duration)
	{
		for(int ii = 0; ii < ActiveItemCount; ii ++)
		{
			if(null != MenuItemList[ii].Target && MenuItemList[ii].Target == targetUnit && MenuItemList[ii].MenuItemType == targetMenuItemType)
			{
				MonoBehaviourSingleton<TutorialManager>.Instance.IndicatorPointTo(
						MenuItemList[ii].transform, 
						Vector3.zero, 
						L10NUtil.StartUpgradeTip,
						false, 
						true,
						duration);
				
				playerHelpTargetTransform = MenuItemList[ii].transform;
			}
		}
	}
	
	// For now, PlayerHelp depends on PopupMenu to check starting ,finishing and aborting.
	private void Show_CheckHelp()
	{
		if( null != playerHelpTargetTransform )
		{
			// Clears the help indicator when the remembered transform is not the current unit's
			// transform.
			if( null != RelatedGameObject && playerHelpTargetTransform != RelatedGameObject.transform)
			{
				ClearIndicatorForHelp();
			}
		}
	}
	
	// Called by CheckPopupMenuItemClicked
	private void CheckPopupMenuItemClicked_CheckHelp()
	{
		// Runs on every click check, before any item is matched.
		ClearIndicatorForHelp();
	}
	
	private void HidePopupMenu_CheckHelp()
	{
		ClearIndicatorForHelp();
	}
	
	
	/// <summary>
	/// Set by IndicateForHelp and cleared only by ClearIndicatorForHelp.
	/// </summary>
	Transform playerHelpTargetTransform = null;
	public void ClearIndicatorForHelp()
	{
		// Clears only while the indicator still points at the remembered transform; otherwise the
		// reference is kept.
		if(null != playerHelpTargetTransform)
		{
			if(playerHelpTargetTransform == MonoBehaviourSingleton<TutorialManager>.Instance.GetIndicatorTarget() )
			{
				MonoBehaviourSingleton<TutorialManager>.Instance.IndicatorPointTo(null,Vector3.zero);
				playerHelpTargetTransform = null;
			}
		}
	}
	#endregion

	/// <summary>
	/// Receives the clicked item and the unit the menu was shown for.
	/// </summary>
	public delegate void PopupMenuItemClickHandler(PopupMenuItem item, GameObject relatedGameObject);
}
